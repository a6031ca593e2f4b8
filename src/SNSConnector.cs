/*
 * Posts shared content to Twitter, LINE or Facebook and reports the outcome through one static
 * callback. Share creates a single connector object from a prefab on first use; its Awake starts
 * or activates the Facebook SDK. Share then stores the caller's callback in snsResult and copies
 * any image to a local cache file for Twitter and LINE image posts. Finally it calls an Android
 * plugin, SocialWorker or the Facebook SDK. Each route answers through its own handler, which
 * turns the platform's result into an SNS_RESULT and invokes snsResult.
 */
using Facebook.Unity;
using SWorker;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class SNSConnector : MonoBehaviour {

    /// <summary>
    /// Outcome passed to the callback; each handler sets exactly one flag per result.
    /// </summary>
    public class SNS_RESULT{
        public bool successful;
        public bool cancelled;
        public bool noApplication;
        public bool error;
    }

    public delegate void SNSResult(SNS_RESULT result);
    /// <summary>
    /// Shared by all handlers and replaced on every Share call, so only the latest caller is
    /// notified.
    /// </summary>
    public static SNSResult snsResult;

    /// <summary>
    /// Created at most once per run by Share and kept in this static field.
    /// </summary>
    private static GameObject snsConnectorObject;
    private static string snsConnectorPrefabPath = "Common/SNS/SNSConnector";

    #region Facebook

    private void Awake()
    {
        if (!FB.IsInitialized)
        {
            // InitCallback logs whether setup worked, and OnHideUnity pauses the game while the
            // SDK hides it.
            FB.Init(InitCallback, OnHideUnity);
        }
        else {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            Debug.Log("Facebook SDKの初期化が完了しました。");
        }
        else
        {
            Debug.Log("Facebook SDKの初期化に失敗しました");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 stops scaled time while the game is hidden, and 1 resumes it.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    #endregion

    #region SNS
    /// <summary>
    /// Coroutine in which content.snsKind selects the route; result receives the outcome from a
    /// handler later, not when this coroutine finishes.
    /// </summary>
    public static IEnumerator Share(SNSContentBase content, SNSResult result)
    {
        if (snsConnectorObject == null) {
            snsConnectorObject = Instantiate(Resources.Load<GameObject>(snsConnectorPrefabPath));
            snsConnectorObject.name = "SNSConnector";
            // Waits one frame after creating the connector before posting.
            yield return null;
        }

        snsResult = new SNSResult(result);

        string imagePath = string.Empty;

        if (content.snsKind == SNSContentBase.SNS_KIND.TWITTER || content.snsKind == SNSContentBase.SNS_KIND.LINE_IMAGE) {
            if (!string.IsNullOrEmpty(content.imagePath))
            {
                // WWW loads imagePath as a URL. Its bytes are written to tmpImage.png in the
                // temporary cache, replacing the file from any earlier share.
                var www = new WWW(content.imagePath);
                yield return www;

                var tmpImagePath = Application.temporaryCachePath + "/tmpImage.png";

                File.WriteAllBytes(tmpImagePath, www.bytes);

                imagePath = tmpImagePath;
            }
        }

        switch (content.snsKind)
        {
            case SNSContentBase.SNS_KIND.TWITTER:
                Debug.Log("Androidのためプラグインを呼び出します。");
                AndroidJavaClass plugin = new AndroidJavaClass("jp.co.sysator.snsplugin.CallSNS");
                Debug.Log("Androidプラグインを取得しました。");
                // The posted text is the description, URL and hash tag joined by single spaces;
                // imagePath stays empty when no image was given.
                plugin.CallStatic("PostTwitter", content.description + " " + content.URL + " " + content.hashTag, imagePath);
                break;
            case SNSContentBase.SNS_KIND.LINE_IMAGE:
                SocialWorker.PostLine(content.description, imagePath, socialWorkerResult);
                break;
            case SNSContentBase.SNS_KIND.LINE_MESSAGE:
                // LINE_MESSAGE skips the image copy above, so imagePath is always empty here.
                SocialWorker.PostLine(content.description, imagePath, socialWorkerResult);
                break;
            case SNSContentBase.SNS_KIND.FACEBOOK_LINK:
                FBShareLink(content);
                break;
            case SNSContentBase.SNS_KIND.FACEBOOK_FEED:
                FBShareFeed(content);
                break;
        }
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// content.URL and content.imagePath are parsed by new Uri, which throws on anything that is
    /// not an absolute URI, so both must be full URLs; FBShareFeed has the same rule.
    /// </summary>
    static void FBShareLink(SNSContentBase content)
    {
        var link = new Uri(content.URL);
        var linkName = content.title;
        var linkDescription = content.description;
        var picture = new Uri(content.imagePath);

        FB.ShareLink(link, linkName, linkDescription, picture, HandleResult);
    }

    static void FBShareFeed(SNSContentBase content)
    {
        var toId = string.Empty;
        var link = new Uri(content.URL);
        var linkName = content.title;
        var linkCaption = content.caption;
        var description = content.description;
        var picture = new Uri(content.imagePath);
        var mediaSource = string.Empty;

        FB.FeedShare(toId, link, linkName, linkCaption, description, picture, mediaSource, HandleResult);
    }

    /// <summary>
    /// Cancelled without an error gives cancelled, neither flag gives successful, and an error
    /// without a cancel gives error. Cancelled together with an error matches no branch and sends
    /// no callback.
    /// </summary>
    static void HandleResult(IResult result)
    {
        Debug.Log("Facebookの結果をネイティブから受け取りました。Cancelled:" + result.Cancelled);

        var result_ = new SNS_RESULT();

        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Facebook投稿が完了しました。");
            result_.successful = true;
            snsResult(result_);
        }
        else if (result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Facebook投稿をキャンセルしました。");
            result_.cancelled = true;
            snsResult(result_);
        }
        else if (!result.Cancelled && !string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError("Facebook投稿で予期せぬエラーが発生しました。\nエラー内容：" + result.Error);
            result_.error = true;
            snsResult(result_);
        }
    }

    /// <summary>
    /// Maps the string code: "0" to cancelled, "1" to successful, "3" to noApplication and "4" to
    /// error. Any other string, such as "2", sends nothing.
    /// </summary>
    public void OnTwitterResult(string str)
    {
        Debug.Log("SNSの結果をネイティブから受け取りました。:" + str);

        var result_ = new SNS_RESULT();

        if (str == "0")
        {
            result_.cancelled = true;
            snsResult(result_);
        }
        else if (str == "1")
        {
            result_.successful = true;
            snsResult(result_);
        }
        else if (str == "3")
        {
            result_.noApplication = true;
            snsResult(result_);
        }
        else if (str == "4")
        {
            result_.error = true;
            snsResult(result_);
        }
    }

    /// <summary>
    /// Handles SocialWorker's answer for both LINE routes; each of the four known results sets its
    /// matching flag and calls snsResult.
    /// </summary>
    public static void socialWorkerResult(SocialWorkerResult result) {
        Debug.Log("SNSの結果をネイティブから受け取りました。");

        var result_ = new SNS_RESULT();

        if (result == SocialWorkerResult.SUCCEEDED)
        {
            Debug.Log("SocialWorkerでの投稿が完了しました。");
            result_.successful = true;
            snsResult(result_);
        }
        else if (result == SocialWorkerResult.NO_APPLICATIONS)
        {
            Debug.Log("SocialWorkerで投稿することが出来ません。");
            result_.noApplication = true;
            snsResult(result_);
        }
        else if (result == SocialWorkerResult.ERROR)
        {
            Debug.LogError("SocialWorkerで予期せぬエラーが発生しました。");
            result_.error = true;
            snsResult(result_);
        }
        else if (result == SocialWorkerResult.CANCELLED)
        {
            Debug.LogError("SocialWorkerでの投稿がキャンセルされました。");
            result_.cancelled = true;
            snsResult(result_);
        }
    }
    #endregion

    /// <summary>
    /// Skips the SDK logout when running in the editor.
    /// </summary>
    public static void LogoutFacebook()
    {
        if (!Application.isEditor)
        {
            FB.LogOut();
        }
    }
}
