// Engine stand-in: a material keeps its shader and property values (by property id); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        /// <summary>One property value. A struct in a list, so Instantiate copies the values.</summary>
        struct Prop
        {
            public int id;
            public Vector4 value;
            public Texture texture;
            public Matrix4x4 matrix;
        }

        Shader m_Shader;
        List<Prop> m_Props = new List<Prop>();
        /// <summary>Made by a renderer's material/materials getter: that getter hands it back without copying again.</summary>
        internal bool m_Instance;

        Material() { m_Shader = Shader.Find("Standard"); }
        /// <summary>A null shader (one that was not found) gives the error shader, so the material still has one.</summary>
        public Material(Shader shader) { m_Shader = shader ?? Shader.Find("Hidden/InternalErrorShader"); }
        public Material(Material source) { m_Shader = source.m_Shader; CopyPropertiesFromMaterial(source); name = source.name; }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        /// <summary>Nothing is drawn: always succeeds.</summary>
        public bool SetPass(int pass) { return true; }
        public void CopyPropertiesFromMaterial(Material mat) { if (mat != null) m_Props = new List<Prop>(mat.m_Props); }

        int Index(int id) { for (int i = 0; i < m_Props.Count; i++) if (m_Props[i].id == id) return i; return -1; }
        Prop Get(int id) { int i = Index(id); return i >= 0 ? m_Props[i] : new Prop { id = id, matrix = Matrix4x4.identity }; }
        void Set(Prop p) { int i = Index(p.id); if (i >= 0) m_Props[i] = p; else m_Props.Add(p); }
        void SetValue(string name, Vector4 v) { Prop p = Get(Id(name)); p.value = v; Set(p); }
        static int Id(string name) { return Shader.PropertyToID(name); }
        /// <summary>A texture's scale (xy) and offset (zw) are kept under the texture's name with this suffix.</summary>
        const string k_ST = "_ST";

        /// <summary>True for a property that was set on this material (there is no real shader to ask).</summary>
        public bool HasProperty(string name) { return Index(Id(name)) >= 0; }

        public void SetFloat(string name, float value) { SetValue(name, new Vector4(value, 0f, 0f, 0f)); }
        public float GetFloat(string name) { return Get(Id(name)).value.x; }

        public void SetColor(string name, Color value) { SetValue(name, value); }
        /// <summary>An unset colour reads as white.</summary>
        public Color GetColor(string name) { int i = Index(Id(name)); return i >= 0 ? (Color)m_Props[i].value : Color.white; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetMatrix(string name, Matrix4x4 value) { Prop p = Get(Id(name)); p.matrix = value; Set(p); }

        public void SetTexture(string name, Texture value) { Prop p = Get(Id(name)); p.texture = value; Set(p); }

        Vector4 ScaleOffset(string name) { int i = Index(Id(name + k_ST)); return i >= 0 ? m_Props[i].value : new Vector4(1f, 1f, 0f, 0f); }
        public void SetTextureOffset(string name, Vector2 value) { Vector4 v = ScaleOffset(name); v.z = value.x; v.w = value.y; SetValue(name + k_ST, v); }
        public void SetTextureScale(string name, Vector2 value) { Vector4 v = ScaleOffset(name); v.x = value.x; v.y = value.y; SetValue(name + k_ST, v); }
        public Vector2 GetTextureScale(string name) { Vector4 v = ScaleOffset(name); return new Vector2(v.x, v.y); }
    }
}
