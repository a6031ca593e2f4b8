/*
 * Serializable table mapping string keys to lists of sprites, built on the generic
 * list-to-dictionary table.
 */
using UnityEngine;
using System.Collections.Generic;
using Serialize;

//リスト
[System.Serializable]
public class StringListTable : TableBase<string, List<Sprite>, StringListPair> {}

[System.Serializable]
public class StringListPair : KeyAndValue<string, List<Sprite>> {

	public StringListPair (string key, List<Sprite> value) 
		: base(key, value) {

	}
}
