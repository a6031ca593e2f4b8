/*
 * Runs a spirit that walks to a random farm tile and lets the player water crops from there. Its
 * LoopCharaAction override adds watering states to the base loop and rolls with the watering flag.
 * When a watering move is rolled, GetWateringPosition picks the target and Motion_Watering_Move
 * walks there frame by frame, vertical leg first, then horizontal. On arrival the state becomes
 * WATERING_ACTION, which sets canWatering and raises the water bubble. A tap then grows crops
 * through FieldManager by a number of seconds set by level and plays a ten-second effect, during
 * which no new watering is offered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FarmChara_Motion_Watering : FarmChara_Motion
{
    /// <summary>
    /// Direction signs for the two legs, +1 or -1, set when a target is chosen.
    /// </summary>
    private int m_moveVectorX;
    private int m_moveVectorY;
    /// <summary>
    /// False during the vertical leg and true once the target's y is reached.
    /// </summary>
    private bool m_isMovingX;
    private Vector3 m_targetPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// True from a watering tap until WaterEffect finishes ten seconds later; it blocks both
    /// tapping and raising the bubble again.
    /// </summary>
    private bool isWaterEffect;
    /// <summary>
    /// Set while WATERING_ACTION runs and cleared only by a watering tap, so it stays true after
    /// the spirit leaves that state.
    /// </summary>
    private bool canWatering;

    public override void Tapped()
    {
        if (canWatering && !isWaterEffect)
        {
            canWatering = false;
            isWaterEffect = true;
            ChangeFukidashiState(false, farmCharaManager.nomalFukidashiSprite, farmCharaManager.waterIconSprite);
            StartCoroutine(WaterEffect());


            string id = "CSP00004";
            // Level 0 when the save has no entry for this spirit; the value indexes the growth
            // table directly.
            int seireiLevel = 0;
            if (LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.ContainsKey(id))
            {
                seireiLevel = LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[id].SpiritLevel;
            }
            int growUpSecond = CommonConstants.GameConstantsGrowUpSecondWateringSpiritBonus[seireiLevel];

            Debug.Log("作物を" + growUpSecond + "秒成長させます");
            FieldManager fieldManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FieldManager>();
            fieldManager.WateringEffect(growUpSecond);

            SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
            sceneCommon.PlaySE("se_farm_watering");
        }
        // base.Tapped runs on every tap and switches to a turn action, which also ends a watering
        // walk or a WATERING_ACTION state.
        base.Tapped();
    }

    public void GetWateringPosition()
    {
        // With no farm tile the method returns early, keeping the previous target, direction signs
        // and m_isMovingX, and plays no new animation.
        int[] fieldNum = GetRandomFarm();
        if (fieldNum[0] == -1 || fieldNum[1] == -1)
        {
            Debug.Log("水やりの座標取得に失敗しました!");
            return;
        }
        
        // 水やりの座標は基準のものから
        m_targetPosition = new Vector3(
            Field_Define.FIELD_BASE_POSITION.x - fieldNum[0] * 0.8f - 0.3f * fieldNum[1] + 0.5f,
            Field_Define.FIELD_BASE_POSITION.y - fieldNum[1] * 0.7f,
            Field_Define.FIELD_BASE_POSITION.z - fieldNum[1] * 0.7f
            );

        // Target example for tile (2, 1): x = base.x − 1.6 − 0.3 + 0.5 = base.x − 1.4, y = base.y
        // − 0.7, z = base.z − 0.7. The legs then restart with the vertical leg, heading up unless
        // the target is lower.
        m_moveVectorX = 1;
        m_moveVectorY = 1;
        m_isMovingX = false;

        // Equal y counts as up; the first vertical check then finds the target reached and moves
        // on to the horizontal leg.
        if (m_targetPosition.y < transform.position.y)
        {
            m_moveVectorY = -1;
            m_sprStdRoot.AnimationPlay((int)FarmCharaState.WATERING_MOVE_FRONT, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
        else
        {
            m_sprStdRoot.AnimationPlay((int)FarmCharaState.WATERING_MOVE_BACK, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }

        Debug.Log("水やりの座標 : " + fieldNum[0] + ", " + fieldNum[1]);
    }

    /// <summary>
    /// Returns true once the horizontal leg reaches the target's x. The vertical leg steps along
    /// m_deltaVector[3], the 60° direction, so x also drifts by half a step; the horizontal
    /// direction is therefore chosen only when the vertical leg ends. The horizontal leg steps
    /// along m_deltaVector[2], which is pure +x, and subtracts it to go left.
    /// </summary>
    private bool Motion_Watering_Move()
    {
        if (!m_isMovingX)
        {
            if (m_moveVectorY == 1)
            {
                if (m_targetPosition.y > transform.position.y)
                {
                    transform.position += m_deltaWalkLong * m_deltaVector[3];
                }
                else
                {
                    m_isMovingX = true;
                    if (m_targetPosition.x < transform.position.x)
                    {
                        m_moveVectorX = -1;
                        m_sprStdRoot.AnimationPlay((int)FarmCharaState.WATERING_MOVE_LEFT, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
                    }
                    else
                    {
                        m_sprStdRoot.AnimationPlay((int)FarmCharaState.WATERING_MOVE_RIGHT, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
                    }
                }
            }
            else
            {
                if (m_targetPosition.y < transform.position.y)
                {
                    // Subtracting the 60° vector moves the spirit down and to the left.
                    transform.position -= m_deltaWalkLong * m_deltaVector[3];
                }
                else
                {
                    m_isMovingX = true;

                    if (m_targetPosition.x < transform.position.x)
                    {
                        m_sprStdRoot.AnimationPlay((int)FarmCharaState.WATERING_MOVE_LEFT, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
                    }
                    else
                    {
                        m_sprStdRoot.AnimationPlay((int)FarmCharaState.WATERING_MOVE_RIGHT, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
                    }
                }
            }
        }
        else
        {
            if (m_moveVectorX == 1)
            {
                if (m_targetPosition.x > transform.position.x)
                {
                    transform.position += m_deltaWalkLong * m_deltaVector[2];
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (m_targetPosition.x < transform.position.x)
                {
                    transform.position -= m_deltaWalkLong * m_deltaVector[2];
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs every frame of WATERING_ACTION but acts only when no tap is pending and no effect is
    /// running.
    /// </summary>
    private void Motion_Watering_Action()
    {
        //水やりの判定を許可する
        if (!canWatering &&  !isWaterEffect)
        {
            canWatering = true;
            ChangeFukidashiState(true, farmCharaManager.nomalFukidashiSprite, farmCharaManager.waterIconSprite);
        }
    }


    /// <summary>
    /// Loads the prefab from Resources and parents it to the spirit at a tenth of its scale, 40
    /// units up in local space. The effect is destroyed after ten seconds, and isWaterEffect is
    /// cleared at the same time so watering can be offered again.
    /// </summary>
    IEnumerator WaterEffect()
    {
        string path = "Scenes/Farm/Prefabs/WaterEffect";
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject effect = GameObject.Instantiate(prefab);
        effect.transform.SetParent(gameObject.transform);
        
        effect.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        effect.transform.localPosition = new Vector3(0, 40f, 0);
        

        GameObject.Destroy(effect, 10f);

        yield return new WaitForSeconds(10f);
        isWaterEffect = false;
        
        yield return null;
    }

    /// <summary>
    /// Scans the whole FIELD_MAX_X by FIELD_MAX_Y grid for FIELD_FARM tiles and returns one as {x,
    /// y}, picked uniformly, or {-1, -1} when there is none.
    /// </summary>
    public int[] GetRandomFarm()
    {
       
        Field_Define.FIELD_TYPE[,] openedField = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FieldManager>().GetOpenedField();

        List<int[]> farmNum = new List<int[]>();
        
        for(int x = 0; x < Field_Define.FIELD_MAX_X; x++)
        {
            for(int y = 0; y < Field_Define.FIELD_MAX_Y; y++)
            {
                if(openedField[x, y] == Field_Define.FIELD_TYPE.FIELD_FARM)
                {
                    farmNum.Add(new int[] { x, y });
                }
            }

        }

        if (farmNum.Count == 0)
        {
            return new int[] { -1, -1 };
        }
        
        int[] target = farmNum[UnityEngine.Random.Range(0, farmNum.Count)];
        if (target != null)
        {
            return target;
        }
        return new int[] { -1, -1 };
    }

    /// <summary>
    /// Uses the same frame-counted loop as the base, with the watering states added. A threshold
    /// hit during a watering move switches straight to WATERING_ACTION without SetState, so that
    /// state keeps the threshold drawn for the move. Any other hit rolls with the watering flag,
    /// and a rolled watering move gets its target at once.
    /// </summary>
    public override IEnumerator LoopCharaAction()
    {
        yield return 0;
        SetState((int)FarmCharaState.WAIT_FRONT);
        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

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
            if (m_frameCounter > m_motionChangeFlame)
            {
                m_frameCounter = 0;
                if (m_charaState == FarmCharaState.WATERING_MOVE_BACK || m_charaState == FarmCharaState.WATERING_MOVE_FRONT || m_charaState == FarmCharaState.WATERING_MOVE_LEFT || m_charaState == FarmCharaState.WATERING_MOVE_RIGHT) 
                {
                    // 精霊がターゲットに到着した時にだけ次のカウントにして値をリセットしないため
                    m_charaState = FarmCharaState.WATERING_ACTION;
                    m_sprStdRoot.AnimationPlay((int)FarmCharaState.WATERING_ACTION, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
                }
                else
                {
                    // A roll of 100 to 109 out of 110 selects a watering move.
                    SetRandomState(true, false);

                    // 精霊が水やり状態に移行したら目的地の決定を行う
                    if ( m_charaState == FarmCharaState.WATERING_MOVE_BACK || m_charaState == FarmCharaState.WATERING_MOVE_FRONT || m_charaState == FarmCharaState.WATERING_MOVE_LEFT || m_charaState == FarmCharaState.WATERING_MOVE_RIGHT)
                    {
                        GetWateringPosition();
                    }
                }
            }
	    m_frameCounter ++;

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
                case (int)FarmCharaState.WATERING_MOVE_FRONT:
                case (int)FarmCharaState.WATERING_MOVE_LEFT:
                case (int)FarmCharaState.WATERING_MOVE_RIGHT:
                case (int)FarmCharaState.WATERING_MOVE_BACK:
                    // While walking, the counter is held at 0 so the threshold cannot cut the walk
                    // short. On arrival it is set one past the threshold: with a threshold of 200
                    // it becomes 201, and the next iteration's check moves the spirit to
                    // WATERING_ACTION.
                    if (Motion_Watering_Move())
                    {
                        m_frameCounter = m_motionChangeFlame + 1;
                    }
                    else
                    {
                        m_frameCounter = 0;
                    }
                    break;
                // WATERING_ACTION lasts until the counter passes that threshold, 100 to 299
                // frames, and then a new state is rolled.
                case (int)FarmCharaState.WATERING_ACTION:
                    Motion_Watering_Action();
                    break;
                default:
                    GameObject.Destroy(gameObject, 0.1f);
                    yield break;
            }

            yield return 0;
        }

        Debug.Log("" + sceneCommon.GetSceneState());
    }

}
