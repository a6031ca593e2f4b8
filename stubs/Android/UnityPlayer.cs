// Stand-in for the Java classes com.unity3d.player.UnityPlayer and the activity it holds (Android, not rebuilt): currentActivity, its context, package manager, window manager and display, and UnitySendMessage.
using UnityEngine;
using android.content.pm;
using android.util;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static readonly android.app.Activity currentActivity = new android.app.Activity();

		// Delivers a message as the player does: to the object found by name, with a string argument.
		public static void UnitySendMessage(string obj, string method, string msg)
		{
			var go = GameObject.Find(obj);
			if (go == null) Debug.Log("UnitySendMessage: object " + obj + " not found");
			else go.SendMessage(method, msg ?? "");
		}
	}
}

namespace android.app
{
	// The activity is its own application context here.
	public class Activity
	{
		readonly PackageManager packageManager = new PackageManager();
		readonly android.view.WindowManager windowManager = new android.view.WindowManager();
		public Activity getApplicationContext() => this;
		public PackageManager getPackageManager() => packageManager;
		public string getPackageName() => Application.identifier;
		public android.view.WindowManager getWindowManager() => windowManager;
	}
}

namespace android.view
{
	public class WindowManager
	{
		readonly Display display = new Display();
		public Display getDefaultDisplay() => display;
	}

	public class Display
	{
		// density is dpi / 160, as Android defines it.
		public void getMetrics(DisplayMetrics outMetrics)
		{
			outMetrics.density = Screen.dpi / 160f;
			outMetrics.widthPixels = Screen.width;
			outMetrics.heightPixels = Screen.height;
		}
	}
}
