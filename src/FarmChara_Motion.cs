/*
 * Drives a farm spirit's idle behaviour as a random state machine counted in frames. Start caches
 * the sprite root and scene managers, builds four walk directions and launches LoopCharaAction.
 * Each frame the loop increments m_frameCounter, and once it passes m_motionChangeFlame it calls
 * SetRandomState, which picks a wait, walk or turn state and its animation. The chosen state then
 * runs its per-frame motion until the next change. Tapped forces a turn action, and
 * TappedActionEnd, set as the sprite root's play-end function, pushes the counter past the
 * threshold so a new state follows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FarmChara_Motion : BaseFarmObject
{
    private SceneCommon sceneCommon;
    public FarmCharaManager farmCharaManager;
    public SpiritBase m_spiritBase;        // キャラデータ
    protected Script_SpriteStudio_Root m_sprStdRoot;
    protected FarmCharaState m_charaState;
    /// <summary>
    /// Index 0 to 3 into m_deltaVector. It is also added to the WAIT, WALK, ACTION and watering
    /// base states, so the last walk's facing carries into the next wait state.
    /// </summary>
    protected int m_walkVector;                         // 歩きベクトル
    protected int m_motionChangeFlame;                          // 状態を変更するまでのフレーム数
    protected int m_frameCounter;                               // フレームのカウンター
    /// <summary>
    /// Angles in degrees for the four directions, in WALK_FRONT, WALK_LEFT, WALK_RIGHT, WALK_BACK
    /// order; Start turns each one into a direction vector.
    /// </summary>
    protected float[] ANGLE_VALUE = new float[] { 240.0f, 180.0f, 0.0f, 60.0f };
    protected const int m_vectorMax = 4;    // ベクトルの数
    protected Vector3[] m_deltaVector = new Vector3[m_vectorMax];   // ベクトルリスト
    /// <summary>
    /// Distance moved per frame along one direction vector.
    /// </summary>
    protected const float m_deltaWalkLong = 0.01f;    // ベクトルリスト
    protected int MOTION_FLAME_MAX = 300;   // 最大フレーム数
    protected int MOTION_FLAME_MIN = 100;   // 最低フレーム数
    /// <summary>
    /// Cumulative thresholds out of 100, or 110 when a flag is set. SetRandomState reads the first
    /// three entries: 15% wait, 80% walk and 5% turn for rolls of 0 to 99.
    /// </summary>
    protected int[] STATE_SELECT_PERCENTAGE = { 15, 80, 5, 10, 10 }; // 状態の選択確率の配列
    public GameObject fukidashi;
    public GameObject fukidashiIcon;
    /// <summary>
    /// The int values double as animation indices, because (int)state is passed straight to
    /// AnimationPlay. NONE shares 0 with ACTION_LEFT. ADD_PRESENT_LEFT and ADD_PRESENT_RIGHT share
    /// 10 and 11 with WATERING_ACTION and WATERING_MOVE_FRONT, so a switch on the number treats
    /// each pair alike.
    /// </summary>
    public enum FarmCharaState
    {
        NONE = 0,
        ACTION_LEFT = 0,                                // 左を向くアクション
        ACTION_RIGHT,                                   // 右を向くアクション

        WAIT_FRONT = 2,                                 // そのままで待機
        WAIT_LEFT,                                      // 左を向いて待機
        WAIT_RIGHT,                                     // 右を向いて待機
        WAIT_BACK,                                      // 後ろ向きで待機

        WALK_FRONT,                                     // 前に歩く
        WALK_LEFT,                                      // 左に歩く
        WALK_RIGHT,                                     // 右に歩く
        WALK_BACK,                                      // 後ろに歩く

        WATERING_ACTION = 10,                       // 水やりをするアクション状態
        WATERING_MOVE_FRONT = 11,                       // 陰陽玉の手前に移動する
        WATERING_MOVE_LEFT = 12,                    // 陰陽玉の左に移動する
        WATERING_MOVE_RIGHT = 13,                     // 陰陽玉の右に移動する
        WATERING_MOVE_BACK = 14,                        // 陰陽玉の後ろに移動する

        ADD_PRESENT_LEFT = 10,                  // 付加価値を送る精霊の状態 左
        ADD_PRESENT_RIGHT = 11,                 // 付加価値を送る精霊の状態 右
    }

    protected void Start()
    {
        //レイヤーの設定を行う
        setFieldType(Field_Define.FIELD_TYPE.FIELD_CHARACTER);

        m_sprStdRoot = transform.FindChild("spirit").GetComponent<Script_SpriteStudio_Root>();
        sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        farmCharaManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmCharaManager>();
        // Without a sprite root the method stops here, so no direction vectors are built and the
        // behaviour loop never starts.
        if (m_sprStdRoot == null) { return; }

        for (int i = 0; i < m_vectorMax; i++) {
            // z equals y, so a step up the screen also moves back in depth. Example: 60° gives
            // (0.5, 0.866, 0.866), 240° gives (-0.5, -0.866, -0.866) and 180° gives roughly (-1,
            // 0, 0).
            m_deltaVector[i] = new Vector3(Mathf.Cos(ANGLE_VALUE[i] * Mathf.Deg2Rad), Mathf.Sin(ANGLE_VALUE[i] * Mathf.Deg2Rad), Mathf.Sin(ANGLE_VALUE[i] * Mathf.Deg2Rad));
        }

        this.scaleUpRate = 1.3f;
        this.scaleUpSpeed = 0.001f;

        // Starts on animation 2, the number of WAIT_FRONT, which matches the state the loop sets
        // first.
        m_sprStdRoot.AnimationPlay(2, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        m_sprStdRoot.FunctionPlayEnd = TappedActionEnd;

        // 精霊の行動ループ
        StartCoroutine(LoopCharaAction());
    }

    /// <summary>
    /// Waits one frame, enters WAIT_FRONT, waits another frame, then idles until the scene reaches
    /// STATE_MAIN. While the scene stays in STATE_MAIN the loop runs once per frame and picks a new
    /// state whenever the counter exceeds the threshold. It then runs the current state's motion; a
    /// state it does not handle destroys the spirit. Once the scene leaves STATE_MAIN the coroutine
    /// ends and nothing here restarts it.
    /// </summary>
    public virtual IEnumerator LoopCharaAction()
    {
        yield return 0;
        SetState((int)FarmCharaState.WAIT_FRONT);

        yield return 0;

        if (sceneCommon == null)
        {
            GameObject.Destroy(gameObject, 0.1f);
            yield break;
        }
        //シーン切り替え待ち
        while (sceneCommon.GetSceneState() != SceneCommon.SceneState.STATE_MAIN)
        {
            yield return 0;
        }

        while (sceneCommon.GetSceneState() == SceneCommon.SceneState.STATE_MAIN)
        {
            // The test is strictly greater: with a threshold of 150, the change happens on the
            // frame the counter holds 151.
            if (m_frameCounter > m_motionChangeFlame)
            {
                m_frameCounter = 0;
                m_motionChangeFlame = MOTION_FLAME_MIN;
                // 精霊の状態を決めてアニメーションを変更する
                SetRandomState(false, false);
            }
            m_frameCounter++;

            // States numbered 10 and above have no case here and reach the default branch.
            switch ((int)m_charaState)
            {
                case (int)FarmCharaState.WAIT_FRONT:
                case (int)FarmCharaState.WAIT_LEFT:
                case (int)FarmCharaState.WAIT_RIGHT:
                case (int)FarmCharaState.WAIT_BACK:
                    Motion_Wait();
                    break;
                case (int)FarmCharaState.WALK_FRONT:
                case (int)FarmCharaState.WALK_LEFT:
                case (int)FarmCharaState.WALK_RIGHT:
                case (int)FarmCharaState.WALK_BACK:
                    Motion_Walk();
                    break;
                case (int)FarmCharaState.ACTION_LEFT:
                case (int)FarmCharaState.ACTION_RIGHT:
                    Motion_Action();
                    break;
                default:
                    GameObject.Destroy(gameObject, 0.1f);
                    yield break;
            }

            yield return 0;
        }

        Debug.Log("" + sceneCommon.GetSceneState());
    }

    public void SetState(int state)
    {
        // Random.Range with ints excludes its upper bound, so with the default limits the new
        // threshold is 100 to 299 frames.
        m_motionChangeFlame = Random.Range(MOTION_FLAME_MIN, MOTION_FLAME_MAX);
        m_charaState = (FarmCharaState)state;
    }

    /// <summary>
    /// Rolls 0 to 99, or 0 to 109 when either flag is set; those extra ten values are the only way
    /// to reach the watering and add-present branches. Example: 12 gives a wait facing
    /// m_walkVector, 50 a walk in a fresh direction and 97 a left or right turn. With
    /// isWateringChara true, 104 gives a watering move. When both flags are true, the watering
    /// branch wins.
    /// </summary>
    public void SetRandomState(bool isWateringChara, bool isAddPresentChara)
    {
        int randomMax = 100;
        if(isWateringChara || isAddPresentChara)
        {
            randomMax = 110;
        }
        int randomValue = Random.Range(0, randomMax);

        if (randomValue < STATE_SELECT_PERCENTAGE[0])
        {
            // Keeps the current m_walkVector, so the wait faces the way the last walk went.
            SetState((int)FarmCharaState.WAIT_FRONT + m_walkVector);
            m_sprStdRoot.AnimationPlay((int)FarmCharaState.WAIT_FRONT + m_walkVector, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
        else if (randomValue < STATE_SELECT_PERCENTAGE[0] + STATE_SELECT_PERCENTAGE[1])
        {
            m_walkVector = Random.Range(0, m_vectorMax);
            SetState((int)FarmCharaState.WALK_FRONT + m_walkVector);
            m_sprStdRoot.AnimationPlay((int)FarmCharaState.WALK_FRONT + m_walkVector, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
        else if (randomValue < STATE_SELECT_PERCENTAGE[0] + STATE_SELECT_PERCENTAGE[1] + STATE_SELECT_PERCENTAGE[2])
        {
            // Narrows m_walkVector to 0 or 1, so a wait rolled next faces front or left.
            m_walkVector = Random.Range(0, 2);
            SetState((int)FarmCharaState.ACTION_LEFT + m_walkVector);
            m_sprStdRoot.AnimationPlay((int)FarmCharaState.ACTION_LEFT + m_walkVector, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
        else if(isWateringChara)
        {
            m_walkVector = Random.Range(0, 4);
            SetState((int)FarmCharaState.WATERING_MOVE_FRONT + m_walkVector);
            m_sprStdRoot.AnimationPlay((int)FarmCharaState.WATERING_MOVE_FRONT + m_walkVector, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
        else if (isAddPresentChara)
        {
            m_walkVector = Random.Range(0, 2);
            // Range 0 to 1 gives states 10 and 11, which share values with the watering states. The base loop
            // has no case for them and destroys the spirit.
            SetState((int)FarmCharaState.ADD_PRESENT_LEFT + m_walkVector);
            m_sprStdRoot.AnimationPlay((int)FarmCharaState.ADD_PRESENT_LEFT + m_walkVector, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
        else
        {
            SetState((int)FarmCharaState.WAIT_FRONT + m_walkVector);
            m_sprStdRoot.AnimationPlay((int)FarmCharaState.WAIT_FRONT + m_walkVector, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
    }

    public void Motion_Wait()
    {

    }

    /// <summary>
    /// Takes one step. If that leaves the rectangle between FarmCharaManager.MIN_POSITION and
    /// MAX_POSITION on x or y, the step is undone, so the spirit stands at the edge until the next
    /// state change. z is not checked.
    /// </summary>
    public void Motion_Walk()
    {
        transform.position += m_deltaWalkLong * m_deltaVector[m_walkVector];

        if(transform.position.x > FarmCharaManager.MAX_POSITION.x || transform.position.y > FarmCharaManager.MAX_POSITION.y || transform.position.x < FarmCharaManager.MIN_POSITION.x || transform.position.y < FarmCharaManager.MIN_POSITION.y)
        {
            transform.position = transform.position - m_deltaWalkLong * m_deltaVector[m_walkVector];
        }
    }

    public void Motion_Action()
    {

    }

    /// <summary>
    /// Resets the counter and starts a left or right turn. The turn lasts until the threshold
    /// passes or TappedActionEnd pushes the counter past it. The subclasses shown call this after
    /// their own handling.
    /// </summary>
    public override void Tapped()
    {
        Debug.Log("" + m_spiritBase.name + " がタップされた");

        m_frameCounter = 0;
        m_walkVector = Random.Range(0, 2);
        SetState((int)FarmCharaState.ACTION_LEFT + m_walkVector); //タップしたら待機アクション
        m_sprStdRoot.AnimationPlay((int)FarmCharaState.ACTION_LEFT + m_walkVector, 1, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);

        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.PlaySE("se_farm_chara_tap");
        
    }
    

    public  bool TappedActionEnd(Script_SpriteStudio_Root root, GameObject obj)
    {
        Debug.Log("タップアクション終了");

        // Adding the whole threshold makes the counter exceed it at the next check whenever it was
        // at least 1, so a new state is rolled right after the animation ends.
        m_frameCounter += m_motionChangeFlame;
        return true;
    }
    
    /// <summary>
    /// Only a switch from hidden to shown applies the sprites. Calling with true while the bubble
    /// is already active keeps its old images, and hiding ignores both sprites.
    /// </summary>
    public void ChangeFukidashiState(bool isActive, Sprite fukidashiSprite, Sprite IconSprite)
    {
        if (isActive)
        {
            if (!fukidashi.activeInHierarchy) {
                fukidashi.SetActive(true);
                fukidashi.transform.FindChild("FukidashiImage").gameObject.GetComponent<SpriteRenderer>().sprite = fukidashiSprite;
                fukidashiIcon.GetComponent<SpriteRenderer>().sprite = IconSprite;
            }
        }
        else
        {
            fukidashi.SetActive(false);
        }
    }
}
