// Engine stand-in: shaders are names; global shader properties and keywords are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
        static readonly HashSet<string> s_Keywords = new HashSet<string>();

        Shader() { }
        internal Shader(string name) { this.name = name; }

        /// <summary>The shader of that name: the same object for the same name.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Found)
            {
                if (!s_Found.TryGetValue(name, out Shader s) || !s) s_Found[name] = s = new Shader(name);
                return s;
            }
        }

        /// <summary>A stable id for a property name (an FNV-1a hash; the same name gives the same id in every run).</summary>
        public static int PropertyToID(string name)
        {
            if (name == null) name = "";
            lock (s_Ids)
            {
                if (s_Ids.TryGetValue(name, out int id)) return id;
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                return s_Ids[name] = (int)h;
            }
        }

        public static void WarmupAllShaders() { }

        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
        public static void SetGlobalFloat(string name, float value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalColor(string name, Color value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalTexture(string name, Texture value) { s_Globals[PropertyToID(name)] = value; }
    }
}
