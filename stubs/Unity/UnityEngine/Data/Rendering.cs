// Stand-in for the engine: renderers, materials, shaders, textures, sprites, meshes, lights and gizmos as plain data; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _m; bool _own;
        public bool enabled { get; set; } = true;
        // a renderer comes with a default material, as a new primitive has one
        public Material sharedMaterial { get => _m ??= new Material((Shader)null); set { _m = value; _own = false; } }
        // first access gives this renderer its own copy, which then is also its sharedMaterial
        public Material material
        {
            get { if (!_own) { _m = new Material(sharedMaterial); _own = true; } return _m; }
            set { _m = value; _own = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; mainTextureOffset = source.mainTextureOffset;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
        }
        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public bool HasProperty(string name) => _colors.ContainsKey(name) || _floats.ContainsKey(name);
        public Color GetColor(string name) => _colors.TryGetValue(name, out var c) ? c : default;
        public void SetColor(string name, Color value) => _colors[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out var f) ? f : 0;
        public void SetFloat(string name, float value) => _floats[name] = value;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// mipChain is ignored here, while Unity builds mipmap levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        { this.width = width; this.height = height; this.format = format; }
        public TextureFormat format { get; }
        // nothing is drawn, so there are no screen pixels to read: the texture stays blank
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply() { }
        // a real baseline JPEG of the blank (uniform grey) image of this size
        public byte[] EncodeToJPG(int quality = 75)
        {
            // quality is ignored here, while Unity's encoder uses it to set the compression.
            var o = new MemoryStream();
            void W(params int[] b) { foreach (var x in b) o.WriteByte((byte)x); }
            W(0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0);
            for (int i = 0; i < 64; i++) W(1);
            W(0xFF, 0xC0, 0, 11, 8, height >> 8, height & 255, width >> 8, width & 255, 1, 1, 0x11, 0);
            foreach (var t in new[] { 0x00, 0x10 }) { W(0xFF, 0xC4, 0, 20, t, 1); for (int i = 0; i < 16; i++) W(0); }
            W(0xFF, 0xDA, 0, 8, 1, 1, 0, 0, 63, 0);
            // each 8x8 block: DC difference 0 and end-of-block, one 1-bit code each; padding bits are 1
            long bits = 2L * ((width + 7) / 8) * ((height + 7) / 8);
            for (long i = 0; i < bits / 8; i++) W(0);
            if (bits % 8 != 0) W(0xFF >> (int)(bits % 8));
            W(0xFF, 0xD9);
            return o.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// The pivot is stored as given. Unity takes it as a fraction of the rect and reports
        /// Sprite.pivot in pixels, so Create with pivot (0.5, 0.5) on a 100x100 rect reads back
        /// (50, 50) in Unity but (0.5, 0.5) here.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class Mesh : Object { }
    public class MeshFilter : Component { public Mesh mesh { get; set; } }

    public class Light : Behaviour { public Color color { get; set; } = Color.white; }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
