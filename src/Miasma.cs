/*
 * A sprite that starts invisible and, once Display is called, can wobble. Wobbling moves it up and
 * back and scales it up and back with iTween, and the Stop callback on the last scale tween allows
 * the next wobble.
 */
using UnityEngine;

public class Miasma : MonoBehaviour {

	//移動
	[SerializeField]
	private float posY;

	[SerializeField]
	private float posTime;
	
	//拡縮
	private float initialScaleX;
	private float initialScaleY;

	[SerializeField]
	private float scaleX;
	[SerializeField]
	private float scaleY;

	[SerializeField]
	private float scaleTime;

	private bool moveFlag;
	private bool displayFlag;

	void Awake(){

		initialScaleX = transform.localScale.x;
		initialScaleY = transform.localScale.y;

		// The serialized scale values are offsets added to the starting scale, so an initial scale
		// of 1 with scaleX 0.2 grows to 1.2.
		scaleX += initialScaleX;
		scaleY += initialScaleY;

		GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
	}

	//いったりきたり
	public void Wobbling(){

		// Does nothing until Display has been called, or while a wobble is still running.
		if(displayFlag && !moveFlag) {

			moveFlag = true;

			iTween.MoveBy(gameObject, iTween.Hash("y",posY, "islocal",true, "time",posTime, "easetype","easeInSine"));
			iTween.MoveBy(gameObject, iTween.Hash("y",-posY, "islocal",true, "time",posTime, "delay",posTime, "easetype","easeInSine"));
			iTween.ScaleTo (gameObject, iTween.Hash("x",scaleX, "y",scaleY, "time",scaleTime, "islocal",true, "easetype", "easeInSine"));
			iTween.ScaleTo (gameObject, iTween.Hash("x",initialScaleX, "y",initialScaleY, "time",scaleTime, "delay", scaleTime, "islocal",true, "easetype", "easeInSine", "oncompletetarget", gameObject, "oncomplete", "Stop"));
        }
	}

	private void Stop() {

		moveFlag = false;
	}

	public void Display() {

		displayFlag = true;

		GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
		Debug.Log("瘴気設定");
	}
}
