/*
 * Runs the recipe scene: it shows the stats of the selected recipe, levels recipes up by spending
 * gold, silver and bronze beans, and keeps team membership in step with the local save. Start
 * loads the saved recipes and bean counts, finds the scene objects, sets up the buttons and lists,
 * then rebuilds the teams from saved recipe IDs. Bean buttons call addPowerUpBeans, which updates
 * the shared selection counters and expSum; decisionPowerUp then spends them, saves the new level
 * and plays the level-up effect as a coroutine. m_recipeList indexes are shared with the recipe
 * list and team list, and every team change is written straight back through saveTeams. While the
 * tutorial is on, Update moves through its steps by locking buttons and pointing the finger.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================
//  レシピ管理専用クラス
/*
 RecipeManager.cs
 概要　：レシピの表示、表示データの管理、
         状態やアイコンの変更など、レシピ周りの処理を行う
*/
//=========================================

public class RecipeManager : SceneCommon
{
	/// <summary>
	/// Experience given by one bean of each kind; for example 1 gold and 2 bronze beans give 500 +
	/// 2 × 100 = 700 in setExpSum.
	/// </summary>
	private const int GOLD_EXP = 500;
	private const int SILVER_EXP = 300;
	private const int BRONZE_EXP = 100;

    /// <summary>
    /// Stat text meshes for the selected recipe; updateStatusText and UpdataLevel both write into
    /// them, and UpdataLevel also recolours them for the level-up preview.
    /// </summary>
    private TextMesh recipeExpText;
    private TextMesh amountText;
    private TextMesh weightText;
    private TextMesh cookTimeText;
    private TextMesh descriptionText;
    private TextMesh nameText;
    private TextMesh lvlText;
    /// <summary>
    /// Decision button; updateExp enables it only while the selected recipe is still below the
    /// level cap.
    /// </summary>
    private RecipePowerUpDecisionButton decisionButton;
    private RecipePowerUpBeanButton goldButton, silverButton, bronzeButton;
    /// <summary>
    /// Bars whose x scale shows progress: expBar is the current exp ratio and resultBar is the
    /// ratio after the chosen beans, capped at 1.
    /// </summary>
    private GameObject expBar;
    private GameObject resultBar;
    private UnityEngine.UI.Text expSumText;
    private RecipeList recipeList;
    private RecipeTeamList teamList;

    /// <summary>
    /// Paging arrows for the recipe list and the team editor, shown or hidden by the arrow methods
    /// below.
    /// </summary>
    private GameObject recipeNextArrow;
    private GameObject recipeBeforeArrow;
    private GameObject teamEditNextArrow;
    private GameObject teamEditBeforeArrow;

    /// <summary>
    /// Particle systems and overlay used by the level-up effect; effectPanel is turned on for the
    /// effect and off again in ShowLevelUp and EffectEnd.
    /// </summary>
    private ParticleSystem successEffect;
    private ParticleSystem successEffect_Star;
    private ParticleSystem greatSuccessEffect;
    private GameObject effectPanel;
    private Vector3 firstpotion;
	/// <summary>
	/// Spirit image and four text objects that iTween scales up and then back down for a great
	/// success; setObjects fills the array in a fixed order.
	/// </summary>
	private GameObject greatSpirit;
	private GameObject[] greatText;
    //tutorial用に追加
    private TutorialManager tutorial;
    /// <summary>
    /// One-time guard for tutorial steps that run inside Update: it is cleared when the step's
    /// block runs and set again by Chk_CloseLvlUpPopUp.
    /// </summary>
    private bool tutorial_SceneChangeFlg = true;
    
    /// <summary>
    /// Beans owned of each kind, read from the save in LoadData and lowered after each power-up.
    /// </summary>
    private int goldBeanNum;
    private int silverBeanNum;
    private int bronzeBeanNum;

    /// <summary>
    /// Beans currently chosen for the next power-up, each cycling from 0 up to the matching owned
    /// count.
    /// </summary>
    private int selectGoldNum;
    private int selectSilverNum;
    private int selectBronzeNum;

    // 獲得経験値
	private int expSum;

    // 画面の状態
    public enum RecipeMode
    {
        SELECT,
        POWER_UP,
        TEAM_EDIT,
    }
    /// <summary>
    /// Backing field for Mode; the tutorial reads it directly each frame to pick the edit or
    /// power-up flow.
    /// </summary>
    private RecipeMode mode;

    //豆の種類
    public enum BeanType
    {
        NONE,
        GOLD,
        SILVER,
        BRONZE,
    }

    // レシピの管理リスト
    public List<RecipeBase> m_recipeList = new List<RecipeBase>();

    /// <summary>
    /// Current screen mode; setting it also updates the recipe icons, so use the property rather
    /// than the field when the screen changes.
    /// </summary>
    public RecipeMode Mode
    {
        get
        {
            return mode;
        }
        set
        {
            mode = value;

            // Team editing highlights the icons of every recipe already in a team and refreshes
            // the team's total bean cost; any other mode clears all highlights.
            if (value == RecipeMode.TEAM_EDIT)
            {
                recipeList.activateSelectedIcon(teamList.getRecipes());
                teamList.SetTotalBeansCost();
            }
            else
            {
                recipeList.deActiveSelectedIconAll();
            }
        }
    }

