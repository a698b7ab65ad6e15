// Stand-in for the Unity engine (UnityEngine): Application (platform, reachability, data folders, old level API).
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever machine runs it, unlike Unity, which reports
        /// the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get { return ConsolePlayer.Reachability; } }
        public static string dataPath { get { return Folder("Data"); } }
        public static string persistentDataPath { get { return Folder("persistent"); } }
        static string Folder(string sub)
        {
            string dir = Path.Combine(ConsolePlayer.DataFolder, sub);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string loadedLevelName { get { return World.activeScene.name; } }
        public static void LoadLevelAdditive(string name) { SceneLoader.Request(name, true, null); }
        public static bool UnloadLevel(string name) { return SceneLoader.Unload(name); }
    }
}
