/*
 * Places a 300x250 i-mobile rectangle banner over a UI Image placeholder. Start sizes the
 * placeholder's LayoutElement in canvas units, then waits one frame so layout has positioned the
 * image. It then converts that position to dp on Android or points on iOS and asks the SDK to show
 * the banner there. The returned ad id lets OnEnable, OnDisable and SetVisibility toggle the
 * native banner along with this component. In the editor the SDK is never called, and every step
 * appends diagnostics to sizeText.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using IMobileSDK.Native.AOT;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class AdRectangle : MonoBehaviour
{
    private const string IMOBILE_BANNER_PID = "YOUR_IMOBILE_PUBLISHER_ID";
    private const string IMOBILE_BANNER_MID = "YOUR_IMOBILE_MEDIA_ID";
    private const string IMOBILE_BANNER_SID = "YOUR_IMOBILE_RECTANGLE_SPOT_ID";
    /// <summary>
    /// The banner size in dp on Android or points on iOS, before conversion to canvas units.
    /// </summary>
    private const int AdWidth = 300;
    private const int AdHeight = 250;

    public Text sizeText;
    public Image adImageView;
    public Canvas canvas;
    /// <summary>
    /// The handle returned by show. It stays 0 until the delayed callback runs, so visibility calls
    /// made before then pass 0.
    /// </summary>
    private int adId;

    // Use this for initialization
    void Start()
    {

        if (!Application.isEditor)
        {
            IMobileSdkAdsUnityPlugin.registerInline(IMOBILE_BANNER_PID, IMOBILE_BANNER_MID, IMOBILE_BANNER_SID);
            IMobileSdkAdsUnityPlugin.start(IMOBILE_BANNER_SID);
        }

        var scaler = canvas.GetComponent<CanvasScaler>();
        Vector2 referenceResolution = scaler.referenceResolution;
        // Ratios of the canvas reference resolution to the real screen pixels, used to turn pixel
        // sizes into canvas units for the LayoutElement.
        float scaleX = referenceResolution.x / Screen.width;
        float scaleY = referenceResolution.y / Screen.height;
        float scaleFactor = DeviceDisplay.scaleFactor;
        addText("scaleFactor:" + scaleFactor);
        addText("scale x,y:" + scaleX + "," + scaleY);
        int w = AdWidth;
        int h = AdHeight;
        // Android example: at density 2, a 1080-pixel-wide screen and a 720 reference width, 300
        // dp becomes 600 px, and 600 * 720/1080 gives 400 canvas units.
        if (Application.platform == RuntimePlatform.Android)
        {
            w = (int)(DpiToPixel(w) * scaleX);
            h = (int)(DpiToPixel(h) * scaleY);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS, scaleFactor takes the role that density plays on Android, turning points
            // into pixels before the canvas ratio is applied.
            w = (int)(w * scaleFactor * scaleX);
            h = (int)(h * scaleFactor * scaleY);
        }
        addText("描画領域 w,h:" + w + "," + h);
        LayoutElement layoutElement = adImageView.GetComponent<LayoutElement>();
        layoutElement.preferredWidth = w;
        layoutElement.preferredHeight = h;

        System.Action callback = () =>
        {
            addText("Screen w,h:" + Screen.width + "," + Screen.height);
            // Read after the one-frame wait so layout has placed the image. The code treats this
            // position as screen pixels with y growing upward, and Screen.height - pos.y flips it
            // to a top-origin y.
            Vector3 pos = adImageView.transform.position;
            addText("worldPos x,y:" + pos.x + "," + (Screen.height - pos.y));

            int x = (int)(pos.x);
            int y = (int)(Screen.height - pos.y);

            // Android receives dp and iOS receives points; any other platform keeps the raw pixel
            // values.
            if (Application.platform == RuntimePlatform.Android)
            {
                x = pixelToDpi(pos.x);
                y = pixelToDpi(Screen.height - pos.y);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                x = (int)(pos.x / scaleFactor);
                y = (int)((Screen.height - pos.y) / scaleFactor);
            }
            addText("DP x:" + x);
            addText("DP y:" + y);

            // The placeholder's RectTransform gets the unscaled 300x250 size on every platform.
            adImageView.GetComponent<RectTransform>().sizeDelta = new Vector2(AdWidth, AdHeight);
            if (Application.isEditor)
            {
                adImageView.GetComponent<RectTransform>().sizeDelta = new Vector2(AdWidth, AdHeight);
            }
            else
            {
                // The returned id is the one that the later setVisibility calls pass.
                adId = IMobileSdkAdsUnityPlugin.show(IMOBILE_BANNER_SID, IMobileSdkAdsUnityPlugin.AdType.Banner250, x, y);
            }
        };

        CallWaitForOneFrame(callback);
    }
    private float getDensity()
    {
        // The fallback density is dpi over the 160 dp baseline. On Android it is replaced by
        // DisplayMetrics.density, read through JNI from the current activity.
        float density = Screen.dpi / 160f;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics");
            activity.Call<AndroidJavaObject>("getWindowManager").Call<AndroidJavaObject>("getDefaultDisplay").Call("getMetrics", metrics);
            density = metrics.Get<float>("density");
        }
        return density;
    }
    /// <summary>
    /// OnEnable also runs before Start on the first activation, when adId is still 0.
    /// </summary>
    public void OnEnable()
    {
        if (!Application.isEditor)
        {
            IMobileSdkAdsUnityPlugin.setVisibility(adId, true);
        }
    }
    public void OnDisable()
    {
        if (!Application.isEditor)
        {
            IMobileSdkAdsUnityPlugin.setVisibility(adId, false);
        }
    }

    public void SetVisibility(bool visibled)
    {
        if (!Application.isEditor)
        {
            IMobileSdkAdsUnityPlugin.setVisibility(adId, visibled);
        }
    }

    private int pixelToDpi(float px)
    {
        float density = getDensity();
        addText("pixelToDpi density:" + density);
        // Rounds to the nearest value for non-negative input: 601 px at density 2 gives 300.5 +
        // 0.5, which truncates to 301 dp.
        int dp = (int)(px / (density) + 0.5f);
        return dp;
    }
    private int DpiToPixel(int dpi)
    {
        float density = getDensity();
        addText("DpiToPixel density:" + density);
        // Rounds the same way: 300 dp at density 2.625 gives 787.5 + 0.5, which truncates to 788
        // px.
        int px = (int)((dpi * density) + 0.5f);
        return px;
    }
    public void CallWaitForOneFrame(System.Action act)
    {
        StartCoroutine(DoCallWaitForOneFrame(act));
    }

    // 1Frame待ってから処理を行いたい場合はこのメソッドを経由する
    private IEnumerator DoCallWaitForOneFrame(System.Action act)
    {
        // Yielding 0 resumes the coroutine on the next frame, so act runs one frame after the
        // call.
        yield return 0;
        act();
    }

    public void addText(string text)
    {
        // Appends rather than replaces, so sizeText collects every diagnostic line written so far.
        sizeText.text += text + "\n";
    }


    // Update is called once per frame
    void Update()
    {

    } 
}
