/*
 * Shows a popup window built from a PopUpConfig. ShowPopUp instantiates the prefab and calls Init,
 * which fills in the content and buttons, hides the window with alpha 0, and sets initFlag. On the
 * next Update, the reveal work is handed to CallWaitForOneFrame. That work sizes the base to the
 * content, shows the window, slides it in and plays a sound. Every button calls onClose, which
 * slides the window out and then calls closeCallBack to destroy it. The static POPUP_NUM counts
 * popups opened and not yet closed, for existPopUp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class PopUpMenu : CommonPopup
{
	public GameObject messageView;

	public GameObject contentView;

	public GameObject baseView;

	public GameObject buttonAreaView;

	public GameObject closeButtonView;

    public Camera targetCamera;

	protected CanvasGroup canvasGroup;

	protected bool initFlag = false;

    protected PopUpConfig popUpConfig;

    public SceneCommon sceneCommon;

    /// <summary>
    /// Shared by every popup. ShowPopUp and ShowPopUp2 increment it, closeCallBack decrements it,
    /// and resetPopUp sets it back to zero.
    /// </summary>
    protected static int POPUP_NUM = 0;

    public float closeTime = 0.5f;

    void Update()
    {
        if( initFlag )
        {
            // initFlag is cleared right after scheduling, so the reveal is queued once per Init.
            CallWaitForOneFrame(() =>
            {
                LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
                RectTransform contentRect = contentView.GetComponent<RectTransform>();

                Vector2 baseSize = baseView.GetComponent<RectTransform>().sizeDelta;
                // The base's height follows the content's height, while its width stays the same.
                baseSize.y = contentRect.sizeDelta.y;
                baseView.GetComponent<RectTransform>().sizeDelta = baseSize;

                canvasGroup.alpha = 1.0f;
                // Slides in from x = -250. Setting ignoretimescale keeps the animation at normal
                // speed when the game speed is changed.
                iTween.MoveFrom(contentView, iTween.Hash("x", -250, "time", 0.5f, "easetype", iTween.EaseType.easeInQuint, "ignoretimescale", true));

                sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
                sceneCommon.PlaySE("se_common_makimono");
            });
            initFlag = false;
        }
    }

	public void Init( PopUpConfig config )
    {
        popUpConfig = config;
        // A panel takes precedence over the message. The message view is hidden, and the panel
        // becomes the first child of contentView.
        if (config.panel != null)
        {
			GameObject view = Instantiate(config.panel);
			view.transform.SetParent(contentView.transform, false);
            messageView.SetActive(false);
			view.transform.SetAsFirstSibling();
        }
        else
        {
            Text label = messageView.GetComponent<Text>();
            label.text = config.message;
        }

        GetComponent<Canvas>().worldCamera = targetCamera;
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        // The window stays invisible until the deferred reveal in Update sets alpha to 1.
        canvasGroup.alpha = 0;

		foreach (var button in config.buttonList)
        {

            GameObject popUpButton;
			popUpButton = Instantiate(Resources.Load<GameObject>("Common/Popup/PopUpButton")) as GameObject;

			popUpButton.transform.SetParent(buttonAreaView.transform, false);
			popUpButton.GetComponentInChildren<Text>().text = button.name;
            
            Button tmpButtonLabel = popUpButton.GetComponent<UnityEngine.UI.Button>();
            // Every button closes the popup, in addition to its sound and its own callback.
            tmpButtonLabel.onClick.AddListener(onClose);
			popUpButton.AddComponent<ButtonAnimation>();
            switch (button.seNum)
            {
                case ButtonSeKind.None:
                    break;
                case ButtonSeKind.Yes:
                    tmpButtonLabel.onClick.AddListener(PlaySeYesButton);
                    break;
                case ButtonSeKind.No:
                    tmpButtonLabel.onClick.AddListener(PlaySeNoButton);                    
                    break;
                default:
                    break;
            }
            if (button.callback != null)
			{                
                popUpButton.GetComponent<Button>().onClick.AddListener(button.callback);
            }
        }
        if( popUpConfig.closeCallback != null )
        {
             // closeCallback is attached only to the close button, not to the list buttons.
             closeButtonView.GetComponent<Button>().onClick.AddListener(popUpConfig.closeCallback);
        }
        initFlag = true;
    }

	public static GameObject ShowPopUp( PopUpConfig config ) 
    {
        POPUP_NUM++;
		GameObject view = Instantiate(Resources.Load<GameObject>("Common/Popup/PopUpView")) as GameObject;

        PopUpMenu menu = view.GetComponent<PopUpMenu>();
		menu.Init( config );

		return view;
    }


	public static IEnumerator ShowPopUp2( PopUpConfig config ) 
    {
        POPUP_NUM++;
        GameObject view = Instantiate(Resources.Load<GameObject>("Common/Popup/PopUpView")) as GameObject;
        // Waits a frame before Init, so this must be run as a coroutine; unlike ShowPopUp, it does
        // not return the view.
        yield return null;
        PopUpMenu menu = view.GetComponent<PopUpMenu>();
        menu.Init( config );
    }


    public void onClose()
	{
        // When the slide-out finishes, iTween calls closeCallBack on this object.
        iTween.MoveTo(contentView, iTween.Hash("x", -250, "time", closeTime, "easetype", iTween.EaseType.easeInQuint, "ignoretimescale", true, "oncomplete", "closeCallBack", "oncompletetarget", gameObject));

        sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.PlaySE("se_common_makimono");
    }

    public void closeCallBack()
    {
        POPUP_NUM--;
        Destroy(gameObject);
    }

	public static bool existPopUp()
	{
		return POPUP_NUM > 0;
	}

	public static void resetPopUp()
	{
		POPUP_NUM = 0;
	}

    #region
    public void PlaySeYesButton()
    {
        sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.PlaySE("se_common_yes_button");
    }

    public void PlaySeNoButton()
    {
        sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.PlaySE("se_common_no_button");
    }
    #endregion
}
