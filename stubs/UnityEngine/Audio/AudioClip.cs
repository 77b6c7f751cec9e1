// Engine stand-in: sound clips that play nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
