// Stand-in for the Unity engine (UnityEngine): Resources.Load (registered prefabs, else sprites read from ResourcesFolder/PATH.png).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which loads any asset type from Resources, every other asset type gives null
    /// here. A PNG becomes a sprite with a centred pivot, loaded once per path and cached until
    /// Reset.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab) && prefab)
            {
                if (type.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            if (type != typeof(Object) && type != typeof(Sprite)) return null;
            Sprite sprite;
            if (sprites.TryGetValue(path, out sprite)) return sprite;
            string file = Path.Combine(ConsolePlayer.ResourcesFolder, path + ".png");
            if (!File.Exists(file)) return null;
            var tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(file));
            tex.name = Path.GetFileNameWithoutExtension(file);
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            sprite.name = tex.name;
            sprites[path] = sprite;
            return sprite;
        }

        internal static void Reset() { prefabs.Clear(); sprites.Clear(); }
    }
}
