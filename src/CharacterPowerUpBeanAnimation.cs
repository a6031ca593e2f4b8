/*
 * Spawns bean sprites and animates them toward an end point. Each frame Update passes the static
 * createBeanType to CreateBean, which spawns a bean of that type at a timed interval, and then
 * MoveBean advances every bean in the shared list. A bean moves toward the end until its circle
 * collider overlaps the end collider, then shrinks, then is marked END and destroyed. Start reads
 * the start and end positions from child objects and loads the prefab before any spawning.
 */
using UnityEngine;
using System.Collections.Generic;

//ボタン状態(一時的)
public class CharacterPowerUpBeanAnimation : MonoBehaviour
{

	//テスト用
	public static CharacterPowerUpBeanButton.BeanType createBeanType = CharacterPowerUpBeanButton.BeanType.DEFAULT;

	//豆のスプライト
	public Sprite daizuSprite;
	public Sprite azukiSprite;
	public Sprite coffeeSprite;

	//プレハブのパス
	private string animationBeanPrefabPath = "Scenes/Characters/AnimationBean";

	//初期化に使う値
	private GameObject animationBeanPrefab;

	//初期化開始地点
	private Vector3 daizuStartPos;
	private Vector3 azukiStartPos;
	private Vector3 coffeeStartPos;

	//半ばの終了地点
	private Vector3 endPos;
	private CircleCollider2D endCollider;

	//入力時間・経過時間;
	private float timeCount;

	//リスト
	List<AnimationBeanBase> beanList = new List<AnimationBeanBase> ();

	//1つの豆が生成されてから次の豆が生成するまでの間隔
	private float beanAnimationInterval = 0.2f;

	//1つの豆が生成されてから次の豆が生成される時に発生する半径ゆらぎ
	private float beanAnimationRandomRange = 1.0f;

	//入力初期化
	void Start ()
	{
		SetPosition ();
		animationBeanPrefab = Resources.Load<GameObject> (animationBeanPrefabPath);
	}
	void Update ()
	{
		//テスト用
		CreateBean (createBeanType);
		MoveBean ();
	}

	//開始地点から終了地点まで
	void SetPosition ()
	{
		GameObject daizuStartPosGObj = transform.FindChild ("DaizuStartPos").gameObject;
		GameObject azukiStartPosGObj = transform.FindChild ("AzukiStartPos").gameObject;
		GameObject coffeeStartPosGObj = transform.FindChild ("CoffeeStartPos").gameObject;
		GameObject endPosGObj = transform.FindChild ("EndPos").gameObject;

		daizuStartPos = daizuStartPosGObj.transform.position;
		azukiStartPos = azukiStartPosGObj.transform.position;
		coffeeStartPos = coffeeStartPosGObj.transform.position;

		endPos = endPosGObj.transform.position;
		endCollider = endPosGObj.GetComponent<CircleCollider2D> ();
	}

	//futureメソッド(command化を見据えて)
	//豆のボタンから豆リストに格納
	public void CreateBean (CharacterPowerUpBeanButton.BeanType beanType)
	{	//idleの場合終了
		// DEFAULT spawns nothing and leaves the timer untouched, so no time builds up while idle.
		if (beanType == CharacterPowerUpBeanButton.BeanType.DEFAULT) {
			return;
		}

		//一定時間ごとに生成
		if (beanAnimationInterval <= timeCount) {
			//入力によって変更する初期化ゆずりの値
			Sprite beanSprite = new Sprite ();
			Vector3 beanStartPos = new Vector3 (0, 0, 0);

			switch (beanType) {
			case CharacterPowerUpBeanButton.BeanType.DAIZU:
				beanSprite = daizuSprite;
				beanStartPos = daizuStartPos;
				break;
			case CharacterPowerUpBeanButton.BeanType.AZUKI:
				beanSprite = azukiSprite;
				beanStartPos = azukiStartPos;
				break;
			case CharacterPowerUpBeanButton.BeanType.COFFEE:
				beanSprite = coffeeSprite;
				beanStartPos = coffeeStartPos;
				break;
			default:
				break;
			}

			GameObject tmpGObj = Instantiate (animationBeanPrefab);
			tmpGObj.GetComponent<SpriteRenderer> ().sprite = beanSprite;
			//初期位置をゆずる
			float yUra = Random.Range(beanStartPos.x - beanAnimationRandomRange, beanStartPos.x + beanAnimationRandomRange);
			beanStartPos.x = yUra;
			tmpGObj.transform.position = beanStartPos;

			//移動地点・共通生成ロジック
			AnimationBeanBase tmpBeanBase = new AnimationBeanBase ();
			tmpBeanBase.startPos = beanStartPos;
			tmpBeanBase.beanObject = tmpGObj;
			tmpBeanBase.col = tmpGObj.GetComponent<CircleCollider2D> ();
			tmpBeanBase.state = AnimationBeanBase.beanState.MOVE;
			beanList.Add (tmpBeanBase);

			//タイマーリセット
			timeCount = 0;
		} else {
			// The timer grows only on frames that don't spawn, so with the 0.2 s interval a held
			// type gives about five beans a second.
			timeCount += Time.deltaTime;
		}
	}

