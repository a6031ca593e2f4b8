// Stand-in for small Unity namespaces the scripts import: UnityEngine.Assertions and UnityEngine.SocialPlatforms.
namespace UnityEngine
{
	public class UnityException : System.Exception { public UnityException() { } public UnityException(string message) : base(message) { } }
	/// <summary>Immediate-mode GUI: there is no screen to draw on, so layout calls do nothing.</summary>
	public static class GUILayout { public static void Space(float pixels) { } }
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition) { if (!condition) Debug.LogError("Assertion failed"); }
		public static void IsTrue(bool condition, string message) { if (!condition) Debug.LogError(message); }
		public static void IsNotNull(object value) { if (value == null) Debug.LogError("Assertion failed: value is null"); }
		public static void IsNotNull(object value, string message) { if (value == null) Debug.LogError(message); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	// the scripts import the namespace and use nothing from it; a namespace of another assembly needs a type to exist
	public interface ILocalUser { string userName { get; } }
}
