// Stand-in for UnityEngine.Audio: the scripts only import the namespace.
namespace UnityEngine.Audio
{
	internal static class AudioNamespace { }
}
