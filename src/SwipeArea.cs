/*
 * Interprets pointer presses on the selection screen: Down records the vertical position and time,
 * and Up treats a quick release within 12 units of vertical movement as a tap. A tap on an opened
 * region card in region mode splits out its stage cards, and a tap on a region card in stage mode
 * closes them. A tap on an opened stage card opens the party popup and stores its stage ID. The
 * tutorial blocks some of these steps.
 */
using UnityEngine;

//パーティーポップアップ用
public class SwipeArea : MonoBehaviour {

	//pointerのenter,existイベントで使用
	public bool enter = false;

	//タッチフリックの判定用
	private float beforeY;

	private float beforeTime;

	[SerializeField]
	private float yLimit;

	[SerializeField]
	private float swipeTimeLimit;

	[SerializeField]
	private float tapTimeLimit;

    [SerializeField]
    private CardController cardController;

	[SerializeField]
	private PartySelectManager partyPopup;

	//ポインターが領域に入ったとき処理
	public void Enter(){

		//チュートリアル中は他のエリアに入らないように
		if(TutorialManager.GetIsTutorial()){
			return;
		}

		enter = true;
	}

	//ポインターが領域から出たとき処理
	public void Exist(){

		enter = false;
	}

	//押下時
	public void Down(){

		beforeY = GodTouch.GetPosition().y;

		beforeTime = Time.time;
	}

	//解放時
	public void Up(){

		float nowY = GodTouch.GetPosition().y;

		float nowTime = Time.time;

		float subY = nowY - beforeY;

		float subTime = nowTime - beforeTime;

		// Example: a release 5 units higher within tapTimeLimit counts as a tap; a move of 13
		// units either way, or a slower release, does nothing.
		if(nowTime - beforeTime < tapTimeLimit && subY <= 12 && subY >= -12) {

			Vector2 p = (Vector2)GodTouch.GetPosition();

			// Region cards are tested first, and stage cards are checked only when no region card
			// is under the point.
			Collider2D col = Physics2D.OverlapPoint(p, 1 << LayerMask.NameToLayer("RegionCard"));

			//レイヤー"RegionCard"とRayが当たったら
			if(col) {

				if(cardController.mode == Mode.REGION) {

					// A card whose Unopen child is active is locked and ignores taps.
					if(!col.transform.Find("Unopen").gameObject.activeInHierarchy) {

						//チュートリアル中なら指アニメーション削除
						if(TutorialManager.GetIsTutorial()) {

							TutorialManager.DestroyFinger();
						}

						//SEの再生
						GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PlaySE("se_stageselect_cardopen");
						//stageカードが表示される演出
						cardController.DivideCards(col.transform.GetSiblingIndex());
					}


				}else if(cardController.mode == Mode.STAGE) {

					//チュートリアル中はリージョンに戻れないように
					if(TutorialManager.GetIsTutorial()) {

						return;
					}

					GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PlaySE("se_stageselect_cardopen");
					cardController.CloseStageCard();
				}
			
			}else {

				col = Physics2D.OverlapPoint(p, 1 << LayerMask.NameToLayer("StageCard"));

				if(col && !col.transform.Find("Unopen").gameObject.activeInHierarchy) {

					//チュートリアル中にポップアップ開いてたら
					//ここではじく
					if(TutorialManager.GetIsTutorial() &&
						partyPopup.gameObject.activeSelf) {

						return;
					}

					//チュートリアル中は北海道しか開かないように
					//変な挙動防止
					if(TutorialManager.GetIsTutorial() && 
						TutorialManager.GetTutorialStep() == TutorialStep.StageSelect_Action_SelectHokkaido &&
						!partyPopup.gameObject.activeSelf) {

						//指アニメーション削除
						TutorialManager.DestroyFinger();

						// Advances the tutorial only at the Hokkaido step and only while the popup
						// is still closed.
						TutorialManager.NextStep(true);
					}

					GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PlaySE("se_common_yes_button");
					partyPopup.OpenPartyPopup(col.GetComponent<Card>().stageID);

					SelectToActionData.SetStageID(col.GetComponent<Card>().stageID);

					Debug.Log("設定されたステージID = " + SelectToActionData.GetData().StageID);
				}
				
			}
		
		}
    }
}
