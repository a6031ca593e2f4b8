/*
 * Builds a fan-shaped stage select. Parent (region) cards are spawned around a rotating axis.
 * Long-pressing one splits the fan onto a left and a right axis, and a second fan of child cards
 * swings out between them. Start passes progress strings to InitializeStageSelect, which turns
 * them into opened counts; StartStageSelect then spawns the cards and measures endAngleL. Update
 * detects a held, unmoved press and calls fun, which opens through OpenAxisLR then OpenAxisChild,
 * or closes through CloseAxisLR, SetAxisMain, CloseAxisChild and Reset, chained by iTween
 * oncomplete callbacks. openFlag and rotateLock carry the open state between these calls, and the
 * MapArea zooms in or out alongside.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewFun : MonoBehaviour {

	//親のPrefab
	[SerializeField]
	private GameObject parentPrefab;

	//親のSprite
	[SerializeField]
	private Sprite clearParent;
	[SerializeField]
	private Sprite notClearParent;
	[SerializeField]
	private Sprite notOpenParent;
    
    //親の数
    private int parentSize;

	//親
	private GameObject[] parents;

	//親のゲームオブジェクト
	private ParentCard[] parentCards;
    
    //親のSprite(Normal)
    [SerializeField] private Sprite clearParentNormal;
    [SerializeField] private Sprite notClearParentNormal;
    [SerializeField] private Sprite notOpenParentNormal;

    //親のSprite(Hard)
    [SerializeField] private Sprite clearParentHard;
    [SerializeField] private Sprite notClearParentHard;
    [SerializeField] private Sprite notOpenParentHard;

    //子のPrefab
    [SerializeField]
	private GameObject childPrefab;

	//子のSprite
	[SerializeField]
	private Sprite clearChild;
	[SerializeField]
	private Sprite notClearChild;
	[SerializeField]
	private Sprite notOpenChild;
    private int childSize;

    //子のゲームオブジェクト
    private SpriteRenderer[] childSpriteRenderer;

	//親の軸
	[SerializeField]
	private Transform axisMain;
	[SerializeField]
	private Transform axisLeft;
	[SerializeField]
	private Transform axisRight;

	//子供の軸
	[SerializeField]
	private Transform axisChild;

	//親同士の間の角度
	[SerializeField]
	private float angle;
	//親が全部入る最大の角度
	private float endAngleL;
	/// <summary>
	/// Extra turn added to the right axis when a region opens; unlike endAngleL it is not measured.
	/// </summary>
	[SerializeField]
	private float endAngleR;

	//区切りALL
	[SerializeField]
	private Transform partitionL;
	[SerializeField]
	private Transform partitionR;

	/// <summary>
	/// Moved onto the last parent card while a region is open and returned to this object on close.
	/// </summary>
	[SerializeField]
	private Transform partitionSentinelsL;
	[SerializeField]
	private Transform partitionSentinelsR;

	[SerializeField]
	private string clear;
	[SerializeField]
	private string notClear;
	[SerializeField]
	private string notOpen;

	//開いている親のフラグ
	private int openFlag = -1;

	//クリアの状態
	private int parentOpen = -1;
	/// <summary>
	/// Like parentOpen, starts at -1 so counting n opened entries leaves n-1, the index of the last
	/// opened one.
	/// </summary>
	private int childOpen = -1;

	/// <summary>
	/// Time accumulated while the button stays held; cleared only on release.
	/// </summary>
	private float longPress = 0f;
	[SerializeField]
	private float pressThreshold;
	private bool pressFlag = false;
	/// <summary>
	/// World point of the press, compared exactly with the current pointer point so any movement
	/// stops the long press firing.
	/// </summary>
	private Vector3 tapPos;
    
	/// <summary>
	/// Set by OpenAxisLR and cleared by Reset; while true AxisRotate ignores input, so the fan
	/// cannot turn during open or close.
	/// </summary>
	private bool rotateLock = false;

	/// <summary>
	/// True only from OpenAxisChild until CloseAxisLR; gates ChildRotate.
	/// </summary>
	private bool childFlag = false;

	/// <summary>
	/// Keeps ChangeDifficultyPos from restarting while its tweens run; cleared by
	/// ReleaseDifficultyLock.
	/// </summary>
	private bool changeFlag;

    //マップ
    [SerializeField]
    private MapArea map;

	//ステージセレクトの状態
	private void InitializeStageSelect(string[] parentState, string[] childState)
	{
		parentSize = parentState.Length;
		childSize = childState.Length;

		string state = string.Empty;
		for(int i = 0; i < parentSize; i++)
		{
			state = parentState[i];

			// Counting entries that differ from notOpen; e.g. three such entries out of four
			// leaves parentOpen at 2.
			if (!state.Equals(notOpen)){
				parentOpen++;
			}
		}
        // When some parents remain unopened, the map marks each region from the last opened index
        // on; with parentOpen 2 and parentSize 4 that is regions 2 and 3.
        if(parentOpen + 1 < parentSize)
        {
            for(int i = parentOpen; i < parentSize; i++)
            {
                map.SetNotClear(i);
            }
        }

		for(int i = 0; i < childSize; i++)
		{
			state = childState[i];
			
			if (!state.Equals(notOpen))
			{
				childOpen++;
			}
		}
	}

	//開始
	private void StartStageSelect()
	{
		// Counts beyond the array sizes give no usable index, so nothing is built.
		if(parentOpen > parentSize || childOpen > childSize)
		{
			Debug.Log("クリア状況がおかしい");
			return;
		}

		//親を並べる
		if(parentSize > 0)
		{
			parents = new GameObject[parentSize];
			parentCards = new ParentCard[parentSize];

            GameObject obj;
            for (int i = 0; i < parentSize; i++)
            {
                obj = Instantiate(parentPrefab);

                // The last opened parent gets the not-cleared sprite, later ones the not-open
                // sprite, and earlier ones keep the prefab's own sprite.
                if (i == parentOpen)
                {
                    obj.GetComponent<SpriteRenderer>().sprite = notClearParent;
                }
                else if (i > parentOpen)
                {
                    obj.GetComponent<SpriteRenderer>().sprite = notOpenParent;
                }

                obj.name = "親" + i;
                obj.transform.parent = axisMain;
                parents[i] = obj;
                parentCards[i] = obj.GetComponent<ParentCard>();

                // Each card is parented before axisMain turns by angle, so card i keeps a local
                // turn of -i*angle; resetting axisMain afterwards leaves the cards fanned out
                // angle degrees apart.
                axisMain.Rotate(new Vector3(0, 0, angle));
            }

            axisMain.eulerAngles = Vector3.zero;

			// Names are set by fixed index, so this needs at least four parents.
			parents[0].GetComponent<ParentCard>().SetRegionName("北海道");
			parents[1].GetComponent<ParentCard>().SetRegionName("東北");
			parents[2].GetComponent<ParentCard>().SetRegionName("関東");
			parents[3].GetComponent<ParentCard>().SetRegionName("北陸");


			//開くことができる範囲の回転値をもとめる
			//スクリーンのx座標の始点（ワールド空間）
			float edge = -((Camera.main.orthographicSize * 2) * Screen.width / Screen.height / 2);

			//親カードの1番左上の位置の座標を確認する
			GameObject obj2 = new GameObject("位置確認用");
			Transform test = obj2.transform;
			// A helper transform is placed at card 0's top-left corner (position minus half-width,
			// plus half-height) and parented to axisMain so it turns with it.
			float extentsWidth = parentCards[0].GetExtentsWidth();
			float extentsHeight = parentCards[0].GetExtentsHeight();
			Vector3 pos = parents[0].transform.position;
			pos.x -= extentsWidth;
			pos.y += extentsHeight;

			test.position = new Vector3(pos.x, pos.y, pos.z);
			test.parent = axisMain;

			// axisMain turns one degree at a time until that corner passes x = edge; the turn
			// reached is endAngleL. If no step in a full circle crosses it, endAngleL stays 0.
			for (int i = 0; i < 360; i++)
			{
				axisMain.Rotate(new Vector3(0, 0, 1));
				if (test.position.x < edge)
				{
					endAngleL = axisMain.eulerAngles.z;
					break;
				}

			}
			axisMain.eulerAngles = Vector3.zero;

			Destroy(obj2);

            //子供を並べる
            if (childSize > 0)
            {
                childSpriteRenderer = new SpriteRenderer[childSize];

                GameObject obj3;
                for (int i = 0; i < childSize; i++)
                {
                    obj3 = Instantiate(childPrefab);
					obj3.GetComponent<ChildCard>().SetTransparency();
					obj3.name = "子" + i;
                    obj3.transform.parent = axisChild;
                    childSpriteRenderer[i] = obj3.GetComponent<SpriteRenderer>();
                    // Same fanning as the parents: child i ends at -i*angle once axisChild is
                    // reset.
                    axisChild.Rotate(new Vector3(0, 0, angle));
                }

                axisChild.eulerAngles = Vector3.zero;
            }
        }
	}

	//親を開く
	private void OpenAxisLR(int index)
	{
		rotateLock = true;
		openFlag = index;

		// Parents up to index move to axisLeft in ascending order, so the opened card becomes its
		// child at sibling index index, which fun checks when closing.
		for(int i = 0; i <= index; i++)
		{
			parents[i].transform.parent = axisLeft;
		}

		for(int i = index + 1; i < parentSize; i++)
		{
			parents[i].transform.parent = axisRight;
		}

		// Card index sits at -index*angle, so this brings it to endAngleL; e.g. angle 20, index 2,
		// endAngleL 30 turns the axis to 70.
		iTween.RotateTo(axisLeft.gameObject, iTween.Hash("z", endAngleL + openFlag * angle));
		// OpenAxisChild runs only when the right axis has finished, so the child fan appears after
		// the split.
		iTween.RotateTo(axisRight.gameObject, iTween.Hash("z", -endAngleL + (openFlag + 1) * angle + endAngleR, "oncompletetarget", gameObject, "oncomplete", "OpenAxisChild"));

	}

	//子を開く
	private void OpenAxisChild()
	{
		// A region before the last opened one shows every child cleared; the last opened region
		// shows childOpen cleared, one not cleared and the rest not open; later regions show all
		// not open.
		if(openFlag < parentOpen){
			for(int i = 0; i < childSize; i++)
			{
				childSpriteRenderer[i].sprite = clearChild;
			}
		}
		else if(openFlag == parentOpen){
			int child = 0;
			while(child < childOpen)
			{
				childSpriteRenderer[child++].sprite = clearChild;
			}
			// Writes index childOpen, so this branch needs childOpen below childSize.
			childSpriteRenderer[child++].sprite = notClearChild;
			while(child < childSize)
			{
				childSpriteRenderer[child++].sprite = notOpenChild;
			}
		}
		else{
			for(int i = 0; i < childSize; i++)
			{
				childSpriteRenderer[i].sprite = notOpenChild;
			}
		}
        // Both partitions take the opened card's pose and are parented to it so they move with it.
        partitionL.position = parents[openFlag].transform.position;
		partitionR.position = parents[openFlag].transform.position;
		partitionL.eulerAngles = parents[openFlag].transform.eulerAngles;
		partitionR.eulerAngles = parents[openFlag].transform.eulerAngles;
		partitionL.parent = parents[openFlag].transform;
		partitionR.parent = parents[openFlag].transform;
		int lastIdx = parentSize - 1;
		// Sentinels go on the last card unless that card is the opened one.
		if (openFlag != lastIdx)
		{
			partitionSentinelsL.position = parents[lastIdx].transform.position;
			partitionSentinelsR.position = parents[lastIdx].transform.position;
			partitionSentinelsL.eulerAngles = parents[lastIdx].transform.eulerAngles;
			partitionSentinelsR.eulerAngles = parents[lastIdx].transform.eulerAngles;
			partitionSentinelsL.parent = parents[lastIdx].transform;
			partitionSentinelsR.parent = parents[lastIdx].transform;
		}

		//子供を回す
		float rotate = parents[openFlag].transform.eulerAngles.z + angle * childSize;
		axisChild.eulerAngles = new Vector3(0, 0, rotate);
		if(openFlag == parentOpen){
			// Rest angle follows childOpen but not below endAngleL - angle; e.g. endAngleL 30,
			// angle 20: childOpen 1 gives 20, kept; childOpen 0 gives 0, raised to 10.
			float effectiveAngle = angle * childOpen;
			if(effectiveAngle < endAngleL - angle)
			{
				effectiveAngle = endAngleL - angle;
			}
			iTween.RotateTo(axisChild.gameObject, iTween.Hash("z", effectiveAngle, "time", 1.5f));
		}
		else{
			iTween.RotateTo(axisChild.gameObject, iTween.Hash("z", endAngleL - angle, "time", 1.5f));
		}
		
		childFlag = true;
	}

	//親を閉じる
	private void CloseAxisLR()
	{
		// Cleared first so ChildRotate stops while the child fan closes.
		childFlag = false;
		partitionSentinelsL.parent = transform;
		partitionSentinelsR.parent = transform;
		partitionSentinelsL.localPosition = Vector3.zero;
		partitionSentinelsR.localPosition = Vector3.zero;
		partitionSentinelsL.eulerAngles = Vector3.zero;
		partitionSentinelsR.eulerAngles = Vector3.zero;

		// Both side axes return to local zero; SetAxisMain runs when the right one finishes, while
		// CloseAxisChild starts at once.
		iTween.RotateTo(axisLeft.gameObject, iTween.Hash("z", 0f, "islocal", true));
		iTween.RotateTo(axisRight.gameObject, iTween.Hash("z", 0f, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "SetAxisMain"));

		CloseAxisChild();
	}

	private void SetAxisMain()
	{
		// childCount is read once; each pass takes child 0 because reparenting removes it from the
		// list, so the loop empties the axis.
		for(int i = 0, leftEnd = axisLeft.childCount; i < leftEnd;i++)
		{
			axisLeft.GetChild(0).parent = axisMain;
		}
		for (int i = 0, rightEnd = axisRight.childCount; i < rightEnd;i++)
		{
			axisRight.GetChild(0).parent = axisMain;
		}
	}

	//子供の軸を閉める
	private void CloseAxisChild()
	{
		// Turns the child fan one spacing past its full length over two seconds, then Reset
		// restores the partitions, clears openFlag and unlocks rotation.
		iTween.RotateTo(axisChild.gameObject, iTween.Hash("z", angle * (childSize + 1), "oncompletetarget", gameObject, "oncomplete", "Reset","time",2f));
	}

	//リセットする
	private void Reset()
	{
		partitionL.parent = transform;
		partitionR.parent = transform;
		partitionL.localPosition = Vector3.zero;
		partitionR.localPosition = Vector3.zero;
		partitionL.localEulerAngles = Vector3.zero;
		partitionR.localEulerAngles = Vector3.zero;
		axisChild.localEulerAngles = Vector3.zero;
		openFlag = -1;
		rotateLock = false;
	}

	private Transform GetCard()
	{
		Transform hit = null;
		
		// Parent cards are tested first, so a parent overlapping a child wins; returns null when
		// neither layer is hit.
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		int parentLayer = 1 << LayerMask.NameToLayer("ParentCard");
		int childLayer = 1 << LayerMask.NameToLayer("ChildCard");

		//親がクリックされたかの判定
		Collider2D parent = Physics2D.OverlapPoint(mousePos, parentLayer);
		if(parent != null)
		{
			hit = parent.transform.gameObject.transform;
			return hit;
		}

		//子がクリックされたかの判定
		Collider2D child = Physics2D.OverlapPoint(mousePos, childLayer);
		if(child != null)
		{
			hit = child.transform.gameObject.transform;
			return hit;
		}
		return hit;

	}

	private void fun()
	{
		// With nothing open only parent cards act; a card's sibling index under axisMain equals
		// its array index because cards were parented in order.
		if(openFlag == -1)
		{
			Transform hit = GetCard();
			if(hit == null)
			{
				return;
			}

			if(hit.gameObject.layer == LayerMask.NameToLayer("ParentCard"))
			{
				OpenAxisLR(hit.GetSiblingIndex());
				openFlag = hit.GetSiblingIndex();
				map.ZoomRegion(hit.gameObject.GetComponent<ParentCard>().GetRegionName());
			}
		}
		else{
			Transform hit = GetCard();
			if(hit == null)
			{
				return;
			}
			// Once open, only the opened card closes the fan: it is axisLeft's child at sibling
			// index openFlag.
			if(hit.parent == axisLeft && openFlag == hit.GetSiblingIndex())
			{
				map.ZoomOut(hit.gameObject.GetComponent<ParentCard>().GetRegionName());
				CloseAxisLR();
			}
			else if(hit.gameObject.layer == LayerMask.NameToLayer("ChildCard"))
			{
				
			}
		}
	}

	//親の軸の回転
	public void AxisRotate(Vector3 rotate)
	{
		if (!rotateLock)
		{

			// Rotates this object, not axisMain, and undoes a step that leaves the range;
			// eulerAngles.z lies in [0, 360), so below 180 counts as one direction and above as
			// the other.
			transform.Rotate(rotate);
			// Upper bound: the turn minus the last card's offset must not exceed endAngleL; e.g.
			// angle 20, four parents, endAngleL 30 allows up to 90.
			if (transform.eulerAngles.z - angle * (parentSize - 1) > endAngleL)
			{
				if(transform.eulerAngles.z < 180f)
				{
					float i = -rotate.z;
					transform.Rotate(new Vector3(0, 0, i));
				}
			}
			// Lower bound: a wrapped angle must stay at or above 360 - endAngleL, so at most
			// endAngleL the other way.
			if(transform.eulerAngles.z < 360f - endAngleL)
			{
				if(transform.eulerAngles.z > 180f)
				{
					float i = -rotate.z;
					transform.Rotate(new Vector3(0, 0, i));
				}
			}
		}
	}

	//子供の軸の回転
	public void ChildRotate(Vector3 rotate)
	{
		// もし棚が開かれていたら
		if (childFlag)
		{
			// 子供のカードの一番上の角度 = (endAngle) - (角度)
			float bottom = endAngleL - angle;
			// 回した後の子供の棚の角度 = (子供の棚の角度) + (回した量)
			float top = axisChild.eulerAngles.z + rotate.z;
			// 子供の棚の限界角度
			float lim = bottom + angle * childSize - angle;
			// もしも入れられる角度までだったら棚を回す処理
			if (top > bottom && top < lim)
			{
				// Moves only if the result lies strictly between endAngleL - angle and that plus
				// (childSize-1)*angle; e.g. endAngleL 30, angle 20, five children gives (10, 90).
				// An overshooting step is dropped whole, not clamped.
				axisChild.Rotate(rotate);
			}
		}	
	}

    // hard and normal change
    public void ChangeDifficultyPos()
    {
        // Runs only with no region open and no change already running.
        if (openFlag == -1&&changeFlag==false)
        {
            changeFlag = true;
            for (int i = 0; i < parentSize; i++)
            {
                float x = parents[i].transform.localPosition.x;
                float y = parents[i].transform.localPosition.y;

                // Both distances come from card 0's local y, one unit either side; the local angle
                // below hides the field and holds this card's turn plus 90 degrees.
                float lowerY = parents[0].transform.localPosition.y + 1;
                float upperY = parents[0].transform.localPosition.y - 1;
                float angle = parents[i].transform.localEulerAngles.z + 90;

                // Points along the card's own radial direction at those two distances from the
                // axis.
                float lowerX = lowerY * Mathf.Cos(angle * Mathf.Deg2Rad);
                float lowerYy = lowerY * Mathf.Sin(angle * Mathf.Deg2Rad);

                float upperX = upperY * Mathf.Cos(angle * Mathf.Deg2Rad);
                float upperYy = upperY * Mathf.Sin(angle * Mathf.Deg2Rad);

                // Each card slides to the first point while fading from 1 to 0 through SetAlpha,
                // jumps to the second point at 1 s, then from 1.1 s slides back to its start while
                // fading in.
                iTween.MoveTo(parents[i], iTween.Hash("x", lowerX, "y", lowerYy, "islocal", true));
                iTween.ValueTo(parents[i], iTween.Hash("from", 1f, "to", 0f, "onupdatetarget", parentCards[i].gameObject, "onupdate", "SetAlpha"));

                iTween.MoveTo(parents[i], iTween.Hash("x", upperX, "y", upperYy, "islocal", true, "delay", 1f, "time", 0f));
                iTween.MoveTo(parents[i], iTween.Hash("x", x, "y", y, "islocal", true, "delay", 1.1f));
                // Every card's fade-in ends in ReleaseDifficultyLock, so the first to finish
                // clears changeFlag.
                iTween.ValueTo(parents[i], iTween.Hash("from", 0f, "to", 1f, "onupdatetarget", parentCards[i].gameObject, "onupdate", "SetAlpha", "delay", 1.1f, "oncompletetarget", gameObject, "oncomplete", "ReleaseDifficultyLock"));
            }
        }
    }

    private void ReleaseDifficultyLock()
    {
        changeFlag = false;
    }

    private void ChangeDifficultySprite()
    {
        
    }

    private void ParentOpacity(float alpha)
    {
        // Sets this object's own renderer to white at the given alpha, replacing any tint.
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
    }

    private void Update()
    {
		//タップ判定
		if (Input.GetMouseButtonDown(0))
		{
			pressFlag = true;
			tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		else if (Input.GetMouseButton(0))
		{
			if (pressFlag)
			{
				// Adds the fixed timestep each frame, so the threshold is reached after a frame
				// count rather than real elapsed time.
				longPress += Time.fixedDeltaTime;
				// Fires only if the pointer's world point equals the press point exactly; clearing
				// pressFlag then keeps it from firing again in the same hold.
				if (longPress > pressThreshold && tapPos == Camera.main.ScreenToWorldPoint(Input.mousePosition))
				{
					fun();
					pressFlag = false;
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// GetMouseButton is false on the release frame, so this branch resets the press.
			pressFlag = false;
			longPress = 0;
		}
	}

    void Start()
    {
		// Fixed sample progress; which entries count as opened depends on the serialized notOpen
		// string.
		string[] parentState = new string[] { "クリア済み", "クリア済み", "未クリア", "未開放"};
		string[] childState = new string[] { "クリア済み", "未クリア", "未開放", "未開放", "未開放"};

		// Must run first: it sets the sizes and opened counts that StartStageSelect reads.
		InitializeStageSelect(parentState, childState);

		StartStageSelect();
    }

}
