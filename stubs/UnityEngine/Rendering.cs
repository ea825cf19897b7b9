// Stand-in for the Unity engine: renderers, materials, shaders, textures, sprites, meshes and fonts (state only, nothing drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public partial class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; }
        /// <summary>
        /// Visibility here depends only on the enabled flag and the GameObject's active state,
        /// while in Unity isVisible means some camera sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material material
        {
            // Returns the shared material itself, creating a Standard one if none is set, while
            // Unity assigns and returns a copy of the shared material.
            get { if (sharedMaterial == null) sharedMaterial = new Material(Shader.Find("Standard")); return sharedMaterial; }
            set { sharedMaterial = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; } }
        /// <summary>
        /// Only the array is cloned, so the Material objects stay shared, while Unity makes a copy
        /// of each material.
        /// </summary>
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public SkinQuality quality { get; set; }
    }

    public partial class Shader : Object
    {
        static readonly HashSet<string> s_Keywords = new HashSet<string>();
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        /// <summary>
        /// Never gives null here, because an unknown name gets a new Shader that is cached per
        /// name, while Unity returns null when no shader is found.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Found.TryGetValue(name ?? "", out s)) s_Found[name ?? ""] = s = new Shader { name = name };
            return s;
        }
        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_Keywords.Contains(keyword); }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        T Get<T>(string name) { object v; return m_Props.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        public bool HasProperty(string name) { return m_Props.ContainsKey(name); }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get<float>(name); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
    }

    public partial class Texture : Object
    {
        protected int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public partial class Texture2D : Texture
    {
        static Texture2D s_White;
        Color32[] m_Pixels = new Color32[0];
        byte[] m_Bytes;
        public static Texture2D whiteTexture { get { if ((object)s_White == null) { s_White = new Texture2D(4, 4); s_White.Fill(new Color32(255, 255, 255, 255)); } return s_White; } }
        public Texture2D() { }
        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }

        void Resize(int w, int h) { m_Width = Math.Max(w, 0); m_Height = Math.Max(h, 0); m_Pixels = new Color32[m_Width * m_Height]; m_Bytes = null; }
        void Fill(Color32 c) { for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c; }
        int Index(int x, int y) { return Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1); }

        public Color GetPixel(int x, int y) { return m_Pixels.Length == 0 ? new Color(0f, 0f, 0f, 0f) : (Color)m_Pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
            m_Bytes = null;
        }
        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_Pixels, colors.Length);
            m_Bytes = null;
        }
        /// <summary>
        /// Empty here, so nothing is read from the active render target, unlike Unity.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>
        /// Never decodes the image: a PNG header only sets the size (other data gives 8x8), the
        /// pixels stay all zero, and the bytes are kept for EncodeToPNG, while Unity decodes the
        /// pixels.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null) return false;
            int w = 8, h = 8;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            Resize(w, h);
            m_Bytes = (byte[])data.Clone();
            return true;
        }

        public byte[] EncodeToPNG()
        {
            if (m_Bytes != null) return (byte[])m_Bytes.Clone();
            var raw = new MemoryStream();
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++) { Color32 c = m_Pixels[y * m_Width + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)m_Width); WriteBE(ihdr, 4, (uint)m_Height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            WriteBE(tail, 0, ~crc);
            s.Write(tail, 0, 4);
        }
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
        public int depth { get; set; }
        public int antiAliasing { get; set; } = 1;
        /// <summary>
        /// True whenever both sizes are positive, whether or not Create has run, while in Unity it
        /// stays false until Create is called.
        /// </summary>
        public bool IsCreated() { return m_Width > 0 && m_Height > 0; }
        public bool Create() { return IsCreated(); }
        public void Release() { }
    }

    public partial class Sprite : Object
    {
        public Sprite() { }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public partial class Mesh : Object
    {
        public Mesh() { }
        public Bounds bounds { get; set; }
        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        /// <summary>
        /// Combines only bounds here, taken from the eight corners of each mesh's bounds and moved
        /// by its matrix when useMatrices is set, while Unity merges the vertex data.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            bool any = false;
            Vector3 min = Vector3.zero, max = Vector3.zero;
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                Bounds b = ci.mesh.bounds;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = b.center + Vector3.Scale(b.extents, new Vector3((i & 1) != 0 ? 1 : -1, (i & 2) != 0 ? 1 : -1, (i & 4) != 0 ? 1 : -1));
                    if (useMatrices) p = ci.transform.MultiplyPoint(p);
                    min = any ? Vector3.Min(min, p) : p;
                    max = any ? Vector3.Max(max, p) : p;
                    any = true;
                }
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public partial struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public partial class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        /// <summary>
        /// Returns the shared mesh itself, not the copy that Unity makes.
        /// </summary>
        public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
    }

    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }
}
