/*
 * Spawns an interstitial ad view from a prefab, wires the Maio callbacks and starts the SDK with
 * the media id. Load must be used so that canShowAction is set before Init registers the handlers.
 * Update polls readiness and fires that callback once, and Show only plays an ad when Maio.CanShow
 * is true. The OnChangedCanShow handler puts work on a locked queue, and Update drains that queue
 * on the main thread.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdInterstitial : MonoBehaviour
{
    /// <summary>
    /// One-shot: Update invokes this on the first frame that CanShow is true, then clears it, so it
    /// fires at most once per view.
    /// </summary>
    public UnityAction canShowAction;

    public const string MEDIA_ID = "YOUR_MAIO_MEDIA_ID";

    public static AdInterstitial Load(UnityAction callback, UnityAction canShowCallback)
    {
        // If the prefab path is not found, Resources.Load returns null and the Instantiate call
        // below throws.
        GameObject resource = Resources.Load<GameObject>("Common/Ad/AdInterstitalView");
        GameObject obj = Instantiate(resource);
        AdInterstitial adInterstitial = obj.GetComponent<AdInterstitial>();
        // Assigned before Init so that the first Update after the spawn can already see it.
        adInterstitial.canShowAction = canShowCallback;
        adInterstitial.Init(callback);
        return obj.GetComponent<AdInterstitial>();
    }

    public void Show()
    {
        if (Maio.CanShow() == true)
        {
            Maio.Show();
        }
    }

    public void Init(UnityAction callback)
    {
        Debug.Log("Hello world!");

        Debug.Log(Maio.PluginVersion);

        Maio.OnInitialized += () =>
        {
            Debug.LogFormat("Maio.OnInitialized()");
        };
        Maio.OnChangedCanShow += (zoneId, newValue) =>
        {
            Debug.LogFormat("Maio.OnChangedCanShow('{0}', {1})", zoneId, newValue);
            // The queue is shared with Update, so the enqueue takes the same lock that Update uses
            // when it dequeues.
            lock (_mainQueue)
            {
                _mainQueue.Enqueue(() => { });
            }
        };
        Maio.OnStartAd += (zoneId) =>
        {
            Debug.LogFormat("Maio.OnStartAd('{0}')", zoneId);
        };
        Maio.OnFinishedAd += (zoneId, playtime, skipped, rewardParam) =>
        {
            Debug.LogFormat("Maio.OnFinishedAd('{0}', {1}, {2}, '{3}')", zoneId, playtime, skipped, rewardParam);
            // The reward callback fires only for an ad watched without skipping, and only for a
            // view still alive: handlers of views left behind stay registered.
            if (skipped == false && this != null)
            {
                callback.Invoke();
            }
        };
        Maio.OnClickedAd += (zoneId) =>
        {
            Debug.LogFormat("Maio.OnClickedAd('{0}')", zoneId);
        };
        Maio.OnClosedAd += (zoneId) =>
        {
            Debug.LogFormat("Maio.OnClosedAd('{0}')", zoneId);
        };
        Maio.OnFailed += (zoneId, reason) =>
        {
            Debug.LogFormat("Maio.OnFailed({0}, {1})", (zoneId == null) ? "null" : "'" + zoneId + "'", reason);
        };

        // 開始
        Maio.Start(MEDIA_ID);
    }

    private readonly System.Collections.Generic.Queue<System.Action> _mainQueue = new System.Collections.Generic.Queue<System.Action>();

    private void Start()
    {

    }

    private void Update()
    {
        if (Maio.CanShow() == true)
        {
            if(canShowAction != null)
            {
                canShowAction();
                canShowAction = null;
            }
        }


        // Count is read outside the lock, but only this loop removes entries, so an entry counted
        // here is still there when it is dequeued under the lock.
        while (_mainQueue.Count > 0)
        {
            var action = default(System.Action);
            lock (_mainQueue)
            {
                action = _mainQueue.Dequeue();
            }
            // Runs after the lock block ends, so the lock is held only while the entry is removed
            // and never while the action runs.
            action();
        }
    }
}
