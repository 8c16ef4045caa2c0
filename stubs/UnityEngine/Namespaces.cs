// Stand-in for the UnityEngine.UI, UnityEngine.Rendering and UnityEngine.Networking namespaces (Unity engine): the game only names them in using lines.
namespace UnityEngine.UI
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class Placeholder
    {
    }
}
