// Stand-in for SocialWorker (third-party SDK, not served by any registry): posts to LINE and answers through the callback.
using System;
using System.IO;
using UnityEngine;

namespace SWorker
{
	public enum SocialWorkerResult { SUCCEEDED, NO_APPLICATIONS, ERROR, CANCELLED }

	public static class SocialWorker
	{
		/// <summary>The stand-in's own setting (not SDK API): how the LINE app answers a post. A test may change it.</summary>
		public static SocialWorkerResult LineAnswer = SocialWorkerResult.SUCCEEDED;
		/// <summary>The last message handed to LINE.</summary>
		public static string LastMessage;

		/// <summary>Posts the message (and the image file, when a path is given) to LINE; a missing image file is an error.</summary>
		public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			LastMessage = message;
			var r = !string.IsNullOrEmpty(imagePath) && !File.Exists(imagePath) ? SocialWorkerResult.ERROR : LineAnswer;
			EngineHost.After(2, () => onResult?.Invoke(r));
		}
	}
}
