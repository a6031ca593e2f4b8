/*
 * Debug button that sets how many spirit entries are in local save data and shows that count on
 * its label. Start caches the button and its child "Text", and reads the saved count. Each click
 * raises the count by one, wrapping from 11 back to 1, rebuilds the saved list with that many
 * entries, saves, logs every entry and refreshes the label.
 */
using UnityEngine;

using UnityEngine.UI;

/**
 * @file Debug_SpiritChangeButton.cs
 * @brief 精霊データを変更するボタンを制御するクラスの定義ファイル
 * @date 2017/3/5
 */
public class Debug_SpiritChangeButton : MonoBehaviour
{
    //! ボタンのコンポーネント
    private Button button;
    //! ボタン内テキストのコンポーネント
    private Text text;
    //! 精霊数
    private int spiritNum;

    //! Use this for initialization
    void Start()
    {
        button = this.gameObject.GetComponent<Button>();
        // FindChild needs a child object named exactly "Text" under the button, or GetComponent is
        // called on null.
        text = button.transform.FindChild("Text").GetComponent<Text>();
        spiritNum = LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Count;

        UpdateSpiritNum();
    }

    /**
     * @brief ボタンを押したことによる処理
     */
    public void OnclickSpiritChangeButton()
    {
        //実体が存在する精霊の上限11体まで
        spiritNum++;
        // Worked example: a count of 10 becomes 11 here and wraps to 1, so each click cycles
        // through 1 to 10 entries.
        if (spiritNum == 11)
        {
            spiritNum = 1;   
        }

        //無効なデータを除去
        LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Clear();

        //精霊1~10体を格納
        for(int i = 1; i <= spiritNum; i++)
        {
            LocalSaveSpirit.SpiritStatus spiritBuf = new LocalSaveSpirit.SpiritStatus(1, 0);
            // Keys are "CSP" plus the index padded to five digits, e.g. i = 3 gives "CSP00003";
            // every entry is built with SpiritStatus(1, 0).
            LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList["CSP" + i.ToString("D5")] = spiritBuf;

        }

        LocalSaveManager.Save();
        Debug.Log("精霊データを保存しました。");

        //精霊の状態確認
        foreach (var item in LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList)
        {
            Debug.Log("ID:" + item.Key + "  レベル：" + item.Value.SpiritLevel + " 経験値：" + item.Value.SpiritExp);
        }

        //精霊数の更新
        UpdateSpiritNum();
    }

    /**
     * @brief ボタンのテキスト内容を更新
     */ 
    private void UpdateSpiritNum()
    {
        // The label shows the saved list's Count, not spiritNum, so it reflects what was actually
        // stored.
        text.text = "精霊数：" + LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Count.ToString();
    }
}
