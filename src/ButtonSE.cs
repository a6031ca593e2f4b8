/*
 * On Start, connects the sibling Button's click to PlaySE, which maps seKind to a sound id and
 * asks SceneCommon to play it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// ボタンを押したときにSEを鳴らすスクリプト
/// </summary>
public class ButtonSE : MonoBehaviour
{
	/// <summary>
	/// ボタンのSEの種類
	/// </summary>
	public ButtonSeKind seKind;

	/// <summary>
	/// ボタンの種類からSEのリソースIdを取得するための辞書
	/// </summary>
	private Dictionary<ButtonSeKind, string> seKindToAudioId = new Dictionary<ButtonSeKind, string>
	{
		{ButtonSeKind.Yes, "se_common_yes_button"},
		{ButtonSeKind.No, "se_common_no_button"},
		{ButtonSeKind.RecipeTeamRemove,"se_recipe_teamremove"},
	};

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Start()
	{
		// ボタンを取得
		Button button = this.gameObject.GetComponent<Button>();

		// ボタンが押された時のイベントを追加
		button.onClick.AddListener(() =>
		{
			PlaySE();
		});
	}

	/// <summary>
	/// SEを再生する
	/// </summary>
	public void PlaySE()
	{
		// A kind with no entry in the table plays nothing, instead of throwing.
		if (seKindToAudioId.ContainsKey(seKind))
		{
			// SceneCommon is found by hierarchy path on every play, so an object with that path
			// must exist when the button is clicked.
			SceneCommon manager = GameObject.Find(DefineData.NAME_SCENE_COMMON).GetComponent<SceneCommon>();
			manager.PlaySE(seKindToAudioId[seKind]);
		}
	}
}
