// Engine stand-in: the navigation names that scripts use (there is no navigation mesh).
namespace UnityEngine.AI
{
    public sealed class NavMeshPath { }
}
