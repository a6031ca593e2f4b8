/*
 * Spawns saved spirit characters on Start: all of them when five or fewer are saved, otherwise
 * five distinct random picks. Each is placed at a random point inside the
 * MIN_POSITION–MAX_POSITION rectangle and given a motion component. Spawns 0, 1 and 2 get the
 * present, watering and movie motions in an order shuffled by GetTurn, and later spawns get plain
 * FarmChara_Motion. Public helpers toggle the spawned characters' colliders, test whether a point
 * lies in the rectangle, and clamp a point into it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmCharaManager : MonoBehaviour {
    /// <summary>
    /// Spawn rectangle: x from -7.5 to 7.5, y from -2.5 to 1.5.
    /// </summary>
    public static readonly Vector2 MIN_POSITION = new Vector2(-7.5f, -2.5f);
    public static readonly Vector2 MAX_POSITION = new Vector2(7.5f, 1.5f);

	[HideInInspector]
	public Sprite nomalFukidashiSprite;

	public Sprite presentIconSprite;

	public Sprite waterIconSprite;

	public Sprite movieIconSprite;

	private string m_viewPrefabPath = "Scenes/Farm/Prefabs/SpriteStudioView";
	/// <summary>
	/// Indexed by save-list index, like characterObjectName, so spawned indices must stay below
	/// ten.
	/// </summary>
	private string[] characterPrefabPath ={
		"Scenes/Farm/Prefabs/Spirit/Farm_Clione",
		"Scenes/Farm/Prefabs/Spirit/Farm_Akabeko",
		"Scenes/Farm/Prefabs/Spirit/Farm_Panda",
		"Scenes/Farm/Prefabs/Spirit/Farm_Ika",
		"Scenes/Farm/Prefabs/Spirit/Farm_Fuji",
		"Scenes/Farm/Prefabs/Spirit/Farm_Fox",
		"Scenes/Farm/Prefabs/Spirit/Farm_Rakuda",
		"Scenes/Farm/Prefabs/Spirit/Farm_Tanuki",
		"Scenes/Farm/Prefabs/Spirit/Farm_Saru",
		"Scenes/Farm/Prefabs/Spirit/Farm_Shisa"
	};

	private string[] characterObjectName ={
		"spirit00",
		"spirit01",
		"spirit02",
		"spirit03",
		"spirit04",
		"spirit05",
		"spirit06",
		"spirit07",
		"spirit08",
		"spirit09"
	};

	public string spiritObjectChildPath = "control";
	public string fukidashiChildPath= "control/Fukidashi";
	public string fukidashiImageChildPath= "control/Fukidashi/FukidashiImage";
	public string fukidashiIconImageChildPath = "control/Fukidashi/FukidashiImage/IconImage";

	//マネージャーが生成したキャラクターのリスト
	private List<GameObject> charaList = new List<GameObject>();
	SpiritBase[] spiritSaveDataList;

	//何番目の妖精まで出したか
	int addSpiritCount;

	//動きを変更する順番(0 => addPresent,1 => Watering,2 => movie)
	List<int> turn;

	// Use this for initialization
	void Start () {
		LoadCharacterData();
	}

	void LoadCharacterData(){
		spiritSaveDataList = LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBaseList();
		var spiritDataListNum = spiritSaveDataList.Length;

		GetTurn();

		if (spiritDataListNum <= 5)
		{
			for (int i = 0; i < spiritSaveDataList.Length; i++) {
				AddSpirit(i);
			}
		}else{
			// With eight saved spirits this might return [6, 1, 3, 0, 7]; spawns follow that
			// order.
			List<int> addSpiritNumList = GetAddSpiritNum(spiritDataListNum,5);

			for (int i = 0;i < addSpiritNumList.Count; i++){
				AddSpirit(addSpiritNumList[i]);
			}
		}
	}

	//プレハブを追加
	void AddSpirit(int spiritNum){
		float randomPosY = Random.Range(MIN_POSITION.y, MAX_POSITION.y);
		float randomPosX = Random.Range(MIN_POSITION.x, MAX_POSITION.x);

		GameObject prefab = Resources.Load<GameObject>(characterPrefabPath[spiritNum]);

		GameObject obj = Instantiate(prefab);

		//座標を変える
		obj.transform.FindChild(spiritObjectChildPath).position = new Vector3(randomPosX, randomPosY, randomPosY - 2.45f);
		//親を指定
		obj.transform.SetParent(GameObject.Find("SceneObjects").transform);
		//名前を設定
        obj.name = characterObjectName[spiritNum];

		// turn holds 0, 1 and 2 in random order; with [2, 0, 1], spawn 2 gets the present motion,
		// spawn 0 watering and spawn 1 movie. Each special motion is linked to the bubble and its
		// icon, and the bubble's Farm_Fukidashi points back at it.
		if (addSpiritCount == turn[0]){
			obj.transform.FindChild(spiritObjectChildPath).gameObject.AddComponent<FarmChara_Motion_AddPresent>();
			FarmChara_Motion_AddPresent actionClass = obj.transform.FindChild(spiritObjectChildPath).gameObject.GetComponent<FarmChara_Motion_AddPresent>();
			actionClass.fukidashi = obj.transform.FindChild(fukidashiChildPath).gameObject;
			actionClass.fukidashiIcon = obj.transform.FindChild(fukidashiIconImageChildPath).gameObject;
			obj.transform.FindChild(fukidashiChildPath).gameObject.GetComponent<Farm_Fukidashi>().spiritBaseFarmObjectClass = actionClass;
		}else if (addSpiritCount == turn[1]){
			obj.transform.FindChild(spiritObjectChildPath).gameObject.AddComponent<FarmChara_Motion_Watering>();
			FarmChara_Motion_Watering actionClass = obj.transform.FindChild(spiritObjectChildPath).gameObject.GetComponent<FarmChara_Motion_Watering>();
			actionClass.fukidashi = obj.transform.FindChild(fukidashiChildPath).gameObject;
			actionClass.fukidashiIcon = obj.transform.FindChild(fukidashiIconImageChildPath).gameObject;
			obj.transform.FindChild(fukidashiChildPath).gameObject.GetComponent<Farm_Fukidashi>().spiritBaseFarmObjectClass = actionClass;
		}else if (addSpiritCount == turn[2]){
			obj.transform.FindChild(spiritObjectChildPath).gameObject.AddComponent<FarmChara_Motion_Movie>();
			FarmChara_Motion_Movie actionClass = obj.transform.FindChild(spiritObjectChildPath).gameObject.GetComponent<FarmChara_Motion_Movie>();
			actionClass.fukidashi = obj.transform.FindChild(fukidashiChildPath).gameObject;
			actionClass.fukidashiIcon = obj.transform.FindChild(fukidashiIconImageChildPath).gameObject;
            obj.transform.FindChild(fukidashiChildPath).gameObject.GetComponent<Farm_Fukidashi>().spiritBaseFarmObjectClass = actionClass;
		}else {
			obj.transform.FindChild(spiritObjectChildPath).gameObject.AddComponent<FarmChara_Motion>();
		}

		// The FarmChara_Motion component on the control child receives this spirit's save entry.
		obj.transform.FindChild(spiritObjectChildPath).gameObject.GetComponent<FarmChara_Motion>().m_spiritBase = spiritSaveDataList[spiritNum];

		Debug.Log(fukidashiChildPath);
		obj.transform.FindChild(fukidashiChildPath).gameObject.SetActive(false);

		//リストに追加
		charaList.Add(obj);

		// Advanced after every spawn, so the next comparison with turn uses the next spawn number.
		addSpiritCount++;
	}

	public void SetCollider(bool isActive){
		foreach (GameObject obj in charaList) {
			// Each spawned character's control child must carry a Collider2D.
			obj.transform.FindChild(spiritObjectChildPath).gameObject.GetComponent<Collider2D>().enabled = isActive;
		}
	}

	//どのプレハブを表示するか決める
	List<int> GetAddSpiritNum(int maxNum,int addNum){

		List<int> ret = new List<int>();

		int count = 0;

		while (ret.Count < addNum)
		{
			var random = Random.Range(0, maxNum);

			bool flag = false;
			for (int i = 0; i < ret.Count; i++)
			{
				if (random == ret[i])
				{
					flag = true;
				}
			}
			if (flag == false)
			{
				ret.Add(random);
			}

			count++;
			if (count > 1000) //１０００回超えたら無限ループを抜けて異常値を返す
			{
				Debug.LogError("count1000");
				return null;
			}
		}

		foreach (var a in ret)
		{
			Debug.Log("表示する精霊番号をランダムに決定 :" + a);
		}

		return ret;
	}

	/// <summary>
	/// Strict comparisons, so a point exactly on an edge counts as outside.
	/// </summary>
	public bool CheckCharacterPosition(Vector3 pos){
		if (pos.x < FarmCharaManager.MAX_POSITION.x) {
			if (pos.x > FarmCharaManager.MIN_POSITION.x) {
				if (pos.y < FarmCharaManager.MAX_POSITION.y) {
					if (pos.y > FarmCharaManager.MIN_POSITION.y) {
						return true;
					}
				}
			}
		}
		return false;
    }

    /// <summary>
    /// Clamps each axis to 0.01 inside the rectangle, so the result passes CheckCharacterPosition,
    /// and rebuilds z from y: (9, 3, 0) becomes (7.49, 1.49, -0.96).
    /// </summary>
    public Vector3 GetShootestWithinRange(Vector3 nowPos) {
        float xPos = 0f;
        float yPos = 0f;
        float zPos = 0f;
        if (nowPos.x > FarmCharaManager.MAX_POSITION.x) {
            xPos = FarmCharaManager.MAX_POSITION.x - 0.01f;
        } else if(nowPos.x < FarmCharaManager.MIN_POSITION.x) {
            xPos = FarmCharaManager.MIN_POSITION.x + 0.01f;
        } else {
            xPos = nowPos.x;
        }
        
        if (nowPos.y > FarmCharaManager.MAX_POSITION.y) {
            yPos = FarmCharaManager.MAX_POSITION.y - 0.01f;
        } else if(nowPos.y < FarmCharaManager.MIN_POSITION.y) {
            yPos = FarmCharaManager.MIN_POSITION.y + 0.01f;
        }else {
            yPos = nowPos.y;
        }
        zPos = yPos - 2.45f;

        Vector3 pos = new Vector3(xPos, yPos, zPos);

        return pos;
    }

	//どのタイプを表示させるかを決める関数
	void GetTurn(){
		// Shuffles 0, 1 and 2 by drawing integers from 0 to 2 until all three are present.
		turn = new List<int> ();

		while (turn.Count < 3) {
			var random = Random.Range (0,3);

			if (!turn.Contains (random)) {
				turn.Add(random);
			}
		}
	}
}
