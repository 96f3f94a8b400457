// Stand-in for the Unity engine: the namespace UnityEngine.Rendering, which PlatJump names but no
// script uses; a namespace exists only with a type in it, so it holds this one.
namespace UnityEngine.Rendering
{
    internal static class Placeholder
    {
    }
}
