// Engine stand-in: namespaces that scripts import; each holds the least that makes it exist.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) Debug.Assert(false, message ?? "Assertion failed"); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
