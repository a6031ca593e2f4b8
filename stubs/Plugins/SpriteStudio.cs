// Stand-in for the SpriteStudio player (third-party SDK, not served by any registry): a plain renderer that keeps the played animation and ends a play after a fixed number of frames.
using System;
using UnityEngine;

public static partial class Library_SpriteStudio
{
	public static class Miscellaneousness
	{
		public static class Asset
		{
			/// <summary>Instantiates the prefab as a child of the given object (local placement kept); an earlier instance is kept unless renew is asked.</summary>
			public static GameObject PrefabInstantiateChild(GameObject parent, GameObject prefab, GameObject instanceOld, bool flagRenew)
			{
				if (instanceOld != null)
				{
					if (!flagRenew) return instanceOld;
					UnityEngine.Object.Destroy(instanceOld);
				}
				return prefab == null ? null : UnityEngine.Object.Instantiate(prefab, parent.transform, false);
			}
		}
	}
}

public class Script_SpriteStudio_Root : MonoBehaviour
{
	public enum PlayStyle { NO_CHANGE }
	public delegate bool FunctionCallBackPlayEnd(Script_SpriteStudio_Root root, GameObject objectControl);

	// links set at run time by the controlling object (not serialized, so never filled with placeholders)
	[NonSerialized] public GameObject InstanceGameObjectControl;
	[NonSerialized] public Script_SpriteStudio_ManagerDraw InstanceManagerDraw;
	/// <summary>Called when a play of a limited number of times ends, with this root and the controlling object.</summary>
	public FunctionCallBackPlayEnd FunctionPlayEnd;

	/// <summary>The animation last played (-1: none yet).</summary>
	public int IndexAnimation { get; private set; } = -1;
	int framesLeft;

	/// <summary>Plays an animation timesPlay times (0: for ever); each play lasts EngineHost.AnimationFrames frames.</summary>
	public bool AnimationPlay(int indexAnimation, int timesPlay, int frameInitial, float rateTime, PlayStyle kindStylePlay, string labelStart, int frameOffsetStart, string labelEnd, int frameOffsetEnd)
	{
		if (indexAnimation < 0) return false;
		IndexAnimation = indexAnimation;
		framesLeft = timesPlay > 0 ? timesPlay * Math.Max(1, EngineHost.AnimationFrames) : 0;
		return true;
	}

	void Update()
	{
		if (framesLeft <= 0 || --framesLeft > 0) return;
		FunctionPlayEnd?.Invoke(this, InstanceGameObjectControl);
	}
}

public class Script_SpriteStudio_ManagerDraw : MonoBehaviour { }
