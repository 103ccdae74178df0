// Stand-in for Unity's rendering types: Camera, Renderer, Material, Texture, Sprite, ParticleSystem, Animator, GUI.
// They keep the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (g.tag == "MainCamera" && g.InScene && g.activeInHierarchy)
                        foreach (var c in g.comps) if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                return null;
            }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
    }

    public class Material : Object
    {
        Material() { }
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; offsets = new Dictionary<string, Vector2>(source.offsets); }
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    // material returns the assigned material itself (no per-renderer copy is made).
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, object> values;
        Dictionary<string, object> V => values ??= new Dictionary<string, object>();
        T Get<T>(string n) => V.TryGetValue(n, out var v) && v is T t ? t : default;
        /// <summary>
        /// Any parameter name is stored and nothing is animated, whereas Unity warns about a name
        /// its controller lacks and the value drives the animation state machine.
        /// </summary>
        public void SetBool(string name, bool value) => V[name] = value;
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
