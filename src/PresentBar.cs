/*
 * Forwards a tap on one present row to the PresentBoxPopUp found in Start, passing the number set
 * through SetButtonNum. Start only logs when either lookup fails.
 */
using UnityEngine;

/// <summary>
/// プレゼントバーの定義
/// </summary>
public class PresentBar : MonoBehaviour
{
	/// <summary>
	/// Stays 0 until SetButtonNum is called.
	/// </summary>
	private int buttonNum;

	// プレゼントボックスのオブジェクト
	GameObject presentBoxObject;

	// プレゼントボックスクラス
	PresentBoxPopUp presentBoxPopUp;



	void Start()
	{
		//プレゼントボックスオブジェクトの取得
		presentBoxObject = GameObject.Find("Canvas/UIManager/PresentBox");

		//プレゼントブックスオブジェクトが取れていなければ
		if (presentBoxObject == null)
		{
			Debug.Log("プレゼントボックスの取得に失敗しました。");
		}

		//クラス
		else
		{
			presentBoxPopUp = presentBoxObject.GetComponent<PresentBoxPopUp>();

			if(presentBoxPopUp == null)
			{
				Debug.Log("PresentBoxPopUpクラスの取得に失敗しました。");
			}
		}
	}

	/// <summary>
	/// 生成されたときに与えられた値を受け取る。
	/// </summary>
	public void SetButtonNum(int num)
	{
		buttonNum = num;
	}

	/// <summary>
	/// ボタンを押したとき
	/// </summary>
	public void OnClick()
	{
		presentBoxPopUp.OpenPresent(buttonNum);
	}
}
