/*
 * Keeps one DateTime per string key, starting empty.
 */
using UnityEngine;
using System;

public class LocalSaveGift  {

    public System.Collections.Generic.Dictionary<string, DateTime> GiftList = new System.Collections.Generic.Dictionary<string, DateTime>(); // プレゼントリスト

}
