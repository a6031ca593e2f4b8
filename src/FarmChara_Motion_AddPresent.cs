/*
 * Runs a spirit that hands out a random gift when tapped, at most once every ten minutes. Start
 * reads the spirit's saved level, runs the base setup, and starts a coroutine that checks every
 * three seconds. Each check compares the current time with the saved lastPresentTime to set
 * canGetPresent and to show or hide the bubble. A tap while a gift is ready builds one with
 * GetRandomItem, passes it to Event_AddPresent, saves the time and shows a popup. The base turn
 * action follows on every tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class FarmChara_Motion_AddPresent : FarmChara_Motion
{
    /// <summary>
    /// Set by CheckPresentTimer and cleared by a granted tap, so a second tap before the next check
    /// cannot claim again.
    /// </summary>
    private bool canGetPresent;
    /// <summary>
    /// Zero-based level, 0 when the save has no entry, and logged as level plus one. It indexes the
    /// eleven-entry amount tables, so levels 0 to 10 fit.
    /// </summary>
    public int m_seireiLevel = -1;

    public enum GIFT_TYPE{
        SEED,
        BEAN,
        ELAPSE
    }
    /// <summary>
    /// Upper bounds per level for each gift type; entry 0 is also the lower bound of every roll.
    /// </summary>
    private int[] m_seedAmount = { 1, 2, 2, 2, 2, 2, 2, 2, 2, 2, 3 };
    private int[] m_beanAmount = { 50, 70, 90, 110, 130, 150, 170, 190, 210, 230, 250 };
    private int[] m_elapseAmount = { 1, 2, 2, 2, 2, 2, 3, 3, 4, 4, 5 };

    void Start()
    {
        string seireiId = "CSP00006";
        if (LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.ContainsKey(seireiId))
        {
            m_seireiLevel = LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[seireiId].SpiritLevel;
        }
        else
        {
            m_seireiLevel = 0;
        }
        Debug.Log("REMIND : プレゼント精霊のレベルを取得する! レベル："+ (m_seireiLevel + 1));


        // This Start replaces the base one as Unity's Start message, so base.Start must be called
        // to run the shared setup and behaviour loop.
        base.Start();

        StartCoroutine(CheckSpiritPresent());
    }

    IEnumerator CheckSpiritPresent()
    {
        while (true)
        {
            CheckPresentTimer();
            yield return new WaitForSeconds(3.0f);
        }
    }


    public override void Tapped()
    {
        if (canGetPresent)
        {
            canGetPresent = false;
            ChangeFukidashiState(false, farmCharaManager.nomalFukidashiSprite, farmCharaManager.presentIconSprite);

            Event_AddPresent add = new Event_AddPresent();

            PresentItemBase present = GetRandomItem();

            add.SetAddItem(present);
            add.TapEvent();
            // Saving the time right after the gift event makes the next CheckPresentTimer restart
            // the ten-minute wait from this tap.
            LocalSaveManager.GetData<LocalSaveField>().lastPresentTime = DateTime.Now;
            LocalSaveManager.Save();

            UnityEngine.GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
            PopUpConfig popup = new PopUpConfig(
                 "精霊からの贈り物\n\n" + ItemDataMaster.SearchItem(present.item_id).ItemName + "：" + present.item_count + "個",
                 SetSubWindowDisactive
                );
            popup.addButton(new PopupButtonConfig(
                "閉じる",
                  SetSubWindowDisactive,
                ButtonSeKind.No
            ));
            PopUpMenu.ShowPopUp(popup);
        }
        base.Tapped();
    }
    /// <summary>
    /// Example: 7.5 minutes after the last gift, the log shows 2.50 minutes left and the bubble
    /// stays hidden. At 10 minutes or more the bubble is raised and a tap can claim.
    /// </summary>
    public void CheckPresentTimer()
    {
       

        DateTime nowTime = DateTime.Now;
        TimeSpan span = nowTime - LocalSaveManager.GetData<LocalSaveField>().lastPresentTime;
        if (span.TotalMinutes >= 10)
        {
            canGetPresent = true;
            ChangeFukidashiState(true, farmCharaManager.nomalFukidashiSprite, farmCharaManager.presentIconSprite);
        }
        else
        {
            Debug.Log("次のプレゼントまであと" + (10 - span.TotalMinutes).ToString("F2") + "分");
            canGetPresent = false;
            ChangeFukidashiState(false, farmCharaManager.nomalFukidashiSprite, farmCharaManager.presentIconSprite);
        }
    }

    public void SetSubWindowDisactive()
    {
        UnityEngine.GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so adding 1 makes the level's table value
    /// reachable. Example: BEAN at level 3 gives 50 to 110, and SEED at level 0 always gives 1.
    /// </summary>
    public PresentItemBase GetSeireiGift(string itemId, GIFT_TYPE type)
    {
        PresentItemBase item = new PresentItemBase();
        item.item_id = itemId;
        if(type == GIFT_TYPE.SEED)
        {
            item.item_count = UnityEngine.Random.Range(m_seedAmount[0], m_seedAmount[m_seireiLevel] + 1);
        }
        else if(type == GIFT_TYPE.BEAN)
        {
            item.item_count = UnityEngine.Random.Range(m_beanAmount[0], m_beanAmount[m_seireiLevel] + 1);
        }
        else
        {
            item.item_count = UnityEngine.Random.Range(m_elapseAmount[0], m_elapseAmount[m_seireiLevel] + 1);
        }

        return item;
    }

    /// <summary>
    /// Builds a candidate list by level and picks one uniformly. Levels 0 and 1 have one bean;
    /// level 2 adds two beans, level 4 an elapse item and a seed, level 6 a seed and level 9
    /// another seed. Example: level 4 has five candidates, each with chance 1/5. Every candidate's
    /// count is rolled before the pick, and only the chosen one's id and count are copied.
    /// </summary>
    private PresentItemBase GetRandomItem()
    {
        PresentItemBase rtnItem = new PresentItemBase();
        

        //	受け取り期限の設定
        Debug.Log("REMIND : 受け取り期限の設定を決める!");
        // The limit is seven days from now, stored as a string in the current culture's date
        // format.
        rtnItem.receive_limit = System.DateTime.Now.AddDays(7).ToString();
        
        rtnItem.isCharacterPresent = true;

        //レベルごとにセットしていく
        List<PresentItemBase> items = new List<PresentItemBase>();
        // 白豆
        items.Add(GetSeireiGift("IBE00001", GIFT_TYPE.BEAN));

        //ーーー レベルの条件によって増やす判定を決める ------------------
        //レべル3で
        if(m_seireiLevel >= 2)
        {
            // 緑豆と赤豆が
            items.Add(GetSeireiGift("IBE00002", GIFT_TYPE.BEAN));
            items.Add(GetSeireiGift("IBE00003", GIFT_TYPE.BEAN));
        }
        if(m_seireiLevel >= 4)
        {
            //経過と青12が出て
            items.Add(GetSeireiGift("IGU00001", GIFT_TYPE.ELAPSE));
            items.Add(GetSeireiGift("ISE00010", GIFT_TYPE.SEED));
        }
        if (m_seireiLevel >= 6)
        {
            // 金16
            items.Add(GetSeireiGift("ISE00011", GIFT_TYPE.SEED));
        }

        
        if(m_seireiLevel >= 9)
        {
            // 銀16
            items.Add(GetSeireiGift("ISE00012", GIFT_TYPE.SEED));
        }

        //ーーー レベルの条件によって増やす判定を決める------------------
        //レベルに該当するリストから均等にピックする
        int num = UnityEngine.Random.Range(0, items.Count);

        rtnItem.item_id = items[num].item_id;
        rtnItem.item_count = items[num].item_count;


        return rtnItem;
    }


   

}
