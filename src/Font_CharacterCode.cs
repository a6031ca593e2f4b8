/*
 * Filters text down to the characters listed in a text asset, which is loaded from Resources when
 * the object is constructed. CheckCharacterCode tests each character against a regex character
 * class built from that list, removes the ones that fail, and reports through result whether
 * anything was removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Font_CharacterCode {

	string characterCode;
	string characterCodeTextPath = "Common/Font/RiiT_F_CharacterCode";

	public Font_CharacterCode(){
		LoadCharacterCodeText();
	}
	
	void LoadCharacterCodeText(){
		TextAsset textAsset = Resources.Load<TextAsset>(characterCodeTextPath);
		characterCode = textAsset.text;
	}

	public string CheckCharacterCode(string text,out bool result){

		try{
		//チェックされる文字があるか
		bool isFind = false;

		//判定する文
		string judgeText = text;

		//文から削除する文字の配列(文から後ろから消すと、前に詰められて、前から消してくと、後ろの位置がズレて面倒なので、ここをつくってる）
		List<int> deleteNumber = new List<int>();

		//文字を1文字ずつチェック
		for(int i = 0; i < judgeText.Length; i++){

			if(Regex.IsMatch(judgeText[i].ToString(),"[" + characterCode + "]")){
				Debug.Log("[" + judgeText[i] + "]は使用可能です。");
			}else{
				Debug.Log("[" + judgeText[i] + "]は使用できません。");
				deleteNumber.Add(i);
				isFind = true;
			}
		}
		
		// Removal goes from the last index back to the first. For "aXb" with X not allowed,
		// deleteNumber is [1], the returned text is "ab" and result is false.
		for(int i = deleteNumber.Count; i > 0; i--){
			judgeText = judgeText.Remove(deleteNumber[i - 1] ,1);
		}
		if(isFind){
			result = false;
		}else{
			result = true;
		}

		return judgeText;

		}catch(System.ArgumentException ex){
			// If the list does not form a valid character class, Regex throws ArgumentException
			// and the method returns null with result false.
			Debug.Log(ex.Message);
			result = false;
			return null;
		}

	}

}
