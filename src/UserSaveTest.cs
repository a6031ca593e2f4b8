using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

public class UserSaveTest : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		LocalSaveManager.Load ();
		ActionDataMaster.Init ();
	}
	// Update is called once per frame
	void Update ()
	{
		// GetKeyDown is true only on the frame the key goes down, so holding a key runs its branch
		// once.
		if (Input.GetKeyDown (KeyCode.I)) {
			Debug.Log ("I");

			LocalSaveManager.Load ();
			LocalSaveManager.GetData<LocalSaveUser> ().UserName = "アルフォート";
			LocalSaveManager.GetData<LocalSaveUser> ().UserId = 11111;
			LocalSaveManager.GetData<LocalSaveUser> ().AuthCode = "22222";
			LocalSaveManager.GetData<LocalSaveUser> ().UserCode = "33333";
			LocalSaveManager.GetData<LocalSaveUser> ().Login_date = new DateTime (1, 2, 3, 4, 5, 6);
			LocalSaveManager.GetData<LocalSaveUser> ().IconId = "PXX00001";
			LocalSaveManager.GetData<LocalSaveUser> ().StageId = "AST02008";
			LocalSaveManager.GetData<LocalSaveUser> ().TotalPoint = 100;
			LocalSaveManager.GetData<LocalSaveUser> ().NowPoint = 10;
			LocalSaveManager.GetData<LocalSaveUser> ().LastPoint = 20;
			LocalSaveManager.GetData<LocalSaveUser> ().NowRank = 1;
			LocalSaveManager.GetData<LocalSaveUser> ().LastRank = 2;
			// ItemAmount is replaced with a new dictionary rather than updated, so any items held
			// before are dropped from the in-memory record.
			LocalSaveManager.GetData<LocalSaveUser> ().ItemAmount = new System.Collections.Generic.Dictionary<string, int> () {
				{ "IBE00001", 10},
				{ "IBE00002", 20},
				{ "IBE00003", 30},
				{ "IGU00001", 40},
				{ "IPU00001", 50},
				{ "IPU00002", 60},
				{ "IPU00003", 70},
				{ "IFU00001", 80},
			};
			LocalSaveManager.GetData<LocalSaveUser> ().ChargedKoban = 50;	
			LocalSaveManager.GetData<LocalSaveUser> ().FreeKoban = 1000;
	
			LocalSaveManager.Save ();
	
			// The Save, Reset, Load sequence turns the logging below into a check that the written
			// values come back after a reload, not just a readout of the objects edited above.
			LocalSaveManager.Reset ();
			LocalSaveManager.Load ();

			LocalSaveManager.View ();

			Debug.Log ("ユーザ名 = " + LocalSaveManager.GetData<LocalSaveUser> ().UserName);
			Debug.Log ("ユーザid = " + LocalSaveManager.GetData<LocalSaveUser> ().UserId);
			Debug.Log ("ログイン日時 = " + LocalSaveManager.GetData<LocalSaveUser> ().Login_date);
			Debug.Log ("---所持アイテム---");
			// Logs each item ID and count in the reloaded ItemAmount. The eight entries set above
			// are what this prints if the round trip holds.
			foreach (System.Collections.Generic.KeyValuePair<string,int> data in LocalSaveManager.GetData<LocalSaveUser> ().ItemAmount) {
				Debug.Log ("アイテムID : " + data.Key + "   所持数 : " + data.Value);
			}

		} else if (Input.GetKeyDown (KeyCode.G)) {
			Debug.Log ("G");

			string userCodeTest = "00112AABBC";
			string authCodeTest = "01234ABCDEabcdef";
      
			// User codes must be exactly ten digits or uppercase letters, and the anchors reject
			// longer or shorter strings. The sample has ten such characters and matches.
			Regex userCodeRegex = new Regex (@"^[0-9A-Z]{10}$");
			// Auth codes also allow lowercase letters and must be exactly sixteen characters. The
			// sample is 5 digits, 5 uppercase and 6 lowercase, 16 in all, so it matches.
			Regex authCodeRegex = new Regex (@"^[0-9a-zA-Z]{16}$");
      
      
			// Nothing is logged on a mismatch; only successful matches print.
			if (userCodeRegex.IsMatch (userCodeTest)) {
				Debug.Log ("ユーザコードマッチ！！");  
			} 
			if (authCodeRegex.IsMatch (authCodeTest)) {
				Debug.Log ("認証IDマッチ！！");  
			} 

		} else if (Input.GetKeyDown (KeyCode.F)) {
			Debug.Log ("F");

			// Stage IDs are written through the indexer: worlds 01 to 10 get stages 001 to 005,
			// then world 01 gets 006 to 010 and world 02 gets 006 and 007, 57 entries in all, each
			// set to 1.
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST02001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST02002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST02003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST02004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST02005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST03001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST03002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST03003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST03004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST03005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST04001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST04002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST04003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST04004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST04005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST05001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST05002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST05003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST05004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST05005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST06001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST06002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST06003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST06004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST06005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST07001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST07002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST07003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST07004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST07005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST08001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST08002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST08003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST08004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST08005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST09001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST09002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST09003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST09004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST09005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST10001"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST10002"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST10003"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST10004"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST10005"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01006"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01007"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01008"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01009"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST01010"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST02006"] = 1;
			LocalSaveManager.GetData<LocalSaveStage> ().ScoreData ["AST02007"] = 1;

			LocalSaveManager.Save ();
		} else if (Input.GetKeyDown (KeyCode.B)) {
			Debug.Log ("B");    


			// Dictionary.Add throws on a duplicate key, so a second press of B, or a save that
			// already holds these IDs, raises an exception before Save is reached.
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456789", new DateTime (1991, 4, 19));
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456790", new DateTime (1991, 4, 19));
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456791", new DateTime (1991, 4, 19));
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456792", new DateTime (1991, 4, 19));
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456793", new DateTime (1991, 4, 19));
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456794", new DateTime (1991, 4, 19));
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456795", new DateTime (1991, 4, 19));
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456796", new DateTime (1991, 4, 19));
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("0123456797", new DateTime (1991, 4, 19));
			// The first nine gifts carry one fixed past timestamp and the remaining sixteen use
			// the current time, 25 entries in all.
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567890", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567891", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567892", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567893", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567894", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567895", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567896", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567897", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567898", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("1234567899", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("2345678901", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("2345678902", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("2345678903", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("2345678904", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("2345678905", DateTime.Now);
			LocalSaveManager.GetData<LocalSaveGift> ().GiftList.Add ("2345678906", DateTime.Now);

			// Save is reached only if every Add above succeeded. After an exception, the entries
			// added before the failing one stay in memory but are not saved.
			LocalSaveManager.Save ();
		} else if (Input.GetKeyDown (KeyCode.J)) {
			Debug.Log ("J");

			//マスターテスト
			ItemDataMaster.Init ();

			// Init runs on every J press before searching, and each lookup overwrites this one
			// variable. If SearchItem returns null for an ID, the first field read throws and the
			// remaining lookups don't run.
			ItemData itemData = null;

			itemData = ItemDataMaster.SearchItem ("IBE00001");
      
			Debug.Log ("アイテム名 = " + itemData.ItemName);
			Debug.Log ("アイテムID = " + itemData.ItemID);
			Debug.Log ("アイテム説明 = " + itemData.ItemDescription);
    
			itemData = ItemDataMaster.SearchItem ("IBE00002");
      
			Debug.Log ("アイテム名 = " + itemData.ItemName);
			Debug.Log ("アイテムID = " + itemData.ItemID);
			Debug.Log ("アイテム説明 = " + itemData.ItemDescription);
    
			itemData = ItemDataMaster.SearchItem ("IBE00003");
      
			Debug.Log ("アイテム名 = " + itemData.ItemName);
			Debug.Log ("アイテムID = " + itemData.ItemID);
			Debug.Log ("アイテム説明 = " + itemData.ItemDescription);
    
			itemData = ItemDataMaster.SearchItem ("IGU00001");
      
			Debug.Log ("アイテム名 = " + itemData.ItemName);
			Debug.Log ("アイテムID = " + itemData.ItemID);
			Debug.Log ("アイテム説明 = " + itemData.ItemDescription);
    
			itemData = ItemDataMaster.SearchItem ("IPU00001");
      
			Debug.Log ("アイテム名 = " + itemData.ItemName);
			Debug.Log ("アイテムID = " + itemData.ItemID);
			Debug.Log ("アイテム説明 = " + itemData.ItemDescription);
    
			itemData = ItemDataMaster.SearchItem ("IPU00002");
      
			Debug.Log ("アイテム名 = " + itemData.ItemName);
			Debug.Log ("アイテムID = " + itemData.ItemID);
			Debug.Log ("アイテム説明 = " + itemData.ItemDescription);
    
			itemData = ItemDataMaster.SearchItem ("IPU00003");
      
			Debug.Log ("アイテム名 = " + itemData.ItemName);
			Debug.Log ("アイテムID = " + itemData.ItemID);
			Debug.Log ("アイテム説明 = " + itemData.ItemDescription);
    
			// This is the last lookup; the J branch only logs and changes no saved data.
			itemData = ItemDataMaster.SearchItem ("IFU00001");
      
			Debug.Log ("アイテム名 = " + itemData.ItemName);
			Debug.Log ("アイテムID = " + itemData.ItemID);
			Debug.Log ("アイテム説明 = " + itemData.ItemDescription);

		}
	}
}
