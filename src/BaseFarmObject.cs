/*
 * Base behaviour for objects placed on the farm grid: it holds a data record with the packed grid
 * cell and the field type, and mirrors the cell as separate column and row fields. setBaseData
 * unpacks a loaded record into those fields, and setFieldPos packs them back, so the two forms
 * stay in step. PointerEnter and PointerExit work as a pair: entering starts a grow animation that
 * first saves the current scale and sorting layer, and exiting stops it and restores both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 全ての畑オブジェクトの基底クラス
// 各種共通動作を実装している
public class BaseFarmObject : MonoBehaviour
{
    public Collider2D beanCollider;

    private bool isSelected = false;
    private Coroutine coroutine;
    /// <summary>
    /// Guards the enter/exit pair so a second PointerEnter cannot restart the animation and
    /// overwrite the saved defaults with an already enlarged scale.
    /// </summary>
    private bool isPointerEnterAnimation = false;
    public static bool isTapped = false;

    // オブジェクトデフォルトサイズ
    private Vector3 objectDefaultSize = new Vector3(1, 1, 1);
    // オブジェクトデフォルトソート順
    private string objectDefaultSortingLayerName = string.Empty;

    // オブジェクトデータ（シリアライズ可能）
    public BaseFarmObject_Data	m_baseData = new BaseFarmObject_Data();
    // フィールド座標
    private int	fieldX = -1;
    private int	fieldY = -1;

    [HideInInspector]
    public float scaleUpRate = 1.2f;

    [HideInInspector]
    public float scaleUpSpeed = 0.04f;

    // 情報を設置するようのメソッド
    // データを読み出すときに使用する
    public void setBaseData( BaseFarmObject_Data baseObj )
	{
        // The record is a class, so it is held by reference and later setFieldPos and setFieldType
        // calls change the caller's object too.
        m_baseData = baseObj;

        // The ID packs column and row as y + 4 * x, so 9 gives fieldX 2 and fieldY 1; the 4 is
        // the grid's second dimension, FIELD_MAX_Y, as in setFieldPos.
        fieldX = m_baseData.fieldPosID / Field_Define.FIELD_MAX_Y;
        fieldY = m_baseData.fieldPosID % Field_Define.FIELD_MAX_Y;
	}

    // 情報を取得するようのメソッド
    // データを保存するときに使用する
    public BaseFarmObject_Data getBaseData()
	{
		return m_baseData;
	}

    // タップされた時の設定を行う
    public virtual void Tapped()
    {

	}

    // ポインタが入ってきたときに呼ばれる
    public void PointerEnter( float size , float speed )
    {
        if (!isPointerEnterAnimation)
        {

            isPointerEnterAnimation = true;
            // StartCoroutine runs the coroutine up to its first yield before returning, so the
            // defaults are already saved when this call ends.
            coroutine = StartCoroutine(ScaleUpAnimation(size, speed));

        }

	}

    // 一定まで大きくする処理（ポインタが入ってきたときに呼び出される処理）
    IEnumerator ScaleUpAnimation( float size , float speed )
    {
        objectDefaultSize			= transform.localScale;
        objectDefaultSortingLayerName = gameObject.GetComponent<SpriteRenderer>().sortingLayerName;

        gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "ForeMost";

        float maxSize				= (objectDefaultSize.x * size);
        // With x at 1, size 1.2 and speed 0.04, this takes five or six frames and can pass 1.2 by
        // up to one step. y gets the same additive step rather than a proportional one.
        while (transform.localScale.x <= maxSize)
        {
            Vector3 tmpVec = new Vector3(transform.localScale.x + speed, transform.localScale.y + speed, transform.localScale.z);
            transform.localScale = tmpVec;

            yield return null;
        }

		yield return null;
    }

    // ポインタが出て行ったら呼ばれる
    public void PointerExit()
    {
        if (isPointerEnterAnimation)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }

            // Restoring the saved values also undoes a grow that was stopped halfway.
            transform.localScale = objectDefaultSize;
            gameObject.GetComponent<SpriteRenderer>().sortingLayerName = objectDefaultSortingLayerName;

            isPointerEnterAnimation = false;
        }
        else
        {
            // 何もしない
        }
    }

    // オブジェクトをフィールドに配置するときに座標を指定する
    public void setFieldPos( int x , int y )
    {
        fieldX = x;
        fieldY = y;

        // This is the inverse of setBaseData: x 2 and y 1 give 1 + 4 * 2 = 9.
        m_baseData.fieldPosID = fieldY + ( Field_Define.FIELD_MAX_Y * fieldX );

        Debug.Log("set : " + x.ToString() + ", " + y.ToString());
    }

    // フィールド座標Xを取得する
    public int getFieldPosX()
    {
        return fieldX;
    }

    // フィールド座標Yを取得する
    public int getFieldPosY()
    {
        return fieldY;
    }

    // フィールドタイプをセットする
    public void setFieldType( Field_Define.FIELD_TYPE setType )
    {
        m_baseData.fieldType = setType;
    }

    // フィールドタイプを取得する
    public Field_Define.FIELD_TYPE getFieldType()
    {
        return m_baseData.fieldType;
    }
}
