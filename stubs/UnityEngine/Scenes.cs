// Stand-in for the Unity engine (UnityEngine): scenes (SceneManager, AsyncOperation); a scene is made by the builder registered for its name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Load requests wait in SceneLoader until World.Frame handles them at the start of the next
    /// frame. An unknown name logs the build-settings error and is dropped. A single load destroys
    /// the root objects of the loaded scenes at once. It then runs the scene's builder, whose
    /// objects wake only after the builder returns. GetActiveScene always reports isLoaded as true.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    internal static class SceneLoader
    {
        sealed class Pending { public string name; public bool additive; public AsyncOperation op; }

        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Pending> pending = new List<Pending>();

        internal static bool Request(string name, bool additive, AsyncOperation op)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            lock (pending) pending.Add(new Pending { name = name, additive = additive, op = op });
            return true;
        }

        // At the start of a frame: every requested load whose activation is allowed, in order.
        internal static void ProcessPending()
        {
            Pending[] now;
            lock (pending) now = pending.ToArray();
            foreach (Pending p in now)
            {
                if (p.op != null && !p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                lock (pending) pending.Remove(p);
                Load(p.name, p.additive);
                if (p.op != null) { p.op.progress = 1f; p.op.isDone = true; }
            }
        }

        internal static void Load(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in World.objects.ToArray())
                    if (!go.destroyed && go.transform.parentField == null && World.loaded.Contains(go.scene)) World.DestroyNow(go);
                World.loaded.Clear();
            }
            var scene = new SceneData(name);
            World.loaded.Add(scene);
            if (!additive) World.activeScene = scene;
            World.RunBuild(builders[name], scene);
        }

        internal static bool Unload(string name)
        {
            SceneData scene = World.loaded.FindLast(s => s.name == name);
            if (scene == null) return false;
            World.loaded.Remove(scene);
            if (World.activeScene == scene) World.activeScene = World.loaded.Count > 0 ? World.loaded[0] : new SceneData("");
            foreach (GameObject go in World.objects.ToArray())
                if (!go.destroyed && go.transform.parentField == null && go.scene == scene) Object.Destroy(go);
            return true;
        }

        internal static void Reset() { lock (pending) pending.Clear(); builders.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { SceneLoader.Request(sceneName, mode == LoadSceneMode.Additive, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            return SceneLoader.Request(sceneName, mode == LoadSceneMode.Additive, op) ? op : null;
        }
        public static Scene GetActiveScene() { return new Scene { name = World.activeScene.name, isLoaded = true }; }
    }
}
