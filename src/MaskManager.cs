/*
 * While maskFlag is set, each frame rotates this object to the last left child's z angle. It sets
 * the image fill to the arc from that angle to the first right child's angle, as a fraction of a
 * full turn, capped at 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskManager : MonoBehaviour {

	/// <summary>フィルイメージ.</summary>
	[SerializeField] private Image image;
	/// <summary>左配置子オブジェクト.</summary>
	[SerializeField] private Transform rotateL;
	/// <summary>右配置子オブジェクト.</summary>
	[SerializeField] private Transform rotateR;
	/// <summary>表示のON/OFFフラグ.</summary>
	public bool maskFlag = false;

	void Update () {

		if (maskFlag) {

			float angles = 0f;

			if (rotateL.childCount > 0) {

				angles = rotateL.GetChild (rotateL.childCount - 1).eulerAngles.z;

				//全体の回転
				this.transform.eulerAngles = new Vector3 (0f, 0f, angles);
			}

			//フィルイメージ用変数
			float maskAmount = 0.99f;

			if (rotateR.childCount > 0) {

				// Example: left 30° and right 300° give 30 + 60 = 90, so the fill is 0.25; with no
				// right children the fill is 0.5.
				float calc = angles + (360f - rotateR.GetChild (0).eulerAngles.z);
				maskAmount = calc / 360f;

			} else {

				maskAmount = 0.5f;
			}

			if (maskAmount > 0.5f) {

				maskAmount = 0.5f;
			}

			image.fillAmount = maskAmount;
		}
	}
}
