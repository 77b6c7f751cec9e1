// Engine stand-in: a mesh, which holds nothing here; nothing is uploaded or drawn.
namespace UnityEngine
{
    public sealed class Mesh : Object { }
}