    /// <summary>
    /// Unity entry point; the calls run in an order where each step relies on the one before it.
    /// </summary>
    void Start()
    {
        //マスタなどのデータの初期化
        Initialize(Scene_Define.SCENE_NAME.RECIPE);

        // 一部のシーンの背景を調整
		GameObject back = GameObject.Find("SceneObjects/RecipeMain/Back").gameObject;
		// Widens only the x scale by aspect × 16 / 9; for a 4:3 camera that is 1.333 × 1.778 ≈
		// 2.37 times the authored width.
		Vector3 backScale = back.transform.localScale;
		float add_x = (Camera.main.aspect * (float)16 / (float)9);
		back.transform.localScale = new Vector3(backScale.x * add_x, backScale.y, backScale.z);

        // 保存した値を更新
        LoadData();
        
        //変更箇所が多いのでタグを使用せずにする
        setObjects();
        // Must come after LoadData, because the bean buttons take their owned counts from it, and
        // after setObjects, which fills the references it uses.
        objectsInitialize();
        // Runs after teamList.Initialize in objectsInitialize, so the teams are filled into an
        // initialized list.
        LoadTeamData();
        LoadSE(new string[] {
            "se_common_pageChange",//ページ送り用
			"se_character_rotation",//キャラクターの自動回転1ループ毎
            "se_recipe_teamadd",//チームに追加
			"se_recipe_teamremove",//チームに減らす
            "se_farm_release",//リリース
            "se_common_fanfare",//ファンファーレ
        });
        // Loading is marked finished only after the sound effects are requested, and before any
        // tutorial starts.
        LoadEnd();

        //チュートリアル開始
        if (TutorialManager.GetIsTutorial() == true) { StartTutorial(); }
    }
    void Update()
    {
        //チュートリアル
        if (TutorialManager.GetIsTutorial() == true) { UpdateTutorial(); }
    }
    //保存したデータ読み込み
    private void LoadData()
    {
        // 現在取れているレシピの情報を取得
        m_recipeList.AddRange(LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBaseList());

        // 育成に必要な豆の取得

		bronzeBeanNum = LocalSaveManager.GetData<LocalSaveUser> ().ItemAmount ["IPU00001"]; 
		// Bean counts are read by item ID from the user save: bronze from the first ID, silver
		// from the second, gold from the third; SetLocalRecipePowerUp spends them through the same
		// IDs.
		silverBeanNum =LocalSaveManager.GetData<LocalSaveUser> ().ItemAmount ["IPU00002"]; 
		goldBeanNum =LocalSaveManager.GetData<LocalSaveUser> ().ItemAmount ["IPU00003"]; 
    }

    //使うゲームオブジェクトを格納
    private void setObjects()
    {
        // Every reference is looked up by hierarchy path, so renaming or moving an object in the
        // scene breaks this method.
        teamList = GameObject.Find("SceneObjects").transform.FindChild("TeamEdit/TeamList").GetComponent<RecipeTeamList>();
        recipeList = GameObject.Find("SceneObjects/RecipeMain/RecipeList").GetComponent<RecipeList>();

        recipeExpText = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/ExpText").GetComponent<TextMesh>();
        amountText = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/Amount/Value").GetComponent<TextMesh>();
        weightText = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/Weight/Value").GetComponent<TextMesh>();
        cookTimeText = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/CookTime/Value").GetComponent<TextMesh>();
        descriptionText = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/Description/Text").GetComponent<TextMesh>();
        nameText = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/Name").GetComponent<TextMesh>();
        lvlText = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/Lvl/Value").GetComponent<TextMesh>();
        expBar = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/ExpBar/ExpBar").gameObject;
        resultBar = GameObject.Find("SceneObjects/RecipeMain/RecipeList/status/ExpBar/ResultBar").gameObject;
        expSumText = GameObject.Find("Canvas").transform.Find("PowerUp/ExpSum/Image/Text").GetComponent<UnityEngine.UI.Text>();

        decisionButton = GameObject.Find("Canvas").transform.Find("PowerUp/DecisionButton").GetComponent<RecipePowerUpDecisionButton>();
        goldButton = GameObject.Find("Canvas").transform.Find("PowerUp/BeanButtons/Panel/GoldButton/GoldButton").GetComponent<RecipePowerUpBeanButton>();
        silverButton = GameObject.Find("Canvas").transform.Find("PowerUp/BeanButtons/Panel/SilverButton/SilverButton").GetComponent<RecipePowerUpBeanButton>();
        bronzeButton = GameObject.Find("Canvas").transform.Find("PowerUp/BeanButtons/Panel/BronzeButton/BronzeButton").GetComponent<RecipePowerUpBeanButton>();

        recipeNextArrow = GameObject.Find("Canvas").transform.Find("Arrows/RightArrow").gameObject;
        recipeBeforeArrow = GameObject.Find("Canvas").transform.Find("Arrows/LeftArrow").gameObject;
        teamEditNextArrow = GameObject.Find("Canvas").transform.Find("TeamEdit/Arrows/RightArrow").gameObject;
        teamEditBeforeArrow = GameObject.Find("Canvas").transform.Find("TeamEdit/Arrows/LeftArrow").gameObject;

        successEffect = GameObject.Find("SceneObjects/Effect/Levelup/Success").gameObject.GetComponent<ParticleSystem>();
        successEffect_Star = GameObject.Find("SceneObjects/Effect/Levelup/SuccessStar").gameObject.GetComponent<ParticleSystem>();
        effectPanel = GameObject.Find("Canvas").transform.Find("EffectPanel").gameObject;

        greatSpirit = GameObject.Find("Canvas").transform.Find("GreatText/Image").gameObject;
        greatSuccessEffect = GameObject.Find("SceneObjects/Effect/GreatSpirit/Particle System").gameObject.GetComponent<ParticleSystem>();
        // The four great-success texts are taken in this order, which sets their 0.3 s stagger in
        // StartPowerUpEffect.
        greatText = new GameObject[4];
        greatText[0] = GameObject.Find("Canvas").transform.Find("GreatText/Text").gameObject;
        greatText[1] = GameObject.Find("Canvas").transform.Find("GreatText/Text (1)").gameObject;
        greatText[2] = GameObject.Find("Canvas").transform.Find("GreatText/Text (2)").gameObject;
        greatText[3] = GameObject.Find("Canvas").transform.Find("GreatText/Text (3)").gameObject;

    }

    //ゲームオブジェクトの最初の初期化
    private void objectsInitialize()
    {
        // Buttons get their own references first, then their owned counts, and then the first
        // recipe's data is shown before the lists are initialized.
        goldButton.setObjects();
        silverButton.setObjects();
        bronzeButton.setObjects();

        goldButton.setItemNum(goldBeanNum);
        silverButton.setItemNum(silverBeanNum);
        bronzeButton.setItemNum(bronzeBeanNum);

        setItemDataText(0);
        recipeList.Initialize(this);
        teamList.Initialize(this);
    }

