// Engine stand-in: renderers that draw nothing but keep their materials and sorting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        int m_SortingOrder, m_SortingLayerID;
        string m_SortingLayerName = "Default";

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        /// <summary>This renderer's own copy of the first material: made (named "... (Instance)") on first use.</summary>
        public Material material
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] = Own(m_Materials[0]) : null; }
            set { sharedMaterial = value; }
        }
        /// <summary>Own copies of all the materials, as for material.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) m_Materials[i] = Own(m_Materials[i]);
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>The materials as they are, shared with other renderers: no material is copied.</summary>
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } }

        MaterialPropertyBlock m_Block = new MaterialPropertyBlock();
        /// <summary>Per-renderer values laid over the shared materials' own; the block given is filled with a copy.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.m_Matrices = new Dictionary<int, Matrix4x4>(m_Block.m_Matrices); }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block.m_Matrices = new Dictionary<int, Matrix4x4>(properties.m_Matrices); }

        static Material Own(Material m)
        {
            if (m == null || m.m_Instance) return m;
            return new Material(m) { name = m.name + " (Instance)", m_Instance = true };
        }
    }

    /// <summary>Property values for one renderer, set without copying its materials.</summary>
    public class MaterialPropertyBlock
    {
        internal Dictionary<int, Matrix4x4> m_Matrices = new Dictionary<int, Matrix4x4>();
        public void SetMatrix(string name, Matrix4x4 value) { m_Matrices[Shader.PropertyToID(name)] = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public int numPositions { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, Math.Max(0, value)); } }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
