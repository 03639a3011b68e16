// Stand-in for the Unity engine (UnityEngine.GameObject): components, tag, layer, activation, lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset;   // prefab or resource: not in the scene, never active in hierarchy
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal Transform t;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, typeof(Transform)) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var c in components) AddComponent(c);
        }
        internal GameObject(string name, bool asset, Type transformType)
        {
            this.name = name;
            isAsset = asset;
            t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
            if (!asset) EngineHost.objects.Add(this);
        }

        public Transform transform => t;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !isAsset && !destroyed && ActiveChain;
        internal bool ActiveChain => active && (t.parentT == null || t.parentT.gameObject.ActiveChain);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (!isAsset && !destroyed) EngineHost.RefreshActivation(this);
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T r) return r; return default; }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.ActiveChain) return;
            list.AddRange(go.components.OfType<T>());
            foreach (var child in go.t.children) Collect(child.gameObject, includeInactive, list);
        }
        /// <summary>
        /// Parents are searched whether they are active or not here, unlike Unity, whose
        /// GetComponentInParent by default returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var p = t; p != null; p = p.parentT) { var c = p.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return t;
            if (typeof(Transform).IsAssignableFrom(type)) return t.GetType() == type ? t : t.ReplaceWith(type);
            foreach (var attr in type.GetCustomAttributes(true).Where(a => a.GetType().Name == "RequireComponent"))
                foreach (var f in attr.GetType().GetFields())
                    if (f.GetValue(attr) is Type req && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineHost.Activate(mb);
            return c;
        }

        /// <summary>
        /// The options argument is ignored, so nothing is reported when no component has the
        /// method, unlike Unity, which logs an error in that case under RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray()) EngineHost.SendArg(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in EngineHost.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains('/'))
                {
                    var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                    if (go.t.parentT == null && go.name == parts[0] && go.t.Find(parts[1]) is Transform f && f.gameObject.activeInHierarchy) return f.gameObject;
                }
                else if (go.name == name) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws a UnityException
        /// for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }
}
