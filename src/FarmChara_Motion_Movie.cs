/*
 * Runs a spirit that offers a reward for watching an interstitial ad, at most once every 180
 * minutes. Start loads the ad on a device, or marks loading done at once in the editor. A
 * coroutine then checks every three seconds whether the wait has passed and loading has finished,
 * and sets canWatchMovie and the bubble. A tap while the reward is available opens a yes/no popup.
 * Choosing yes runs StartMovie, which shows the ad and saves the watch time; EndMovieCallback
 * grants a random item and reports the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

public class FarmChara_Motion_Movie : FarmChara_Motion
{
    private bool canWatchMovie;
    /// <summary>
    /// Set by LoadEndCallBack; until then the bubble never appears, however long ago the last watch
    /// was.
    /// </summary>
    private bool endLoad;
    private AdInterstitial adInterstitial;
    /// <summary>
    /// Set by StartMovie and cleared by EndMovieCallback; it decides whether the success popup is
    /// shown.
    /// </summary>
    private bool isMovieStart;

    void Start()
    {
        base.Start();

        // In the editor no ad is loaded, and StartMovie later calls EndMovieCallback directly.
        if (Application.isEditor)
        {
            LoadEndCallBack();
        }
        else
        {
            adInterstitial = AdInterstitial.Load(EndMovieCallback, LoadEndCallBack);
        }
        StartCoroutine(CheckSpiritMovie());
    }

    public override void Tapped()
    {
        if (canWatchMovie)
        {
            UnityEngine.GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);

            PopUpConfig popup = new PopUpConfig(
                 "動画を見て豆を手に入れますか？",
                ClosePopUp
                );
            popup.addButton(new PopupButtonConfig(
                "はい",
                StartMovie,
                ButtonSeKind.None
            ));
            popup.addButton(new PopupButtonConfig(
                "いいえ",
                ClosePopUp,
                ButtonSeKind.No
            ));
            PopUpMenu.ShowPopUp(popup);
        }
        base.Tapped();
    }

    IEnumerator CheckSpiritMovie()
    {
        
        while (true)
        {
            CheckMovieTimer();
            yield return new WaitForSeconds(3.0f);
        }
    }

    public void CheckMovieTimer()
    {
        DateTime nowTime = DateTime.Now;
        TimeSpan span = nowTime - LocalSaveManager.GetData<LocalSaveField>().lastWatchMovieTime;
        // Both conditions must hold. Example: 200 minutes after the last watch, the bubble stays
        // hidden until LoadEndCallBack has run.
        if (span.TotalMinutes >= 180 && endLoad)
        {
            this.canWatchMovie = true;
            ChangeFukidashiState(true, farmCharaManager.nomalFukidashiSprite, farmCharaManager.movieIconSprite);
        }
        else
        {
            Debug.Log("動画が見られるようになるまであと" + (180 - span.TotalMinutes).ToString("F2") + "分");
            this.canWatchMovie = false;
            ChangeFukidashiState(false, farmCharaManager.nomalFukidashiSprite, farmCharaManager.presentIconSprite);
        }
    }

    /// <summary>
    /// Both paths clear availability, hide the bubble and store the watch time. On a device the
    /// time is saved right after Show, before the ad ends, so the 180-minute wait starts whether or
    /// not the reward arrives.
    /// </summary>
    public void StartMovie()
    {
        if (Application.isEditor)
        {
            canWatchMovie = false;
            isMovieStart = true;
            ChangeFukidashiState(false, farmCharaManager.nomalFukidashiSprite, farmCharaManager.movieIconSprite);

            LocalSaveManager.GetData<LocalSaveField>().lastWatchMovieTime = DateTime.Now;
            LocalSaveManager.Save();
            EndMovieCallback();
        }
        else {
            canWatchMovie = false;
            isMovieStart = true;
            ChangeFukidashiState(false, farmCharaManager.nomalFukidashiSprite, farmCharaManager.movieIconSprite);

            adInterstitial.Show();
            LocalSaveManager.GetData<LocalSaveField>().lastWatchMovieTime = DateTime.Now;
            LocalSaveManager.Save();
        }
    }

    public void ClosePopUp()
    {
        

        UnityEngine.GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);

    }

    /// <summary>
    /// Picks an id uniformly from CommonConstants.GameConstantsIdItemBonusAdMovie and tries to add
    /// the fixed amount through ItemManager.ItemControll. A false result shows a full-inventory
    /// popup. On success the popup appears only if StartMovie set isMovieStart; otherwise the item
    /// is still added, without a popup. The save runs in every case.
    /// </summary>
    public void EndMovieCallback()
    {
        string itemId = CommonConstants.GameConstantsIdItemBonusAdMovie[UnityEngine.Random.Range(0, CommonConstants.GameConstantsIdItemBonusAdMovie.Length)];
        string itemName = ItemDataMaster.SearchItem(itemId).ItemName;

        int amount = CommonConstants.GameConstantsAmountBonusAdMovie;    // アイテムボーナス動画で増える個数

        bool getItemFlag = ItemManager.ItemControll(itemId, amount);

        if (getItemFlag)
        {
            if (isMovieStart)
            {
                isMovieStart = false;
                UnityEngine.GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
                PopUpConfig popup = new PopUpConfig(
                 itemName + "を" + amount + "個手に入れました。",
                ClosePopUp
                );
                popup.addButton(new PopupButtonConfig(
                    "閉じる",
                    ClosePopUp,
                ButtonSeKind.Yes
                ));
                PopUpMenu.ShowPopUp(popup);
            }
            
            
            
        }
        else
        {
            UnityEngine.GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
            PopUpConfig popup = new PopUpConfig(
                 "最大所持量に達しているためアイテムを増やせません。",
                ClosePopUp
                );
            popup.addButton(new PopupButtonConfig(
                "閉じる",
                  null,
                ButtonSeKind.Yes
            ));
            PopUpMenu.ShowPopUp(popup);
        }
        LocalSaveManager.Save();
    }

    public void LoadEndCallBack()
    {
        endLoad = true; 
    }
}
