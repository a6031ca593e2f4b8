/*
 * A stationary starting character placed on a map tile, scaled to scale units on each axis and
 * raised by half of that so its lower edge rests on the tile.
 */
using UnityEngine;

public class ActionCharacterStart : ActionCharacter
{
	public void Show(ActionStageCharacter characterData, string texture, ActionMapTile tile, float scale)
	{
		//データ
		SetLife (characterData.life);
		attack = characterData.attack;
		//スプライト
		this.spRenderer.sprite = Resources.Load<Sprite>(texture);
		float width = this.spRenderer.bounds.size.x;
		float height = this.spRenderer.bounds.size.y;
		float x = scale / width;
		float y = scale / height;
		this.transform.localScale = new Vector3(x, y, 1.0f);
		//スプライトの下側がマップにかかる位置にモンスターを配置
		Vector3 newPos = tile.transform.localPosition;
		newPos.z = -2.0f;
		newPos.y += scale / 2.0f;
		transform.localPosition =  newPos;
	}
}
