/*
 * Wraps a card's SpriteRenderer so other code can set its alpha and sprite, read its half width
 * and half height, and store a region name.
 */
using UnityEngine;

public class ParentCard : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	private Transform parentTrasnform;
	private string regionName;
	
	void Awake () {

		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	//透明度変更
	public void SetAlpha(float alpha){

		// The renderer is fetched here if a setter runs before Awake has cached it.
		if(spriteRenderer == null){

			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		spriteRenderer.color = new Color(1f, 1f, 1f, alpha);
	}

	//画像差し替え
	public void SetSprite(Sprite sprite){

		if(spriteRenderer == null){

			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		spriteRenderer.sprite = sprite;
	}
	
    //画像のサイズ取得
	public float GetExtentsWidth() {

		if(spriteRenderer == null) {

			spriteRenderer = GetComponent<SpriteRenderer>();
		}

		return spriteRenderer.bounds.extents.x;
	}

	public float GetExtentsHeight(){
		// Unlike the width getter, this does not fetch the renderer, so Awake must have run first.
		return spriteRenderer.bounds.extents.y;
	}

    //トランスフォーム
	public Transform GetTransform(){
		return transform;
	}

	//領域名設定
	public void SetRegionName(string name){
		regionName = name;
	}

	//領域名取得
	public string GetRegionName(){
		return regionName;
	}
}
