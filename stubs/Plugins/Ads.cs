// Stand-in for the maio and i-mobile ad SDKs (third-party SDKs, not served by any registry): an ad is ready after start, plays for a fixed number of frames and answers through the SDK events and callbacks; shown ad views are kept in Views.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Maio
{
	const string Zone = "";
	const int AdFrames = 30;
	static bool ready;

	/// <summary>The stand-in's own setting (not SDK API): the viewer skips the next ad. A test may set it.</summary>
	public static bool Skips;

	public static string PluginVersion => "stand-in";

	public static event Action OnInitialized;
	public static event Action<string, bool> OnChangedCanShow;
	public static event Action<string> OnStartAd, OnClickedAd, OnClosedAd;
	public static event Action<string, int, bool, string> OnFinishedAd;
	public static event Action<string, string> OnFailed;

	/// <summary>Starts the SDK; an ad is ready a few frames later.</summary>
	public static void Start(string mediaId)
	{
		if (ready) return;
		EngineHost.After(2, () =>
		{
			if (ready) return;
			ready = true;
			OnInitialized?.Invoke();
			OnChangedCanShow?.Invoke(Zone, true);
		});
	}

	public static bool CanShow() => ready;

	/// <summary>Plays the ad to its end (or to a skip), then closes it.</summary>
	public static void Show()
	{
		if (!ready) { EngineHost.After(1, () => OnFailed?.Invoke(Zone, "AdStockOut")); return; }
		bool skipped = Skips;
		Skips = false;
		EngineHost.After(1, () => OnStartAd?.Invoke(Zone));
		EngineHost.After(1 + AdFrames, () => OnFinishedAd?.Invoke(Zone, (int)Math.Round(AdFrames * EngineHost.FrameTime), skipped, ""));
		EngineHost.After(2 + AdFrames, () => OnClosedAd?.Invoke(Zone));
	}
}

/// <summary>The display's scale factor (density: dots per inch over 160).</summary>
public static class DeviceDisplay
{
	public static float scaleFactor => Screen.dpi / 160f;
}

namespace IMobileSDK.Native.AOT
{
	public class IMobileNativeAdObject
	{
		GameObject clickListener;
		public string AdTitle { get; internal set; }
		/// <summary>A blank placeholder image (ad art is not served here).</summary>
		public Texture2D AdImage { get; internal set; }
		/// <summary>The object whose click opens the ad.</summary>
		public void setClickListener(GameObject listener) { clickListener = listener; }
	}

	public static class IMobileSdkAdsUnityPlugin
	{
		public enum AdType { Banner250 }

		/// <summary>An ad view shown on the screen: its spot, place (dp from the top left) and visibility.</summary>
		public class View { public string spotId; public int left, top; public bool visible; }

		static readonly HashSet<string> started = new HashSet<string>();
		/// <summary>The views shown, by id - 1.</summary>
		public static readonly List<View> Views = new List<View>();

		public static void registerInline(string publisherId, string mediaId, string spotId) { }
		public static void start(string spotId) { started.Add(spotId); }

		/// <summary>Answers a few frames later with one native ad for a started spot (none otherwise).</summary>
		public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> callback, bool flag)
		{
			var ads = started.Contains(spotId) ? new[] { new IMobileNativeAdObject { AdTitle = "Ad", AdImage = new Texture2D(1, 1) { name = "AdImage" } } } : new IMobileNativeAdObject[0];
			EngineHost.After(2, () => callback?.Invoke(ads));
		}

		/// <summary>Shows an ad view at the given place (in dp from the top left) and returns its id.</summary>
		public static int show(string spotId, AdType type, int left, int top)
		{
			Views.Add(new View { spotId = spotId, left = left, top = top, visible = true });
			return Views.Count;
		}

		public static void setVisibility(int adViewId, bool visible) { if (adViewId > 0 && adViewId <= Views.Count) Views[adViewId - 1].visible = visible; }
	}
}
