// Stand-in for Unity's Standard Assets image effects: the scripts only import the namespace.
namespace UnityStandardAssets.ImageEffects
{
	internal static class ImageEffectsNamespace { }
}