    // チーム情報の読み込み

    private void LoadTeamData()
    {
        // Rebuilds every saved team by matching each stored recipe ID against m_recipeList.
        LocalSaveTeam.Team[] teams = LocalSaveManager.GetData<LocalSaveTeam>().TeamList;

        int team_idx = 0;

        foreach (LocalSaveTeam.Team team in teams)
        {
            foreach (string recipe_id in team.RecipeIDList)
            {
                // Empty slots in a saved team are skipped.
                if (recipe_id != string.Empty)
                {
                    // j counts only the non-null recipes passed so far and is handed to
                    // teamList.addRecipe with the match.
                    int j = 0;

                    foreach (RecipeBase recipe in m_recipeList)
                    {
                        if (recipe == null) { continue; }

                        if (recipe.id == recipe_id)
                        {
                            teamList.addRecipe(team_idx, recipe, j);
                        }
                        j++;
                    }
                }
            }
            // Team index follows the order of the saved team array.
            team_idx++;
        }
    }

    //idにあるレシピを取得
    public RecipeBase getRecipe(int i)
    {
        // Out-of-range indexes, including -1 or an empty list, return null, and the display
        // methods below treat that as "nothing to show".
        if (i < 0 || i >= m_recipeList.Count)
        {
            return null;
        }
        return m_recipeList[i];
    }
    
    //データを表示するテキストを更新
    public void setItemDataText(int i)
    {
        // Shows the stats first, then the exp bar and preview, for the recipe at index i; an
        // invalid index leaves the display as it is.
        RecipeBase recipe = getRecipe(i);
        if (recipe == null) { return; }

        updateStatusText(i);

        updateExp(i);
    }

    #region 矢印の表示、非表示
    //矢印をすべて表示に
    public void ShowRecipeArrow()
    {
        // Each helper sets both arrows of one pair, so calling one fully decides which arrows are
        // visible.
        recipeNextArrow.SetActive(true);
        recipeBeforeArrow.SetActive(true);
    }
    //進むボタンを非表示
    public void NotShowRecipeNextArrow()
    {
        recipeNextArrow.SetActive(false);
        recipeBeforeArrow.SetActive(true);
    }
    //戻るボタンを非表示
    public void NotShowRecipeBeforeArrow()
    {
        recipeNextArrow.SetActive(true);
        recipeBeforeArrow.SetActive(false);
    }

    //矢印をすべて表示に
    public void ShowTeamArrow()
    {
        teamEditNextArrow.SetActive(true);
        teamEditBeforeArrow.SetActive(true);
    }
    //進むボタンを非表示
    public void NotShowTeamNextArrow()
    {
        teamEditNextArrow.SetActive(false);
        teamEditBeforeArrow.SetActive(true);
    }
    //戻るボタンを非表示
    public void NotShowTeamBeforeArrow()
    {
        teamEditNextArrow.SetActive(true);
        teamEditBeforeArrow.SetActive(false);
    }
    #endregion

    //callbackされる、豆を追加
    public void addPowerUpBeans(BeanType type)
    {
        // Each tap moves the chosen count one step and wraps past the owned count: owning 2 gold
        // gives 0 → 1 → 2 → 0, and owning none keeps it at 0 because (0 + 1) % 1 = 0.
        switch (type)
        {
            case BeanType.GOLD:
                selectGoldNum = (selectGoldNum + 1) % (goldBeanNum + 1);
                goldButton.setSelectNum(selectGoldNum);
                break;
            case BeanType.SILVER:
                selectSilverNum = (selectSilverNum + 1) % (silverBeanNum + 1);
                silverButton.setSelectNum(selectSilverNum);
                break;
            case BeanType.BRONZE:
                selectBronzeNum = (selectBronzeNum + 1) % (bronzeBeanNum + 1);
                bronzeButton.setSelectNum(selectBronzeNum);
                break;
            // NONE only logs; the sound, total and preview below still run.
            case BeanType.NONE:
                Debug.Log("タイプが設定されていません.");
                break;
        }

		PlaySE ("se_recipe_teamadd");

        // The total has to be recomputed before updateExp, which reads expSum for the preview.
        setExpSum();
        updateExp(getSelectIdx());
    }

    //強化をキャンセルする
    public void cancelPowerUp()
    {
        // Clears all selections, the total and the button labels, then redraws the preview with no
        // beans.
        selectGoldNum = 0;
        selectSilverNum = 0;
        selectBronzeNum = 0;
        setExpSum();

        goldButton.setSelectNum(selectGoldNum);
        silverButton.setSelectNum(selectSilverNum);
        bronzeButton.setSelectNum(selectBronzeNum);

        updateExp(getSelectIdx());
    }

