// Stand-in for the Unity engine (UnityEngine): GameObject (active state, components, tags, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        internal SceneData scene;
        readonly Transform transformField;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here; Unity gives a new GameObject a plain
            // Transform.
            transformField = new RectTransform();
            transformField.go = this;
            this.components.Add(transformField);
            World.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag, where Unity throws when a tag not defined in the
        /// project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// There is no range check here; Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) { return tag == t; }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformField; t != null; t = t.parentField)
                {
                    if (!t.go.activeSelfField) return false;
                    if (t.parentField == null) return !t.go.isAsset && !t.go.destroyed;
                }
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            World.RefreshTree(transformField);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transformField;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = World.Attach(this, type);
            if (c is MonoBehaviour) World.Wake((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(l, false, true); return l.ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>(); Collect(l, includeInactive, false);
            return l.Count > 0 ? l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive, false); return l.ToArray(); }

        void Collect<T>(List<T> into, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (!c.destroyed && c is T) into.Add((T)(object)c);
            if (selfOnly) return;
            foreach (Transform child in transformField.children.ToArray()) child.go.Collect(into, includeInactive, false);
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are not skipped here; Unity's GetComponentInParent without
            // includeInactive returns only components on active objects.
            for (Transform t = transformField; t != null; t = t.parentField)
            {
                T c = t.go.GetComponent<T>();
                if (c != null && !(c is Object && !(Object)(object)c)) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (!c.destroyed && c is MonoBehaviour && World.CallWithArg(c, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Unity: a name, or a path of names ("a/b"; "/a/b" from a root), among active objects.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in World.LiveObjects())
            {
                if (parts.Length == 1) { if (go.name == name) return go; continue; }
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= (rooted ? 1 : 0) && t != null && t.name == parts[i]) { t = t.parentField; i--; }
                if (i < (rooted ? 1 : 0) && (!rooted || t == null)) return go;
            }
            return null;
        }
    }
}
