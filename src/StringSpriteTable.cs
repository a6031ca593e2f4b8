/*
 * Serializable table mapping string keys to single sprites, readable as a dictionary through the
 * generic table.
 */
using UnityEngine;
using Serialize;

//キャラアイコン,ルートアイコン用
[System.Serializable]
public class StringSpriteTable : TableBase<string, Sprite, StringSpritePair>{}

[System.Serializable]
public class StringSpritePair : KeyAndValue<string,Sprite> {

    //コンストラクタ
	public StringSpritePair(string key, Sprite value) : base(key,value){}
}
