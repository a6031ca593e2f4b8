/*
 * One news entry; period_from must be text DateTime.Parse accepts, because MessageBoxPopUp sorts
 * and labels rows by it.
 */
using UnityEngine;

public class MessageItemBase
{
    public int news_id = -1;        //お知らせのＩＤ
    public string news_title = string.Empty;    //お知らせのタイトル
    public string news_text = string.Empty;     //お知らせの本文
    public string period_from = string.Empty;   //表示開始日時
    public string period_to = string.Empty;     //表示終了日時
    public bool isUnread = true; //未読かどうか
}
