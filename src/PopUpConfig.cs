/*
 * Holds the settings PopUpMenu.Init reads to build a popup. A popup shows either message text or,
 * when panel is set, an instance of that panel. It can also have a close-button callback and a
 * list of buttons. Each PopupButtonConfig holds a label, an optional click callback, and the sound
 * kind to play, which defaults to Yes. The panel constructor leaves message empty and the message
 * constructors leave panel null; Init checks panel to decide which one to show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Pop up config.
/// 利用方法
/// PopUpConfig lvconfig = new PopUpConfig( "Level clear!" );
/// lvconfig.buttonList.Add( new PopupButtonConfig( "OK" ) );
/// </summary>
public class PopUpConfig
{
    public GameObject panel;

    public UnityAction closeCallback;

    public string message = string.Empty;

	public List<PopupButtonConfig> buttonList = new List<PopupButtonConfig>();

	public PopUpConfig( string in_message )
    {
        message = in_message;
    }

    /// <summary>
    /// 引数追加に対応した関数
    /// </summary>
    public PopUpConfig( string in_message, UnityAction in_callback )
    {
        message = in_message;
        closeCallback = in_callback;
    }

    public PopUpConfig( GameObject in_panel, UnityAction in_callback = null )
    {
        panel = in_panel;
        closeCallback = in_callback;
    }

    public void addButton( PopupButtonConfig config )
    {
        buttonList.Add( config );
    }
}

/// <summary>
/// ポップアップウィンドウに登録するボタン
/// </summary>
public class PopupButtonConfig
{

    public string name;

    public UnityAction callback;

    public ButtonSeKind seNum = ButtonSeKind.Yes;

    /// <summary>
    /// Constructors marked obsolete keep the default sound, Yes.
    /// </summary>
    [System.Obsolete("古いメソッドを使用しています。")]
    public PopupButtonConfig(string in_name)
    {
        name = in_name;
    }

    /// <summary>
    /// 引数追加に対応した関数
    /// </summary>
    [System.Obsolete("古いメソッドを使用しています。")]
    public PopupButtonConfig(string in_name, UnityAction in_callback)
    {
        name = in_name;
        callback = in_callback;
    }

    public PopupButtonConfig(string in_name, ButtonSeKind seNum)
    {
        name = in_name;
        this.seNum = seNum;
    }

    public PopupButtonConfig(string in_name, UnityAction in_callback, ButtonSeKind seNum)
    {
        name = in_name;
        callback = in_callback;
        this.seNum = seNum;
    }
}
