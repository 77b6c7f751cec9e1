// Engine stand-in: on blank art (a placeholder object, no prefab behind it) a UI control's missing parts
// are made on demand under the names Unity's default controls use, so scripts find what the prefab had.
namespace UnityEngine.UI
{
    internal static class BlankArt
    {
        /// <summary>The T at the path under the owner, made when missing, if the owner is blank art; else null.</summary>
        internal static T Part<T>(Component owner, string path) where T : Component
        {
            if (owner == null || owner.gameObject == null || !owner.gameObject.m_Placeholder) return null;
            Transform t = path.Length == 0 ? owner.transform : owner.transform.Find(path);
            return t != null ? t.GetComponent<T>() : null;
        }
    }
}
