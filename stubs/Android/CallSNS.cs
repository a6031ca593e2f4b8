// Stand-in for the SNS plugin's Java class CallSNS, under the Java name the scripts give (Android, not rebuilt): the Twitter share plugin; answers OnTwitterResult to the object SNSConnector a few frames later.
using UnityEngine;
using com.unity3d.player;

namespace jp.co.sysator.snsplugin
{
	public static class CallSNS
	{
		/// <summary>Answer of the share sheet: "1" posted (default), "0" cancelled, "3" no Twitter app, "4" error. Tests set it.</summary>
		public static string Result = "1";
		public static string LastText, LastImagePath;

		public static void PostTwitter(string text, string imagePath)
		{
			LastText = text;
			LastImagePath = imagePath;
			var result = Result;
			EngineHost.After(2, () => UnityPlayer.UnitySendMessage("SNSConnector", "OnTwitterResult", result));
		}
	}
}
