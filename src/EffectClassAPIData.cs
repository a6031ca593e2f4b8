using UnityEngine;
using System;

/// <summary>
/// 商品情報
/// </summary>
[Serializable]
public class EffectClassAPIData
{
	public int effect_id;// エフェクト商品ＩＤ
	public string effect_name;// エフェクト名称
	/// <summary>
	/// Cost comes as a string, so it must be parsed before any arithmetic.
	/// </summary>
	public string cost;// 金額
}
