// Stand-in for Unity Standard Assets' CrossPlatformInput (third-party package, not served by any registry): the scripts only import the namespace.
namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager { }
}
