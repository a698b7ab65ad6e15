// Stand-in for the Unity engine (UnityEngine): the console player, the host that runs frames and takes typed commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static partial class ConsolePlayer
    {
        public static string DataFolder = "./data";
        public static string ResourcesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
        /// <summary>What Application.internetReachability answers (tests may set NotReachable).</summary>
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        static Stopwatch runClock;
        static double runWaitUntil;

        // Implemented by the input/UI part of the stand-in (click, touch, release, drag; Input state each frame).
        static partial void OnInputCommand(string verb, string[] args, TextWriter output, ref bool handled);
        static partial void OnFrameInput();
        static partial void OnReset();
        internal static void FrameInput() { OnFrameInput(); }

        public static void Configure(string[] args)
        {
            var settings = ConfigurationManager.AppSettings;
            if (settings["dataFolder"] != null) DataFolder = settings["dataFolder"];
            if (settings["resourcesFolder"] != null) ResourcesFolder = settings["resourcesFolder"];
            if (settings["hostMap"] != null) ParseHostMap(settings["hostMap"]);
            // A flag in last place has no value and is ignored; ++i skips over the value just
            // read.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data") DataFolder = args[++i];
                else if (args[i] == "--hosts") ParseHostMap(args[++i]);
            }
        }

        static void ParseHostMap(string map)
        {
            HostMap = new Dictionary<string, string>();
            foreach (string pair in map.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) HostMap[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
        }

        public static void RegisterScene(string name, Action build) { SceneLoader.builders[name] = build; }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            if (prefab.transform.parent != null) prefab.transform.SetParent(null, false);
            prefab.isAsset = true;
            prefab.scene = null;
            Resources.prefabs[path] = prefab;
            World.RefreshTree(prefab.transform);
        }

        public static void Boot(Action makeLasting, string firstScene)
        {
            World.RunBuild(makeLasting, World.ddolScene);
            if (SceneLoader.builders.ContainsKey(firstScene)) SceneLoader.Load(firstScene, false);
            else Debug.LogError("Scene '" + firstScene + "' couldn't be loaded because it has not been added to the build settings.");
        }

        public static void Frame() { World.Frame(); }
        public static void Frames(int n) { for (int i = 0; i < n; i++) World.Frame(); }
        /// <summary>
        /// This assumes 60 frames a second. For 0.1f, s * 60.0 is slightly above 6 from float
        /// error. Ceiling alone would give 7, but subtracting 1e-6 brings it back to 6 frames.
        /// </summary>
        public static void Seconds(float s) { Frames((int)Math.Ceiling(s * 60.0 - 1e-6)); }
        public static bool StepUntil(Func<bool> cond, int maxFrames = 3600)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                World.Frame();
            }
            return cond();
        }

        // An active object of the loaded scenes by name or by a path of names ("a/b/c", matching the end of its path).
        public static GameObject Find(string path)
        {
            // Slashes at either end are trimmed, so "/a" matches any active object named a, not
            // only a root object as in Unity's GameObject.Find.
            string[] parts = path.Trim().Trim('/').Split('/');
            GameObject lasting = null;
            foreach (GameObject go in World.LiveObjects())
            {
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parentField; i--; }
                if (i >= 0) continue;
                if (go.transform.root.go.scene != World.ddolScene) return go;
                if (lasting == null) lasting = go;
            }
            return lasting;
        }

        public static string Show()
        {
            var b = new StringBuilder();
            foreach (SceneData scene in World.loaded.Concat(new[] { World.ddolScene }))
            {
                var roots = World.objects.Where(g => !g.destroyed && g.transform.parentField == null && g.scene == scene && g.activeSelf).ToList();
                if (roots.Count == 0) continue;
                b.Append("[scene ").Append(scene.name).Append("]").AppendLine();
                foreach (GameObject go in roots) ShowTree(go.transform, 1, b);
            }
            return b.ToString();
        }

        static void ShowTree(Transform t, int depth, StringBuilder b)
        {
            if (!t.go.activeSelf) return;
            b.Append(' ', depth * 2).Append(t.name);
            foreach (Component c in t.go.components.ToArray())
            {
                if (c.destroyed) continue;
                string d;
                try { d = c.Describe(); }
                catch (Exception e) { d = "<" + e.GetType().Name + ">"; }
                if (d != null) b.Append(" | ").Append(d);
            }
            b.AppendLine();
            foreach (Transform child in t.children.ToArray()) ShowTree(child, depth + 1, b);
        }

        // One console command; false on quit.
        public static bool Execute(string line, TextWriter output)
        {
            string[] words = (line ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string verb = words[0].ToLowerInvariant();
            string[] args = words.Skip(1).ToArray();
            switch (verb)
            {
                case "quit":
                case "exit":
                    return false;
                case "show":
                    output.Write(Show());
                    break;
                case "send":
                    if (args.Length < 2) { output.WriteLine("usage: send PATH METHOD"); break; }
                    string path = string.Join(" ", args.Take(args.Length - 1)), method = args[args.Length - 1];
                    GameObject go = Find(path);
                    if (go == null) { output.WriteLine("no active object: " + path); break; }
                    bool any = false;
                    foreach (Component c in go.components.ToArray()) if (!c.destroyed && c is MonoBehaviour && World.CallWithArg(c, method, null)) any = true;
                    if (!any) output.WriteLine("no method " + method + " on " + path);
                    break;
                case "wait":
                    float s;
                    if (args.Length < 1 || !float.TryParse(args[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s))
                    {
                        output.WriteLine("usage: wait SECONDS");
                        break;
                    }
                    // Under Run, wait only holds back the commands after it while frames keep
                    // going in real time; outside Run it steps the frames at once.
                    if (runClock != null) runWaitUntil = runClock.Elapsed.TotalSeconds + s;
                    else Seconds(s);
                    break;
                default:
                    bool handled = false;
                    OnInputCommand(verb, args, output, ref handled);
                    if (!handled) output.WriteLine("unknown command: " + verb + " (show, click, touch, release, drag, send, wait, quit)");
                    break;
            }
            output.Flush();
            return true;
        }

        // Real time: frames at 60 a second; commands read by a background thread are run between frames.
        public static void Run(TextReader input, TextWriter output)
        {
            var queue = new ConcurrentQueue<string>();
            bool eof = false;
            var reader = new Thread(() =>
            {
                try { string l; while ((l = input.ReadLine()) != null) queue.Enqueue(l); }
                catch (Exception) { }
                Volatile.Write(ref eof, true);
            }) { IsBackground = true, Name = "console input" };
            reader.Start();
            runClock = Stopwatch.StartNew();
            runWaitUntil = 0;
            long frames = 0;
            try
            {
                while (true)
                {
                    string line;
                    bool stop = false;
                    while (runClock.Elapsed.TotalSeconds >= runWaitUntil && queue.TryDequeue(out line))
                        if (!Execute(line, output)) { stop = true; break; }
                    if (stop || Volatile.Read(ref eof) && queue.IsEmpty && runClock.Elapsed.TotalSeconds >= runWaitUntil) break;
                    World.Frame();
                    frames++;
                    // frames / 60 is where the clock should be. If the loop is more than half a
                    // second behind, the count jumps to now, so it does not run a burst of frames
                    // to catch up.
                    double ahead = frames / 60.0 - runClock.Elapsed.TotalSeconds;
                    if (ahead > 0) Thread.Sleep((int)(ahead * 1000));
                    else if (ahead < -0.5) frames = (long)(runClock.Elapsed.TotalSeconds * 60.0);
                }
            }
            finally { runClock = null; }
            World.QuitAll();
            output.Flush();
        }

        // Tests: everything goes (OnApplicationQuit and OnDestroy run); scenes, prefabs, time, input and the PlayerPrefs cache are forgotten.
        public static void Reset()
        {
            World.Clear();
            SceneLoader.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            OnReset();
        }
    }
}