	//豆リストにある豆の位置を移動
	public void MoveBean ()
	{
		int removeBeanIndex = -1;

		//終了状態の豆がなければ-1のまま
		for (int i = 0; i < beanList.Count; i++) {
			//終了地点に到着するまで移動状態
			if (beanList [i].state == AnimationBeanBase.beanState.MOVE) {
				//豆移動アニメーション
				float angle = Mathf.Atan2 (
					              endPos.y - beanList [i].beanObject.transform.position.y, endPos.x - beanList [i].beanObject.transform.position.x);
				// The heading is recomputed each frame from the current position, giving a
				// straight path at 4 units per second. The Vector2 cast drops Z, so the bean is
				// set back with Z at 0.
				Vector2 tmpVelo = (Vector2)beanList [i].beanObject.transform.position;
				tmpVelo.x += Mathf.Cos (angle) * Time.deltaTime * 4.0f;
				tmpVelo.y += Mathf.Sin (angle) * Time.deltaTime * 4.0f;
				beanList [i].beanObject.transform.position = tmpVelo;

					//終点到達した場合スケールダウン状態
				if (CheckCircleCollisiton (beanList [i].col, endCollider)) {
					beanList [i].state = AnimationBeanBase.beanState.SCALE_DOWN;
				}
			} else if (beanList [i].state == AnimationBeanBase.beanState.SCALE_DOWN) {
				//スケールダウン計算
				Vector3 tmpScale = new Vector3 (
					                   beanList [i].beanObject.transform.localScale.x - 0.1f, 
					                   beanList [i].beanObject.transform.localScale.y - 0.1f, 
					                   beanList [i].beanObject.transform.localScale.z);
				// Shrinks by 0.1 per frame on X and Y, regardless of frame time. From scale 1,
				// about ten frames pass before the next step would go negative; that step sets END
				// instead and leaves the last scale in place.
				if (tmpScale.x >= 0.0f) {
					beanList [i].beanObject.transform.localScale = tmpScale;
				} else {
					beanList [i].state = AnimationBeanBase.beanState.END;
				}

				//スケールダウンが終了した場合エンド状態
			} else if (beanList [i].state == AnimationBeanBase.beanState.END) {
				// Only the last END bean found is recorded, so when several beans finish together
				// they are removed one per frame.
				removeBeanIndex = i;
			}
		}

		//削除終了
		if (removeBeanIndex != -1) {
			Destroy (beanList [removeBeanIndex].beanObject);
			beanList.RemoveAt (removeBeanIndex);
		}
	}

	//終点と豆の当たり判定
	bool CheckCircleCollisiton (CircleCollider2D col_1, CircleCollider2D col_2)
	{
		// Uses the raw collider radii, not scaled by the transform, together with the world-space
		// bounds centers.
		float col_radius = col_1.radius + col_2.radius;
		float col_xx = col_1.bounds.center.x - col_2.bounds.center.x;
		float col_yy = col_1.bounds.center.y - col_2.bounds.center.y;
		
		// 中心間の距離(三平方の定理)が２つのオブジェクトの半径の和以下の場合
		if (col_radius * col_radius >= col_xx * col_xx + col_yy * col_yy) {
			// Compares squared distances to avoid a square root: with radii 0.5 and 0.5, the
			// circles overlap while dx² + dy² ≤ 1.
			return true;
		}
		// それ以外は当たっていない
		return false;
	}

	//豆に情報群
	public class AnimationBeanBase
	{
		/// <summary>
		/// Holds the data for one bean; col must be the collider on beanObject for the arrival test
		/// to work.
		/// </summary>
		public GameObject beanObject;
		public Vector3 startPos;
		public beanState state;
		public CircleCollider2D col;

		//豆アニメーション
		public enum beanState
		{
			MOVE = 0,
			SCALE_DOWN,
			END,
		}
	}
}
