/*
 * Runs one battle stage. Start loads the chosen stage, recipe team and spirit, falling back to
 * defaults when nothing was carried over. It then builds the field, the food buttons, the boss and
 * the nests, deducts the recipe costs and saves. Update drives a phase machine: camera tweens,
 * animations and tutorial bubble callbacks advance the phase through SetPhase, and NONE parks
 * Update until one of them fires. During ACTIVE it spawns enemies, counts down time, charges the
 * spirit gauge, checks the boss and handles taps. foodList and ogreList let pause, spirit skills,
 * stop and restart reach every unit. A clear posts a result request whose response grants rewards,
 * and a game over offers a paid continue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Calls inherited scene helpers such as Initialize, LoadSE, PlaySE, CallWaitForSeconds,
/// PostWebRequest and SceneChange. The serialized references below must be wired in the Inspector,
/// because Start and Update dereference them without checks.
/// </summary>
public class ActionGameManager : SceneCommon
{

    // フェイズ管理
    public enum PHASE
    {
        /// <summary>
        /// Update returns at once in NONE. A phase that starts a tween or animation sets NONE right
        /// away so that the start step runs only once, and the completion callback sets the next
        /// phase. The usual run outside the tutorial is PREPARE, NONE, OPENING, NONE, ACTIVE,
        /// CLEAR, ENDEFFECT, ENDING, NONE, RESULT, NONE.
        /// </summary>
        NONE,
        /// <summary>
        /// Update only polls for the tutorial lane choice here and otherwise waits for a bubble
        /// callback to change the phase.
        /// </summary>
        TUTORIAL,   //  チュートリアル
        PREPARE,
        OPENING,    // 開始アニメーション
        ACTIVE,     // 稼働中
        /// <summary>
        /// Set by pause; resume returns the game to ACTIVE.
        /// </summary>
        STOP,       // 一時停止中
        CLEAR,      // 勝利時
        ENDEFFECT,  // 勝利演出
        ENDING,     // 終了時アニメーション
        RESULT,     // 結果シーン
        /// <summary>
        /// Entered from ACTIVE when countTimer drops below zero or hitPoint reaches zero or less.
        /// </summary>
        GAMEOVER   // 終了時
    }

    // フェイズ
    public PHASE phase = PHASE.PREPARE;

    [Header("[ゲームオブジェクト]")]
    // ステージ情報
    public ActionGameField stageField = null;
    // カメラ
    [SerializeField] ActionCamera mainCamera = null;
    // ヒットポイントバー
    [SerializeField] Slider hitPointBar = null;
    // ステージ情報
    [SerializeField] public ActionMap map = null;
    // スピリットスキル
    [SerializeField] Image spilitSkillImage = null;
    /// <summary>
    /// Its fillAmount shows spiritBattery / maxSpiritBattery. It is hidden together with the skill
    /// image when no spirit is in use.
    /// </summary>
    [SerializeField] Image spilitBackImage = null;
    [SerializeField] Text stageNameView = null;
    /// <summary>
    /// Shown in Start; its position is also the target that GoToYatai moves objects toward.
    /// </summary>
    [SerializeField] ActionStartArrow arrowView = null;
    /// <summary>
    /// Both animation canvases are active only while they play, and their completion callbacks
    /// deactivate them again.
    /// </summary>
    [SerializeField] ActionOpeningAnimation openingAnimationCanvas = null;
    [SerializeField] ActionOpeningAnimation endingAnimationCanvas = null;

    [Header("[ポップアップ]")]
    // クリア時
    [SerializeField] GameObject GameOverView = null;
    [SerializeField] GameObject StageClearView = null;
    [SerializeField] ActionSpiritCall SpiritView = null;
    [SerializeField] GameObject timerView = null;
    /// <summary>
    /// While active it blocks taps: during the camera move and opening, at clear, and at game over.
    /// It is switched off again whenever play resumes.
    /// </summary>
    [SerializeField] GameObject CantTapView = null;
    /// <summary>
    /// Hidden while the continue confirmation is open and shown again when the player declines or
    /// closes it.
    /// </summary>
    [SerializeField] AdRectangle GameOverPopUpAdView = null;
    /// <summary>
    /// Reset to speed 1 before a scene change, at game over, at stage clear and on continue.
    /// </summary>
    [SerializeField] ActionGameStop ChangeSpeedView = null;

    /// <summary>
    /// SetGoal puts the boss on the last lane row at column 2 and the nests at columns 0 and 4. A
    /// boss life of 0 clears the stage, and only nests with life above zero spawn enemies.
    /// </summary>
    [Header("[ボスオブジェクト]")]
    // ボス(主食)
    public ActionCharacterBoss bossObject = null;
    // 巣1
    public ActionCharacterBoss nest1Object = null;
    // 巣2
    public ActionCharacterBoss nest2Object = null;


    [Header("[ステージ情報]")]
    public int loadNum = 3;
    public int tileSize = 1;
    /// <summary>
    /// In seconds. Start overwrites it with the stage time, so 180 is only the Inspector default.
    /// </summary>
    public float countTimer = 180;

    /// <summary>
    /// HP is reset to this value in Start, at the tutorial timeout and on a paid continue.
    /// </summary>
    public int maxHitPoint = 100;
    int hitPoint;
    /// <summary>
    /// Charges by 2 on each tick of just over 0.5 s while no skill runs. A maximum of 100 therefore
    /// fills in 50 ticks, about 25 s; an odd maximum ends at the first even value above it.
    /// </summary>
    public int maxSpiritBattery = 100;
    int spiritBattery;

    /// <summary>
    /// A copy of the stage master's reward dictionary, so PopUpStageClear iterates these entries
    /// rather than the master object.
    /// </summary>
    public Dictionary<string, int> rewardItem;

    [Header("[引き継ぎステージ情報(参照のみ)]")]
    public string selectStageId;                    // 選択されているステージID
    public ActionStageData actionStageData;         // 選択されているステージのデータマスタ
    public RecipeBase[] usedRecipeTeam; // スターターモンスターチームとして選ばれているモンスター
    public SpiritBase usedSpirit;                   // 選択されているスピリット

    // スキル使用状態
    bool boostFlag;
    bool onePunchFlag;
    bool hpUpFlag;

    /// <summary>
    /// FoodAttack appends each spawned food, and the current count also sets the depth offset of
    /// the next one.
    /// </summary>
    public List<ActionCharacterFood> foodList = new List<ActionCharacterFood>();
    public List<ActionCharacterOgre> ogreList = new List<ActionCharacterOgre>();

    /// <summary>
    /// Holds one ActionAttack per non-null recipe, added by SetFoods.
    /// </summary>
    List<ActionAttack> attackList = new List<ActionAttack>();

    /// <summary>
    /// True from SpiritCall until the skill's end. While it is set, the ACTIVE phase stops charging
    /// spiritBattery.
    /// </summary>
    bool SpiritSkillNow = false;
    /// <summary>
    /// Starts at 1, so the first ACTIVE frame already exceeds 0.5 and adds charge immediately.
    /// </summary>
    float chargeTimer = 1;

    /// <summary>
    /// Starts at 30, so any stage with intervalSecond of 30 or less spawns its first enemy on the
    /// first ACTIVE frame. For example, with intervalSecond 10 enemies come at about 0 s, 10 s and
    /// 20 s.
    /// </summary>
    float timer = 30;

    /// <summary>
    /// Set to the footer button container and used as the finger target at the tutorial recipe
    /// step.
    /// </summary>
    GameObject TutorialRecipeButton;
    public GameObject ClearFarmBackButton;

    /// <summary>
    /// Set by StageClear to 1 when the stage has no saved score yet, otherwise 0. It is sent with
    /// the clear request, and 0 makes PopUpStageClear skip the "IFU00001" reward.
    /// </summary>
    int newClearFlg;

    // 敵のプレハブ
    public GameObject enemy;

    // Use this for initialization
    void Start()
    {
        // Registers the scene and preloads the effects that later PlaySE and StopSE calls address
        // by name.
        base.Initialize(Scene_Define.SCENE_NAME.ACTION);

        LoadSE(new string[] {
            "se_action_battle",
            "se_action_escape",
            "se_action_purify",
            "se_action_gameover",
            "se_action_hpdamage",
            "se_action_gameclear",
            "se_action_spirit",
            "se_action_purify_boss",
        });

        // 選択されたステージIDを引き継ぎ
        if (SelectToActionData.GetData().StageID != null) selectStageId = SelectToActionData.GetData().StageID;
        else selectStageId = ActionDataMaster.data.stageTree[0].regionList[0].stageList[0];

        // ステージに紐付いたデータを参照
        actionStageData = ActionDataMaster.data.stageList[selectStageId];

        // 選択されたレシピを引き継ぎ
        if (SelectToActionData.GetData().RecipeList != null)
        {
            usedRecipeTeam = SelectToActionData.GetData().RecipeList;
        }
        else
        {
            // With no carried team, builds four slots from saved recipes with IDs "CFR00101" to
            // "CFR00401". GetRecipeBase can return null, and the cost loop and SetFoods skip those
            // slots.
            usedRecipeTeam = new RecipeBase[4];
            for (int i = 0; i < usedRecipeTeam.Length; ++i)
            {
                usedRecipeTeam[i] = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase("CFR00" + (i + 1) + "01");
            }
        }
        // 選択されたスピリットを引き継ぎ
        if (SelectToActionData.GetData().Spirit != null)
        {
            usedSpirit = SelectToActionData.GetData().Spirit;
        }
        else
        {
            // Default spirit used when none was selected before entering the scene.
            usedSpirit = LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBase("CSP00005");
        }

        // Copied so the reward entries used after the clear are this scene's own dictionary
        // instance.
        rewardItem = new Dictionary<string, int>(actionStageData.rewardItem);

        //ステージの名前を表示
        stageNameView.text = ActionDataMaster.getStageName(selectStageId);

        // ステージの生成
        stageField.makeTiles(selectStageId, loadNum, tileSize);
        // The lane grid must exist before SetGoal, getStartTile and the tutorial finger read
        // stageField.loadTiles.
        stageField.makeField(selectStageId, stageField.gameObject);

        // タイムを設定
        countTimer = actionStageData.stageInfo.time;

        // 力モンスターFoodListを用意
        SetFoods();

        arrowView.Show();

        if (usedSpirit != null)
        {
            // With a spirit, the gauge starts empty and the skill icon comes from the spirit's ID.
            spilitSkillImage.sprite = SpiritDataMaster.GetSpiritSkillImage(usedSpirit.seireiID);

            SpiritView.SetSpirit(usedSpirit);

            // スピリットのゲージ制御
            spilitBackImage.fillAmount = 0.0f;
        }
        else
        {
            // Without a spirit, both gauge images are hidden, and spiritBattery never feeds a
            // visible gauge.
            spilitBackImage.gameObject.SetActive(false);
            spilitSkillImage.gameObject.SetActive(false);
        }

        // ボス、巣を設定
        SetGoal();

        // タイマー制御
        if (countTimer >= 0)
        {
            // The cast applies to countTimer before dividing. For example, 125.7 becomes 125,
            // which gives 2 and 5 and shows "2:05".
            int minutes = (int)countTimer / 60;
            int seconds = (int)countTimer % 60;
            timerView.GetComponent<Text>().text = string.Format("{0}:{1:00}", minutes, seconds);
        }
        // HPControll
        hitPointBar.maxValue = maxHitPoint;
        // The bar and hitPoint both start full. Later changes tween the bar through OnMoveHPBar.
        hitPoint = maxHitPoint;
        hitPointBar.value = hitPoint;

        foreach (RecipeBase recipe in usedRecipeTeam)
        {
            if (recipe != null)
            {
                // The recipe costs are deducted as soon as the battle loads and are saved on the
                // next line. The Retire popup warns that these costs are not returned.
                ItemManager.DaizuControll(-recipe.daizuAmount);
                ItemManager.AzukiControll(-recipe.azukiAmount);
                ItemManager.CoffeeControll(-recipe.coffeeAmount);
            }

        }

        LocalSaveManager.Save();

        // PREPARE makes the first Update move the camera and start the opening sequence.
        phase = PHASE.PREPARE;
        LoadEnd();

    }

    /// <summary>
    /// Public because iTween's oncomplete calls it by name with a PHASE parameter, as in
    /// PrepareAction.
    /// </summary>
    public void SetPhase(PHASE nextPhase)
    {
        phase = nextPhase;
    }

    // Update is called once per frame
    void Update()
    {
        // カメラを下まで移動させてから開始演出へ
        System.Action PrepareAction = () =>
        {
            // Blocks taps, then tweens the camera linearly to its lowest y over 3 s; iTween calls
            // SetPhase(OPENING) when the tween completes. Setting NONE keeps PREPARE from starting
            // the tween again on the next frame.
            float minPos = mainCamera.GetMinYPos();
            CantTapView.SetActive(true);
            iTween.MoveTo(mainCamera.gameObject, iTween.Hash("y", minPos, "time", 3f, "oncomplete", "SetPhase", "oncompletetarget", this.gameObject, "oncompleteparams", PHASE.OPENING, "easeType", iTween.EaseType.linear));
            SetPhase(PHASE.NONE);
        };

        // 開始アニメーション
        System.Action OpeningAction = () =>
        {
            // The animation callback removes the tap blocker. Outside the tutorial it starts play.
            // At the tutorial's lane-explanation step it shows two bubbles, then enters TUTORIAL
            // and points the finger one unit below lane tile [0,2].
            openingAnimationCanvas.gameObject.SetActive(true);
            openingAnimationCanvas.StartAnimation(() =>
            {
                openingAnimationCanvas.gameObject.SetActive(false);
                CantTapView.SetActive(false);
                if (TutorialManager.GetIsTutorial())
                {
                    if (TutorialManager.GetTutorialStep() == TutorialStep.Battle_Explain_Load)
                    {
                        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_load_start, false, false, () =>
                        {
                            TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_load_tap, true, false, () =>
                            {
                                SetPhase(PHASE.TUTORIAL);
                                Vector3 fingerPos = stageField.loadTiles[0, 2].transform.position;
                                fingerPos.y--;
                                TutorialManager.ShowFinger(fingerPos, FingerDirection.Down, false);
                            });
                        });
                    }
                }
                else
                {
                    SetPhase(PHASE.ACTIVE);
                }
            });
            // Keeps Update from calling OpeningAction again on the following frames.
            SetPhase(PHASE.NONE);
        };

        // 共通処理
        switch (phase)
        {
            // This return also skips the tap handling after the switch.
            case PHASE.NONE:
                return;
            // 準備
            case PHASE.TUTORIAL:
                // Polls every frame until the middle lane (selectedStart 2) is chosen at the
                // lane-selection step. It sets NONE first so the bubbles open only once, then
                // points the finger at the recipe buttons.
                if (TutorialManager.GetIsTutorial() && TutorialManager.GetTutorialStep() == TutorialStep.Battle_Selection_Load && stageField.selectedStart == 2)
                {
                    SetPhase(PHASE.NONE);
                    TutorialManager.DestroyFinger();
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_selection_load_check, false, false, () =>
                    {
                        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_selection_load_recipe, true, false, () =>
                        {
                            TutorialManager.ShowFingerUI(mainCamera.GetComponent<Camera>(), TutorialRecipeButton.transform.position, FingerDirection.Down);
                        });
                    });
                }
                return;
            case PHASE.PREPARE:
                // Moves the camera to its top position first, so PrepareAction scrolls it down. In
                // the tutorial the clear-condition bubbles point at the boss before PrepareAction
                // runs, and TUTORIAL holds Update meanwhile.
                mainCamera.MoveCamera(mainCamera.GetMaxYPos());
                if (TutorialManager.GetIsTutorial())
                {
                    TutorialManager.ChangeTutorialStep(TutorialStep.Battle_Explain_ClearCondition); // CLEARCONIDTIONを挟んでOPENINGに移る

                    if (TutorialManager.GetTutorialStep() == TutorialStep.Battle_Explain_ClearCondition)
                    {
                        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_clearCondition_opening, false, false, () =>
                        {
                            TutorialManager.ShowFinger(bossObject.transform.position, FingerDirection.Top, false);
                            TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_clearCondition_explain, true, false, () =>
                            {
                                TutorialManager.DestroyFinger();
                                PrepareAction();
                            });
                        });
                        SetPhase(PHASE.TUTORIAL);
                    }
                    else
                    {
                        PrepareAction();
                    }
                }
                else
                {
                    PrepareAction();
                }
                return;
            // バトル開始
            case PHASE.OPENING:
                // At the tutorial battle-explanation step, three bubbles play before
                // OpeningAction. The TUTORIAL phase prevents a repeat while they are open.
                if (TutorialManager.GetIsTutorial() && TutorialManager.GetTutorialStep() == TutorialStep.Battle_Explain_BATTLE)
                {
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_battle_opening, false, false, () =>
                    {
                        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_battle_root, false, false, () =>
                        {
                            TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_battle_start, true, false, () =>
                            {
                                OpeningAction();
                            });
                        });
                    });
                    SetPhase(PHASE.TUTORIAL);
                }
                else
                {
                    OpeningAction();
                }
                return;
            // 稼働中
            case PHASE.ACTIVE:
                // 敵生成
                PopOgre();

                // タイマー制御
                countTimer -= Time.deltaTime;
                // Below zero the phase becomes GAMEOVER and the label keeps its last text. A value
                // of 0.3, for example, still shows "0:00".
                if (countTimer >= 0)
                {
                    int minutes = (int)countTimer / 60;
                    int seconds = (int)countTimer % 60;
                    timerView.GetComponent<Text>().text = string.Format("{0}:{1:00}", minutes, seconds);
                }
                else
                {
                    phase = PHASE.GAMEOVER;
                }

                // HPがなくなったとき
                if (hitPoint <= 0)
                {
                    phase = PHASE.GAMEOVER;
                }

                // スピリットチャージ

                if (!SpiritSkillNow)
                {

                    // Time accumulates until it exceeds 0.5 s; then 2 charge is added if the gauge
                    // is below the maximum, and the timer restarts from 0.
                    chargeTimer += Time.deltaTime;
                    if (chargeTimer > 0.5)
                    {
                        if (maxSpiritBattery > spiritBattery)
                        {
                            spiritBattery += 2;
                        }
                        chargeTimer = 0;
                    }
                }


                // Updated every frame so the gauge also shows the drop to zero after a skill.
                spilitBackImage.fillAmount = (float)spiritBattery / (float)maxSpiritBattery;

                // ボス
                OnClearBoss();

                // ACTIVE is the only case that reaches the tap handling below the switch.
                break;
            // 停止中
            case PHASE.STOP:
                return;
            // クリア時
            case PHASE.CLEAR:
                // クリックを禁止する
                CantTapView.SetActive(true);

                // ゲームを止める
                CharacterStop();

                // カメラを止める
                mainCamera.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                // Zero velocity and kinematic mode stop physics from moving the camera before it
                // is placed at the top.
                mainCamera.GetComponent<Rigidbody2D>().isKinematic = true;

                PlaySE("se_action_purify_boss");

                float maxPos = mainCamera.GetMaxYPos();
                // 移動にかかる時間を計算
                float nowPos = mainCamera.transform.position.y;
                float moveSpeed = 1f;
                float cameraMoveTime = ((maxPos - nowPos) / maxPos) * moveSpeed;

                Debug.Log("endCameraMoveTime:" + cameraMoveTime);

                // Places the camera at its highest y at once, with no tween, before the win
                // effect.
                Vector3 poss = mainCamera.transform.position;
                poss.y = maxPos;
                mainCamera.transform.position = poss;
                SetPhase(PHASE.ENDEFFECT);

                return;
            // 勝利演出
            case PHASE.ENDEFFECT:
                // Shows the boss effect and moves to ENDING on the next frame.
                bossObject.ShowEndEffect();
                SetPhase(PHASE.ENDING);
                return;
            // 終了ムービー
            case PHASE.ENDING:
                // The ending callback sets RESULT. NONE keeps this case from restarting the
                // animation.
                endingAnimationCanvas.gameObject.SetActive(true);
                endingAnimationCanvas.StartAnimation(
                    () =>
                    {
                        endingAnimationCanvas.gameObject.SetActive(false);
                        SetPhase(PHASE.RESULT);
                    }
                );
                SetPhase(PHASE.NONE);
                return;
            // 結果画面
            case PHASE.RESULT:
                // Starts the clear request once. PopUpStageClear continues from its response.
                StageClear();
                SetPhase(PHASE.NONE);
                return;
            // ゲームオーバー時
            case PHASE.GAMEOVER:
                // クリックを禁止する
                CantTapView.SetActive(true);

                // Set before the branch so that neither path repeats on the next frame.
                SetPhase(PHASE.NONE);
                // The tutorial has no game over. After two bubbles it restores full HP and stage
                // time, tweens the bar back, restarts every unit and returns to ACTIVE.
                if (TutorialManager.GetIsTutorial())
                {
                    CharacterStop();
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_timeout_check, false, false, () =>
                    {
                        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_timeout_continue, false, false, () =>
                        {
                            hitPoint = maxHitPoint;
                            countTimer = actionStageData.stageInfo.time;
                            float startValue = hitPointBar.GetComponent<Slider>().value;
                            iTween.ValueTo(hitPointBar.gameObject, iTween.Hash("from", startValue, "to", hitPoint, "time", 0.8, "islocal", true, "easeType", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "OnMoveHPBar"));
                            CantTapView.SetActive(false);
                            CharacterStart();
                            SetPhase(PHASE.ACTIVE);
                        });
                    });
                    return;
                }
                GameOver();
                return;
        }
        // Taps over UI elements are ignored. Other taps are tested against 2D colliders at the
        // tapped world point.
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("AdRectangle tap:" + Input.mousePosition);
            Debug.Log("AdRectangle tap ad:" + (int)Input.mousePosition.x + "," + (int)(Screen.height - Input.mousePosition.y));
            // UIタップチェック
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                // マウスのポジションを取得する
                Vector3 targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // 取得したポジションから2Dアタリ判定
                Collider2D col = Physics2D.OverlapPoint(targetPos);

                // アタリ判定ここから
                if (col)
                {
                    GameObject obj = col.transform.gameObject;

                    // タイルならば
                    if (obj.name == "TileSprite(Clone)")
                    {
                        // タイル情報を取得
                        ActionMapTile tile = obj.GetComponent<ActionMapTile>();

                        // A tapped tile gets the whole lane grid to act on through loadPickup.
                        tile.loadPickup(stageField.loadTiles);
                    }
                    // 他エリアタップ時
                    if (obj.name == "FieldBottom")
                    {
                        // The world x of screen point (width, height) is split into thirds to
                        // choose the lane. With that x at 6, for example, taps below 2 select lane
                        // 0, taps below 4 select lane 2 and the rest select lane 4.
                        Vector3 rightBottom = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

                        if (targetPos.x < rightBottom.x / 3)
                        {
                            stageField.selectedStart = 0;
                        }
                        else if (targetPos.x < (rightBottom.x / 3) * 2)
                        {
                            stageField.selectedStart = 2;
                        }
                        else
                        {
                            stageField.selectedStart = 4;
                        }
                    }

                    Debug.Log(obj.name);
                }
            }

        }
    }
    /// <summary>
    /// Counts up timer each ACTIVE frame and spawns one enemy once it reaches intervalSecond. The
    /// spawn uses a random living nest and a random character from the stage's region list. The
    /// timer is reset only when a spawn happens, so with both nests dead it keeps growing and no
    /// enemy appears.
    /// </summary>
    void PopOgre()
    {

        int stageSecond = actionStageData.stageInfo.intervalSecond;
        timer += Time.deltaTime;
        if (timer >= stageSecond)
        {
            List<ActionMapTile> nestList = new List<ActionMapTile>();
            if (nest1Object.GetLife() > 0)
            {
                nestList.Add(nest1Object.getTile());
            }

            if (nest2Object.GetLife() > 0)
            {
                nestList.Add(nest2Object.getTile());
            }

            if (nestList.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so every index is
                // valid. With one living nest it always returns 0.
                int nestNum = UnityEngine.Random.Range(0, nestList.Count);
                // 選ばれたタイル
                ActionMapTile selectTile = nestList[nestNum];

                //公開されているモンスターからランダム
                ActionRegionData regionData = ActionDataMaster.getRegionData(selectStageId);
                int characterMax = regionData.characterList.Length;
                int characterRand = UnityEngine.Random.Range(0, characterMax);
                string CharacterId = regionData.characterList[characterRand];

                GameObject obj = (GameObject)Instantiate(enemy, selectTile.transform.position, Quaternion.identity);
                ActionCharacterOgre script = obj.GetComponent<ActionCharacterOgre>();
                script.Init(CharacterId);
                // The enemy reports damage through damageHP, so enemies reaching their goal lower
                // the player's HP.
                script.setGoalAction(damageHP);
                script.setIndex(selectTile, ActionMoveCharacter.WAY.DOWN, new Color(251 / 255f, 1f, 0f));
                script.MonsterMove();

                // Tracked so CharacterStop, CharacterStart and the damage skill reach every
                // spawned enemy.
                ogreList.Add(script);

                timer = 0;
            }
        }


    }
    /// <summary>
    /// Sets HP directly and tweens the bar from its shown value to the new one over 0.8 s.
    /// </summary>
    public void setHPValue(int hp)
    {
        hitPoint = hp;
        iTween.ValueTo(hitPointBar.gameObject, iTween.Hash("from", hitPointBar.value, "to", hp, "time", 0.8, "islocal", true, "easeType", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "OnMoveHPBar"));
    }

    /// <summary>
    /// HP may go below zero. The camera shakes only while HP stays positive; game over itself is
    /// detected in the next ACTIVE frame.
    /// </summary>
    public void damageHP(int damage)
    {
        PlaySE("se_action_hpdamage");
        hitPoint -= damage;

        //カメラ　を揺らす
        if (hitPoint > 0)
        {
            iTween.ShakePosition(mainCamera.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "time", 0.5f));

        }

        float startValue = hitPointBar.value;
        // The bar tweens from its current shown value to the real hit points, so hits that land
        // during a tween still end on the right value.
        iTween.ValueTo(hitPointBar.gameObject, iTween.Hash("from", startValue, "to", hitPoint, "time", 0.8, "islocal", true, "easeType", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "OnMoveHPBar"));
    }
    /// <summary>
    /// The iTween onupdate target named in every HP-bar tween; it receives each interpolated value.
    /// </summary>
    public void OnMoveHPBar(float value)
    {
        hitPointBar.value = value;
    }

    /// <summary>
    /// Row 0 at column selectedStart is the start tile of the chosen lane, where foods spawn.
    /// </summary>
    public Vector3 getStartPosition()
    {
        return stageField.loadTiles[0, stageField.selectedStart].transform.position;
    }

    public ActionMapTile getStartTile()
    {
        return stageField.loadTiles[0, stageField.selectedStart];
    }

    void SetSpirit()
    {

    }

    /// <summary>
    /// Returns unless the gauge is full. It builds the end actions, marks a skill as running and
    /// plays the spirit effect; the effect callback empties the gauge and applies the skill for
    /// usedSpirit.seireiID. Timed skills last 10 + 5 × level seconds, so level 2 gives 20 s. An ID
    /// not listed in the switch still empties the gauge.
    /// </summary>
    public void SpiritCall()
    {
        if (maxSpiritBattery > spiritBattery) return;

        // スピリットスキルの終了アクションを設定

        //Boost
        System.Action BoostAction = () =>
        {
            // 敵（料理）のバフ効果を消す
            foreach (ActionCharacterFood food in foodList)
            {
                food.endBoost();
            }
            // 効果消去フラグを立てる。
            this.boostFlag = false;
            SpiritSkillNow = false;
        };

        //OnePunch
        System.Action OnePunchAction = () =>
        {
            // 敵（料理）のバフ効果を消す
            foreach (ActionCharacterFood food in foodList)
            {
                food.endOnePunch();
            }
            // 効果消去フラグを立てる。
            this.onePunchFlag = false;
            SpiritSkillNow = false;
        };

        //HpUp
        System.Action HpUpAction = () =>
        {
            hpUpFlag = false;
            SpiritSkillNow = false;
        };

        //LoadHide
        List<ActionMapTile> targetTiles = new List<ActionMapTile>();
        System.Action LoadHideAction = () =>
        {
            foreach (ActionMapTile tile in targetTiles)
            {
                tile.Show();
            }
            // Recomputes the route from the start tile once the side tiles are back.
            getStartTile().loadPickup(stageField.loadTiles);


            targetTiles.Clear();

            SpiritSkillNow = false;
        };

        SpiritSkillNow = true;
        SpiritView.StartEffect(() =>
        {
            // Runs only after the spirit effect finishes, so the gauge stays full until then.
            PlaySE("se_action_spirit");

            // スピリットを消去
            spiritBattery = 0;

            // スピリットスキルの種類によって効果を変える。
            switch (usedSpirit.seireiID)
            {
                // 攻撃
                case "CSP00001": //アシュラ

                    // Every tracked enemy takes 10 × level damage, so level 3 deals 30 each. This
                    // skill ends at once, so charging resumes on the next frame.
                    foreach (ActionCharacterOgre ogre in ogreList)
                    {
                        ogre.SpiritDamage(10 * usedSpirit.level);
                    }

                    SpiritSkillNow = false;
                    break;
                // 脇道を隠す
                case "CSP00003": //ノヅチ

                    // Hides every tile whose loadType is "load_side" and remembers them for
                    // LoadHideAction.
                    ActionMapTile[,] loadTiles = stageField.loadTiles;
                    int rowCount = loadTiles.GetLength(0);
                    int colCount = loadTiles.GetLength(1);

                    for (int row = 0; row < rowCount; row++)
                    {
                        for (int col = 0; col < colCount; col++)
                        {
                            ActionMapTile sideTile = loadTiles[row, col];
                            if (sideTile.loadType == "load_side")
                            {
                                targetTiles.Add(sideTile);
                                sideTile.Hide();
                            }
                        }
                    }

                    // Recomputes the route from the start tile while the side tiles are hidden.
                    getStartTile().loadPickup(stageField.loadTiles);

                    CallWaitForSeconds(10 + (5 * usedSpirit.level), LoadHideAction);

                    break;
                // 料理パワーアップ
                case "CSP00005": //インタイ

                    // The flag is set inside the loop. With no foods on the field it stays false,
                    // so foods spawned later do not get the boost.
                    foreach (ActionCharacterFood food in foodList)
                    {
                        food.startBoost();
                        boostFlag = true;
                    }
                    //スキルの効果を消すタイマー
                    CallWaitForSeconds(10 + (5 * usedSpirit.level), BoostAction);
                    break;
                // 料理HPUP
                case "CSP00007": //ミヅチ

                    // Like the boost, the flag is set only when at least one food exists.
                    foreach (ActionCharacterFood food in foodList)
                    {
                        food.startHpUp();
                        hpUpFlag = true;
                    }
                    CallWaitForSeconds(10 + (5 * usedSpirit.level), HpUpAction);
                    break;
                case "CSP00009": //ヌエ

                    // Like the boost, the flag is set only when at least one food exists.
                    foreach (ActionCharacterFood food in foodList)
                    {
                        food.startOnePunch();
                        onePunchFlag = true;
                    }

                    //スキルの効果を消すタイマー
                    CallWaitForSeconds(10 + (5 * usedSpirit.level), OnePunchAction);
                    break;
            }
        });
    }

    /// <summary>
    /// Creates one FoodsButton under "FooterMenu/buttonArea" for each non-null recipe. The listener
    /// captures attack, which is declared inside the loop, so each button passes its own
    /// ActionAttack.
    /// </summary>
    void SetFoods()
    {
        
        // 料理ボタンを取得
        GameObject Fbutton = Resources.Load<GameObject>("Scenes/Action/FoodsButton");
        GameObject foodAttackAreas = GameObject.Find("FooterMenu/buttonArea");

        for (int i = 0; i < usedRecipeTeam.Length; ++i)
        {
            if (usedRecipeTeam[i] != null)
            {
                GameObject button = (GameObject)Instantiate(Fbutton, new Vector3(0f, 0f, 0f), Quaternion.identity);

                button.transform.SetParent(foodAttackAreas.transform, false);

                // Assigned on every iteration, but the value is always the same container.
                TutorialRecipeButton = foodAttackAreas.gameObject;

                ActionAttack attack = button.GetComponent<ActionAttack>();
                attack.setRecipe(usedRecipeTeam[i]);
                attackList.Add(attack);

                button.GetComponent<Button>().onClick.AddListener(() => FoodAttack(attack));
            }
        }
    }
    /// <summary>
    /// Ignored at the tutorial lane-selection step. Otherwise it triggers the attack button and
    /// spawns the recipe's monster on the chosen lane's start tile, heading up. Any spirit buff
    /// that is active is applied to it.
    /// </summary>
    public void FoodAttack(ActionAttack actionAttack)
    {
        if (TutorialManager.GetIsTutorial() && TutorialManager.GetTutorialStep() == TutorialStep.Battle_Selection_Load)
        {
            return;
        }
        actionAttack.Attack();

        ActionMapTile homeTile = stageField.loadTiles[0, stageField.selectedStart];
        GameObject obj = (GameObject)Instantiate(actionAttack.monsterOriginal, homeTile.transform.position, Quaternion.identity);

        ActionCharacterFood script = obj.GetComponent<ActionCharacterFood>();

        // The spawned prefab must have a child at "image/Recipe" with a SpriteRenderer, or this
        // line throws.
        obj.transform.FindChild("image/Recipe").GetComponent<SpriteRenderer>().sprite = actionAttack.recipeData.getIcon();
        script.setRecipeData(actionAttack.recipeData);


        // Applies the buffs still running, so foods spawned during a skill match those buffed when
        // it started.
        if (boostFlag)
        {
            script.startBoost();
        }

        if (onePunchFlag)
        {
            script.startOnePunch();
        }

        if (hpUpFlag)
        {
            script.startHpUp();
        }


        script.setIndex(homeTile, ActionMoveCharacter.WAY.UP, new Color(0f, 75 / 255f, 1f));
        script.MonsterMove();

        Vector3 pos = obj.transform.position;
        // Each food sits one z unit below the previous one; the third food, with count 2, goes to
        // z − 2, which gives every food a distinct depth.
        pos.z -= foodList.Count;
        obj.transform.position = pos;

        foodList.Add(script);

        // At the tutorial recipe step it pauses in NONE. After the bubbles, a finger points at the
        // spirit button, and 1.6 s later the skill-step bubble returns to ACTIVE.
        if (TutorialManager.GetIsTutorial() && TutorialManager.GetTutorialStep() == TutorialStep.Battle_Selection_Recipe)
        {
            SetPhase(PHASE.NONE);
            TutorialManager.DestroyFinger();
            TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_selection_recipe_check, false, false, () =>
            {
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_selection_recipe_spirit, true, false, () =>
                {
                    CallWaitForSeconds(1.6f, () =>
                    {
                        if (TutorialManager.GetIsTutorial() && TutorialManager.GetTutorialStep() == TutorialStep.Battle_Action_UseSpiritSkill)
                        {
                            TutorialManager.DestroyFinger();
                            TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_action_ssespiritskill_start, true, false, () =>
                            {
                                SetPhase(PHASE.ACTIVE);
                            });
                        }
                    });
                    TutorialManager.ShowFingerUI(mainCamera.GetComponent<Camera>(), spilitSkillImage.transform.position, FingerDirection.Down);
                });
            });
        }
    }
    // ゴール地点を設定
    void SetGoal()
    {
        // Places the goals on the last row of lanes, the opposite end from the row 0 start tiles.
        // The boss is at column 2 with scale 3 and the nests are at columns 0 and 4 with scale
        // 1.5, so the grid needs at least five columns. Texture paths come from the stage's region
        // ID.
        Debug.Log("SetGoal()");
        int loadRow = stageField.loadTiles.GetLength(0);

        // リージョン種類
        string regionId = ActionDataMaster.getRegionId(selectStageId);

        // ボス
        bossObject.Show(actionStageData.boss, "Scenes/Action/Texture/Field/" + regionId + "/boss", stageField.loadTiles[loadRow - 1, 2], 3);

        // 高御鬼
        nest1Object.Show(actionStageData.middleNest, "Scenes/Action/Texture/Field/" + regionId + "/su_middle", stageField.loadTiles[loadRow - 1, 0], 1.5f);

        // 低御鬼
        nest2Object.Show(actionStageData.smallNest, "Scenes/Action/Texture/Field/" + regionId + "/su_small", stageField.loadTiles[loadRow - 1, 4], 1.5f);
    }

    // ボスが倒れた時
    void OnClearBoss()
    {
        // Checked every ACTIVE frame; a boss life of exactly 0 moves the game to CLEAR.
        if (bossObject.GetLife() == 0)
        {
            phase = PHASE.CLEAR;
        }

    }

    /// <summary>
    /// Tweens the target toward the arrow view for 2 s and destroys it after the same 2 s wait.
    /// </summary>
    public void GoToYatai(GameObject target)
    {
        iTween.MoveTo(target, iTween.Hash("position", arrowView.transform.position, "time", 2f, "easeType", iTween.EaseType.easeInBack));
        iTween.MoveAdd(target, iTween.Hash("x", arrowView.transform.position.x, "time", 2f, "easeType", iTween.EaseType.easeInBack));
        CallWaitForSeconds(2f, () =>
        {
            Destroy(target);
        });
    }

    /// <summary>
    /// Stops every unit, opens the pause popup and sets STOP, so Update does nothing until resume.
    /// Closing the popup also resumes. The retire option is left out in the tutorial.
    /// </summary>
    public void pause()
    {
        CharacterStop();

        PopUpConfig popUpConfig;
        popUpConfig = new PopUpConfig("一時停止中です。", resume);
        popUpConfig.addButton(new PopupButtonConfig("ゲーム再開", resume, ButtonSeKind.Yes));
        if (!TutorialManager.GetIsTutorial()) popUpConfig.addButton(new PopupButtonConfig("リタイア", Retire, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popUpConfig);

        phase = PHASE.STOP;
    }
    /// <summary>
    /// Stops each tracked food and enemy, the boss and both nests. CharacterStart resumes the same
    /// set.
    /// </summary>
    public void CharacterStop()
    {
        foreach (ActionCharacterFood food in foodList)
        {
            food.Stop();
        }
        foreach (ActionCharacterOgre ogre in ogreList)
        {
            ogre.Stop();
        }

        bossObject.Stop();
        nest1Object.Stop();
        nest2Object.Stop();
    }
    public void CharacterStart()
    {
        foreach (ActionCharacterFood food in foodList)
        {
            food.Resume();
        }
        foreach (ActionCharacterOgre ogre in ogreList)
        {
            ogre.Resume();
        }

        bossObject.Resume();
        nest1Object.Resume();
        nest2Object.Resume();
    }

    /// <summary>
    /// Used as the close and "resume" action of the pause and retire popups; restarts every unit
    /// and returns to ACTIVE.
    /// </summary>
    public void resume()
    {
        CharacterStart();
        phase = PHASE.ACTIVE;
    }
    /// <summary>
    /// "Yes" leaves the battle through Change, while "No" or closing the popup resumes play.
    /// </summary>
    public void Retire()
    {
        PopUpConfig popUpConfig;
        popUpConfig = new PopUpConfig("撤退しますか？\n（消費したコストは戻ってきません。）", resume);
        popUpConfig.addButton(new PopupButtonConfig("はい", Change, ButtonSeKind.Yes));
        popUpConfig.addButton(new PopupButtonConfig("いいえ", resume, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popUpConfig);
    }

    /// <summary>
    /// Resets the game speed, then chooses the next scene. The ending scene is used when endingFlg
    /// is not 1, getNextStageId returns the current stage itself, and a saved score exists for the
    /// user's StageId. Every other case goes to FARM.
    /// </summary>
    public void Change()
    {
        if (TutorialManager.GetIsTutorial())
        {
            TutorialManager.DestroyFinger();
        }
        ChangeSpeedView.changeSpeed(1);

        if (LocalSaveManager.GetData<LocalSaveUser>().endingFlg != 1 && ActionDataMaster.getNextStageId(selectStageId) == selectStageId && LocalSaveManager.GetData<LocalSaveStage>().ScoreData.ContainsKey(LocalSaveManager.GetData<LocalSaveUser>().StageId))
        {
            Debug.Log("スタートエンディング");
            SceneChange(Scene_Define.SCENE_NAME.ENDING);
        }
        else
        {
            Scene_Define.SCENE_NAME nextScene = Scene_Define.SCENE_NAME.FARM;
            SceneChange(nextScene);
        }
    }

    /// <summary>
    /// Stops sound and units and shows the game over view; Continue can return from there.
    /// </summary>
    public void GameOver()
    {
        ChangeSpeedView.changeSpeed(1);
        PlaySE("se_action_gameover");
        bgmManager.StopSuddenBGM();
        CharacterStop();
        GameOverView.SetActive(true);
    }

    /// <summary>
    /// newClearFlg is read before PopUpStageClear stores the stage score, so this order must hold.
    /// The clear flag, the stage ID and the new-clear flag are posted, and PopUpStageClear handles
    /// the response.
    /// </summary>
    public void StageClear()
    {
        PlaySE("se_action_gameclear");
        bgmManager.StopSuddenBGM();
        CharacterStop();
        

        ChangeSpeedView.changeSpeed(1);

        if (!LocalSaveManager.GetData<LocalSaveStage>().ScoreData.ContainsKey(selectStageId))
        {
            newClearFlg = 1; 
        }
        else
        {
            newClearFlg = 0;
        }

        ActionEndAPIData data = new ActionEndAPIData();
        data.SetRequest("clear_flg", "true");
        data.SetRequest("stage_id", selectStageId);
        data.SetRequest("new_clear_flg", newClearFlg);
        PostWebRequest<ActionEndAPIData.Response>(data, PopUpStageClear);
    }

    /// <summary>
    /// Only on a successful response are the progressed stage ID, point totals and stage score
    /// saved. Regardless of the response result, it shows the score, grants the reward items and
    /// the recipe or spirit when not yet owned, saves, and opens the clear view.
    /// </summary>
    public void PopUpStageClear(ActionEndAPIData.Response response)
    {
        ActionStageClear stageClearView = StageClearView.GetComponent<ActionStageClear>();

        string nextStageId = ActionDataMaster.getNextStageId(selectStageId);
        string newStageId = ActionDataMaster.getNewStageId(LocalSaveManager.GetData<LocalSaveUser>().StageId, nextStageId);

        if (response.bl_result)
        {
            LocalSaveManager.GetData<LocalSaveUser>().StageId = newStageId;
            LocalSaveManager.GetData<LocalSaveUser>().TotalPoint += response.total_score;
            LocalSaveManager.GetData<LocalSaveUser>().NowPoint += response.weekly_score;

            LocalSaveManager.GetData<LocalSaveStage>().ScoreData[selectStageId] = response.stage_score;
        }


        stageClearView.setScore(response.stage_score, response.weekly_score);

        foreach (KeyValuePair<string, int> itemKv in rewardItem)
        {

            // On a repeat clear this single reward item is skipped and the others are still
            // granted.
            if (newClearFlg == 0 && itemKv.Key == "IFU00001") continue;

            LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[itemKv.Key] += itemKv.Value;
            stageClearView.addItem(itemKv.Key, itemKv.Value);
        }
        HeaderController.UpdateBeanAmount();

        // レシピ
        string recipeId = actionStageData.rewardInfo.recipe;
        if (!String.IsNullOrEmpty(recipeId))
        {
            // A recipe that is already owned is neither added again nor shown as a reward.
            if (LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase(recipeId) == null)
            {
                LocalSaveRecipe.RecipeStatus recipeStatus = new LocalSaveRecipe.RecipeStatus(1, 0);
                LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Add(recipeId, recipeStatus);
                stageClearView.addRecipe(recipeId);
            }
        }

        // スピリット
        string newSpirit = null;
        // The spirit panel is hidden when no spirit reward is set, when the ID is empty, or when
        // the spirit is already owned.
        if (actionStageData.rewardInfo.spirit != null)
        {
            if (!String.IsNullOrEmpty(actionStageData.rewardInfo.spirit))
            {
                if (LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBase(actionStageData.rewardInfo.spirit) == null)
                {
                    LocalSaveSpirit.SpiritStatus spiritStatus = new LocalSaveSpirit.SpiritStatus(1, 0);
                    LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Add(actionStageData.rewardInfo.spirit, spiritStatus);

                    stageClearView.setSpirit(actionStageData.rewardInfo.spirit);
                    newSpirit = actionStageData.rewardInfo.spirit;
                }
                else
                {
                    stageClearView.hiddenSpirit();
                }
            }
            else
            {
                stageClearView.hiddenSpirit();
            }
        }
        else
        {
            stageClearView.hiddenSpirit();
        }

        LocalSaveManager.Save();
        // Serves as both the close action and the "yes" action of the new-spirit popup, so the
        // clear view opens either way.
        UnityEngine.Events.UnityAction popup = () =>
        {
            StageClearView.gameObject.SetActive(true);

            if (TutorialManager.GetIsTutorial() && TutorialManager.GetTutorialStep() == TutorialStep.Battle_Explain_ClearScreen)
            {
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_clearScreen_clear, false, false, () =>
                {
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_battle_explain_clearScreen_get, true, true, () =>
                    {
                        TutorialManager.ShowFinger(ClearFarmBackButton.transform.position, FingerDirection.Down, true);
                    });
                });
            }
        };

        // A newly gained spirit first gets its own popup, and the clear view opens after it.
        if (newSpirit != null)
        {
            PopUpConfig popUpConfig;
            popUpConfig = new PopUpConfig("新たな精霊が仲間になりました！！", popup);
            popUpConfig.addButton(new PopupButtonConfig("はい", popup, ButtonSeKind.Yes));
            PopUpMenu.ShowPopUp(popUpConfig);
        }
        else
        {
            popup();
        }
    }

    /// <summary>
    /// Hides the ad and asks for confirmation. On "yes" it posts a currency request, and a
    /// successful response saves the new balances and restores full HP and time. Play then resumes
    /// from there. A failed response opens a shortage popup with a shop button.
    /// </summary>
    public void Continue()
    {
        GameOverPopUpAdView.SetVisibility(false);

        UnityEngine.Events.UnityAction act = () =>
        {
            UnityEngine.Events.UnityAction<UpdateKobanAPIData.Response> responsAction = (UpdateKobanAPIData.Response res) =>
            {

                if (res.bl_result)
                {
                    LocalSaveManager.GetData<LocalSaveUser>().FreeKoban = res.free_gold;
                    LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban = res.gold;
                    LocalSaveManager.Save();

                    HeaderController.UpdateKobanAmount();

                    // ポップアップを消す
                    GameOverView.SetActive(false);

                    // 時間と体力を戻す
                    hitPoint = maxHitPoint;
                    // Restores the full stage time, matching the confirmation text.
                    countTimer = actionStageData.stageInfo.time;
                    float startValue = hitPointBar.GetComponent<Slider>().value;
                    iTween.ValueTo(hitPointBar.gameObject, iTween.Hash("from", startValue, "to", hitPoint, "time", 0.8, "islocal", true, "easeType", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "OnMoveHPBar"));
                    CantTapView.SetActive(false);

                    bgmManager.PlayBGM(AudioDefine.BGM_KIND.ACTION_BATTLE);
                    StopSE("se_action_gameover");

                    CharacterStart();
                    ChangeSpeedView.changeSpeed(1);
                    phase = PHASE.ACTIVE;
                }
                else
                {
                    UnityEngine.Events.UnityAction unityAction = () =>
                    {
                        // Closing the shortage popup calls ResetCantTapSubWindow.
                        ResetCantTapSubWindow();
                    };
                    PopUpConfig popUpConfig;
                    popUpConfig = new PopUpConfig("小判が足りません。", unityAction);
                    popUpConfig.addButton(new PopupButtonConfig("小判ショップ", () =>
                        {
                            NewPurchaseShopPopUp.ShowPopUp();
                        }, ButtonSeKind.Yes));
                    PopUpMenu.ShowPopUp(popUpConfig);
                }
            };
            UpdateKobanAPIData data = new UpdateKobanAPIData();
            data.SetRequest("effect_id", 7);
            PostWebRequest<UpdateKobanAPIData.Response>(data, responsAction);
        };
        PopUpConfig tmpPopUpConfig;
        tmpPopUpConfig = new PopUpConfig("小判8枚で復活しますか？\n（時間と体力がMAXの状態でゲームが再開します。）", () => { GameOverPopUpAdView.SetVisibility(true); });
        tmpPopUpConfig.addButton(new PopupButtonConfig("はい", act, ButtonSeKind.Yes));
        tmpPopUpConfig.addButton(new PopupButtonConfig("いいえ", () => { GameOverPopUpAdView.SetVisibility(true); }, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(tmpPopUpConfig);

    }

    /// <summary>
    /// Fills the gauge so that SpiritCall's full-battery check passes.
    /// </summary>
    public void debugMethod()
    {
        spiritBattery = maxSpiritBattery;
    }

}
