// Stand-in for the Unity engine (UnityEngine.Component): the part of a GameObject; lookups go to the GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        /// <summary>
        /// An undefined tag simply gives false here; Unity reports an error.
        /// </summary>
        public bool CompareTag(string tag) => go.tag == tag;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
    }
}
