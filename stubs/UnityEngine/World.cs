// Stand-in for the Unity engine (UnityEngine): the object world behind the API (life cycle, frames, scenes, destroy queue).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every object and behaviour is kept in creation order, and Unity's life cycle is driven by
    /// reflection. Refresh makes Awake, OnEnable and OnDisable follow each object's active state.
    /// Each Frame steps Time, reads console input and activates pending scene loads. It then calls
    /// Start, FixedUpdate, Update, coroutines, invokes, Animator, LateUpdate and end-of-frame
    /// coroutines, and finally runs the destroys that are due. Message methods are looked up at any
    /// access level on the class or its bases below MonoBehaviour and cached. Exceptions they throw
    /// are logged, not passed on.
    /// </summary>
    internal sealed class SceneData
    {
        public string name;
        public SceneData(string name) { this.name = name; }
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly SceneData ddolScene = new SceneData("DontDestroyOnLoad");
        internal static SceneData activeScene, buildScene;
        internal static int deferWake;
        internal static bool beforeEndOfFrame;

        static World() { ResetScenes(); }
        internal static void ResetScenes() { loaded.Clear(); activeScene = new SceneData(""); loaded.Add(activeScene); }

        // ---- objects and components ----
        internal static void Register(GameObject go)
        {
            go.scene = buildScene ?? activeScene;
            objects.Add(go);
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            return c;
        }

        internal static bool InLoadedScene(GameObject go)
        {
            SceneData s = go.transform.root.go.scene;
            return s == ddolScene || loaded.Contains(s);
        }

        // Active, not destroyed objects of the loaded scenes (and DontDestroyOnLoad), in creation order.
        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && InLoadedScene(go)) yield return go;
        }

        // ---- life cycle ----
        internal static void Wake(MonoBehaviour mb)
        {
            if (deferWake > 0) { if (!mb.pendingWake) { mb.pendingWake = true; pending.Add(mb); } }
            else Refresh(mb);
        }

        internal static void WakePendingIfIdle()
        {
            while (deferWake == 0 && pending.Count > 0)
            {
                MonoBehaviour[] now = pending.ToArray();
                pending.Clear();
                foreach (MonoBehaviour mb in now) { mb.pendingWake = false; Refresh(mb); }
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.go.activeInHierarchy)
            {
                Coroutines.Stop(mb, c => true);
                if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
                return;
            }
            if (!mb.awoken)
            {
                if (deferWake > 0) { Wake(mb); return; }
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || !mb.go.activeInHierarchy) return;
            }
            if (mb.enabledField != mb.on)
            {
                mb.on = mb.enabledField;
                Call(mb, mb.on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void RefreshTree(Transform t)
        {
            foreach (Component c in t.go.components.ToArray()) if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
            foreach (Transform child in t.children.ToArray()) RefreshTree(child);
        }

        // ---- messages by reflection (any access level, declared on the class or a base) ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo m;
            lock (methods)
            {
                if (methods.TryGetValue(key, out m)) return m;
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.ContainsGenericParameters) { m = mi; break; }
                methods[key] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour mb, string message)
        {
            object r;
            TryCall(mb, message, null, false, out r);
            return r;
        }

        // Calls target.name() (or name(arg) when hasArg); exceptions are logged. false when there is no such method.
        internal static bool TryCall(object target, string name, object arg, bool hasArg, out object result)
        {
            result = null;
            MethodInfo m = Find(target.GetType(), name, hasArg ? 1 : 0);
            if (m == null) return false;
            try { result = m.Invoke(target, hasArg ? new[] { Convert(arg, m.GetParameters()[0].ParameterType) } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static object Convert(object arg, Type to)
        {
            if (arg == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(arg)) return arg;
            try { return to.IsEnum ? Enum.Parse(to, arg.ToString()) : System.Convert.ChangeType(arg, to, System.Globalization.CultureInfo.InvariantCulture); }
            catch (Exception) { return arg; }
        }

        // SendMessage / the console's `send`: name(value) if it takes one argument, else name().
        internal static bool CallWithArg(object target, string name, object value)
        {
            object r;
            if (value != null && TryCall(target, name, value, true, out r)) return true;
            if (TryCall(target, name, null, false, out r)) return true;
            return value == null && TryCall(target, name, null, true, out r);
        }

        // ---- builds (Boot's action, scene builders): objects made inside wake after the whole build ----
        internal static void RunBuild(Action build, SceneData scene)
        {
            SceneData before = buildScene;
            buildScene = scene;
            deferWake++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { deferWake--; buildScene = before; }
            WakePendingIfIdle();
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
        }

        internal static void ProcessDestroys()
        {
            // Destroys that come due while others are processed, such as zero-delay ones queued
            // from OnDestroy, run in further rounds within the same frame, up to 100 rounds.
            for (int guard = 0; guard < 100; guard++)
            {
                var due = new List<Object>();
                for (int i = destroyQueue.Count - 1; i >= 0; i--)
                    if (Time.timeD >= destroyQueue[i].Value - 1e-5) { due.Insert(0, destroyQueue[i].Key); destroyQueue.RemoveAt(i); }
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject) { DestroyTree(((GameObject)obj).transform); return; }
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            if (obj is Component) { DestroyComponent((Component)obj); ((Component)obj).go.components.Remove((Component)obj); return; }
            obj.destroyed = true;
        }

        static void DestroyTree(Transform t)
        {
            GameObject go = t.go;
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform child in t.children.ToArray()) DestroyTree(child);
            go.destroyed = true;
            t.destroyed = true;
            objects.Remove(go);
            if (t.parentField != null && !t.parentField.go.destroyed) t.parentField.children.Remove(t);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                Coroutines.Stop(mb, co => true);
                Coroutines.invokes.RemoveAll(i => i.owner == (object)mb);
                behaviours.Remove(mb);
                pending.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- the end: OnApplicationQuit to every live behaviour, then every object is destroyed ----
        internal static void QuitAll()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && !mb.go.isAsset) Call(mb, "OnApplicationQuit");
            foreach (GameObject go in objects.ToArray()) if (go.transform.parentField == null) DestroyTree(go.transform);
            objects.Clear();
            behaviours.Clear();
            pending.Clear();
            destroyQueue.Clear();
            Coroutines.running.Clear();
            Coroutines.invokes.Clear();
        }

        internal static void Clear()
        {
            QuitAll();
            deferWake = 0;
            buildScene = null;
            ResetScenes();
        }

        // ---- one frame ----
        internal static void Frame()
        {
            Time.Advance();
            ConsolePlayer.FrameInput();
            SceneLoader.ProcessPending();
            beforeEndOfFrame = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.on || mb.started) continue;
                mb.started = true;
                object r = Call(mb, "Start");
                if (r is IEnumerator && !mb.destroyed) mb.StartCoroutine((IEnumerator)r);
            }
            // Exactly one FixedUpdate runs per frame whenever timeScale is above 0, whatever its
            // value, where Unity runs one per fixedDeltaTime of scaled time.
            if (Time.timeScale > 0) Each("FixedUpdate");
            Each("Update");
            Coroutines.RunPhase();
            Coroutines.RunInvokes();
            Animator.Animate();
            Each("LateUpdate");
            beforeEndOfFrame = false;
            Coroutines.RunEndOfFrame();
            ProcessDestroys();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.on && mb.started) Call(mb, message);
        }
    }
}
