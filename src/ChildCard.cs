/*
 * Shows or hides a card sprite by alpha as it passes partition triggers: entering a right
 * partition makes it opaque and entering a left one makes it transparent, with display stopping
 * repeated changes.
 */
using UnityEngine;

public class ChildCard : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	private bool display = false;

	//子カードのレイヤー:Default
	//パーティションのレイヤー:PartitionR,PartitionL

	//子カードの不透明化
	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.layer == LayerMask.NameToLayer("PartitionR")){
			if(!display){

				SetOpacity();
				display = true;
			}

		}else if(other.gameObject.layer == LayerMask.NameToLayer("PartitionL")){
			if(display){

				SetTransparency();
				display = false;
			}

		}
	}

	//透明化
	public void SetTransparency(){
		// The renderer is fetched lazily, so these setters work even before any trigger has fired.
		if(spriteRenderer == null){
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		spriteRenderer.color = new Color(1f,1f,1f,0f);
	}

	//不透明化
	public void SetOpacity(){
		if(spriteRenderer == null){
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		spriteRenderer.color = new Color(1f,1f,1f,1f);
	}
}
