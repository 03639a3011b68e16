// Stand-in for the Unity engine (UnityEngine.Video): only the namespace, for a `using` no code relies on.
namespace UnityEngine.Video
{
    internal static class VideoNamespacePlaceholder { }
}
