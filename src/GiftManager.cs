/*
 * Tracks the gifts the player has sent in the locally saved GiftList, keyed by recipient user code
 * and holding the send time. SendGift refuses a second gift to the same code; otherwise it posts
 * the API request and saves the entry. UpdateGiftData drops entries older than Delay, so that code
 * can be sent to again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ギフト管理クラス
/// </summary>
public class GiftManager : SceneCommon {

    // ギフトが消えるまでの時間
    [SerializeField]
    string Delay;


    /// <summary>
    /// ギフトの送信
    /// 送信に成功したらbool型のtrue
    /// 失敗したらfalse
    /// </summary>
    /// <returns></returns>
    public bool SendGift( string userCode)
    {

        Dictionary<string, DateTime> gifts = LocalSaveManager.GetData<LocalSaveGift>().GiftList;

        //送信ユーザーコードが送信一覧の中に存在するか探す
        foreach( KeyValuePair<string, DateTime> data in gifts )
        {
            //同じコードが見つかったら送信しない
            if( data.Key == userCode)
            {
                return false;
            }
        }
        //ギフトを送る
        Request(userCode);

        // 見つからなかったら
        gifts[userCode] = System.DateTime.Now;
        //セーブ
        LocalSaveManager.GetData<LocalSaveGift>().GiftList = gifts;
        LocalSaveManager.Save();

        // True means the entry was saved; it does not wait for the server, whose callback only
        // logs.
        return true;

     
    }

    /// <summary>
    /// ギフトデータの更新を行う
    /// </summary>
    public void UpdateGiftData()
    {
        Dictionary<string, DateTime> gifts = LocalSaveManager.GetData<LocalSaveGift>().GiftList;

        //ギフトが送信され削除される時間を設定
        TimeSpan timeSpan = TimeSpan.Parse(Delay);


        //削除するギフトを探す
        List<string> removeGift = new List<string>();
        // Keys are collected first, because removing from a Dictionary while enumerating it throws
        // InvalidOperationException.
        foreach (KeyValuePair<string, DateTime> data in gifts)
        {
            // With a one-hour Delay, an entry sent 90 minutes ago is removed and one sent 30
            // minutes ago stays.
            if( DateTime.Now-data.Value > timeSpan)
            { removeGift.Add(data.Key); }
        }

        //削除する
        for( int i =removeGift.Count,j=0; j<i;j++)
        {
            gifts.Remove(removeGift[j]);
        }
        //セーブする
        LocalSaveManager.GetData<LocalSaveGift>().GiftList = gifts;
        LocalSaveManager.Save();


    }
    private void Request( string userCode )
    {
        GiftAPIData api = new GiftAPIData();
        api.SetRequest("send_user_code", userCode);

        //ここのitemIDは指定出来る 
        api.SetRequest("item_id", "IGU00001");
        api.SetRequest("item_count", 1);

        this.PostWebRequest<GiftAPIData.Response>(api, callback);
        
    }

    public void callback(GiftAPIData.Response response)
    {
        Debug.Log("コールバック！！");
    }

}
