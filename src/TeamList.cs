/*
 * Horizontally scrolling row of teams. Down stops any tween and records the touch X. Swipe drags
 * the row by the scaled touch delta, clamped so it cannot scroll past either end. Up picks the
 * team under the scroll offset as the centre, tweens the row toward it, updates the page pads and
 * refreshes bean cost and sortie state. centerIdx is shared by Up, UpdatePad and SetActon, so Up
 * must set it before the other two run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TeamList : MonoBehaviour {

    private RectTransform rectTransform;

    private float beforeX;

    public Team[] teamList;

    private float teamListObjectX;
    private float teamObjectX;

    private int centerIdx;

    [SerializeField]
    private Image[] padList;
    [SerializeField]
    private Sprite[] padSprite;

    private float canvasScalerAspect;

    [SerializeField]
    BeanCounter BeanCounterObject;

    [SerializeField]
    GameObject error;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();

        RectTransform teamRectTransform = (RectTransform)transform.Find("Team (1)");
        if(teamRectTransform != null)
        {
            teamObjectX = teamRectTransform.sizeDelta.x;
        }

        RectTransform tileListRectTransform = (RectTransform)transform;
        
        // Farthest the row may scroll left: the total width minus one team's width.
        teamListObjectX = tileListRectTransform.sizeDelta.x - teamObjectX;

        UpdatePad();
        SetActon();

        //Canvasの大きさを取得
        GameObject canvas = GameObject.Find("Canvas");

        //取得したCanvasからCanvas Scalerの情報を取得
        CanvasScaler canvasScaler = canvas.GetComponent<CanvasScaler>();

        // Canvasのスケール取得.
        canvasScalerAspect = (canvasScaler.referenceResolution.x);


    }

    /// <summary>
    /// Touch_Start
    /// </summary>
    public void Down()
    {
        iTween.Stop(gameObject);
        beforeX = Input.mousePosition.x;
    }
    /// <summary>
    /// Touch_Move
    /// </summary>
    public void Swipe()
    {
        float nowX = Input.mousePosition.x;
        float swipeX = nowX - beforeX;

        // Canvasのスケールを考慮して値を取得
        swipeX = swipeX * canvasScalerAspect / Screen.width;

        Vector3 pos = rectTransform.anchoredPosition;

        pos.x += swipeX;

        // Clamps anchoredPosition.x to the range from -teamListObjectX to 0.
        if(-pos.x > teamListObjectX)
        {
            pos.x = -teamListObjectX;
        }else if (pos.x > 0)
        {
            pos.x = 0;
        }

        rectTransform.anchoredPosition = pos;

        beforeX = nowX;
    }

    /// <summary>
    /// Touch_End
    /// </summary>
    public void Up()
    {

        // Integer truncation picks the team whose start edge has been passed: with teams 400 wide
        // and x at -900, centerIdx is 2.
        centerIdx = (int)(-rectTransform.anchoredPosition.x / teamObjectX);

        // Tween target: the team's start edge plus half its width; continuing the example with a
        // 400-wide team, goal is -(800 + 200) = -1000.
        float goal = -(teamObjectX * centerIdx + teamList[centerIdx].GetComponent<RectTransform>().sizeDelta.x / 2);
        Hashtable hash = iTween.Hash("from", rectTransform.anchoredPosition.x,
            "to", goal,
            "easetype", "easeOutBounce",
            "onupdatetarget", gameObject,
            "onupdate", "SetCenter");

        // Each tween step calls SetCenter by name with the current value to move the row.
        iTween.ValueTo(gameObject, hash);

        UpdatePad();
        SetActon();

        SceneCommon scManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        scManager.PlaySE("se_common_pageChange");
    }

    private void UpdatePad()
    {
        int size = padList.Length;

        // Every pad gets the last sprite, and then only the centre pad gets its own sprite, so
        // padSprite needs an entry at every index centerIdx can reach.
        Sprite sprite = padSprite[padSprite.Length - 1];

        //すべて3p目に初期化-->「Spirit」で使用してしまっているので…
        for (int i = 0; i < size; i++)
        {
            padList[i].sprite = sprite;
        }

        //センターのみ、そのスプライトに変更
        padList[centerIdx].sprite = padSprite[centerIdx];
    }

    private void SetCenter(float x)
    {
        Vector3 pos = rectTransform.anchoredPosition;

        pos.x = x;

        rectTransform.anchoredPosition = pos;
    }

    private void SetActon()
    {
        // Guard is hidden first, so it reappears only through the else branch below.
        GameObject.Find("PartyPopup/Start/Guard").gameObject.SetActive(false);

        RecipeBase[] recipeBase = teamList[centerIdx].recipeBaseList;

        // Bean cost is shown for the centre team even when all of its slots are empty.
        BeanCounterObject.SetCost(recipeBase);

        bool noEmpty = false;
        //全スロット確認し、埋まっているスロットが１つでもあればフラグを立てる
        foreach (RecipeBase listString in recipeBase)
        {
            if(listString != null)
            {
                noEmpty = true;
                break;
            }
        }

        //full and error invisibling
        if (noEmpty && !GameObject.Find("PartyPopup/Start/Guard").gameObject.activeSelf){
            // A team with at least one recipe becomes the sortie selection and the error text is
            // hidden; an all-empty team shows Guard and the error instead.
            SelectToActionData.SetRecipe(recipeBase);
            error.SetActive(false);
        }
        else
        {
            GameObject.Find("PartyPopup/Start/Guard").gameObject.SetActive(true);
            error.SetActive(!noEmpty);
        }
    }
}
