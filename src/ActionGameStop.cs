/*
 * Switches game speed between 1×, 1.5× and 2× through Time.timeScale and swaps the button's Image
 * sprite to match. Start loads one sprite for each SPEED value. changeSpeed sets a given scale,
 * while clickSpeed steps to the next speed in the cycle. Both look up SpeedSpriteList, so they
 * depend on Start having run.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// アクションのスピードボタンのスクリプト
/// スピードボタンの処理を記述
/// </summary>
public class ActionGameStop : MonoBehaviour
{
    #region Enum宣言

    protected enum SPEED
    {
        NOMAL,      // 通常
        ONEHALF,    // 1.5倍
        TWO         // 2倍
    }

    #endregion

    #region private定義

    /// <summary>
    /// Starts as NOMAL, the enum's zero value, until a speed method runs.
    /// </summary>
    protected SPEED speed;
    private Dictionary<SPEED, Sprite> SpeedSpriteList;

    #endregion

    #region Unity関数

    void Start()
    {
        SpeedSpriteList = new Dictionary<SPEED, Sprite>();
        SpeedSpriteList.Add(SPEED.NOMAL, Resources.Load<Sprite>("Scenes/Action/Texture/Common/SpeedNomal"));
        SpeedSpriteList.Add(SPEED.ONEHALF, Resources.Load<Sprite>("Scenes/Action/Texture/Common/SpeedOneHalf"));
        SpeedSpriteList.Add(SPEED.TWO, Resources.Load<Sprite>("Scenes/Action/Texture/Common/SpeedTwo"));
    }

    void Update()
    {

    }

    #endregion

    #region 独自関数

    // スピード変更
    public void changeSpeed(float scale)
    {
        // Any scale is applied to Time.timeScale, but speed only changes for exactly 1, 1.5 or 2.
        // For any other value, the previous speed and sprite stay as they were.
        Time.timeScale = scale;

        if (scale == 1.5f)
        {
            speed = SPEED.ONEHALF;
        }
        if (scale == 2f)
        {
            speed = SPEED.TWO;
        }
        if (scale == 1f)
        {
            speed = SPEED.NOMAL;
        }
        gameObject.GetComponent<Image>().sprite = SpeedSpriteList[speed];
    }

    // 押下した際の速度管理
    public void clickSpeed()
    {
        // 押下時のタイムスケール状態から↓に変更
        // ＞通常
        // ＞1.5
        // ＞2 にする
        switch (speed)
        {
            // Each press advances the cycle 1 → 1.5 → 2 and then back to 1.
            case SPEED.NOMAL:
                Time.timeScale = 1.5f;
                speed = SPEED.ONEHALF;
                break;
            case SPEED.ONEHALF:
                Time.timeScale = 2f;
                speed = SPEED.TWO;
                break;
            case SPEED.TWO:
                Time.timeScale = 1f;
                speed = SPEED.NOMAL;
                break;
        }
        // 画像の変更を行う
        gameObject.GetComponent<Image>().sprite = SpeedSpriteList[speed];
        Debug.Log("TimeScale:" + Time.timeScale);
    }

    #endregion
}