    //強化を決定、計算をして結果を登録する
    public void decisionPowerUp()
    {
		// Tracks whether this power-up became a great success; it is passed to the effect
		// coroutine.
		bool gr = false;

        // Nothing happens unless at least one bean is chosen.
        if (expSum == 0) { return; }

		SpiritBase greetSpirit = LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBase("CSP00008");
		if( greetSpirit != null)
		{
			// Random.Range with ints leaves out the upper bound, so this is 1–100; the chance is
			// the spirit's level in percent, for example level 20 succeeds on rolls 1–20.
			int percentage = Random.Range(1,100+1);
			if(percentage <= greetSpirit.level)
			{
				// A great success raises the gained exp by half, rounded down: 700 becomes 1050,
				// 100 becomes 150.
				expSum = Mathf.FloorToInt( expSum * 1.5f);
				 gr = true;
			}
			else
			{
				gr = false;
			}
		}
		else
		{
			gr = false;
		}

        // The level gain is worked out on a copy before saving, so the effect knows how many
        // levels were gained.
        int idx = getSelectIdx();

        RecipeBase oldRecipe = m_recipeList[idx];
        RecipeBase newRecipe = GetRiseLevel(oldRecipe, expSum);

        // StartCoroutine runs ShowLevelUp up to its first wait before returning, so the effect
        // starts before the save below.
        StartCoroutine(ShowLevelUp(newRecipe.level - oldRecipe.level, gr, expSum, greetSpirit));

        // Must run before the selections are cleared, because it spends beans by the current
        // select counts and gives the recipe the possibly boosted expSum.
        SetLocalRecipePowerUp(idx);
        

        // The local owned counts are lowered to match the items just removed, then the selections
        // are cleared and the buttons relabelled.
        goldBeanNum -= selectGoldNum;
        silverBeanNum -= selectSilverNum;
        bronzeBeanNum -= selectBronzeNum;

        selectGoldNum = 0;
        selectSilverNum = 0;
        selectBronzeNum = 0;
        setExpSum();

        goldButton.setSelectNum(selectGoldNum);
        silverButton.setSelectNum(selectSilverNum);
        bronzeButton.setSelectNum(selectBronzeNum);
        goldButton.setItemNum(goldBeanNum);
        silverButton.setItemNum(silverBeanNum);
        bronzeButton.setItemNum(bronzeBeanNum);

        // Both lists get the reloaded recipe from m_recipeList, not newRecipe, so they show what
        // was saved.
        recipeList.SetSelectRecipeData(m_recipeList[idx]);
        teamList.SetPowerUpRecipe(m_recipeList[idx]);
        setItemDataText(idx);

        // Bean spending and the recipe level are written in one save at the end.
        LocalSaveManager.Save();
    }

    //強化演出中のsubwindowを消去
    public void ClosePopup()
    {
        // Clears the sub-window flag set by ShowLevelUp, stops the fanfare and resumes the BGM it
        // paused; it is both the popup's close and OK callback.
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);

