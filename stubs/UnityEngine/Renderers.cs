// Stand-in for the Unity engine: Renderer, MeshRenderer, MeshFilter. Nothing is drawn; a renderer keeps its
// settings, and `material` gives each renderer its own copy of its material on first use, as Unity does.
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2, CustomProvided = 4 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        [System.NonSerialized] bool m_OwnsMaterial;   // not carried over by Instantiate: the clone copies again

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;

        /// <summary>This renderer's own material: the first get copies the shared one.</summary>
        public Material material
        {
            get
            {
                if (m_Material != null && !m_OwnsMaterial)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_OwnsMaterial = false;
            }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; m_OwnsMaterial = false; }
        }

        /// <summary>World-space box around the mesh (from the MeshFilter on the same object).</summary>
        public virtual Bounds bounds
        {
            get
            {
                Transform t = transform;
                MeshFilter mf = GetComponent<MeshFilter>();
                Mesh mesh = mf != null ? mf.sharedMesh : null;
                if (mesh == null || mesh.vertexCount == 0) return new Bounds(t.position, Vector3.zero);
                Bounds local = mesh.bounds;
                Vector3 min = local.min, max = local.max;
                var b = new Bounds(t.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
                return b;
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
        MeshRenderer() { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        [System.NonSerialized] bool m_OwnsMesh;

        MeshFilter() { }

        /// <summary>Setting assigns the mesh; the first get of a shared mesh copies it for this filter, as Unity does.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && !m_OwnsMesh) { m_Mesh = m_Mesh.Copy(); m_OwnsMesh = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_OwnsMesh = true; }
        }

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; m_OwnsMesh = false; }
        }
    }
}
