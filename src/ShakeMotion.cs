using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Jitters an object around its start position for a set time, then puts it back.
/// </summary>
public class ShakeMotion : MonoBehaviour
{
	/// <summary>
	/// ガクガクが処理中か
	/// </summary>
	private bool nowShaking;

	/// <summary>
	/// ガクガクするオブジェクト自体
	/// </summary>
	private GameObject m_obj;

	/// <summary>
	/// INスペクター
	/// </summary>
	/// <param name="shakeObj">ガクガクするオブジェクト</param>
	/// <param name="shakeLong">ガクガクを繰り返す時間</param>
	/// <param name="shakeRange">ガクガクの振れ幅</param>
	public void StartShake(GameObject shakeObj, float shakeLong, float shakeRange)
	{
		// nullだったら
		if (shakeObj == null)
		{
			Debug.LogError("オブジェクト情報が正しく渡されませんでした！");
			return;
		}

		// ガクガクオブジェクトが初期化されて、かついま処理中で、引数オブジェクトがガクガクオブジェクトだったら
		if (m_obj != null && nowShaking && m_obj == shakeObj)
		{
			// 終了
			return;
		}
		// A request for the same object while it is still shaking is dropped. A different object
		// starts a second, parallel coroutine.
		nowShaking = true;
		m_obj = shakeObj;

		StartCoroutine(Shake(shakeObj,shakeLong,shakeRange));

	}

	/// <summary>
	/// コルーチンメソッド
	/// </summary>
	/// <param name="shakeObj"></param>
	/// <param name="shakeLong"></param>
	/// <param name="shakeRange"></param>
	/// <returns></returns>
	private IEnumerator Shake(GameObject shakeObj, float shakeLong, float shakeRange)
	{
		// ガクガクする　オブジェクト初期位置入れ子
		Vector3 originalPos = shakeObj.transform.position;
		// ランダムにガクガクさせるための値
		Vector3 updatePos = originalPos;

		float elapseTime = 0f;

		while (elapseTime < shakeLong)
		{
			// 範囲内に狭める
			float rand = Random.Range((float)-0.1, (float)0.1);
			// Each axis offset is in ±0.1 × shakeRange, e.g. range 5 gives at most ±0.5 units.
			updatePos.x = originalPos.x + rand * shakeRange;
			// 範囲内に狭める
			rand = Random.Range((float)-0.1, (float)0.1);
			updatePos.y = originalPos.y + rand * shakeRange;

			// ガクガクオブジェクトのポジションをガクガクさせる
			shakeObj.transform.position = updatePos;

			// The loop counts frame time, so the shake ends within one frame after shakeLong
			// seconds.
			elapseTime += Time.deltaTime;
			yield return null;
		}

		// もとの位置に戻す
		shakeObj.transform.position = originalPos;
		// Only cleared when the coroutine ends. If the object is stopped early, this stays true
		// and the same object is refused from then on.
		nowShaking = false;
	}
}
