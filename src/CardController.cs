/*
 * Builds and drives a rotating fan of region cards and, once one region is picked, a fan of that
 * region's stage cards, all parented under child axes found by name. Start positions the axes,
 * creates the region cards, takes the difficulty from the saved stage capped at ReleaseMode, and
 * colours each card by clear state read from LocalSaveManager and ActionDataMaster. Each frame,
 * Update rotates whichever axis the mode field selects, following touch drags with inertia and end
 * limits. DivideCards splits the region cards onto left and right axes and spawns stage cards
 * after a one-second coroutine, and CloseStageCard reverses this. Difficulty changes animate the
 * cards out with iTween, then recolour, rename and fade them back in after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
//--------------------------------
// Staging/CardController.cs
// カード列を制御するコントローラ
//--------------------------------
public class CardController : MonoBehaviour {
    [SerializeField]
    private ActionSelectManager manager;
    /// <summary>
    /// Receives the starting difficulty index in Start and is told to refresh its release-mode
    /// image there.
    /// </summary>
    [SerializeField]
    private ModeController modeControll;
    [SerializeField]
	private GameObject RegionCardPrefab;    // 生成したい地域カードのプレハブ
	[SerializeField]
	private GameObject StageCardPrefab;	    // 生成したいステージカードのプレハブ

    private Country currentCountry;         // 現在の国
	/// <summary>
	/// Index into ActionDataMaster.data.stageTree; every pattern, name, boss, miasma and arrow
	/// lookup reads the tree at this value, so set it before refreshing cards.
	/// </summary>
	public Difficulty currentDiff;		    // 現在の難易度

    /// <summary>
    /// Number of region cards instantiated, and the loop bound in the region branch of
    /// SetCardPattern, which also indexes regionList with it.
    /// </summary>
    private int regionSize=10;  // 地域数
    private int stageSize=10;   // ステージ数
    /// <summary>
    /// Region chosen in DivideCards; stage generation, patterns and names read regionList at this
    /// index.
    /// </summary>
    private int regionIndex;    // 現在の地域番号
	[SerializeField]
	private float regionAngle;  //地方カード間の角度
	[SerializeField]
	private float stageAngle;	//ステージカード間の角度
	/// <summary>
	/// Pointer angle around the axis pivot at the previous touch sample; each drag step turns the
	/// axis by the difference from it.
	/// </summary>
	private float beforeAngle;	// 前フレームの角度
	/// <summary>
	/// Rotation applied in the last drag step; after release it keeps being applied and decays,
	/// which gives the wheel inertia.
	/// </summary>
	private float addAngle;		// 加算している角度
	/// <summary>
	/// Per-frame decay for inertia: an addAngle of 10 becomes 9, then 8.1, so the spin fades out.
	/// </summary>
	private float anglePar = 0.9f;
	/// <summary>
	/// Extra angle used as an offset when fanning out stage cards and when spreading the left and
	/// right axes apart.
	/// </summary>
	private float limit = 360f;
	/// <summary>
	/// State read by RotateController and guarded by DivideCards and the difficulty changes;
	/// touches rotate an axis only in REGION and STAGE.
	/// </summary>
	public Mode mode;
	[SerializeField]
    List <Sprite> stageNo;

    /// <summary>
    /// True until the first region generation, which centres the saved region instead of restoring
    /// the previous rotation.
    /// </summary>
    private bool initFlag = true; // 初の配置か判定するフラグ

	[SerializeField]
	private Transform various;
	/// <summary>
	/// Boss marker of the saved region, or null; DivideCards hides it when a different region is
	/// opened and CloseStageCard shows it again.
	/// </summary>
	GameObject NowBoss;

	[SerializeField]
	private PartySelectManager partySelectPopup;

	/// <summary>
	/// Full opacity, the end value of every card fade-in and the start of every fade-out.
	/// </summary>
	private const float NowDifficultyAlpha = 1f;

	/// <summary>
	/// Order matters: axes are positioned before cards are created, and cards must exist before
	/// patterns and names are written to the children.
	/// </summary>
	void Start () {
		SetAxisPos();
		GenerateCard("RegionAxis",true);
        //現在のステージから、どのモードのステージかを取得し、currentDiffに格納
        string currentStageId = LocalSaveManager.GetData<LocalSaveUser>().StageId;
        // The mode index becomes the Difficulty value by a plain cast, so the enum order must
        // match the stageTree order.
        currentDiff = (Difficulty)ActionDataMaster.getModeIndex(currentStageId);
        //解放モードより先の選択はできない
        if (currentDiff > this.ReleaseMode) {
            this.currentDiff = this.ReleaseMode;
        }
        SetCardPattern("RegionAxis",currentDiff);

		SetName("RegionAxis");
		Transform ReAxis = transform.Find("RegionAxis");
		Transform generator = transform.Find("SwipeArea/GeneratePos");
		// From here on limit is 13 degrees, the offset used by the stage fan and the left and
		// right axis spread.
		limit = 13;
        // The difficulty is passed as an int so the mode UI starts on the same entry.
        modeControll.ChangeEnable((int)currentDiff);
        modeControll.ChangeReleaseMode_Image();

        if (TutorialManager.GetIsTutorial())
        {
            StartTutorial();
        }
    }

    private void Update()
    {
        // Runs every frame; the mode field decides which axis, if any, follows the touch.
        RotateController();
    }

    // データ設定
    public void SetData()
    {
    }

    // 画面上にカードを生成する関数
    //	parentName:親となるオブジェクトの名前。ステージなのか地方なのかを判別するために使用
    //	up:上から出現させるか、下から出現させるか
    public void GenerateCard(string parentName,bool up)
	{
		// Layout angles come from parent.childCount, so the parent must already hold only the
		// cards that are meant to stay.
		Transform parent = transform.Find(parentName);
		// 親の回転を一時的に戻しておく
		Vector3 rot = parent.eulerAngles;
		// Zeroing the parent makes each card's placement depend only on the angle set inside the
		// loop; the saved rotation is put back afterwards for regions.
		parent.eulerAngles = Vector3.zero;

		GameObject card = null;
		Transform generator = transform.Find("SwipeArea/GeneratePos");
		Vector3 genePos = generator.position;
		GameObject go = null;
		bool isRegion = (parentName == "RegionAxis");
		int size = 0;
		float addangle = 0;

        if (isRegion)   // 地方
        {
            size = regionSize;
            go = RegionCardPrefab;
            addangle = regionAngle;
            // Region cards start 100 units below the generator when up is true and above it
            // otherwise; AppearRegion then moves them 100 the other way while they fade in.
            if (up) { genePos.y -= 100; }
            else { genePos.y += 100; }
        }
		else    // ステージ
		{
			// Stage count comes from the selected region's list at the current difficulty, so
			// regionIndex must be set first, as DivideCards does.
			TreeRegion[] regionList = ActionDataMaster.data.stageTree[(int)currentDiff].regionList;
			Debug.Log("ステージ "+ regionList[regionIndex].stageList.Length + currentDiff + regionIndex);
            size = regionList[regionIndex].stageList.Length;
            go = StageCardPrefab;
            addangle = stageAngle;
        }
        // Because SetParent keeps the world placement while the parent is turned, card n gets a
        // local angle of minus addangle times n; with 15 degrees, the third card (n = 2) ends at
        // -30.
        for (int i = 0, count = size; i < count; i++)
        {
            // 生成する
            card = Instantiate(go, genePos, new Quaternion(), generator) as GameObject;
			// カードを回転
			parent.eulerAngles = new Vector3(0, 0, addangle * parent.childCount);
			// 親にカードを登録
			card.transform.SetParent(parent);
			if (isRegion)
			{
				// Region cards start invisible; AppearRegion fades them in.
				card.GetComponent<Card> ().SetAlpha (0);
			}
        }

        if (initFlag && isRegion)    // 最初の生成なら
        {
            // 挑戦中のステージが中央に表示されるように回転
            SetInitPos();
            initFlag = false;
        }
        else                    // それ以外
        {
            if (isRegion)
            {
                // 親の回転を戻す
                parent.eulerAngles = rot;
            }
            else
            {
                // With more than one stage the axis is pre-turned past the fan and AppearStage
                // animates it back, e.g. 4 cards 20 degrees apart start at 13 + 60 = 73 and turn
                // toward 13 - 20 = -7; a single stage needs no fan, so the mode switches straight
                // to STAGE.
                if(size>1){
                    parent.eulerAngles = new Vector3(0, 0, limit + stageAngle * (parent.childCount - 1));
                    AppearStage();
                }
                else
                {
                    mode = Mode.STAGE;
                    beforeAngle = 0;
                }
            }
		}
		if (isRegion) 
		{
			// Fades the region cards in and cancels the spawn offset.
			AppearRegion (true);
		}
    }

    // カードの表示パターンを設定する関数
    //	parentName:親の名前。下にある子の数を呼び出した先で取得するために必要
    //	diff:現在のモード。パターンを呼び出す際に使用
    public void SetCardPattern(string parentName, Difficulty diff)
    {
		// Stores diff so the lookups below and later callbacks use the same difficulty.
		currentDiff = diff;

		Transform parent = transform.Find(parentName);
        int size = parent.childCount;
        int i;
        if (parentName == "RegionAxis")
        {
			// Boss, miasma and arrow markers are refreshed only when region cards are styled.
			SetBoss ();
			SetMiasma ();
			SetArrow ();

			// 現在のモードがステージで挑戦中のモードより下はクリアパターンで固定
			// (挑戦中のモードより下のモードなのに挑戦中だったら面倒臭くなるから)
			string currentStageId = LocalSaveManager.GetData<LocalSaveUser>().StageId;
			string currentRegionId = ActionDataMaster.getRegionId(currentStageId);
			int currentModeIndex = ActionDataMaster.getModeIndex(currentStageId);
			// Viewing a later mode than the saved stage's mode shows every region as unopened.
			if (currentModeIndex < (int)currentDiff)
			{
				for (i = 0; i < regionSize; ++i)
				{
					parent.GetChild(i).GetComponent<Card>().SetPattern(currentDiff, CardType.UNOPEN);
				}
				return;
			}

			// クリア
			for (i = 0; i < regionSize; ++i)
            {
				// Each region card is CLEAR when its last stage is complete, NOT_CLEAR when its
				// first stage is complete or it is the saved region, and UNOPEN otherwise.
				TreeRegion[] regionList = ActionDataMaster.data.stageTree[(int)currentDiff].regionList;
				// 最後のステージがクリア済なら
				string lastStageId = regionList[i].stageList[regionList[i].stageList.Length - 1];
				if (LocalSaveManager.GetData<LocalSaveStage>().isComplete(lastStageId))
                {
                    parent.GetChild(i).GetComponent<Card>().SetPattern(currentDiff, CardType.CLEAR);
                }
                else
                {
					// 最初のステージがクリア済なら
					string firstStageId = regionList[i].stageList[0];
					if (LocalSaveManager.GetData<LocalSaveStage>().isComplete(firstStageId))
					{
						parent.GetChild(i).GetComponent<Card>().SetPattern(currentDiff, CardType.NOT_CLEAR);
                    }
                    else
                    {
						// 挑戦中の地域なら
						if (currentRegionId == regionList[i].regionId)
                        {
                            parent.GetChild(i).GetComponent<Card>().SetPattern(currentDiff, CardType.NOT_CLEAR);
                        }
                        else
                        {
                            parent.GetChild(i).GetComponent<Card>().SetPattern(currentDiff, CardType.UNOPEN);
                        }
                    }
                }
            }
        }
        else
        {
            int k;
            string[] stageList = ActionDataMaster.data.stageTree[(int)currentDiff].regionList[regionIndex].stageList;
            int stageListCount = stageList.Length;
            // The first stage card is CLEAR when complete; otherwise it is open only in the first
            // region or when the previous region's last stage is complete.
            if (LocalSaveManager.GetData<LocalSaveStage>().isComplete(stageList[0]))
            {
                parent.GetChild(0).GetComponent<Card>().SetPattern(currentDiff, CardType.CLEAR);
            }
            else
            {
                if (regionIndex != 0)
                {
                    string[] regionStageIdList = ActionDataMaster.data.stageTree[(int)currentDiff].regionList[regionIndex-1].stageList;
                    string regionLastStageId = regionStageIdList[regionStageIdList.Length - 1];
                    if (!LocalSaveManager.GetData<LocalSaveStage>().isComplete(regionLastStageId))
                    {
                        parent.GetChild(0).GetComponent<Card>().SetPattern(currentDiff, CardType.UNOPEN);
                    }
                    else
                    {
                        parent.GetChild(0).GetComponent<Card>().SetPattern(currentDiff, CardType.NOT_CLEAR);
                    }
                }else{
                    parent.GetChild(0).GetComponent<Card>().SetPattern(currentDiff, CardType.NOT_CLEAR);
              }

            }
            // Later stages unlock in order: stage k is NOT_CLEAR when stage k-1 is complete,
            // otherwise UNOPEN; with stages 0 and 1 complete, card 2 is NOT_CLEAR and card 3
            // UNOPEN.
            for (k = 1; k < stageListCount; ++k)
            {
                if (LocalSaveManager.GetData<LocalSaveStage>().isComplete(stageList[k]))
                {
                    parent.GetChild(k).GetComponent<Card>().SetPattern(currentDiff, CardType.CLEAR);
                }
                else
                {
                    if (LocalSaveManager.GetData<LocalSaveStage>().isComplete(stageList[k - 1]))
                    {
                        parent.GetChild(k).GetComponent<Card>().SetPattern(currentDiff, CardType.NOT_CLEAR);
                    }
                    else
                    {
                        parent.GetChild(k).GetComponent<Card>().SetPattern(currentDiff, CardType.UNOPEN);
                    }
                }
            }
        }
    }

    // 表示に関わるものを再設定する関数
    // parentName 地方またはステージを差すオブジェクト
    public void SetName(string parentName)
	{
		Transform parent = transform.Find(parentName);

        if (parentName == "RegionAxis")
        {
			// Labels children in regionList order, so the axis needs at least regionList.Length
			// children.
			TreeRegion[] regionList = ActionDataMaster.data.stageTree[(int)currentDiff].regionList;
			int regionCount = regionList.Length;
			string[] regionname = new string[regionCount];
			for (int i = 0; i < regionCount; ++i)
			{
				parent.GetChild(i).GetComponent<Card>().SetRegion(regionList[i].regionId);
			}
        }
        else
        {
			TreeRegion[] regionList = ActionDataMaster.data.stageTree[(int)currentDiff].regionList;
            // Each stage card gets the region id, its number sprite and its stage id by position,
            // so child i must correspond to stageList[i].
            string regName = regionList[regionIndex].regionId;
            string[] stageList = regionList[regionIndex].stageList;
            int size = parent.childCount;
            Card child = null;
            for (int i = 0; i < size; i++)
            {
                child = parent.GetChild(i).GetComponent<Card>();
                child.SetRegion(regName);
                child.SetStage(stageNo[i]);
                child.SetStageID(stageList[i]);
            }
        }
    }

	/// <summary>
	/// CHANGE_CHILD and every other mode do nothing here, which freezes the wheel during
	/// transitions and popups.
	/// </summary>
	public void RotateController()
	{
		if (mode == Mode.REGION)
		{
			Rotate ("RegionAxis");
		}
		else if (mode == Mode.CHANGE_CHILD){
		}
		else if (mode == Mode.STAGE)
		{
			Rotate ("Mask/StageAxis");
		}
	}

	// 回転処理
	private void Rotate(string parentName)
	{
		// The angle is measured with Atan2 from the axis pivot to the touch point, so dragging
		// around the pivot turns the axis by the swept angle.
		Transform parent = transform.Find(parentName);
		switch (GodTouch.GetPhase ())
		{
		case GodPhase.Began:
			// Touches count only while SwipeArea reports the pointer inside it.
			if (transform.Find ("SwipeArea").GetComponent<SwipeArea> ().enter)
			{
				Vector3 pos = GodTouch.GetPosition () - parent.position;
				beforeAngle = Mathf.Atan2 (pos.y, pos.x) * Mathf.Rad2Deg;
			}
			break;
		case GodPhase.Moved:
			if (transform.Find ("SwipeArea").GetComponent<SwipeArea> ().enter)
			{
				Vector3 pos = GodTouch.GetPosition () - parent.position;
				float angle = Mathf.Atan2 (pos.y, pos.x) * Mathf.Rad2Deg;
				// Moving from 30 to 45 degrees turns the axis by 15.
				addAngle = angle - beforeAngle;
				parent.Rotate (new Vector3 (0, 0, addAngle));
				beforeAngle = angle;
				CheckLimit (parentName);
			}
			break;
		// With no touch, the last step keeps turning the axis and shrinks by anglePar each frame,
		// with the limits checked again every time.
		case GodPhase.None:
			parent.Rotate (new Vector3 (0, 0, addAngle));
			addAngle *= anglePar;
			CheckLimit (parentName);
			break;
		}
	}

	public void SetLimit(float limit)
	{
		this.limit = limit;
	}

	// 各方向への制限処理
	private void CheckLimit(string parentName)
	{
		// The clamp depends on direction: negative turning that crosses below zero snaps back to
		// zero, and other turning stops once the last card's world angle drops below 180.
		Transform parent = transform.Find (parentName);
		if (addAngle < 0) {
			float z = parent.eulerAngles.z;
			if (z > 180 && z < 360) {
				parent.eulerAngles = Vector3.zero;
			}
		} else {
			float z = parent.GetChild(parent.childCount-1).eulerAngles.z;

			if (z < 180) {
				float angle = 0;
				if (mode == Mode.REGION) {
					angle = regionAngle;
				} else if (mode == Mode.STAGE) {
					angle = stageAngle;
				}
				// Ten region cards 15 degrees apart clamp at 135 degrees, where the last card
				// faces front; modes other than REGION and STAGE use 0.
				parent.eulerAngles = new Vector3 (0, 0, angle * (parent.childCount - 1));
			}
		}
	}

    // 外枠の地方カードを削除して、
    // 選択した地方のみに設定 + ステージカードを生成する関数
    // index 選択した地方のインデックス
    public void DivideCards(int index)
    {
		// Acts only from REGION; switching to CHANGE_CHILD at once blocks rotation and repeated
		// calls during the transition.
		if (mode == Mode.REGION)
		{
			mode = Mode.CHANGE_CHILD;
			regionIndex = index;

			// マスクを表示
			Transform mask = transform.Find("Mask");
			mask.GetComponent<MaskManager>().maskFlag = true;

			Transform regionAxis = transform.Find("RegionAxis");
			int regionSize = regionAxis.childCount;
			if (index + 1 > regionSize)
			{
				Debug.Log("ありえないカードが指定されました。");
				return;
			}

			// 左側の処理
			Transform leftAxis = transform.Find ("LeftAxis");
			// Moving child 0 index + 1 times sends the chosen card and every card before it to
			// LeftAxis in their order; index 2 moves cards 0, 1 and 2.
			for (int i = 0; i <= index; i++)
			{
				regionAxis.GetChild (0).SetParent (leftAxis);
			}
			if (leftAxis.childCount>0)
			{
				// Turns LeftAxis so its last card, the chosen one, ends limit degrees from the
				// front: a card at 330 gives 13 + 30 = 43.
				float zAngle = limit + (360 - (leftAxis.GetChild (leftAxis.childCount - 1).eulerAngles.z));
				iTween.RotateTo (leftAxis.gameObject, iTween.Hash ("z", zAngle));
			}

			// 右側の処理
			regionSize = regionAxis.childCount;
			Transform rightAxis = transform.Find ("RightAxis");
			for (int i = 0; i < regionSize; i++)
			{
				regionAxis.GetChild (0).SetParent (rightAxis);
			}
			if (rightAxis.childCount > 0)
			{
				float zAngle = -limit + (360 - (rightAxis.GetChild (0).eulerAngles.z));
				iTween.RotateTo (rightAxis.gameObject, iTween.Hash ("z", zAngle));
			}

			// Hides the boss marker while a region other than the boss's region is open.
			if (NowBoss != null)
			{
				Transform LeftBoss = various.Find ("Boss");
				GameObject IndexObj = LeftBoss.GetChild (index).gameObject;

				if (NowBoss != IndexObj)
				{
					NowBoss.SetActive(false);
				}
			}

			GameObject maincam = GameObject.Find ("Main Camera");
			// Zooms the camera toward the chosen region.
			maincam.GetComponent<CameraManager> ().ZoomIn (regionIndex);

			// ステージを生成
			StartCoroutine ("GenerateStage");
		}
    }

	// 全ての地方を削除した際にステージを生成する関数
	IEnumerator GenerateStage()
	{
		// The one-second wait lets the split tweens finish; names and patterns come after
		// generation because both index the new children.
		yield return new WaitForSeconds (1f);
		GenerateCard ("Mask/StageAxis", true);
		SetCardPattern ("Mask/StageAxis", currentDiff);
		SetName ("Mask/StageAxis");
	}

	// ドロップダウンリストからモードを変更
	public void ChangeMode(int diffcultNum)
	{
		// Only EASY, NORMAL and HARD are handled below; other values change nothing.
		Difficulty diff = (Difficulty)(int)System.Enum.ToObject(typeof(Difficulty), diffcultNum);
		//デフォルトのモードがそのモードであったら、変更は不要
		if (currentDiff == diff)
		{
			return;
		}
		
		// Moving to a later enum value uses ChangeDifficult; moving to an earlier one uses
		// ChangeEasy, and this includes HARD to NORMAL.
		if (currentDiff == Difficulty.EASY)
		{
			if (diff == Difficulty.NORMAL)
			{
				ChangeDifficult (diff);
			}
			else if (diff == Difficulty.HARD)
			{
				ChangeDifficult (diff);
			}
		}
		else if (currentDiff == Difficulty.NORMAL)
		{
			if (diff == Difficulty.HARD)
			{
				ChangeDifficult (diff);
			}
			else if (diff == Difficulty.EASY){
				ChangeEasy (diff);
			}
		}
		else if (currentDiff == Difficulty.HARD)
		{
			if (diff == Difficulty.EASY)
			{
				ChangeEasy (diff);
			}
			else if (diff == Difficulty.NORMAL)
			{
				ChangeEasy (diff);
			}
		}
	}

	// モードを難しくする
	public void ChangeDifficult(Difficulty SetDiff)
	{
		// Requests made while CHANGE_DIFFICULTY is set are ignored, and addAngle is zeroed so any
		// inertia stops.
		if(mode != Mode.CHANGE_DIFFICULTY)
		{
			mode = Mode.CHANGE_DIFFICULTY;
			addAngle = 0;
			currentDiff = SetDiff;
			Transform regionAxis = transform.Find ("RegionAxis");
			int count = regionAxis.childCount;

			Transform trans = null;
			for (int i = 0; i < count; i++)
			{
				// 下げる
                trans = regionAxis.GetChild(i);
                // The three queued moves add up to zero, +100, then -200 after one second over 0.1
                // s, then +100 after 1.1 s, while the fade-out runs over the first tween.
                iTween.MoveBy(trans.gameObject, iTween.Hash("y", 100f, "islocal", true));
                // 透明に
                iTween.ValueTo(trans.gameObject, iTween.Hash("from", NowDifficultyAlpha, "to", 0f, "onupdatetarget", trans.gameObject, "onupdate", "SetAlpha"));
                // 上げる
                iTween.MoveBy(trans.gameObject, iTween.Hash("y", -200f, "islocal", true,"delay",1f,"time",0.1f));
				iTween.MoveBy (trans.gameObject, iTween.Hash ("y",100f,"islocal",true,"delay",1.1f));
			}
			// The callback waits one second, then recolours, renames and fades the cards back in
			// for the new difficulty.
			StartCoroutine ("DifficultCallback");
		}
	}

	// モードを易しくする
	public void ChangeEasy(Difficulty SetDiff)
	{
		if (mode != Mode.CHANGE_DIFFICULTY)
		{
			mode = Mode.CHANGE_DIFFICULTY;
			addAngle = 0;
			currentDiff = SetDiff;
			Transform regionAxis = transform.Find ("RegionAxis");
			int count = regionAxis.childCount;

			Transform trans = null;
			for (int i = 0; i < count; i++)
			{
				// 上げる
				trans = regionAxis.GetChild(i);
				// Mirror of ChangeDifficult with the signs flipped: -100, +200, -100.
				iTween.MoveBy(trans.gameObject, iTween.Hash("y", -100f, "islocal", true));
				// 透明に
				iTween.ValueTo(trans.gameObject, iTween.Hash("from", NowDifficultyAlpha, "to", 0f, "onupdatetarget", trans.gameObject, "onupdate", "SetAlpha"));
				// 下げる
				iTween.MoveBy(trans.gameObject, iTween.Hash("y", 200f, "islocal", true,"delay",1f,"time",0.1f));
				iTween.MoveBy (trans.gameObject, iTween.Hash ("y",-100f,"islocal",true,"delay",1.1f));
			}
			StartCoroutine ("EasyCallback");
		}
	}

	// 難度変更の終了時に呼ばれるコールバック
	IEnumerator DifficultCallback()
	{
		yield return new WaitForSeconds (1f);
        // Patterns and names are rebuilt from the new currentDiff before the cards fade back in.
        SetCardPattern("RegionAxis", currentDiff);
        SetName("RegionAxis");
        AppearRegion(true);
    }

	// 難度変更(易しく)の終了時に呼ばれるコールバック
	IEnumerator EasyCallback()
	{
		yield return new WaitForSeconds (1f);
        SetCardPattern("RegionAxis", currentDiff);
        SetName("RegionAxis");
        // With up false, the cards move down 100 while fading in, the opposite of the harder
        // direction.
        AppearRegion(false);
    }

	// 地域カードを元の状態に戻す
	private void AppearRegion(bool up)
	{
		Transform regionAxis = transform.Find ("RegionAxis");
		int count = regionAxis.childCount;
		Transform trans = null;
		// The offset is +100 for up and -100 otherwise, matching the spawn offset in GenerateCard.
		int Y = 100;
		if(!up){
			Y = -100;
		}
		for (int i = 0; i < count; i++)
		{
			// モードに合った位置に戻す&現れるように
			trans = regionAxis.GetChild(i);
			iTween.MoveBy(trans.gameObject, iTween.Hash("y", Y, "islocal", true));
			iTween.ValueTo(trans.gameObject, iTween.Hash("from", 0f, "to", NowDifficultyAlpha, "onupdatetarget", trans.gameObject, "onupdate", "SetAlpha"));
		}
		// The mode returns to REGION at once, not when the tweens end, so dragging works during
		// the fade-in.
		mode = Mode.REGION;
	}

	// 地域カードを透明に戻す
	private void TransparentRegion(bool up)
	{
		// Moves and fades the cards the same way as AppearRegion but leaves mode unchanged.
		Transform regionAxis = transform.Find ("RegionAxis");
		int count = regionAxis.childCount;
		Transform trans = null;
		int Y = 100;
		if(!up){
			Y = -100;
		}
		for (int i = 0; i < count; i++)
		{
			// モードに合った位置に戻す&現れるように
			trans = regionAxis.GetChild(i);
			iTween.MoveBy(trans.gameObject, iTween.Hash("y", Y, "islocal", true));
			iTween.ValueTo(trans.gameObject, iTween.Hash("from", 0f, "to", NowDifficultyAlpha, "onupdatetarget", trans.gameObject, "onupdate", "SetAlpha"));
		}
	}

    // ステージ選択状態に移行する関数
    private void AppearStage()
    {
		Transform stageAxis = transform.Find ("Mask/StageAxis");
        // Turns the stage fan to limit minus stageAngle, and dragging is allowed at once.
        iTween.RotateTo(stageAxis.gameObject, iTween.Hash("z", (limit - stageAngle)));

        mode = Mode.STAGE;
		beforeAngle = 0;
    }

	// 各軸を描画位置の中心に移動させる
	public void SetAxisPos()
	{
		// StageAxis is put at a y of minus the screen height, e.g. -1080 on a 1080-high screen,
		// and the mask and every other axis share that pivot, so cards fan around a point below
		// the view.
		Transform stageAxis = transform.Find ("StageAxis");
		Vector3 pos = stageAxis.position;
		pos.y = -Screen.height;
		stageAxis.position = pos;

	    Transform maskTrans = transform.Find("Mask");
		RectTransform maskRect = (RectTransform)maskTrans;
		maskTrans.position = stageAxis.position;
		// The mask is four screen heights square, and StageAxis becomes its child, which is why
		// later lookups use Mask/StageAxis.
		maskRect.sizeDelta = new Vector2(Screen.height * 4, Screen.height * 4);
		stageAxis.SetParent(maskTrans);

		Transform regionAxis = transform.Find ("RegionAxis");
		regionAxis.position = stageAxis.position;
		Transform LAxis = transform.Find ("LeftAxis");
		LAxis.position = stageAxis.position;
		Transform RAxis = transform.Find ("RightAxis");
		RAxis.position = stageAxis.position;
	}

	public void OpenPartySelectPopup()
	{
		// PARTY_SELECT matches no branch in RotateController, so the wheel stops responding while
		// the popup is open.
		mode = Mode.PARTY_SELECT;
	}

    // 表示されているステージをしまう関数
    public void CloseStageCard()
    {
        // CHANGE_REGION blocks rotation until GetRegionControll restores REGION.
        mode = Mode.CHANGE_REGION;

		Transform leftAxis = transform.Find ("LeftAxis");
		// Both side axes turn back to zero, undoing the spread from DivideCards.
		iTween.RotateTo (leftAxis.gameObject, iTween.Hash ("z", 0f));
		Transform rightAxis = transform.Find ("RightAxis");
		iTween.RotateTo (rightAxis.gameObject, iTween.Hash ("z", 0f));
		Transform stageAxis = transform.Find ("Mask/StageAxis");
		// StageAxis turns to the chosen region card's angle plus the width of the fan over 0.9 s,
		// so the stage cards sweep away before they are destroyed.
		iTween.RotateTo (stageAxis.gameObject, iTween.Hash ("z", (leftAxis.GetChild(leftAxis.childCount-1).eulerAngles.z+(stageAngle*stageAxis.childCount)),"time",0.9f));

		if(NowBoss != null){
			NowBoss.SetActive (true);
		}

		GameObject maincam = GameObject.Find ("Main Camera");
		maincam.GetComponent<CameraManager> ().ZoomOut ();

		StartCoroutine("GetRegionControll");
	}

	IEnumerator GetRegionControll()
	{
		// After one second the stage cards are destroyed, and the region cards return to
		// RegionAxis, left ones first and then right ones, which restores their original order.
		yield return new WaitForSeconds (1f);
		Transform SAxis = transform.Find ("Mask/StageAxis");
		int size = SAxis.childCount;
		for (int i = 0; i < size; i++)
		{
			// Destroy takes effect at the end of the frame, so indexing children by i while
			// destroying still reaches each card.
			Destroy (SAxis.GetChild (i).gameObject);
		}

		Transform ReAxis = transform.Find ("RegionAxis");
		Transform LAxis = transform.Find ("LeftAxis");
		int lSize = LAxis.childCount;
		for (int i = 0; i < lSize; i++)
		{
			LAxis.GetChild (0).SetParent (ReAxis);
		}

		Transform RAxis = transform.Find ("RightAxis");
		int rSize = RAxis.childCount;
		for (int i = 0; i < rSize; i++)
		{
			RAxis.GetChild (0).SetParent (ReAxis);
		}

		Transform mask = transform.Find ("Mask");

		// Turns the mask off again now that no stage cards remain.
		mask.GetComponent<MaskManager> ().maskFlag = false;

		mode = Mode.REGION;
	}

	// 挑戦中のステージを中央に配置する関数
	public void SetInitPos()
	{
		// A linear search gives the saved region's position; if nothing matches, index ends at
		// regionList.Length, and the check against the axis child count decides whether to stop.
		string regionId = ActionDataMaster.getRegionId(LocalSaveManager.GetData<LocalSaveUser>().StageId);
		Transform reAxis = transform.Find("RegionAxis");
		TreeRegion[] regionList = ActionDataMaster.data.stageTree[(int)currentDiff].regionList;
		int index = 0;
		foreach (TreeRegion x in regionList)
		{
			if (x.regionId == regionId)
			{
				break;
			}
			++index;
		}
		if(index<0||index>=reAxis.childCount){
			Debug.Log("挑戦中の地方が見つかりませんでした");
			return;
		}
		// For index 2 with 15-degree spacing, the axis turns to 30 degrees, which brings that card
		// to world angle 0 at the front; CheckLimit then clamps it.
		reAxis.eulerAngles = new Vector3(0, 0, regionAngle * index);
		CheckLimit("RegionAxis");
	}
	[SerializeField]
	public Difficulty ReleaseMode;
	/// <summary>
	/// Shows at most one boss marker, the saved region's, and only when the saved stage's mode is
	/// being viewed; otherwise index is MaxRegion and every marker stays hidden.
	/// </summary>
	void SetBoss(){

		string currentStageId = LocalSaveManager.GetData<LocalSaveUser>().StageId;
		string currentRegionId = ActionDataMaster.getRegionId(currentStageId);
		int currentModeIndex = ActionDataMaster.getModeIndex (currentStageId);

		Transform Boss = various.Find ("Boss");

		TreeRegion[] regionList = ActionDataMaster.data.stageTree[(int)currentDiff].regionList;

		int index;
		int MaxRegion = regionList.Length;

		if (( int )currentDiff == currentModeIndex) 
		{
			for (index = 0; index < MaxRegion; index++) 
			{
				if (regionList [index].regionId == currentRegionId) {
					break;
				}
			}
		}
		else
		{
			index = MaxRegion;
		}

		for (int i = 0; i < MaxRegion; i++) 
		{
			Boss.GetChild (i).gameObject.SetActive (false);
		}

		NowBoss = null;


		// When the next-stage lookup returns the same id, a completed saved stage shows no boss;
		// otherwise the saved region's boss is shown.
		if (currentStageId == ActionDataMaster.getNextStageId (currentStageId)) 
		{
			if (LocalSaveManager.GetData<LocalSaveStage> ().isComplete (currentStageId)) 
			{
				return;
			}

			if (index != MaxRegion) {
				Boss.GetChild (index).gameObject.SetActive (true);
				NowBoss = Boss.GetChild (index).gameObject;
			}
		} 
		else 
		{
			if (index != MaxRegion) {
				Boss.GetChild (index).gameObject.SetActive (true);
				NowBoss = Boss.GetChild (index).gameObject;
			}
		}
	}

	/// <summary>
	/// Miasma children map to regions by index: all hide in ReleaseMode with its final stage
	/// complete or in a mode below the saved one, all show in a later mode, and otherwise regions
	/// up to and including the saved one hide while later ones show.
	/// </summary>
	void SetMiasma(){

		string currentStageId = LocalSaveManager.GetData<LocalSaveUser>().StageId;
		string currentRegionId = ActionDataMaster.getRegionId(currentStageId);
		int currentModeIndex = ActionDataMaster.getModeIndex (currentStageId);
		Transform miasmaList = various.Find ("Miasma");
		int max = miasmaList.childCount;

		//解放モードだったら
		if (this.currentDiff == ReleaseMode)
		{
			TreeRegion[] regionList = ActionDataMaster.data.stageTree[(int)ReleaseMode].regionList;
			string lastStageId = regionList[regionList.Length - 1].stageList[regionList[regionList.Length - 1].stageList.Length - 1];
			if (LocalSaveManager.GetData<LocalSaveStage> ().isComplete (lastStageId))
            {
                SetAllMiasma(miasmaList, false);
                return;
            }
        }
        else if (( int )currentDiff < currentModeIndex) 
		{
			SetAllMiasma(miasmaList, false);
			return;
		}

		if (( int )currentDiff > currentModeIndex) 
		{
			SetAllMiasma(miasmaList, true);
		}
		else
		{
			// Uses the saved mode's tree, which equals currentDiff in this branch.
			TreeRegion[] regionList = ActionDataMaster.data.stageTree[currentModeIndex].regionList;

			int index;
			//挑戦中のRegionまでは非表示
			for (index = 0; index < max; index++) 
			{
				miasmaList.GetChild (index).gameObject.SetActive (false);
				if (regionList [index].regionId == currentRegionId) {
					break;
				}
			}

			//余りの部分は表示
			for (index++; index < max; index++) 
			{
				// After the break, index++ skips the saved region, which the first loop already
				// hid.
				miasmaList.GetChild (index).gameObject.SetActive (true);
			}
		}
	}

	private void SetAllMiasma(Transform miasmaList,bool active)
	{
		foreach (Transform obj in miasmaList) 
		{
			obj.gameObject.SetActive (active);
		}
	}

	/// <summary>
	/// Arrows follow the opposite pattern to miasma: all show for a completed ReleaseMode or an
	/// earlier mode, none show for a later mode, and otherwise only the regions before the saved
	/// one show.
	/// </summary>
	public void SetArrow(){

		string currentStageId = LocalSaveManager.GetData<LocalSaveUser>().StageId;
		string currentRegionId = ActionDataMaster.getRegionId(currentStageId);
		int currentModeIndex = ActionDataMaster.getModeIndex (currentStageId);
		Transform arrowList = various.Find ("Arrow");
		int max = arrowList.childCount;

		//解放モードかつ最後までクリアしてたら
		if (this.currentDiff == ReleaseMode)
		{
			TreeRegion[] regionList = ActionDataMaster.data.stageTree[(int)ReleaseMode].regionList;
			string lastStageId = regionList[regionList.Length - 1].stageList[regionList[regionList.Length - 1].stageList.Length - 1];
			if (LocalSaveManager.GetData<LocalSaveStage> ().isComplete (lastStageId))
			{
				SetAllArrowActive (arrowList, true);
				return;
			}
		}
		else if (( int )currentDiff < currentModeIndex) 
		{
			SetAllArrowActive (arrowList, true); //すべてアクティブに
			return;
		}

		if (( int )currentDiff > currentModeIndex) 
		{
			SetAllArrowActive (arrowList, false); //すべて非アクティブに
		}
		else
		{
			TreeRegion[] regionList = ActionDataMaster.data.stageTree[currentModeIndex].regionList;

			int index;
			//挑戦中のRegionまで表示させる
			for (index = 0; index < max; index++) 
			{
				if (regionList [index].regionId == currentRegionId) {
					break;
				}
				SetArrowActive(index,true);
			}

			//余りの部分は非表示
			for (; index < max; index++) 
			{
				SetArrowActive(index, false);
			}
		}
	}

	private void SetAllArrowActive(Transform arrowList,bool active)
	{
		foreach (Transform obj in arrowList) 
		{
			obj.gameObject.SetActive (active);
		}

		// Every bulk change also stops the arrow group's tweens.
		ArrowMoveMach();
	}

	/// <summary>
	/// Hides every arrow, then shows the selected one, and only when the same region's miasma is
	/// inactive.
	/// </summary>
	public void SetSelectArrowActive(int selectArrow){

		Transform arrowList = various.Find ("Arrow");

		//全て非表示
		SetAllArrowActive(arrowList, false);

		//アクティブなやつにArrow追加
		Transform miasmaList = various.Find ("Miasma");
		if (!miasmaList.GetChild (selectArrow).gameObject.activeSelf)
			arrowList.GetChild (selectArrow).gameObject.SetActive (true);

		ArrowMoveMach();
	}

	public void SetArrowActive(int selectArrow,bool isActive){
		Transform arrowList = various.Find ("Arrow");
		arrowList.GetChild (selectArrow).gameObject.SetActive (isActive);
		ArrowMoveMach();
	}

	/// <summary>
	/// Stops the iTween motion on the arrow group and its children.
	/// </summary>
	void ArrowMoveMach(){
		Transform arrowList = various.Find ("Arrow");

		//全て移動停止
		iTween.Stop(arrowList.gameObject, true);
	}
		
	//チュートリアル開始
	private void StartTutorial()
	{
		// For the first tutorial step, shows a speech bubble whose callback points the finger at
		// the first region card, then waits for stage mode; the later steps open the first region
		// and its party popup directly.
		switch (TutorialManager.GetTutorialStep ())
		{				
		case TutorialStep.StageSelect_Action_SelectHokkaido:
			TutorialManager.DestroyFinger ();
            TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_stageselect_explain_selectHokkaido, false, false, new UnityEngine.Events.UnityAction(delegate 
                {
                    SetFinger_Region(0, 0);
                }
            ));
			StartCoroutine (Tutorial());
			break;

		case TutorialStep.StageSelect_Action_Choose_TeamAndSpirit:
		case TutorialStep.StageSelect_Action_PushSortieButton:
			DivideCards (0);
			partySelectPopup.OpenPartyPopup ("AST01001");
			break;
		}
	}

	/// <summary>
	/// Polls each frame until mode becomes STAGE, then points at the first stage card and keeps its
	/// collider disabled for 0.5 s.
	/// </summary>
	IEnumerator Tutorial()
	{
		bool stageSelect = false;
		while (!stageSelect) 
		{
			if (mode == Mode.STAGE) 
			{
				TutorialManager.DestroyFinger ();
				SetFinger_Stage (0f, 0f);
				// The full scene path must match where this controller sits in the hierarchy.
				GameObject.Find ("Canvas/Card/Background/CardController/Mask/StageAxis").transform.GetChild (0).gameObject.GetComponent<BoxCollider2D> ().enabled = false;
				yield return new WaitForSeconds(0.5f);
				GameObject.Find ("Canvas/Card/Background/CardController/Mask/StageAxis").transform.GetChild (0).gameObject.GetComponent<BoxCollider2D> ().enabled = true;
				stageSelect = true;
			}

			yield return null;

		}
	}

	//指UIの設定
	private void SetFinger_Stage(float addX, float addY)
	{
		GameObject obj = null;
		TutorialManager.DestroyFinger ();
		// The finger sits one unit above the first stage card's Difficulty child, shifted by addX
		// and addY.
		obj = GameObject.Find ("Canvas/Card/Background/CardController/Mask/StageAxis").transform.GetChild (0).gameObject.transform.FindChild ("Difficulty").gameObject;
		Vector3 pos = new Vector3 (obj.transform.position.x+addX, obj.transform.position.y+1f+addY, obj.transform.position.z);

		TutorialManager.ShowFingerUI (null,pos, FingerDirection.Down);
	}

	//指UIの設定
	private void SetFinger_Region(float addX, float addY)
	{
		GameObject obj = null;
		TutorialManager.DestroyFinger ();
		// Same placement as for the stages, over the first region card.
		obj = GameObject.Find ("Canvas/Card/Background/CardController/RegionAxis").transform.GetChild (0).gameObject.transform.FindChild ("Difficulty").gameObject;
		Vector3 pos = new Vector3 (obj.transform.position.x + addX, obj.transform.position.y+1f+addY, obj.transform.position.z);

		TutorialManager.ShowFingerUI (null,pos, FingerDirection.Down);
	}
}
