// Stand-in for UnityEngine.GameObject: a named node holding a Transform and components, with
// active flags, tags, component search, AddComponent, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal List<Component> comps = new List<Component>();
        internal bool selfActive = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tt = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            Attach((Transform)Activator.CreateInstance(tt, true));
            PlayerLoop.Register(this);
            foreach (Type t in components) if (t != tt) AddComponent(t);
        }
        internal GameObject(string name, Transform t) { this.name = name; Attach(t); }
        void Attach(Transform t) { tr = t; t.go = this; comps.Add(t); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string t) { return tag == t; }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            PlayerLoop.ActiveChanged(this, was);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return comps.Find(c => type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return Cast<T>(comps.FindAll(c => c is T)); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            List<Component> all = new List<Component>();
            Gather(this, type, includeInactive, all);
            return all.Count > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> all = new List<Component>();
            Gather(this, typeof(T), includeInactive, all);
            return Cast<T>(all);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentT)
                if (t.go.activeInHierarchy) { Component c = t.go.GetComponent(typeof(T)); if (c != null) return (T)(object)c; }
            return default(T);
        }
        // The object asked is always searched (the car manager relies on this for a copy it has
        // just deactivated); below it, inactive children are skipped unless includeInactive.
        static void Gather(GameObject g, Type type, bool inactive, List<Component> into)
        {
            foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) into.Add(c);
            foreach (Transform ch in g.tr.children) if (inactive || ch.go.selfActive) Gather(ch.go, type, inactive, into);
        }
        static T[] Cast<T>(List<Component> list) { return list.ConvertAll(c => (T)(object)c).ToArray(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// [RequireComponent] and [DisallowMultipleComponent] are not honoured here, while Unity
        /// adds the required components and refuses a second copy.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(tr))
                {
                    Transform n = (Transform)Activator.CreateInstance(type, true);
                    n.go = this;
                    n.TakeOver(tr);
                    tr.destroyed = true;
                    comps[0] = tr = n;
                }
                return tr;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            PlayerLoop.Added(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            PlayerLoop.Send(this, methodName, value, options);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { PlayerLoop.Send(this, methodName, null, options); }

        // "a/b/c" matches an active object c under b under a; a leading '/' means a is a root.
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject g in PlayerLoop.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                Transform t = g.tr;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.go.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!rooted || t == null)) return g;
            }
            return null;
        }

        /// <summary>
        /// Only a Cube gets a collider here, and no mesh filter is added, while Unity gives every
        /// primitive a mesh filter and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject g = new GameObject(type.ToString());
            g.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Cube) g.AddComponent<BoxCollider>();
            return g;
        }
    }
}
