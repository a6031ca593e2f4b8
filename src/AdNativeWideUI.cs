/*
 * Registers and starts an i-mobile native ad spot on Start, then requests native ad data. The
 * first returned ad's title, prefixed with "[PR]", and its image go into two UI elements, and the
 * image object becomes the ad's click target.
 */
using UnityEngine;
using UnityEngine.UI;
using IMobileSDK.Native.AOT;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class AdNativeWideUI : MonoBehaviour {	
	private const string IMOBILE_BANNER_PID = "YOUR_IMOBILE_PUBLISHER_ID";
	private const string IMOBILE_BANNER_MID = "YOUR_IMOBILE_MEDIA_ID";
	private const string IMOBILE_BANNER_SID = "YOUR_IMOBILE_NATIVE_SPOT_ID";

	/*****************************
	 * UI Attributes
	 ****************************/
#pragma warning disable 618
	public Transform GUIAdTitle;
	public Transform GUIAdImage;
#pragma warning restore 618
	void Start () {
		IMobileSdkAdsUnityPlugin.registerInline(IMOBILE_BANNER_PID, IMOBILE_BANNER_MID, IMOBILE_BANNER_SID);
		IMobileSdkAdsUnityPlugin.start(IMOBILE_BANNER_SID);

		System.Action<IMobileNativeAdObject[]> callback = (adArray) =>{
				// Only the first ad is used, and an empty array makes this index throw
				// IndexOutOfRangeException.
				IMobileNativeAdObject ad = adArray[0];
				GUIAdTitle.gameObject.GetComponent<Text>().text = "[PR]" + ad.AdTitle;
				// The sprite spans the whole texture, with its pivot at the bottom-left corner
				// (Vector2.zero).
				Sprite sp = Sprite.Create(ad.AdImage, new Rect(0, 0,
						ad.AdImage.width, ad.AdImage.height), Vector2.zero);

				GUIAdImage.gameObject.GetComponent<Image>().sprite = sp;
				// Clicks on the image object are handed to the ad through its click listener.
				ad.setClickListener(GUIAdImage.gameObject);
			}; 

		IMobileSdkAdsUnityPlugin.getNativeAdData(
			IMOBILE_BANNER_SID, callback, false);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
