/*
 * Debug hook that opens the settings popup from a button.
 */
using UnityEngine;

public class ConfigTest : MonoBehaviour {

    /// <summary>
    /// configPopUpを呼び出す
    /// </summary>
    public void OnClickDebugConfigButton()
    {
        ConfigPopUp.ShowPopUp();
    }
}
