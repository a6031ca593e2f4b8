/*
 * Runs the farm scene's present box. It gathers gifts from the login's server list
 * (FarmAPIManager.presentList) and from locally saved gifts, drops expired ones, sorts them by
 * receive limit and shows one bar per gift in a popup. UpdatePresentList rebuilds the server,
 * local, combined and sorted lists in that order, and AddPresentBar draws bars from
 * sortedAllPresentList. Server gifts are claimed through PresentReceiveAPIData and finished in a
 * callback, while gifts flagged isCharacterPresent are finished locally at once. A coroutine
 * refreshes each bar's countdown every second while the popup is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;


public class PresentBoxPopUp : MonoBehaviour {
	
	/// <summary>
	/// Copy of FarmAPIManager.presentList made by GetServerPresent, minus expired entries.
	/// </summary>
	public List<PresentItemBase> serverPresentList = new List<PresentItemBase>();
	/// <summary>
	/// Gifts flagged isCharacterPresent, persisted through LocalSaveManager, so SaveLocalPresent
	/// must run after each change.
	/// </summary>
	public List<PresentItemBase> localPresentList = new List<PresentItemBase>();
	public List<PresentItemBase> allPresentList = new List<PresentItemBase>();
	/// <summary>
	/// allPresentList ordered with the latest receive limit first; bar indices, OpenPresent and
	/// limitTextList all refer to positions in this list.
	/// </summary>
	public List<PresentItemBase> sortedAllPresentList = new List<PresentItemBase>();
	/// <summary>
	/// Gifts awaiting the player's yes or no: one entry for a single claim, or all of
	/// sortedAllPresentList for a claim-all.
	/// </summary>
	public List<PresentItemBase> tmpPresentList = new List<PresentItemBase>();
	/// <summary>
	/// Countdown text per gift, index-aligned with sortedAllPresentList; entries start null and
	/// AddPresentBar fills them for gifts that get a bar.
	/// </summary>
	public List<Text> limitTextList = new List<Text>();

	/// <summary>
	/// While false, PresentLimitControl keeps looping; closing sets it true so the coroutine stops
	/// at its next check.
	/// </summary>
	private bool closePresentList=true;
	
	private string presentBarPrefabPath = "Scenes/Farm/Present/PresentBar";
	private string presentBarParentPath = "Mask/ContentPanel/ScrollView/Content";
	
	/// <summary>
	/// Bars of the current popup, indexed like sortedAllPresentList; slots of gifts that got no bar
	/// stay null.
	/// </summary>
	private GameObject[] presentBarObject;
	private GameObject presentPopUpView;
	
	private GameObject presentBarPrefab;
	
	/// <summary>
	/// Index of the tapped bar, which receiveSinglePresent removes from both aligned lists.
	/// </summary>
	private int receivePresentNum;
	private int removeNum;
	/// <summary>
	/// Set by PresentLimitControl when a countdown reaches zero, together with removeNum.
	/// </summary>
	private bool removeFlag;
	/// <summary>
	/// Stops a second countdown coroutine from starting; only presentPopUpCloseButton resets it.
	/// </summary>
	private bool isCoroutineStart;
	/// <summary>
	/// Number of non-character gifts in a claim-all; zero means no server request is made.
	/// </summary>
	private int serverPresentCount;
	
	// 初期化
	void Start () {
		presentBarPrefab = Resources.Load(presentBarPrefabPath) as GameObject;
	}
	
	
	// プレゼントボックスボタンが押された
	public void OnClickPresentButton()
	{
		// Taps are ignored during the tutorial, while taps are blocked, or while another sub
		// window is open.
		if( TutorialManager.GetIsTutorial() )
		{
			return;
		}

		
		SceneCommon m_commonScript = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();	
		if(m_commonScript.m_playingData.cantTapButton==true||m_commonScript.GetSubWindowActiveFlag())
		{
			return;
		}
			
		// The sub window flag is set before the popup is built, so the guard above turns away
		// repeat taps.
		GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
		OpenPresentBoxPopUp();
		// Bars come from sortedAllPresentList as it stands, so UpdatePresentList must have run for
		// the list to hold current gifts.
		AddPresentBar();
	}
	
	// プレゼントボックスPopUpを開く
	void OpenPresentBoxPopUp()
	{
		
		// Each open makes a new popup instance, so its buttons get their listeners here every
		// time.
		presentPopUpView = PresentBoxPopUpGenerator.ShowPopUp();

		GameObject buttonObject=presentPopUpView.transform.FindChild("Mask/ContentPanel/AllReceiveButton").gameObject;
		Button buttonAllReceive=buttonObject.GetComponent<Button>();
		buttonAllReceive.onClick.AddListener(AllReciveButton);

		buttonObject=presentPopUpView.transform.FindChild("Mask/ContentPanel/CloseButton").gameObject;

		Button nobtn2=buttonObject.GetComponent<Button>();
		nobtn2.onClick.AddListener(presentPopUpCloseButton);
	}
	
	// プレゼントバーを追加する。
	public void AddPresentBar()
	{
		try{
			Debug.Log(sortedAllPresentList.Count+"件のPresentBarを追加します。");
			// Lets the countdown loop run; presentPopUpCloseButton sets this back to true.
			closePresentList = false;
			presentBarObject = new GameObject[sortedAllPresentList.Count];
			CheckAllReceiveButtonState();

			for(int i=sortedAllPresentList.Count-1;i>=0;i--)
			{
				//sortedAllPresentListのぬるぽチェック
				if(sortedAllPresentList[i]!=null)
				{
					//プレゼントのデータ先端をDateTime型に変換できなければ、表示しない。
					DateTime convLimitDate = new DateTime();
					// A gift whose limit won't parse or has passed gets no bar and keeps a null
					// countdown slot, but it stays in the list.
					if(DateTime.TryParse(sortedAllPresentList[i].receive_limit,out convLimitDate))
					{
						TimeSpan limitSpan = convLimitDate - DateTime.Now;
						if(limitSpan.TotalDays<=0){
							continue;
						}
						presentBarObject[i] = Instantiate(presentBarPrefab) as GameObject;	// prefabからオブジェクトを生成
						presentBarObject[i].transform.SetParent(presentPopUpView.transform.FindChild(presentBarParentPath)); //生成したオブジェクトを指定したオブジェクト（親オブジェクト）の子に設定
						presentBarObject[i].transform.localScale = new Vector3(1,1,1);
						
						// present_kind picks the sender label: kinds 0, 1 and 3 use fixed text,
						// kind 2 uses the sender's user_name, and any other kind leaves the
						// prefab's text; character gifts get their own fixed label.
						if(sortedAllPresentList[i].isCharacterPresent==false){
							if(sortedAllPresentList[i].present_kind==0){
								presentBarObject[i].transform.FindChild("PresentKind").GetComponent<Text>().text = "運営から";
							}
							else if(sortedAllPresentList[i].present_kind==1){
								presentBarObject[i].transform.FindChild("PresentKind").GetComponent<Text>().text = "ログインボーナス";			
							}	
							else if(sortedAllPresentList[i].present_kind==2){
								presentBarObject[i].transform.FindChild("PresentKind").GetComponent<Text>().text = sortedAllPresentList[i].user_name+"さんから";			
							}
							else if(sortedAllPresentList[i].present_kind==3){
								presentBarObject[i].transform.FindChild("PresentKind").GetComponent<Text>().text = "ランキング報酬で";
							}
						}
						else{
							presentBarObject[i].transform.FindChild("PresentKind").GetComponent<Text>().text = "精霊から";
						}
						
						presentBarObject[i].transform.FindChild("PresentName").GetComponent<Text>().text = sortedAllPresentList[i].item_name+"が届いたよ！";	
						presentBarObject[i].transform.FindChild("PresentAmount").GetComponent<Text>().text = "×"+sortedAllPresentList[i].item_count;
						// Stored at index i so PresentLimitControl can write this bar's countdown.
						limitTextList[i] = presentBarObject[i].transform.FindChild("ReceivedDate").GetComponent<Text>();
						presentBarObject[i].transform.FindChild("IconBack/Icon").GetComponent<Image>().sprite=ItemDataMaster.SearchItem(sortedAllPresentList[i].item_id).getIcon();
						// The bar hands i back to OpenPresent, which reads
						// sortedAllPresentList[i], so the list must not be reordered while bars
						// are shown.
						presentBarObject[i].GetComponent<PresentBar>().SetButtonNum(i);
					}
				}
			}
			
			// Later rebuilds reuse the running coroutine instead of starting another one.
			if(isCoroutineStart==false)
			{
				StartCoroutine(PresentLimitControl());
				isCoroutineStart = true;
			}
		} catch (Exception e){
			Debug.Log("PresentBoxPopUpにてエラー:"+e);
		}
	}
	
	
	// プレゼントリストが空の場合に受け取りボタンを灰色にしておく
	public void CheckAllReceiveButtonState()
	{
		// Only disables the claim-all button and shows the no-present message; nothing here
		// enables them again.
		if(sortedAllPresentList.Count == 0)
		{	
			Button buttonAllReceive = presentPopUpView.transform.FindChild("Mask/ContentPanel/AllReceiveButton").GetComponent<Button>();
			buttonAllReceive.interactable = false;
			string strNoPresent = TextDataMaster.GetText().farm_present_noPresent;
			GameObject noPresentMessageObj = presentPopUpView.transform.FindChild("Mask/ContentPanel/NoPresentMessage").gameObject;	
			noPresentMessageObj.SetActive(true);
			Text noPresentMessageTxt = noPresentMessageObj.GetComponent<Text>()	;
			noPresentMessageTxt.text = strNoPresent;

		}
	}
	
	
	// プレゼントPopupを閉じる(これが無いとバグるのでコメントアウトしないでください。)
	public void presentPopUpCloseButton()
	{
		// Ends the countdown loop and lets the next open start a new one, then refreshes the badge
		// count.
		closePresentList = true;
		isCoroutineStart = false;
		UpdatePresentCounter();
	}
	
	
	// プレゼントバーが押された（プレゼント受け取りpopup作成）
	public void OpenPresent(int buttonNum)
	{
		try{
			tmpPresentList.Clear();
			// Kept for receiveSinglePresent, which removes the gift at this index.
			receivePresentNum = buttonNum;
			Debug.Log("PresentBarがタップされた:"+buttonNum);
			tmpPresentList.Add(sortedAllPresentList[buttonNum]);
			string str = "\n\n贈り物1件を\n受け取りますか？\n\n"+ItemDataMaster.SearchItem(
				sortedAllPresentList[buttonNum].item_id).ItemName+" ×"+sortedAllPresentList[buttonNum].item_count;
			var config = new PopUpConfig (str);
			config.addButton (new PopupButtonConfig("はい", ReceivePresent, ButtonSeKind.Yes));
			config.addButton (new PopupButtonConfig("いいえ", CancelPresent, ButtonSeKind.No));
			PopUpMenu.ShowPopUp (config);
			
			
		}	catch{
			Debug.Log("プレゼントの受け取りに失敗しました");
		}
		
	}
	
	
	// [はい]を押したときの処理
	public void ReceivePresent()
	{
		//持ち物チェック:持ち物の個数が十分でない場合は受け取り失敗
		if(!ItemManager.CheckItemAmount(tmpPresentList[0].item_id,tmpPresentList[0].item_count)){
			PopUpInfomation("持ち物が多すぎます！\nこれ以上受け取れません！");
			return;
		}
		
		
		// For a server gift, list and item changes wait for presentSingleReceiveCallback.
		if(!tmpPresentList[0].isCharacterPresent){
			PresentReceiveAPIData api = new PresentReceiveAPIData ();
			api.setPresentId(tmpPresentList[0].present_id.ToString());
			GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PostWebRequest<PresentReceiveAPIData.Response>(api, presentSingleReceiveCallback);	
		}
		else if(tmpPresentList[0].isCharacterPresent){
		
			// LocalPresentListからプレゼントを引いて保存
			int deleteTarget = -1;
			for(int i=0;i<localPresentList.Count;i++){	
				// The claimed gift itself, not another local gift of the same item.
				if(tmpPresentList[0] == localPresentList[i]){
					deleteTarget = i;
				}
			}
			// A gift that isn't found leaves the list as it is, but the save and completion still
			// run.
			if(deleteTarget != -1)
			{
				localPresentList.RemoveAt(deleteTarget);
				Debug.Log("localPresentListから削除しました。");
			}
			// Saved here and again inside receiveSinglePresent after its own list updates.
			SaveLocalPresent();
			receiveSinglePresent();
			Debug.Log("ソートリスト数"+sortedAllPresentList.Count);
			Debug.Log("タイムテキスト数"+limitTextList.Count);
		}
	}
	
	
	// [いいえ]を押したときの処理
	public void CancelPresent()
	{
		Debug.Log("アイテムの受け取りを拒否しました。");
		tmpPresentList.Clear();
	}
	
	
	// [全て受け取る]（ボタン押して最初の処理）
	public void AllReciveButton()
	{
		tmpPresentList.Clear();
		for(int i=0;i<sortedAllPresentList.Count;i++){
			tmpPresentList.Add(sortedAllPresentList[i]);
		}
		
		// An empty box gets a notice popup instead of a confirmation.
		if(tmpPresentList.Count>0){
			//1つでも受け取れるプレゼントがある場合はtmpList内の件数を言いながら受取確認popUp
			string str = "\n\n贈り物"+tmpPresentList.Count+"件を\n全て受け取りますか？\n\n";

		
			var config = new PopUpConfig (str);
			config.addButton (new PopupButtonConfig("はい", AllReceive, ButtonSeKind.Yes));
			config.addButton (new PopupButtonConfig("いいえ", CancelAllReceive, ButtonSeKind.No));
			PopUpMenu.ShowPopUp (config);
		}
		else{
			tmpPresentList.Clear();
			//プレゼントが無い場合は通知popUp
			string str = "\n\n受け取れるプレゼントが\nありません。\n\n";
			var config = new PopUpConfig (str);
			config.addButton (new PopupButtonConfig("とじる", CloseButton, ButtonSeKind.No));
			PopUpMenu.ShowPopUp (config);
		}
	}
	
	
	
	// [はい]を押したときの処理
	public void AllReceive()
	{		
		serverPresentCount = 0;
		foreach (PresentItemBase p in tmpPresentList) 
		{	
			//持ち物チェック:持ち物の個数が十分でない場合は受け取り失敗
			if(!ItemManager.CheckItemAmount(p.item_id,p.item_count)){
				PopUpInfomation("持ち物が多すぎます！\nこれ以上受け取れません！");
				return;
			}	
		}	
		foreach (PresentItemBase p in tmpPresentList) 
		{
			if(!p.isCharacterPresent)
			{
				serverPresentCount++;	
			}
		}
		
		// With only character gifts, no request is made and the claim completes locally.
		if(serverPresentCount==0){
			receiveAllPresent();
		}
		else{
			string serverPresentID = null;
			foreach (PresentItemBase p in tmpPresentList){
				if(!p.isCharacterPresent){
					if(serverPresentID==null){
						serverPresentID = p.present_id.ToString();
					}
					else{
						// Server ids are joined with commas for one request; for example, gifts 12
						// and 40 give "12,40".
						serverPresentID = serverPresentID + "," +  p.present_id.ToString();
					}	
				}
			}
			
			PresentReceiveAPIData api = new PresentReceiveAPIData ();
			api.setPresentId(serverPresentID);
			GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PostWebRequest<PresentReceiveAPIData.Response>(api, presentAllReceiveCallback);
		}
		
	}
	
	
	// [いいえ]を押したときの処理
	public void CancelAllReceive()
	{
		Debug.Log("アイテムの一括受取を拒否しました。");	
	}
	
	
	//　[とじる]を押したときの処理
	public void CloseButton()
	{
		
	}
	
	
	//　プレゼントを受け取った時の雑多処理（一括、個別で被る部分まとめ）
	void receiveSinglePresent()
	{
		//メッセージ表示
		PopUpInfomation("\n\n1件の贈り物を\n受け取りました。\n\n");
		
		// The item is granted before the lists change.
		ItemManager.ItemControll(tmpPresentList[0].item_id,tmpPresentList[0].item_count);
		// The login's list is what the box is rebuilt from, so a claimed server gift leaves it too.
		FarmAPIManager.presentList.Remove(tmpPresentList[0]);
		//ゲーム内処理：受取期限内のプレゼントなら、sortedAllPresentList、limitTextListから削除
		DateTime convLimitDate = new DateTime();
		// Removal at receivePresentNum only happens for an unexpired gift, matching AddPresentBar,
		// which gives expired gifts no bar to tap.
		if(DateTime.TryParse(tmpPresentList[0].receive_limit,out convLimitDate))
		{
			TimeSpan limitSpan = convLimitDate - DateTime.Now;
			if(limitSpan.TotalDays>0 ){
				sortedAllPresentList.RemoveAt(receivePresentNum);
				Debug.Log("sortedAllPresentListを削除");
				limitTextList.RemoveAt(receivePresentNum);
			}
		}		
		
		SaveLocalPresent();
		UpdatePresentCounter();
		tmpPresentList.Clear();
		// Bars are rebuilt from the shortened list, so every remaining bar gets a new index.
		DeleteAllPresentBar();
		AddPresentBar();
	}
	
	
	//　プレゼントを受け取った時の雑多処理（一括、個別で被る部分まとめ）
	void receiveAllPresent()
	{
		Debug.Log("アイテムを一括受取しました。");
		//メッセージ表示
		PopUpInfomation("\n\n"+tmpPresentList.Count+"件の贈り物を\n受け取りました。\n\n");
		
		//ゲーム内処理：　受け取ったアイテムを所持品に加える
		for(int j=0;j<tmpPresentList.Count;j++){
			ItemManager.ItemControll(tmpPresentList[j].item_id,tmpPresentList[j].item_count);
		}
		// Drops each claimed gift from the login list, so a later UpdatePresentList does not show
		// it again.
		FarmAPIManager.presentList.RemoveAll(tmpPresentList.Contains);
		
		// Every shown gift was claimed, so the local list is emptied instead of searched.
		localPresentList.Clear();
		//localPresentListを保存
		SaveLocalPresent();
		tmpPresentList.Clear();
		
		sortedAllPresentList.Clear();
		limitTextList.Clear();
		DeleteAllPresentBar();
		//表示の更新
		AddPresentBar();
		UpdatePresentCounter();
	}
	
	
	// サーバ通信コールバック（1件保存）
	public void presentSingleReceiveCallback(PresentReceiveAPIData.Response res)
	{
		// Only bl_result is read; on failure no item or list changes, and tmpPresentList still
		// holds the gift.
		bool check = res.bl_result;
		if (check==true)
		{
			Debug.Log("プレゼント受取(1件)通信成功！");	
			
			receiveSinglePresent();
			
		}
		else
		{		
			Debug.LogError("プレゼント通信(1件)失敗");
			PopUpInfomation("\n\nアイテムの受取に\n失敗しました。\n\n");
		}
	}
	
	// サーバ通信コールバック（全件保存）
	public void presentAllReceiveCallback(PresentReceiveAPIData.Response res)
	{
		// Same as the single callback, but success completes every gift in tmpPresentList,
		// character gifts included.
		bool check = res.bl_result;
		if (check==true)
		{
			Debug.Log("プレゼント受取(一括)通信成功！");	
			
			receiveAllPresent();
			
		}
		else
		{		
			Debug.LogError("プレゼント通信(一括)失敗");
			PopUpInfomation("\n\nアイテムの受取に\n失敗しました。\n\n");
		}
	}
	
	
	// プレゼントボタンの上の数字を更新する
	public void UpdatePresentCounter()
	{
		int counter = 0;
		foreach (PresentItemBase val in sortedAllPresentList ) {
			if(val!=null){
				//プレゼントのデータ先端をDateTime型に変換できなければ、表示しない。
				DateTime convLimitDate = new DateTime();
				// Only gifts whose limit parses and lies ahead are counted; for example, three
				// gifts with one expired show 2, and a count of zero hides the badge's Text and
				// Image.
				if(DateTime.TryParse(val.receive_limit,out convLimitDate))
				{
					TimeSpan limitSpan = convLimitDate - DateTime.Now;
					if(limitSpan.TotalDays>0){
						counter++;
					}
				}
			}
		}
		
		if (counter == 0) {
			transform.FindChild ("Text").gameObject.SetActive (false);
			transform.FindChild ("Image").gameObject.SetActive (false);
		} else {
			transform.FindChild ("Text").gameObject.SetActive (true);
			transform.FindChild ("Image").gameObject.SetActive (true);
			transform.FindChild ("Text").GetComponent<Text> ().text = string.Empty + counter;
		}
	}
	
	
	// プレゼントの受け取り期限を監視する
	public IEnumerator PresentLimitControl()
	{
		// プレゼントが1件以上かつプレゼントのボタンが1個以上の間ループ
		while(!closePresentList && sortedAllPresentList.Count>0 && limitTextList.Count>0){
			// プレゼントの数とテキストの数が一致するか確認
			if(sortedAllPresentList.Count!=limitTextList.Count){
				Debug.Log("プレゼントの数とテキストの数が合わないため処理を終了します");
				yield break;
			}
			
			for(int i=0;i<limitTextList.Count;i++){
				//プレゼント,受取時間表示テキストのぬるぽチェック
				if(sortedAllPresentList[i]!=null && limitTextList[i]!=null){
					//プレゼントのデータ先端をDateTime型に変換できなければ、表示しない。
					DateTime limitDate = new DateTime();
					if(DateTime.TryParse(sortedAllPresentList[i].receive_limit,out limitDate))
					{
						TimeSpan limitSpan = limitDate - DateTime.Now;
						String limitString = String.Empty;		
						// The largest whole unit wins: 1 day 3 hours shows days, 5 hours 20
						// minutes shows hours, and 40 seconds shows seconds.
						if((int)limitSpan.TotalDays > 0){
							limitString = "あと"+(int)limitSpan.TotalDays+"日";
						}
						else if((int)limitSpan.TotalHours > 0){
							limitString = "あと"+(int)limitSpan.TotalHours+"時間";
						}
						else if((int)limitSpan.TotalMinutes > 0){
							limitString = "あと"+(int)limitSpan.TotalMinutes+"分";
						}
						else if((int)limitSpan.TotalSeconds > 0){
							limitString = "あと"+(int)limitSpan.TotalSeconds+"秒";
						}
						else if((int)limitSpan.TotalSeconds <= 0){
							limitString = "あと0秒";
							//ボタンを削除
							removeNum = i;
							removeFlag = true;
						}
						limitTextList[i].text = limitString;
					}
				}
				
			}
			
			if(removeFlag==true)
			{
				//受取期限切れのプレゼントを削除
				sortedAllPresentList.RemoveAt(removeNum);
				limitTextList.RemoveAt(removeNum);
				removeFlag = false;
				
				//タイマー作成の問題があるので情報更新処理上書きして映像更新
				UpdatePresentList();
				DeleteAllPresentBar();	
				AddPresentBar();
			}

			// Checked on every tick, so the empty message appears when the last gift expires.
			CheckAllReceiveButtonState();
			//コルーチン側で1秒毎にインターバル
			yield return new WaitForSeconds(1);
		}
	}
	
	
	//　プレゼントバーを全て削除
	void DeleteAllPresentBar()
	{
		// presentBarObject is set by AddPresentBar, which has to have run before this.
		for(int i=0;i<presentBarObject.Length;i++){
		   Destroy(presentBarObject[i]);
		}
	}
	
	
	//　サーバからプレゼント情報を受け取る関数
	public void GetServerPresent()
	{
		serverPresentList.Clear();
		// Copies references, so later edits to a gift object are seen through both lists.
		foreach(var present in FarmAPIManager.presentList ){
			serverPresentList.Add(present);
		}
		
		Debug.Log("サーバーからプレゼントを"+serverPresentList.Count+"件受信しました。");
	}
	
	
	
	// allPresentList(すべて表示のリスト)へサーバから取得したプレゼントリストを結合
	void MergeServerPresent()
	{
		foreach (PresentItemBase val in serverPresentList ) {
			allPresentList.Add(val);
			// A null placeholder per gift keeps limitTextList the same length as the gift lists.
			limitTextList.Add(null);
		}
	}
	
	
	
	//　専用クラスから同じくallPresentList(すべて表示のリスト)へローカルに保存されていたプレゼントリストを結合
	public void MergeLocalPresent()
	{
		foreach (PresentItemBase val in localPresentList ) {
			allPresentList.Add(val);
			limitTextList.Add(null);
		}
	}
	
	
	
	//　受け取ったプレゼント情報内のプレゼント名がnullなので、ここでItemIdから直接参照して代入する。
	public void SetItemInfomation()
	{
		foreach (PresentItemBase val in allPresentList ) {
			// Every gift's item_id must be found by ItemDataMaster.SearchItem, because the bars
			// show this name.
			val.item_name = ItemDataMaster.SearchItem(val.item_id).ItemName;
		}
	}
	
	
	//　localPresentListをlocalSaveManagerに保存する
	public void SaveLocalPresent(){
		//セーブデータの初期化
		LocalSaveManager.GetData<LocalSavePresent>().localPresentList.Clear();
		
		int numCounter = 0;

		//専用クラスへ受け渡しをして保存
		foreach (PresentItemBase present in localPresentList) {
			LocalSaveManager.GetData<LocalSavePresent>().localPresentList.Add(present);
			numCounter++;
		}
		
		//ローカルセーブの実行
		LocalSaveManager.Save();
		Debug.Log("ローカルプレゼントを"+numCounter+"件セーブしました。");	
	}
	
	
	//localPresentListをlocalSaveManagerから読みだして格納する
	public void LoadLocalPresent(){
	
		localPresentList.Clear();
		
		//ローカルセーブからプレゼント情報を読み出す
		int numCounter = 0;
		foreach(PresentItemBase ltlList in LocalSaveManager.GetData<LocalSavePresent>().localPresentList){
			localPresentList.Add(ltlList);
			// These placeholders are thrown away when UpdatePresentList clears limitTextList after
			// loading.
			limitTextList.Add(null);
			numCounter++;
		}
		Debug.Log("ローカルプレゼントを"+numCounter+"件ロードしました。");
	}
	
	
	// プレゼント情報を受取制限日が遅いものから並び替える関数
	public void SortDate()
	{
		// Selection by latest limit: each pass scans tmpList, appends the latest gift and removes
		// it; limits 5, 3 and 9 days ahead come out 9, 5, 3.
		List<PresentItemBase> tmpList = new List<PresentItemBase>();
		foreach(PresentItemBase present in allPresentList){
			tmpList.Add(present);
		}
		Debug.Log("tmpList:"+tmpList.Count);
		sortedAllPresentList.Clear();
		
		Debug.Log("プレセントをソートします："+allPresentList.Count);
		//allPresentListのカウント分,探索してtmpListとsortedListを更新し続ける。
		for(int i = 0;i<allPresentList.Count;i++)
		{
			//tmplistから逐一候補を選び出して、sortedListに格納していく。最後はtmpList.RemoveAt(index);
			PresentItemBase minPresent = new PresentItemBase();
			int removeNum = 0;
			int idx = 0;
		
			foreach(PresentItemBase search in tmpList)
			{
			
				if(idx==0)
				{
					minPresent = search;
					idx++;
				}
				else if(DateTime.Parse(minPresent.receive_limit) <= DateTime.Parse(search.receive_limit))
				{
					minPresent = search;
					//TmpListのsearchは今後削除する必要がある。
					removeNum = idx;
					idx++;
				}else{
					idx++;
				}
			}
			sortedAllPresentList.Add(minPresent);
			tmpList.RemoveAt(removeNum);		
		}
	}
	


	//localPresentList要素を点検して制限切れのプレゼントを削除
	public void RemoveExpiredLocalPresent(){
		List<int> removeList = new List<int>();
		
		//日付を見て制限切れのプレゼントを削除する配列を用意する
		for(int i=0;i<localPresentList.Count;i++){
			// DateTime.Parse throws on a limit it can't parse, and the exception reaches the
			// caller.
			DateTime dt_limit = DateTime.Parse(localPresentList[i].receive_limit);
			TimeSpan diff_time = dt_limit - DateTime.Now;
			if(diff_time.TotalDays <= 0)
			{
				removeList.Add(i);
			}
		}
		
		//配列内の項目２つなら、[1]→[0]の順で削除しないと、リストから消してない＋１個分が次のカウントにあたっているから最後までまわらない
		//listの内容を後ろから削除する用に降順でまわす。
		for(int i=removeList.Count-1;i>=0;i--)
		{
			localPresentList.RemoveAt(removeList[i]);
		}
	}
	
	
	//serverPresentList要素を点検して制限切れのプレゼントを削除
	public void RemoveExpiredServerPresent(){
		List<int> removeList = new List<int>();
		
		//日付を見て制限切れのプレゼントを削除する配列を用意する
		for(int i=0;i<serverPresentList.Count;i++){
			DateTime dt_limit = DateTime.Parse(serverPresentList[i].receive_limit);
			TimeSpan diff_time = dt_limit - DateTime.Now;
			if(diff_time.TotalDays <= 0)
			{
				removeList.Add(i);
			}
		}
		
		//配列内の項目２つなら、[1]→[0]の順で削除しないと、リストから消してない＋１個分が次のカウントにあたっているから最後までまわらない
		//listの内容を後ろから削除する用に降順でまわす。
		for(int i=removeList.Count-1;i>=0;i--)
		{
			serverPresentList.RemoveAt(removeList[i]);
		}
	}
	
	
	
	// サーバから受け取るプレゼントとローカルに保存するプレゼント情報を統合する。
	public void UpdatePresentList(){
		//このクラスが持っているサーバから受け取りったリストを更新
		GetServerPresent();
		//プレゼント情報（期限が過ぎているもの）を削除
		RemoveExpiredServerPresent();
		//ローカルに保存してある分をこのクラス内に移す
		LoadLocalPresent();
		//ローカルに保存してあるプレゼント情報をいじったところで保存しなおす。
		RemoveExpiredLocalPresent();
		// Saved right away, so the local save no longer holds the expired gifts.
		SaveLocalPresent();
		
		//allPresentListをクリア
		allPresentList.Clear();
		// Cleared after LoadLocalPresent, whose placeholders would otherwise be counted twice.
		limitTextList.Clear();
		//これで並び終わった結果はallPresentListに格納される。
		
		MergeServerPresent();
		MergeLocalPresent();
		
		//受取期限の降順で並び替えて、sortAllPresentListに格納される。
		SetItemInfomation();
		// SetItemInfomation runs first, so each sorted gift has its item_name when the bars are
		// drawn.
		SortDate();

		
		
		//プレゼントカウンター更新
		UpdatePresentCounter();
	}
	
	/// <summary>
	/// Shows a message with one close button, whose handler does nothing.
	/// </summary>
	private void PopUpInfomation(string message) {
		string str = message;
		var config = new PopUpConfig (str);
		config.addButton (new PopupButtonConfig("とじる", CloseButton, ButtonSeKind.No));
		StartCoroutine(PopUpMenu.ShowPopUp2 (config));
	}
	
}
