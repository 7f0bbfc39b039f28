// Stand-in for the Unity engine: renderers and their assets (sprites, textures, meshes, property blocks,
// line renderer, particle system). Nothing is drawn; they keep the state the game sets for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A full-rect sprite: a quad of 4 vertices and 2 triangles over its rect of the texture.</summary>
    public class Sprite : Object
    {
        Vector2[] vertices_;
        Vector2[] uv_;

        Sprite() { }

        public Texture2D texture { get; private set; }

        /// <summary>Vertex positions in units around the pivot: bottom-left, bottom-right, top-left, top-right (a copy).</summary>
        public Vector2[] vertices => (Vector2[])vertices_.Clone();
        public ushort[] triangles => new ushort[] { 0, 2, 1, 2, 3, 1 };
        /// <summary>Each vertex's place within the texture, 0..1 (a copy).</summary>
        public Vector2[] uv => (Vector2[])uv_.Clone();

        /// <param name="pivot">Within the rect, 0..1 (0.5, 0.5 is the centre).</param>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var s = new Sprite { texture = texture };
            float left = -pivot.x * rect.width / pixelsPerUnit, right = left + rect.width / pixelsPerUnit;
            float bottom = -pivot.y * rect.height / pixelsPerUnit, top = bottom + rect.height / pixelsPerUnit;
            s.vertices_ = new[] { new Vector2(left, bottom), new Vector2(right, bottom), new Vector2(left, top), new Vector2(right, top) };
            float u0 = rect.x / texture.width, u1 = (rect.x + rect.width) / texture.width;
            float v0 = rect.y / texture.height, v1 = (rect.y + rect.height) / texture.height;
            s.uv_ = new[] { new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u0, v1), new Vector2(u1, v1) };
            return s;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTexture(string name, Texture value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public Texture GetTexture(string name) => values.TryGetValue(name, out object v) ? v as Texture : null;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        /// <summary>Fills dest with this renderer's overrides (dest is cleared first).</summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.values.Clear();
            foreach (var v in block.values) dest.values[v.Key] = v.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block.values.Clear();
            if (properties == null) return;
            foreach (var v in properties.values) block.values[v.Key] = v.Value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];

        public int positionCount => m_Positions.Length;

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    /// <summary>Keeps whether it plays and how many particles were emitted.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;

        public float duration => m_Duration;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => particleCount += count;
    }
}
