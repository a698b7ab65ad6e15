// Stand-in for the Unity engine (UnityEngine): Object (names, "destroyed equals null", Destroy, Instantiate, DontDestroyOnLoad, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) World.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.scene = World.ddolScene;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in World.LiveObjects())
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        // Instantiate: clones the whole hierarchy the way Unity's serializer copies it (see Clone).
        public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool worldSpace) { return Clone(original, parent, worldSpace, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, Tuple.Create(position, rotation)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, Tuple.Create(position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldSpace) where T : Object { return (T)Instantiate((Object)original, parent, worldSpace); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> place)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object that is neither a GameObject nor a Component is copied member by
                // member here, so its reference-type fields stay shared with the original; Unity's
                // Instantiate copies such an object through its serializer.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(RefEq.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            World.deferWake++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, null, map, pairs);
                root.name = srcGo.name + "(Clone)";
                foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
                if (parent != null) root.transform.SetParent(parent, worldSpace);
                if (place != null)
                {
                    root.transform.position = place.Item1;
                    root.transform.rotation = place.Item2;
                }
            }
            finally { World.deferWake--; }
            foreach (var p in pairs) if (p.Value is MonoBehaviour) World.Wake((MonoBehaviour)p.Value);
            World.WakePendingIfIdle();
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfField = src.activeSelf;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (st is RectTransform && t is RectTransform) ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (Component c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component n = World.Attach(go, c.GetType());
                if (c is Behaviour) ((Behaviour)n).enabledField = ((Behaviour)c).enabledField;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        static readonly HashSet<Type> CoreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        // Unity's rule: public and [SerializeField] fields of script classes; engine-side components copy all their fields.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && !CoreTypes.Contains(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object v;
                    if (TryCopy(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
                }
            }
        }

        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object r)
        {
            r = v;
            if (v == null || v is string) return true;
            Type t = v.GetType();
            if (v is Object) { object m; if (map.TryGetValue(v, out m)) r = m; return true; }
            if (v is Delegate) return false;
            if (t.IsValueType) return true;
            if (t.IsArray)
            {
                var a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e; if (!TryCopy(a.GetValue(i), map, depth, out e)) return false; n.SetValue(e, i); }
                r = n;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) { object e; if (!TryCopy(x, map, depth, out e)) return false; n.Add(e); }
                r = n;
                return true;
            }
            if (depth >= 10) return false;
            bool engine = t.Assembly == typeof(Object).Assembly;
            string asm = t.Assembly.GetName().Name;
            bool userSerializable = t.IsDefined(typeof(SerializableAttribute), false) && !t.Assembly.GlobalAssemblyCache
                && asm != "mscorlib" && !asm.StartsWith("System") && asm != "LitJson";
            if (!engine && !userSerializable) return false;
            // The copy takes the runtime type of v, so a derived instance held in a base-typed
            // field stays derived here; Unity's serializer, without SerializeReference, rebuilds
            // such a value as the field's declared type.
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
            CopyFields(v, copy, t, map, depth + 1);
            r = copy;
            return true;
        }
    }

    sealed class RefEq : IEqualityComparer<object>
    {
        public static readonly RefEq Instance = new RefEq();
        public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
        public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
    }
}
