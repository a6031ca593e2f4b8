/*
 * Schedules or cancels a local notification for the time a saved crop finishes, driven by Unity's
 * pause and quit callbacks and a saved notification setting. On pause or quit with the setting on,
 * SetNotification first clears existing notifications, then reads the fire time from the farm save
 * data and passes the delay in seconds to a static method of an Android Java class. Resuming the
 * app, or pausing or quitting with the setting off, only cancels. The iOS methods have empty
 * bodies, so only the Android path schedules anything.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

//通知を管理するクラス
public class NotificationController : MonoBehaviour
{
    //以下、Androidの初期化時に必要な各種変数.
    private const string ANDROID_NATIVE_CLASS = "jp.co.sysator.notification.TestClass";
    private const string ANDROID_METHOD_SET_NOTIFICATION = "SetNotification";
    private const string ANDROID_METHOD_SAMPLE = "SampleMethod";
    private const string ANDROID_METHOD_CANCEL_NOTIFICATIONS = "CancelNotifications";

    //便宜上、TextDataMaster経由で読み込んだ文字列を代入しているだけです
    private string ANDROID_CONTENT_TITLE = null;
    private string ANDROID_CONTENT_TEXT = null;
    private string ANDROID_TICKER = null;

    /// <summary>
    /// Passed as the second argument of the native call; since it stays 1, every scheduled
    /// notification uses the same key.
    /// </summary>
    private int ANDROID_PRIMARY_KEY = 1;　//プライマリーキー

    //iOSのバッジを消すのに必要
    [DllImport("__Internal")]
    private static extern void CleanIconBadge_();

    public void Initialize()
    {
        // Clears anything scheduled by a previous session before the app starts running.
        CancelNotifications();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
            iOSCheckNotification();
    }

    //アプリが非アクティブになるタイミングで実行される。メッセージ描いていく
    private void OnApplicationPause(bool isPause)
    {
        Debug.Log("OnApplicationPause:" + isPause);
        // True means going to the background; false means coming back, where a pending
        // notification is cancelled.
        if (isPause)
        {
            if (LocalSaveManager.GetData<LocalSaveConfig>().notification)
            {
                SetNotification();
            }
            else
            {
                CancelNotifications();
            }
        }
        else
        {
            CancelNotifications();
        }
    }

    //アプリ終了時
    private void OnApplicationQuit()
    {
        if (LocalSaveManager.GetData<LocalSaveConfig>().notification)
        {
            SetNotification();
        }
        else
        {
            CancelNotifications();
        }
    }

    //ここでは、収穫時刻を確認して、Androidのローカル通知の場合は、ローカル通知を作る。
    //このメソッドを呼んでも良いのは、ベース位置回収した時だけ。1分に一回作るとかは、絶対にしてはいけない。
    // バックグラウンドに行くとき -> OnApplicationPAUSEが実行された時に発行
    // フォアグラウンドに行くとき -> OnApplicationPAUSEが実行された時に未発行のものは取り消し(発行済みの通知は自動で消える)
    // アプリ終了時             -> OnApplicationQUITが実行された時に発行
    public void SetNotification()
    {
        CancelNotifications();//既に作っているかもしれない、通知全てを消す。気を付けて使うこと。
        DateTime tempTime = GetNotificationFireDate();
        // A fire time at or before now means there is nothing to schedule, and the earlier cancel
        // still stands. This includes the DateTime.Now fallback used when loading fails.
        if (tempTime.CompareTo(DateTime.Now) <= 0)
        {
            return;
        }

        // In the editor this returns after the cancel, so no platform call is made.
        if (Application.isEditor)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iOSLocalPushNotification(tempTime);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            AndroidLocalPushNotification(tempTime);
        }
    }

    /// <summary>
    /// 作った通知全てを消す。
    /// </summary>
    public void CancelNotifications()
    {
        AndroidCancelNotifications();
    }

    //プッシュ通知がくるはずの時刻をreturn.
    public DateTime GetNotificationFireDate()
    {
        try
        {
            Save_FarmField savedata = new Save_FarmField();
            DateTime times = savedata.Load_PlantEndTime();
            return times;
        }
        catch
        {
            // Any load failure yields now, which SetNotification's check treats as already past,
            // so nothing is scheduled.
            return DateTime.Now;
        }
    }

    public void iOSLocalPushNotification(DateTime fireDate)
    {
    }

    public void iOSCheckNotification()
    {
    }

    public void AndroidLocalPushNotification(DateTime fireDate)
    {
        // The texts are re-read on each scheduling call, so they follow whatever TextDataMaster
        // returns at that moment.
        ANDROID_CONTENT_TITLE = TextDataMaster.GetText().other_notification_title;
        ANDROID_CONTENT_TEXT = TextDataMaster.GetText().other_notification_text;
        ANDROID_TICKER = TextDataMaster.GetText().other_notification_ticker;

        Debug.Log("アンドロイドのローカル通知作成処理:" + fireDate);
        TimeSpan fireTime = fireDate - DateTime.Now;
        // The cast truncates toward zero; for example, a fire time 90.7 seconds ahead gives 90.
        int secTime = (int)fireTime.TotalSeconds;
        // Any exception from creating the Java class or calling it is caught and only logged, so
        // callers never see it.
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass(ANDROID_NATIVE_CLASS))
            {
                // 第一引数：ステータスバーに表示される文言の表示時間
                // 第二引数：プライマリーキー（プライマリーキーに指定したキーのメッセージを表示する）
                // 第三引数：ステータスバーに表示される文言
                // 第四引数：Pushの表示タイトル
                // 第五引数：Pushの表示Text
                ajc.CallStatic(ANDROID_METHOD_SET_NOTIFICATION, secTime, ANDROID_PRIMARY_KEY, ANDROID_TICKER, ANDROID_CONTENT_TITLE, ANDROID_CONTENT_TEXT);
            }
        }
        catch
        {
            Debug.Log("アンドロイドのローカル通知作成処理でエラー");
        }
    }

    public void AndroidCancelNotifications()
    {
        try
        {
            // As when scheduling, a failure here is caught and logged rather than thrown to the
            // pause, quit or Initialize caller.
            using (AndroidJavaClass ajc = new AndroidJavaClass(ANDROID_NATIVE_CLASS))
            {
                //　どんな値が帰ってきているか確認
                if (ajc != null) { ajc.CallStatic(ANDROID_METHOD_CANCEL_NOTIFICATIONS); }
            }
        }
        catch
        {
            Debug.Log("ERROR_CancelNotifications");
        }
    }

    public void ClearNotification()
    {
    }
}
