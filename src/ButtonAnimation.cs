/*
 * Adds a press-scale effect to a UI Button. Start attaches an EventTrigger with pointer down, up,
 * exit and enter entries. Pressing starts a coroutine that steps the scale toward scaleChangeSize,
 * while release or exit snaps it back to 1. isPointerExit keeps a release outside the button from
 * running a second reset. isCoroutine tells the up and exit handlers whether a scale coroutine is
 * still running and must be stopped. Presses are ignored while the Button is non-interactable or
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
//UI Buttonのボタン押下アニメーション関連処理

// [UI Button]を右クリック 
// →　[テクスチャなし] [AddComponent]の順にクリック　
// →[Button Animation]を選択
public class ButtonAnimation : MonoBehaviour {

    //進行状況確認用のフラグ
	private bool isPointerExit;
	private bool isCoroutine;

	//押下アニメーションを付与したい場合は変更後の大きさやスピードを調整しつつ使用してください
	//いくつかあるアニメーションの種類
	public enum AnimationKind
	{
		NONE,
		SCALE_CHANGE
    }

	//各コンポーネント用変数
	private RectTransform rect;
	private Button button;
	private Coroutine pushCoroutine;

	[Header("[アニメーションの種類)]")]
	public AnimationKind animationKind = AnimationKind.SCALE_CHANGE;

	[Header("[変更後の大きさ　※0以上]" +
	        "サイズを小さくしすぎると縮小中に押下判定が外れてしまうため、注意。")]
	public float scaleChangeSize = 1.2f;
	[Header("[大きさを変更するスピード ※小さくする場合はマイナスにする]")]
	public float scaleChangeSpeed = 0.05f;

	void Start () {

		//EventTrigger取得
		EventTrigger trigger = this.gameObject.AddComponent<EventTrigger>();

		// A fresh list, so only the four entries added below are active on this trigger.
		trigger.triggers = new List<EventTrigger.Entry>();

		//Down == 押下時に呼ばれるメソッド
		EventTrigger.Entry entry_Down = new EventTrigger.Entry();
		entry_Down.eventID = EventTriggerType.PointerDown;
		entry_Down.callback.AddListener(PointerDownEvent);
		trigger.triggers.Add(entry_Down);

		//Up == 離したときに呼ばれるメソッド
		EventTrigger.Entry entry_UP = new EventTrigger.Entry();
		entry_UP.eventID = EventTriggerType.PointerUp;
		entry_UP.callback.AddListener(PointerUpEvent);
		trigger.triggers.Add(entry_UP);

		//Exit == マウスポインタがボタン外に行ったときに呼ばれるメソッド
		EventTrigger.Entry entry_Exit = new EventTrigger.Entry();
		entry_Exit.eventID = EventTriggerType.PointerExit;
		entry_Exit.callback.AddListener(PointerExitEvent);
		trigger.triggers.Add(entry_Exit);

		//Enter == マウスポインタがボタン上に来たときに呼ばれるメソッド
		EventTrigger.Entry entry_Enter = new EventTrigger.Entry();
		entry_Enter.eventID = EventTriggerType.PointerEnter;
		entry_Enter.callback.AddListener(PointerEnterEvent);
		trigger.triggers.Add(entry_Enter);

        //押下アニメーション用各コンポーネント
		rect = this.gameObject.GetComponent<RectTransform>();
		// PointerDownEvent reads button and the coroutine writes rect, so the object needs both a
		// Button and a RectTransform by the first press.
		button = this.gameObject.GetComponent<Button>();
	}
	
    /// <summary>
    /// ボタンを押下中にする
    /// </summary>
    /// <param name="baseEventData">Base event data.</param>
    public void PointerDownEvent(BaseEventData baseEventData){
        //ボタンが押せる状態かどうか
        if (button.interactable && button.enabled)
        {

            isPointerExit = false;
			switch(animationKind){
				case AnimationKind.NONE:
					break;
				case AnimationKind.SCALE_CHANGE:
					// The handle is kept so the up and exit handlers can stop this grow loop.
					pushCoroutine = StartCoroutine (ScaleChangeAnimation(true, scaleChangeSize, scaleChangeSpeed));
					break;
			}


        }
	}

    /// <summary>
    /// ボタン押下を解除する
    /// </summary>
    /// <param name="baseEventData">Base event data.</param>
    public void PointerUpEvent(BaseEventData baseEventData){
        //ボタン押下中か？
		if(!isPointerExit){
			// Stopping the grow loop keeps it from overwriting the reset scale on its next frame.
			if(isCoroutine){
				StopCoroutine (pushCoroutine);
			}
			switch(animationKind){
				case AnimationKind.NONE:
					break;
				case AnimationKind.SCALE_CHANGE:
					StartCoroutine (ScaleChangeAnimation (false, scaleChangeSize, scaleChangeSpeed));
					break;
				}

		}

    }

	/// <summary>
	/// ボタン範囲から外れたときに処理を解除する
	/// </summary>
	/// <param name="baseEventData">Base event data.</param>
	public void PointerExitEvent(BaseEventData baseEventData){

		// Set so that the pointer-up event, which still arrives after leaving, skips a second
		// reset.
		isPointerExit = true;

		if(isCoroutine){
			StopCoroutine (pushCoroutine);
		}
		switch(animationKind){
			case AnimationKind.NONE:
				break;
			case AnimationKind.SCALE_CHANGE:
				StartCoroutine (ScaleChangeAnimation (false, scaleChangeSize, scaleChangeSpeed));
				break;
		}
    }


	/// <summary>
    /// ボタン範囲内に戻ったときの処理
    /// </summary>
    /// <param name="baseEventData">Base event data.</param>
	public void PointerEnterEvent(BaseEventData baseEventData){
		
		// Re-entering while the button is held lets the later release run its reset.
		isPointerExit = false;

    }


    //=====以下コルーチン============

    /// <summary>
    /// ボタンの大きさを変えるアニメーション
    /// </summary>
    /// <returns>The animation.</returns>
    /// <param name="isPush">ボタン押されたかどうか true == 押された </param>
	private IEnumerator ScaleChangeAnimation(bool isPush,float size,float speed){

		isCoroutine = true;

        //押されたかどうか
		if (isPush) {
			// The sign of speed picks the direction: positive grows while the next step stays
			// below size, negative shrinks while it stays above, and zero skips both loops.
			// Example: from scale 1 with speed 0.05 and size 1.2, x goes 1.05, 1.10, 1.15 and then
			// stops.
			if (System.Math.Sign (speed) == 1) {
				while (rect.localScale.x + speed < size) {
					// Adds speed to each axis separately, so an uneven starting scale keeps its
					// offsets until the final snap.
					Vector3 vec = new Vector3 (rect.localScale.x + speed, rect.localScale.y + speed, rect.localScale.z + speed);
					rect.localScale = vec;
					yield return null;
				}
			} else if (System.Math.Sign (speed) == -1) {
				while (rect.localScale.x + speed > size) {
					Vector3 vec = new Vector3 (rect.localScale.x + speed, rect.localScale.y + speed, rect.localScale.z + speed);
					rect.localScale = vec;
					yield return null;
				}
			}
				// The loop stops before the step that would reach size, so the scale is set to the
				// exact target here.
				rect.localScale = new Vector3(size,size,size);

		} else {
			// Release sets scale 1 at once, with no animation.
			rect.localScale = new Vector3 (1,1,1);
		}
		// Cleared only when a run finishes; a run stopped by StopCoroutine leaves it true.
		isCoroutine = false;

		yield return null;
	}

}
