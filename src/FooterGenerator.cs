/*
 * Declares only empty Start and Update hooks, so attaching it changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// フッター生成クラス
/// </summary>
public class FooterGenerator : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
