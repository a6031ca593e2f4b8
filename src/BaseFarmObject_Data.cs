/*
 * Stores a farm object's packed grid cell, which defaults to -1, and its field type.
 */
using UnityEngine;

// BaseFarmObject用シリアライザブルデータ
public class BaseFarmObject_Data
{
    // フィールドID
    public int fieldPosID;

    // フィールドタイプ
    public Field_Define.FIELD_TYPE  fieldType;

    // コンストラクタ
    public BaseFarmObject_Data()
    {
        fieldPosID      = -1;
    }
}
