/*
 * One row in the news list: Start finds the MessageBoxPopUp under the canvas and logs a message if
 * it cannot, and OnClick asks it to open the message at the index set by SetButtonNum.
 */
using UnityEngine;

public class MessageBar : MonoBehaviour
{

    /// <summary>
    /// Index into MessageBoxPopUp's sorted list, set when the row is built.
    /// </summary>
    int buttonNum;

    private GameObject messageBoxObject;
    private MessageBoxPopUp messageBoxPopUp;

    // Use this for initialization
    void Start()
    {
        messageBoxObject = GameObject.Find("Canvas/UIManager/MessageBox");
        if (messageBoxObject == null)
        {
            Debug.Log("メッセージボックスの取得に失敗しました。");
        }
        else
        {
            messageBoxPopUp = messageBoxObject.GetComponent<MessageBoxPopUp>();
            if (messageBoxPopUp == null)
            {
                Debug.Log("MessageBoxPopUpクラスの取得に失敗しました。");
            }
        }
    }

    public void SetButtonNum(int num)
    {
        buttonNum = num;
    }
    public void OnClick()
    {
        messageBoxPopUp.OpenMessage(buttonNum);
    }
}
