/*
 * Loads the farm sound effects as AudioData for eight SE_KIND values and hands them to the
 * SEManager on the same GameObject as its sePool. It then assigns five of those clips to
 * AudioSource objects found under SceneObjects/SE in the scene. All of this happens once in Start,
 * so the play methods rely on Start having run first. Each public play method passes its
 * AudioSource to PlaySE, which reads the saved SE setting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ファーム画面のSEを管理します。
/// </summary>
public class FarmSEManager : MonoBehaviour 
{
    #region メンバー属性

    /// <summary>
    /// Start overwrites this with the SEManager component on this same GameObject, so a value set
    /// in the Inspector does not survive; it becomes null if that component is absent.
    /// </summary>
    public SEManager seManager;                   // SE管理クラス

    //Prefabと紐付けられている為、Inspectorを経由せず直接探せない。
    private AudioData elapseAudioData;            // 経過時間音のAudioData
    private AudioData harvestAudioData;           // 収穫SEのAudioData
    private AudioData wateringAudioData;          // 水やりSEのAudioData
    private AudioData charaTapAudioData;           // キャラ選択SEのAudioData
    private AudioData sowingAudioData;            // 種蒔きSEのAudioData
    private AudioData flyingBeanAudioData;        // 花咲きSEのAudioData
	private AudioData sowingStartAudioData;       // 種蒔き開始SEのAudioData
    private AudioData beanSelectButtonAudioData;  // 豆選択ボタンSEのAudioData
    

	/// <summary>
	/// These five sources stay null until Start finds them, so a play method called earlier passes
	/// null to PlaySE.
	/// </summary>
	private AudioSource harvestSE = null;          // 収穫SE再生用
    private AudioSource sowingSE = null;           // 種蒔きSE再生用
    private AudioSource flyingBeanSE = null;       // 花吹きSE再生用
    private AudioSource charaTapSE = null;          // キャラタップSE再生用
    private AudioSource wateringSE = null;         // 水やりSE再生用

    #endregion

    #region メンバー関数

    // Use this for initialization
    void Start() 
    {
        // When this is null, none of the AudioData fields are created, and the clip assignments
        // further down then read from null AudioData.
        seManager = GetComponent<SEManager>();

        if (null == seManager)
        {
            Debug.Log("SEManagerクラスの取得に失敗しました。");
        }
        else
        {
            //全種まとめてセット
            elapseAudioData         = new AudioData(AudioDefine.dicSeToName[AudioDefine.SE_KIND.FARM_ELAPSE_TIME]);
            // Each AudioData is built from the name that AudioDefine.dicSeToName maps to its kind;
            // a missing clip is only logged, and loading carries on with the next kind.
            if (null == elapseAudioData.m_clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }

            wateringAudioData       = new AudioData(AudioDefine.dicSeToName[AudioDefine.SE_KIND.FARM_WATERING]);
            if (null == wateringAudioData.m_clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }
            
            charaTapAudioData       = new AudioData(AudioDefine.dicSeToName[AudioDefine.SE_KIND.FARM_CHARA_TAP]);
            if (null == charaTapAudioData.m_clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }

            harvestAudioData        = new AudioData(AudioDefine.dicSeToName[AudioDefine.SE_KIND.FARM_HARVEST]);
            if (null == harvestAudioData.m_clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }
            
            sowingAudioData         = new AudioData(AudioDefine.dicSeToName[AudioDefine.SE_KIND.FARM_SOWING]);
            if (null == sowingAudioData.m_clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }
            
            flyingBeanAudioData     = new AudioData(AudioDefine.dicSeToName[AudioDefine.SE_KIND.FARM_FLYING_BEAN]);
            sowingStartAudioData    = new AudioData(AudioDefine.dicSeToName[AudioDefine.SE_KIND.FARM_SOWING_START]);
            beanSelectButtonAudioData = new AudioData(AudioDefine.dicSeToName[AudioDefine.SE_KIND.FARM_BEAN_SELECT_BUTTON]);
            if (null == flyingBeanAudioData.m_clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }

            // Replaces the whole sePool with a new dictionary, so anything SEManager held there
            // before is dropped; it covers all eight kinds, including elapse time, sowing start
            // and bean select button, which get no AudioSource in this class.
            seManager.sePool = new Dictionary<AudioDefine.SE_KIND, AudioData>()
            {
                { AudioDefine.SE_KIND.FARM_ELAPSE_TIME              , elapseAudioData           },
                { AudioDefine.SE_KIND.FARM_HARVEST                  , harvestAudioData           },
                { AudioDefine.SE_KIND.FARM_WATERING                 , wateringAudioData         },
                { AudioDefine.SE_KIND.FARM_CHARA_TAP                , charaTapAudioData         },
                { AudioDefine.SE_KIND.FARM_SOWING                   , sowingAudioData         },
                { AudioDefine.SE_KIND.FARM_FLYING_BEAN              , flyingBeanAudioData          },
                { AudioDefine.SE_KIND.FARM_SOWING_START             , sowingStartAudioData          },
                { AudioDefine.SE_KIND.FARM_BEAN_SELECT_BUTTON       , beanSelectButtonAudioData          },
            };
        }

		// GameObject.Find returns null when the path does not exist, and the GetComponent call on
		// it then throws before the null check; the check below catches only an object found
		// without an AudioSource.
		harvestSE = GameObject.Find("SceneObjects/SE/HarvestSE").GetComponent<AudioSource>();
        if (null == harvestSE)
        {
            Debug.Log("AudioSourceの取得に失敗しました。");
        }
        else
        {
            //クリップを直接取得出来ない場合はAudioDataを介して代入
            harvestSE.clip = harvestAudioData.m_clip;
            // The clip comes from the AudioData loaded in the SEManager branch above, so this can
            // report the same missing clip that was already logged there.
            if (null == harvestSE.clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }
        }

        // Same lookup and clip assignment as for the harvest source, repeated in turn for sowing,
        // flying bean, chara tap and watering.
        sowingSE = GameObject.Find("SceneObjects/SE/SowingSE").GetComponent<AudioSource>();
        if (null == sowingSE)
        {
            Debug.Log("AudioSourceの取得に失敗しました。");
        }
        else
        {
            //クリップを直接取得出来ない場合はAudioDataを介して代入
            sowingSE.clip = sowingAudioData.m_clip;
            if (null == sowingSE.clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }
        }

        flyingBeanSE = GameObject.Find("SceneObjects/SE/FlyingBeanSE").GetComponent<AudioSource>();
        if (null == flyingBeanSE)
        {
            Debug.Log("AudioSourceの取得に失敗しました。");
        }
        else
        {
            //クリップを直接取得出来ない場合はAudioDataを介して代入
            flyingBeanSE.clip = flyingBeanAudioData.m_clip;
            if (null == flyingBeanSE.clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }
        }

        charaTapSE = GameObject.Find("SceneObjects/SE/CharaTapSE").GetComponent<AudioSource>();
        if (null == charaTapSE)
        {
            Debug.Log("AudioSourceの取得に失敗しました。");
        }
        else
        {
            //クリップを直接取得出来ない場合はAudioDataを介して代入
            charaTapSE.clip = charaTapAudioData.m_clip;
            if (null == charaTapSE.clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }
        }

        wateringSE = GameObject.Find("SceneObjects/SE/WateringSE").GetComponent<AudioSource>();
        if (null == wateringSE)
        {
            Debug.Log("AudioSourceの取得に失敗しました。");
        }
        else
        {
            //クリップを直接取得出来ない場合はAudioDataを介して代入
            wateringSE.clip = wateringAudioData.m_clip;
            if (null == wateringSE.clip)
            {
                Debug.Log("オーディオクリップの取得に失敗しました。");
            }
        }
    }

    /// <summary>
    /// 収穫SEの再生
    /// </summary>
    public void PlayHarvestSE()
    {
        PlaySE(harvestSE);
    }

    /// <summary>
    /// 種蒔きSEの再生
    /// </summary>
    public void PlaySowingSE()
    {
        PlaySE(sowingSE);
    }

    /// <summary>
    /// 花吹きSEの再生
    /// </summary>
    public void PlayFlyingBeanSE()
    {
        PlaySE(flyingBeanSE);
    }

    /// <summary>
    /// キャラタップSEの再生
    /// </summary>
    public void PlayCharaTapSE()
    {
        PlaySE(charaTapSE);
    }

    /// <summary>
    /// 水やりSEの再生
    /// </summary>
    public void PlayWateringSE()
    {
        PlaySE(wateringSE);
    }

	/// <summary>
	/// Takes one of the five AudioSource fields and reads the se flag from LocalSaveConfig on every
	/// call, so a changed setting applies from the next call.
	/// </summary>
	private void PlaySE(AudioSource audioSource)
	{
		if (LocalSaveManager.GetData<LocalSaveConfig>().se) {
		}
	}
    #endregion
}
