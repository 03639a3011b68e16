// Stand-in for the Unity engine (UnityEngine.Object): fake null after Destroy, Instantiate (hierarchy clone), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool dontDestroyOnLoad;
        [NonSerialized] int id = ++nextId;
        [NonSerialized] string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineHost.DeferDestroy(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
        /// <summary>
        /// Any object gets the flag here, unlike Unity, which only works for root GameObjects or
        /// components on them and warns for the rest.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { if (!IsNull(target)) target.dontDestroyOnLoad = true; }

        // Instantiate: the clone's root is placed at the given world pose (or the original's), under parent.
        public static Object Instantiate(Object original) => Clone(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, (position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineHost.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            var arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object that is neither a GameObject nor a component gets a shallow copy here,
                // so reference fields such as lists stay shared with the original, unlike Unity,
                // which copies its serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            var root = CloneTree(srcGo, map, created);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map) if (pair.Key is Component src) CopyFields(src, pair.Value, map);
            var t = root.transform;
            if (pose == null && (IsNull(parent) || worldSpace)) { t.lp = srcGo.transform.position; t.lr = srcGo.transform.rotation; }
            foreach (var go in created) go.isAsset = false;
            if (!IsNull(parent)) t.SetParentSilently(parent, worldSpace && pose == null);
            if (pose != null) { t.position = pose.Value.pos; t.rotation = pose.Value.rot; }
            if (!root.isAsset) EngineHost.objects.AddRange(created);
            if (!root.isAsset) EngineHost.RefreshActivation(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(src.name, true, src.transform.GetType());
            created.Add(go);
            go.tag = src.tag; go.layer = src.layer; go.active = src.active;
            map[src] = go; map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = go; go.components.Add(cc); map[c] = cc;
            }
            foreach (var child in src.transform.children)
            {
                var cgo = CloneTree(child.gameObject, map, created);
                cgo.transform.parentT = go.transform; go.transform.children.Add(cgo.transform);
            }
            return go;
        }

        // Engine and stand-in classes keep all their fields; game classes copy what Unity serializes.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var type = src.GetType(); type != null && type != typeof(object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static bool Serialized(FieldInfo f)
        {
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType);
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0]);
            return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly
                || t.IsValueType && t.Assembly == typeof(Object).Assembly;
        }

        /// <summary>
        /// A null value stays null in the clone, unlike Unity, which fills a null field of a
        /// serializable class type with a new instance.
        /// </summary>
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // Value types are copied as they are, except the game's serializable structs (their references are remapped).
            if (v == null || v is string || v.GetType().IsValueType && (v.GetType().Assembly == typeof(object).Assembly || v.GetType().Assembly == typeof(Object).Assembly)) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // Past this depth the nested object is shared with the original instead of copied,
            // unlike Unity, which stops serializing beyond its own limit of 10 levels.
            if (depth > 7) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if ((vt.Attributes & TypeAttributes.Serializable) != 0 && vt.Assembly != typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(vt))
            {
                var n = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                for (var type = vt; type != null && type != typeof(object); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Serialized(f)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
