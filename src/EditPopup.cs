/*
 * Holds inspector references for a popup's heading, input field and max-length label.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditPopup : MonoBehaviour {

    [SerializeField]
    public Text head;

    [SerializeField]
    public InputField inputField;

    [SerializeField]
    public Text maxLength;
		
}
