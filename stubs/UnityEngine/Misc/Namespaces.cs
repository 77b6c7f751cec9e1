// Engine stand-in: namespaces that scripts import; each holds the least that makes it exist.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
