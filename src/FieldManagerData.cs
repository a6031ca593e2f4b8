/*
 * Holds the field grid as two parallel arrays indexed [x, y], one of field types and one of placed
 * farm objects, plus the timer's cell, which starts at -1.
 */
using UnityEngine;

/// <summary>
/// シリアライズ可能なフィールドマネージャクラス
/// フィールド情報などを保持
/// </summary>
public class FieldManagerData
{
	// グリッド情報（フィールドタイプ）
	public  Field_Define.FIELD_TYPE[ , ] fieldTypeList = new Field_Define.FIELD_TYPE[ Field_Define.FIELD_MAX_X , Field_Define.FIELD_MAX_Y ];

	// グリッド情報（FarmObject情報）
	public BaseFarmObject[ , ] baseFarmObjectList = new BaseFarmObject[ Field_Define.FIELD_MAX_X , Field_Define.FIELD_MAX_Y ];


	// 時計座標
	public int timerPositionX = -1;
	public int timerPositionY = -1;
}
