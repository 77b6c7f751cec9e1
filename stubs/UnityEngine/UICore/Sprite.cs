// Engine stand-in: a sprite is a rectangle of a texture; nothing is drawn. A blank-art sprite has a blank
// texture of its own, as every sprite has a texture.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D m_Texture;

        Sprite() { }

        public Texture2D texture { get { return m_Texture ?? (m_Texture = new Texture2D { name = name }); } }
        public Rect rect { get { return default(Rect); } }
    }
}
