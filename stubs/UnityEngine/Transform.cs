// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): hierarchy with local and world pose.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        protected Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Mul(parentT.lossyScale, ls);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = lp + lr * Mul(ls, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (q - lp), ls);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is null || p.destroyed) p = null;
            if (p == parentT) return;
            for (var a = p; a != null; a = a.parentT) if (a == this) return;   // would make a loop
            bool wasActive = go.activeInHierarchy, wasAsset = go.isAsset;
            SetParentSilently(p, worldPositionStays);
            if (go.isAsset && !wasAsset) EngineHost.MakeAsset(go, wasActive);
            else if (!go.isAsset && wasActive != go.activeInHierarchy) EngineHost.RefreshActivation(go);
        }
        internal void SetParentSilently(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? ws : Div(ws, p.lossyScale);
            }
            if (p != null && p.go.isAsset) MarkAsset(this);
        }
        static void MarkAsset(Transform t) { t.go.isAsset = true; foreach (var c in t.children) MarkAsset(c); }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        /// <summary>
        /// Enumeration walks a copy of the child list, so reparenting children inside a foreach
        /// reaches every original child, unlike Unity, whose enumerator reads the live list.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);
        public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }
        public void SetAsFirstSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(0, this); } }

        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) Rotate(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void Translate(Vector3 translation) => position += TransformDirection(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }
        public void LookAt(Transform target) => LookAt(target.position);

        // Unity swaps in a RectTransform when a UI object needs one: same pose, children and place.
        internal Transform ReplaceWith(Type type)
        {
            var n = (Transform)Activator.CreateInstance(type, true);
            n.go = go; n.lp = lp; n.lr = lr; n.ls = ls; n.parentT = parentT; n.children = children;
            foreach (var c in children) c.parentT = n;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = n;
            go.components[go.components.IndexOf(this)] = n;
            go.t = n;
            destroyed = true;
            return n;
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// In Unity, anchoredPosition is measured from the anchor reference point, but here it is
        /// plainly the local x and y, so anchorMin, anchorMax and pivot never move the object.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