		StopSE("se_common_fanfare");
		bgmManager.ReplayBGM();	
    }

    //フラグを返す
    public bool isPowerUp()
    {
        // Level 10 is the cap, matching the limit in GetRiseLevel; this always checks the selected
        // recipe, whatever index the caller is displaying.
        int level = m_recipeList[getSelectIdx()].level;
        return (level < 10);
    }
    #region 演出

    //強化演出主処理
    private System.Collections.IEnumerator ShowLevelUp(int upLevel, bool isGreetSuccess, int exp, SpiritBase greetSpirit)
    {
        //最初入れておくためのポップアップコンフィグ
        PopUpConfig popupConfig=null;
        //ポップアップテキスト用
        string text = string.Empty;
        //レベルが上がったか取得
        bool isup= upLevel > 0 ? true : false;
        // exp is the gained amount after any great-success bonus, so the popup reports the boosted
        // value.
        int showExp = exp;

        //パネルオン
        effectPanel.SetActive(true);
        StartPowerUpEffect(isup, isGreetSuccess);

        PlaySE("se_farm_release");

        if (isGreetSuccess)
        {
            // A great success waits 4 s, matching the 2 s iTween growth plus the delayed shrink,
            // before any popup; a normal one waits 0.4 s.
            yield return new WaitForSeconds(4f);
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
        }

        //レベルアップ時
        if (isup)
        {
            // The popup only appears when at least one level was gained; otherwise the effect
            // simply ends.
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
            //表示テキスト生成

            text = "レベルが" + upLevel + "上がりました\n経験値を" + showExp + "獲得しました";
            popupConfig = new PopUpConfig(text, ClosePopup);
            popupConfig.addButton(new PopupButtonConfig("OK", ClosePopup, ButtonSeKind.Yes));
            
            PopUpMenu.ShowPopUp(popupConfig);

            // The release sound and BGM are held back while the fanfare plays, and ClosePopup
            // resumes them.
            StopSE("se_farm_release");
            bgmManager.PauseBGM();

            PlaySE("se_common_fanfare");
        }
        // Also hides the panel when there is no level up; in the great-success case EffectEnd
        // hides it again after the shrink.
        effectPanel.SetActive(false);
    }

    
    // パワーアップ時の演出

    private void StartPowerUpEffect(bool isLevelup, bool isGreetSuccess)
    {
        //大成功でないとき
        if (isGreetSuccess == false)
        {
            // Without a great success, a level up plays both particle systems and a plain exp gain
            // plays only the main one.
            if (isLevelup == true)
            {

                successEffect.Play();
                successEffect_Star.Play();
            }
            else if (isLevelup == false)
            {

                successEffect.Play();
            }
        }
        //大成功の処理
        if (isGreetSuccess)
        {
            effectPanel.SetActive(true);
            float time_delay = 0f;
            foreach (GameObject text in greatText)
            {
                // Texts grow to 1.2 over 2 s, starting 0, 0.3, 0.6 and 0.9 s apart.
                iTween.ScaleTo(text, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 2f, "delay", time_delay, "easetype", iTween.EaseType.easeInOutBack));
				time_delay += 0.3f;
            }

            // When the spirit finishes growing to 3× over 2 s, iTween calls Stop on this object by
            // name, so Stop and EffectEnd must keep their names.
            iTween.ScaleTo(greatSpirit.gameObject, iTween.Hash("scale", new Vector3(3f, 3f, 3f), "time", 2f, "easetype", iTween.EaseType.easeInOutBack, "oncompletetarget", this.gameObject, "oncomplete", "Stop"));
            successEffect.Play();
            // The great-success particles stay active until EffectEnd turns them off.
            greatSuccessEffect.gameObject.SetActive(true);

        }
    }
    //大成功終了処理
    void Stop()
    {
        // After a 1.5 s pause everything shrinks to zero over 1 s; the spirit's tween then calls
        // EffectEnd by name.
        foreach (GameObject text in greatText)
        {
            iTween.ScaleTo(text, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 1f,"delay",1.5f, "easetype", iTween.EaseType.easeInBack));
        }
        iTween.ScaleTo(greatSpirit.gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 1f, "delay", 1.5f, "oncompletetarget", this.gameObject, "oncomplete", "EffectEnd"));
    }
    //演出終了処理,元に戻す
    void EffectEnd()
    {
        greatSuccessEffect.gameObject.SetActive(false);
        effectPanel.SetActive(false);
    }
    #endregion
    //獲得経験値を算出
    private void setExpSum()
    {
        // Rebuilt from scratch on every change and shown on the UI total, so it always matches the
        // three selections.
        expSum = 0;
        expSum += selectGoldNum * GOLD_EXP;
        expSum += selectSilverNum * SILVER_EXP;
        expSum += selectBronzeNum * BRONZE_EXP;

        expSumText.text = expSum.ToString();
    }

    // ローカルセーブ内のレシピ情報/所持アイテムを上書き
    private void SetLocalRecipePowerUp(int idx)
    {
        // The ID is read before the entry is replaced, so the save and the reload point at the
        // same recipe.
        string id = m_recipeList[idx].id;

        // アイテムを所持リストから消す
        ItemManager.ItemControll("IPU00001", -selectBronzeNum);
        ItemManager.ItemControll("IPU00002", -selectSilverNum);
        ItemManager.ItemControll("IPU00003", -selectGoldNum);

        // レシピ情報を保存
        LocalSaveManager.GetData<LocalSaveRecipe>().LevelUp(id, expSum);

        // レシピの最新情報をローカルセーブから残す
        RecipeBase recipe = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase(id);
        // The entry is replaced with the recipe reloaded from the save, so level and exp come from
        // the saved calculation.
        m_recipeList[idx] = recipe;
    }
    //idにある(i番目のレシピ)のテキストをアップデート
    private void updateExp(int i)
    {
        // Draws the exp text, the bars and the preview stats for recipe i with the currently
        // chosen exp.
        RecipeBase recipe = getRecipe(i);
        if (recipe == null) { return; }

        // The preview works on a copy so the stored recipe is never changed until the power-up is
        // confirmed.
        RecipeBase expSumRecipe = new RecipeBase();

        if (expSum > 0)
        {
            expSumRecipe.id = recipe.id;
            expSumRecipe.level = recipe.level;
            expSumRecipe.exp = recipe.exp;
            expSumRecipe.life = recipe.life;
            expSumRecipe.speed = recipe.speed;
            expSumRecipe.charge = recipe.charge;
            expSumRecipe.ExpCoef = recipe.ExpCoef;

            expSumRecipe = GetRiseLevel(expSumRecipe, expSum);

            // If the chosen beans would raise the level, the stats are shown for the future level
            // with red text; otherwise the current stats are shown in white and black.
            if (expSumRecipe.level > recipe.level)
            {
                UpdataLevel(expSumRecipe, Color.red, Color.red);
            }
            else
            {
                UpdataLevel(recipe, Color.white, Color.black);
            }
        }
        else
        {
            UpdataLevel(recipe, Color.white, Color.black);
        }


        if (isPowerUp())
        {
            // Exp needed for the next level is level × ExpCoef. For example exp 50, level 1,
            // coefficient 100, expSum 100: the text reads "150/100", expBar is 0.5 and resultBar
            // is capped at 1.
            int exp_next = recipe.level * recipe.ExpCoef;
            string temp = (recipe.exp + expSum) + "/" + exp_next;

            recipeExpText.text = temp;
            expBar.transform.localScale = new Vector3((float)(recipe.exp) / (float)exp_next, 1, 1);
            float resultScale = ((float)recipe.exp + (float)expSum) / exp_next;
            decisionButton.SetIsTap(true);
            resultBar.transform.localScale = new Vector3(resultScale > 1 ? 1 : resultScale, 1, 1);
        }
        else
        {
            // At the cap the decision button is locked, both bars are full and the text shows the
            // max label.
            decisionButton.SetIsTap(false);
            resultBar.transform.localScale = new Vector3(1, 1, 1);
            expBar.transform.localScale = new Vector3(1, 1, 1);
            recipeExpText.text = "さいだい";
            recipeExpText.color = Color.black;
        }
    }

    //経験値からレベルを上げた後のレシピを算出
    private RecipeBase GetRiseLevel(RecipeBase expSumRecipe, int sumExp)
    {
        // Works on a fresh object so the input is left as it is; both updateExp and
        // decisionPowerUp depend on that.
        RecipeBase recipeRes = new RecipeBase();

        recipeRes.id = expSumRecipe.id;
        recipeRes.level = expSumRecipe.level;
        recipeRes.exp += expSumRecipe.exp;
        recipeRes.life = expSumRecipe.life;
        recipeRes.speed = expSumRecipe.speed;
        recipeRes.charge = expSumRecipe.charge;
        recipeRes.ExpCoef = expSumRecipe.ExpCoef;

        // Levels up while the exp covers level × ExpCoef, carrying the rest. Example: level 1,
        // coefficient 100, exp 50 + 300 = 350 → level 2 with 250 → level 3 with 50, which is short
        // of 300, so it stops.
        recipeRes.exp += sumExp;

        while (true)
        {
            int exp_next = recipeRes.level * recipeRes.ExpCoef;
            // The cap is checked before the exp, so at level 10 any extra exp stays on the recipe.
            if (recipeRes.level >= 10)
            {
                break;
            }
            else if (recipeRes.exp >= exp_next)
            {
                recipeRes.level++;
                recipeRes.exp -= exp_next;
            }
            else
            {
                break;
            }
        }

        return recipeRes;
    }

    //statusを更新
    private void updateStatusText(int i)
    {
        // Plays the rotation sound on every call, including the first display in
        // objectsInitialize, before checking the index.
        Debug.Log("選択中のRecipe" + i);

        PlaySE("se_character_rotation");
        RecipeBase recipe = getRecipe(i);
        if (recipe == null) { return; }
        amountText.text = recipe.life.ToString();
        weightText.text = recipe.speed.ToString();
        cookTimeText.text = recipe.charge.ToString();

        descriptionText.text = recipe.text;
        nameText.text = recipe.name;
        lvlText.text = recipe.level.ToString();
    }

    //levelアップ時
    void UpdataLevel(RecipeBase recipe, Color level, Color state)
    {
        // Recomputes the recipe's stats for its level before they are shown; for a preview this is
        // done on the copy only.
        recipe.UpdateRecipeStatus();

        lvlText.text = recipe.level.ToString();
        lvlText.color = level;

        amountText.text = recipe.life.ToString();
        amountText.color = state;

        weightText.text = recipe.speed.ToString();
        weightText.color = state;

        cookTimeText.text = recipe.charge.ToString();
        cookTimeText.color = state;
    }

    //選択中のRecipeのidxを取得
    private int getSelectIdx()
    {
        // The recipe list owns the selection; every power-up path reads the index through this.
        return recipeList.itemIdx;
    }

    //チームに食材を追加
    public bool addToTeam(int idx)
    {
        // An out-of-range index returns false without touching the team or the save.
        if (idx < 0 || idx >= m_recipeList.Count)
        {
            return false;
        }

        // The team list decides whether the recipe is added; the save runs in either case.
        bool result = teamList.addRecipe(m_recipeList[idx], idx);

        saveTeams();

        return result;
    }

    //RecipeActorがチームに選択されているか
    public bool isSelected(int idx)
    {
        // An out-of-range index counts as not selected.
        if (0 > idx || idx >= m_recipeList.Count)
        {
            return false;
        }
        return teamList.containRecipe(m_recipeList[idx]);
    }

    //チームから食材を除く
    public void removeFromTeam(RecipeBase recipe)
    {
        // Only clears the recipe's icon highlight and saves the team layout as the team list now
        // reports it.
        if (recipe == null) { return; }
        recipeList.deActiveSelectedIcon(recipe);

        saveTeams();
    }

    ///<summary>選択中の食材を強調表示したいときに呼ばれる</summary>
    public void activateSelectedIcon(RecipeBase[] recipes)
    {
        recipeList.activateSelectedIcon(recipes);

		// Plays the page-change sound after highlighting.
		PlaySE ("se_common_pageChange");
    }

    ///<summary>チームリストの食材idを全部登録</summary>
    public void saveTeams()
    {
        LocalSaveTeam.Team[] teamList_Local = LocalSaveManager.GetData<LocalSaveTeam>().TeamList;
        // The team list reports each team as an array of m_recipeList indexes, with negative
        // values for empty slots.
        int[][] teamList_Objs = teamList.teamListIdxs();

        int team_idx = 0;
        foreach (int[] teamList_Objs_Element in teamList_Objs)
        {
            int recipe_idx = 0;
            foreach (int idx in teamList_Objs_Element)
            {
                // Each slot is written in order: a valid index stores that recipe's ID and a
                // negative one stores null, so the saved layout matches the team list slot for
                // slot.
                if (idx >= 0)
                {
                    teamList_Local[team_idx].RecipeIDList[recipe_idx] = m_recipeList[idx].id;
                    recipe_idx++;
                }
                else if (idx < 0)
                {
                    teamList_Local[team_idx].RecipeIDList[recipe_idx] = null;
                    recipe_idx++;
                }
            }
            team_idx++;
        }
        // Saves after every team change, so an edit is kept even if the scene is left at once.
        LocalSaveManager.Save();
    }

    #region チュートリアル
    /// <summary>
    /// Resumes the tutorial at scene start from the saved step: team-editing steps prepare the edit
    /// screen and power-up steps the power-up screen; any other step does nothing here.
    /// </summary>
    private void StartTutorial()
    {
        switch (TutorialManager.GetTutorialStep())
        {
            case TutorialStep.Recipe_Action_PushFormationButton:
            case TutorialStep.Recipe_Explain_Formation_3Team:
            case TutorialStep.Recipe_Action_Formation_3Team:
            case TutorialStep.Recipe_Action_PushActionButton:
                SetActive_EditRecipe();

                // Only the first step of each group shows its explanation and points at the
                // selector button; later steps leave that to the Update-driven handlers.
                if (TutorialManager.GetTutorialStep() == TutorialStep.Recipe_Action_PushFormationButton)
                {
                    TutorialManager.DestroyFinger();
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_exolain_pushFormationButton, false, false, () =>
                    {
                        SetFinger_Down("RecipeMain/Select/SelectTeamEdit", false, 0, 0);
                    });
                }
                break;

            case TutorialStep.Recipe_Action_PushPowerUpButton:
            case TutorialStep.Recipe_Explain_RecipeStrength:
            case TutorialStep.Recipe_Action_SelectStrengthBean:
            case TutorialStep.Recipe_Action_UseStrengthBean:
            case TutorialStep.Recipe_Action_PushCharacterButton:
                SetActive_PowerUp();

                if (TutorialManager.GetTutorialStep() == TutorialStep.Recipe_Action_PushPowerUpButton)
                {
                    TutorialManager.DestroyFinger();
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_explain_pushPowerUpButton, false, false, () =>
                    {
                        SetFinger_Down("RecipeMain/Select/SelectPowerUp", false, 0, 0);
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Called each frame while the tutorial is on; the handler that runs depends on the current
    /// mode, so steps move on only on the matching screen.
    /// </summary>
    private void UpdateTutorial()
    {
        if (mode == RecipeMode.TEAM_EDIT)
        {
            Tutorial_Edit();
        }

        if (mode == RecipeMode.POWER_UP)
        {
            Tutorial_PowerUp();
        }
    }

    /// <summary>
    /// Each case either waits for a condition and returns, or runs once and advances the step, so
    /// reaching a case again next frame meets a new step.
    /// </summary>
    private void Tutorial_Edit()
    {
        switch (TutorialManager.GetTutorialStep())
        {
            //部隊編成ボタンをタップした場合
            case TutorialStep.Recipe_Action_PushFormationButton:
                // Reaching team-edit mode at this step means the formation button was pressed.
                TutorialManager.NextStep(true);
                break;

            case TutorialStep.Recipe_Explain_Formation_3Team:
                //チーム変更ボタン封印
                GameObject.Find("Canvas/TeamEdit/ChangePowerUp").GetComponent<UnityEngine.UI.Button>().enabled = false;

                TutorialManager.DestroyFinger();
                // After the explanation, StartRecipeEdit shows the next explanation and points at
                // a recipe in the list.
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_explain_formation_3Team, false, false, StartRecipeEdit);
                TutorialManager.NextStep(false);
                break;

            case TutorialStep.Recipe_Action_Formation_3Team:
                RecipeBase[] teams = teamList.getRecipes();
                for (int i = 0; i < teams.Length; i++)
                {
                    // Waits frame by frame until the first three team slots are filled.
                    if (teams[0] == null) { return; }
                    if (teams[1] == null) { return; }
                    if (teams[2] == null) { return; }
                }

                //シャットアウト
                GameObject.Find("RecipeMain/RecipeList").GetComponent<BoxCollider2D>().enabled = false;

                TutorialManager.NextStep(true);
                break;

            case TutorialStep.Recipe_Action_PushActionButton:
                // The flag stops the explanation and finger from being created again every frame.
                if (tutorial_SceneChangeFlg == true)
                {
                    tutorial_SceneChangeFlg = false;

                    TutorialManager.DestroyFinger();
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_explain_pushActionButton, false, false, () =>
                    {
                        SetFinger_Down("Footer/ToAction", true, 0, 0);
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Callback after the formation explanation: shows the pick-three explanation, then points at
    /// the list item.
    /// </summary>
    private void StartRecipeEdit()
    {
        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_explain_formation_select3Team, false, false, () =>
        {
            SetFinger_ItemList(0, 0);
        });
    }

    private void Tutorial_PowerUp()
    {
        switch (TutorialManager.GetTutorialStep())
        {
            //能力強化ボタンをタップしていた場合
            case TutorialStep.Recipe_Action_PushPowerUpButton:
                // Reaching power-up mode at this step means the power-up button was pressed.
                TutorialManager.NextStep(true);
                break;

            case TutorialStep.Recipe_Explain_RecipeStrength:
                // Locks every control except the bronze bean button before the explanation.
                StartPopwerUpTutoreal();

                TutorialManager.DestroyFinger();
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_explain_recipeStrength, false, false, StartRecipePowerUp);
                TutorialManager.NextStep(false);
                break;

            case TutorialStep.Recipe_Action_SelectStrengthBean:
                // Waits until at least one bronze bean is chosen, then locks the bronze button so
                // the choice stays fixed while pointing at the decision button.
                if (selectBronzeNum <= 0) { return; }
                //最下部の強化以外を押せなくする
                GameObject.Find("Canvas/PowerUp/BeanButtons/Panel/BronzeButton/BronzeButton").GetComponent<UnityEngine.UI.Button>().enabled = false;

                TutorialManager.DestroyFinger();
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_explain_useStrengthBean, false, false, () =>
                {
                    SetFinger_Down("Canvas/PowerUp/DecisionButton", true, 0, 0);
                });
                TutorialManager.NextStep(false);
                break;

            case TutorialStep.Recipe_Action_UseStrengthBean:
                // Waits until the selection is back to zero, which decisionPowerUp does after the
                // power-up goes through.
                if (selectBronzeNum > 0) { return; }

                if (tutorial_SceneChangeFlg == true)
                {
                    tutorial_SceneChangeFlg = false;

                    TutorialManager.DestroyFinger();

                    // Checks for the level-up popup after a delay. If it is still open, the flag
                    // is set back so the check runs again.
                    CallWaitForSeconds(2.5f, () =>
                    {
                        Chk_CloseLvlUpPopUp();
                    });
                }
                break;

            case TutorialStep.Recipe_Action_PushCharacterButton:
                if (tutorial_SceneChangeFlg == true)
                {
                    tutorial_SceneChangeFlg = false;

                    //決定ボタンはfingerで出している分に限り押せないようにする
                    GameObject.Find("Canvas/PowerUp/DecisionButton").GetComponent<UnityEngine.UI.Button>().enabled = false;

                    TutorialManager.DestroyFinger();
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_explain_pushCharacterButton, false, false, () =>
                    {
                        SetFinger_Down("Footer/ToCharacters", true, 0, 0);
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Callback after the strength explanation: shows how to choose a bean and points at the bronze
    /// button.
    /// </summary>
    private void StartRecipePowerUp()
    {
        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_recipe_explain_selectStrengthBean, false, false, () =>
        {
            SetFinger_Down("Canvas/PowerUp/BeanButtons/Panel/BronzeButton", true, 0, 0);
        });
    }

    private void Chk_CloseLvlUpPopUp()
    {
        GameObject tutoPopup = null;

        // The level-up popup is found by its instance name; if that name changes, this check
        // always sees it as closed.
        tutoPopup = GameObject.Find("PopUpView(Clone)");

        // Advances only once the level-up popup is gone, and resets the flag so the next step's
        // one-time block can run (or, while the popup is open, so this check runs again).
        if (tutoPopup != null) { tutorial_SceneChangeFlg = true; return; }

        TutorialManager.NextStep(false);
        tutorial_SceneChangeFlg = true;
    }

    /// <summary>
    /// Sets the screen up for the saved team-editing step: the first step locks the power-up
    /// selector, while later steps open the team editor directly and lock the controls that step
    /// must not use.
    /// </summary>
    private void SetActive_EditRecipe()
    {
        //部隊編成
        if (TutorialManager.GetTutorialStep() == TutorialStep.Recipe_Action_PushFormationButton)
        {
            teamList.Initialize(this);

            //最初はタップ不能に
            GameObject.Find("RecipeMain/Select/SelectPowerUp").GetComponent<BoxCollider2D>().enabled = false;
            GameObject.Find("RecipeMain/Select/fujin").gameObject.SetActive(false);
        }

        if (TutorialManager.GetTutorialStep() != TutorialStep.Recipe_Action_PushFormationButton)
        {
            //部隊再編<->能力強化を使っていたらそっちにフォーカスしておく
            GameObject.Find("RecipeMain/Select/SelectTeamEdit").GetComponent<RecipeSelectTeamEdit>().tapEvent();

            switch (TutorialManager.GetTutorialStep())
            {
                case TutorialStep.Recipe_Explain_Formation_3Team:
                    //チームリセット
                    foreach (RecipeBase recipe in teamList.getRecipes())
                    {
                        removeFromTeam(recipe);
                    }

                    teamList.Initialize(this);

                    //チーム変更ボタン封印
                    GameObject.Find("Canvas/TeamEdit/ChangePowerUp").GetComponent<UnityEngine.UI.Button>().enabled = false;
                    break;

                case TutorialStep.Recipe_Action_Formation_3Team:
                    //チームリセット
                    foreach (RecipeBase recipe in teamList.getRecipes())
                    {
                        removeFromTeam(recipe);
                    }

                    teamList.Initialize(this);

                    //チーム変更ボタン封印
                    GameObject.Find("Canvas/TeamEdit/ChangePowerUp").GetComponent<UnityEngine.UI.Button>().enabled = false;
                    break;

                case TutorialStep.Recipe_Action_PushActionButton:
                    //チーム変更ボタン封印
                    GameObject.Find("Canvas/TeamEdit/ChangePowerUp").GetComponent<UnityEngine.UI.Button>().enabled = false;

                    //レシピリストの操作も止める
                    GameObject.Find("RecipeMain/RecipeList").GetComponent<BoxCollider2D>().enabled = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the screen up for the saved power-up step: the first step locks the team-edit selector;
    /// later steps open power-up mode and apply the standard locks.
    /// </summary>
    private void SetActive_PowerUp()
    {
        //能力強化
        if (TutorialManager.GetTutorialStep() == TutorialStep.Recipe_Action_PushPowerUpButton)
        {
            //最初はタップ不能に
            GameObject.Find("RecipeMain/Select/SelectTeamEdit").GetComponent<BoxCollider2D>().enabled = false;
            GameObject.Find("RecipeMain/Select/fujin").gameObject.SetActive(false);
        }

        else if (TutorialManager.GetTutorialStep() != TutorialStep.Recipe_Action_PushPowerUpButton)
        {
            // Simulates a tap on the power-up selector to enter power-up mode.
            GameObject.Find("RecipeMain/Select/SelectPowerUp").GetComponent<RecipeSelectPowerUp>().tapEvent();
            StartPopwerUpTutoreal();

            switch (TutorialManager.GetTutorialStep())
            {
                case TutorialStep.Recipe_Explain_RecipeStrength:
                case TutorialStep.Recipe_Action_SelectStrengthBean:
                    break;

                case TutorialStep.Recipe_Action_UseStrengthBean:
                    break;

                case TutorialStep.Recipe_Action_PushCharacterButton:
                    // At the last power-up step both the bean button and the decision button are
                    // locked as well.
                    GameObject.Find("Canvas/PowerUp/BeanButtons/Panel/BronzeButton/BronzeButton").GetComponent<UnityEngine.UI.Button>().enabled = false;
                    GameObject.Find("Canvas/PowerUp/DecisionButton").GetComponent<UnityEngine.UI.Button>().enabled = false;
                    break;
            }
        }
    }

    private void StartPopwerUpTutoreal()
    {
        // Locks mode switching, cancel, the recipe list and the gold and silver buttons, so only
        // bronze beans and the decision button stay usable.
        GameObject.Find("Canvas/PowerUp/ChangeTeamEdit").GetComponent<UnityEngine.UI.Button>().enabled = false;
        GameObject.Find("Canvas/PowerUp/CancellButton").GetComponent<UnityEngine.UI.Button>().enabled = false;

        GameObject.Find("RecipeMain/RecipeList").GetComponent<BoxCollider2D>().enabled = false;

        GameObject.Find("Canvas/PowerUp/BeanButtons/Panel/SilverButton/SilverButton").GetComponent<UnityEngine.UI.Button>().enabled = false;
        GameObject.Find("Canvas/PowerUp/BeanButtons/Panel/GoldButton/GoldButton").GetComponent<UnityEngine.UI.Button>().enabled = false;
    }

    private void SetFinger_Down(string tapObjectPath, bool ui, float addX, float addY)
    {
        //nowObj:指さしているオブジェクト
        //Vector3:指さしの表示部分の位置
        GameObject nowObj = null;
        // Removes any earlier finger so only one is shown.
        TutorialManager.DestroyFinger();

        nowObj = GameObject.Find(tapObjectPath).gameObject;
        // Aims at the object's world position shifted by addX and addY; z is left as it is.
        Vector3 posType = new Vector3(nowObj.transform.position.x + addX, nowObj.transform.position.y + addY, nowObj.transform.position.z);

        // ui picks the finger type: false for scene objects and true for UI elements, using the UI
        // finger call.
        if (ui == false) { TutorialManager.ShowFinger(posType, FingerDirection.Down, false); }
        else { TutorialManager.ShowFingerUI(null, posType, FingerDirection.Down); }
    }

    private void SetFinger_ItemList(float addX, float addY)
    {
        //nowObj:指さしているオブジェクト
        //Vector3:指さしの表示部分の位置
        GameObject nowObj = null;
        TutorialManager.DestroyFinger();
        // Points at the third child of the item list, the index-2 entry, and uses the scene-object
        // finger.
        nowObj = GameObject.Find("SceneObjects/RecipeMain/RecipeList/itemList").transform.GetChild(2).gameObject;
        Vector3 posType = new Vector3(nowObj.transform.position.x + addX, nowObj.transform.position.y + addY, nowObj.transform.position.z);
        TutorialManager.ShowFinger(posType, FingerDirection.Down, false);
    }
    #endregion
}
