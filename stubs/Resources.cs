// Stand-in for Unity's Resources (placeholder files under <app base>/Assets/Resources give blank assets),
// SceneManager (scene loads take effect at the end of the frame; the host builds the scene in sceneLoaded)
// and UnityEngine.Events.UnityAction.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        // Resolves a folder under Resources ignoring case, as Unity does; null when missing.
        static string Dir(string rel)
        {
            var d = Root;
            if (!Directory.Exists(d)) return null;
            foreach (var part in rel.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                d = Directory.GetDirectories(d).FirstOrDefault(x => string.Equals(Path.GetFileName(x), part, StringComparison.OrdinalIgnoreCase));
                if (d == null) return null;
            }
            return d;
        }

        static IEnumerable<string> Files(string dir) => Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal);

        static Object Make(string file, Type type)
        {
            var key = (file, type);
            if (cache.TryGetValue(key, out var o) && !o.destroyed) return o;
            var name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(Object))
            {
                var ext = Path.GetExtension(file).ToLowerInvariant();
                type = ext == ".prefab" ? typeof(GameObject) : ext == ".wav" || ext == ".mp3" || ext == ".ogg" ? typeof(AudioClip)
                    : ext == ".mat" ? typeof(Material) : ext == ".png" || ext == ".jpg" || ext == ".psd" || ext == ".tga" ? typeof(Texture2D) : typeof(Object);
            }
            // The type asked for is always made, whatever the file holds. A placeholder foo.wav
            // loaded as Texture2D gives a Texture2D, and a Component type gives a new GameObject
            // carrying that component. Unity instead returns null for an asset of another type.
            if (type == typeof(GameObject)) o = new GameObject(name, true, false);
            else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name, true, false).AddComponent(type);
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract) { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
            else return null;
            return cache[key] = o;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Replace('\\', '/').TrimEnd('/');
            int cut = path.LastIndexOf('/');
            var dir = Dir(cut < 0 ? "" : path.Substring(0, cut));
            var name = path.Substring(cut + 1);
            var file = dir == null ? null : Files(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : Make(file, systemTypeInstance);
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Dir(path);
            if (dir == null) return new Object[0];
            return Directory.GetDirectories(dir, "*", SearchOption.AllDirectories).Prepend(dir).SelectMany(Files)
                .Select(f => Make(f, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var r = new List<Object>();
            foreach (var g in Engine.objects)
            {
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (var c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            foreach (var o in cache.Values) if (!o.destroyed && !(o is GameObject) && !(o is Component) && type.IsInstanceOfType(o)) r.Add(o);
            return r.ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        /// <summary>
        /// The name is built from the build index (index 2 gives Scene2), unlike Unity, which gives
        /// the scene file's name.
        /// </summary>
        public string name => "Scene" + buildIndex;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        internal static void RaiseLoaded(int index)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                try { h(new Scene { buildIndex = index }, LoadSceneMode.Single); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
