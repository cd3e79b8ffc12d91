// Stand-in of the Unity engine for running the game's scripts outside the engine: renderers, mesh filter,
// text mesh and GUI text components, which hold what is set on them and draw nothing.
using System;

namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private bool m_Instanced;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Visible here whenever the renderer is enabled and its object is active, unlike Unity,
        /// where isVisible is true only while some camera sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        /// <summary>
        /// Bounds here are a box at the transform's position, sized by lossySize, unlike Unity,
        /// which bounds the drawn mesh or sprite in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, lossySize); } }
        internal virtual Vector3 lossySize { get { return transform.lossyScale; } }

        public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new Material[] { value }; m_Instanced = false; } }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; m_Instanced = false; } }
        // As in the engine: reading material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) return null;
                if (!m_Instanced && m_Materials[0] != null) { m_Materials[0] = new Material(m_Materials[0]); m_Instanced = true; }
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value ?? new Material[0]; m_Instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; }
        internal override Vector3 lossySize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                if (sprite == null) return Vector3.zero;
                Vector3 b = sprite.bounds.size;
                return new Vector3(b.x * s.x, b.y * s.y, b.z * s.z);
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, value); } }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        /// <summary>
        /// This stub replaces the whole array, so positionCount becomes positions.Length, unlike
        /// Unity, which keeps positionCount and copies only that many points.
        /// </summary>
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; }
        public bool autodestruct { get; set; }
        /// <summary>
        /// Does nothing in this stub, which keeps no trail points, unlike Unity, which removes the
        /// trail's points.
        /// </summary>
        public void Clear() { }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Returns sharedMesh itself in this stub, or a new Mesh when there is none, unlike Unity,
        /// which gives this filter its own copy of the shared mesh.
        /// </summary>
        public Mesh mesh { get { if (m_Mesh == null) m_Mesh = sharedMesh ?? new Mesh(); return m_Mesh; } set { m_Mesh = value; sharedMesh = value; } }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float offsetZ { get; set; }
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }

    public class GUIElement : Behaviour { }

    public sealed class GUIText : GUIElement
    {
        public string text { get; set; } = "";
        public Material material { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 pixelOffset { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
    }
}
