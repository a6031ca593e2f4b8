/*
 * Logs a test message once when the component starts.
 */
using UnityEngine;

public class TitleTest : MonoBehaviour {

	void Start () {
        Debug.Log("Windowsでの動作確認テスト");
	}
}
