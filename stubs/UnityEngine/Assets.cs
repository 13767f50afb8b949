// Stand-in for the Unity engine: asset objects (TextAsset, Sprite, Material, Shader, Mesh, AudioClip).
// Placeholders are blank: the host creates them with the constructors below.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; name = ""; }

        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }

    public sealed class Sprite : Object
    {
        /// <summary>Host: a blank placeholder sprite (1 x 1 pixel texture).</summary>
        public Sprite(string name) : this(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 100f) { this.name = name; }

        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            this.pixelsPerUnit = pixelsPerUnit;
            name = "";
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite(texture, rect, pivot, pixelsPerUnit); }

        public Texture2D texture { get; }
        public Rect rect { get; }
        public Vector2 pivot { get; }
        public float pixelsPerUnit { get; }
    }

    public class Shader : Object
    {
        Shader(string name) { this.name = name; }

        /// <summary>Any name is found (there are no shader files).</summary>
        public static Shader Find(string name) { return name == null ? null : new Shader(name); }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        /// <summary>Host: a blank placeholder material (white).</summary>
        public Material(string name) : this(Shader.Find("Standard")) { this.name = name; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
            m_Colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            name = source.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float f) ? f : 0f; }

        public void CopyPropertiesFromMaterial(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];
        Color[] m_Colors = new Color[0];
        Bounds m_Bounds;

        public Mesh() { name = ""; }

        /// <summary>Setting vertices recalculates the bounds, as Unity does.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                int[] t = value ?? new int[0];
                // Only the index range is checked here. Unity also rejects, with an error, an
                // index array whose length is not a multiple of three. This stub stores such an
                // array.
                foreach (int i in t)
                    if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                m_Triangles = (int[])t.Clone();
            }
        }

        /// <summary>
        /// Any length is stored here. Unity logs an error and ignores a colors array whose length
        /// differs from the vertex count.
        /// </summary>
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); } }
        public int vertexCount { get { return m_Vertices.Length; } }
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            m_Colors = new Color[0];
            m_Bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = default(Bounds); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        internal Mesh Copy()
        {
            var m = (Mesh)CloneAsset();
            m.name = name + " Instance";
            return m;
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Host: a silent placeholder clip of the given length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }
}
