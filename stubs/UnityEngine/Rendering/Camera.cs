// Engine stand-in: a camera that renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
