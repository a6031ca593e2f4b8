/*
 * Routes game audio requests to two child managers. It looks up the child objects named BGMManager
 * and SEManager under its own transform, caches their components, and forwards volume, music and
 * sound-effect calls to them. One shared volume value starts at 0.5, stays within 0 to 1, and is
 * passed to both managers through SetVolume. SetBGM turns a scene name into a BGM kind before
 * asking BGMManager to play it, and StopBGM chooses how the music ends. isPlayingBGM is a public
 * flag set by those two calls; it does not query the audio source.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour{

	private BGMManager bgmManager;
	private SEManager seManager;

	public bool isPlayingBGM = false;

	//ゲーム内で使用する予定のボリューム
	float volume = 0.5f;

	public AudioManager(){

	}

	/// <summary>
	/// Start caches whichever child managers exist. A missing child leaves its field null, and the
	/// later calls retry the lookup.
	/// </summary>
	void Start(){
		var bgm = transform.FindChild("BGMManager");
		var se = transform.FindChild("SEManager");

		if(bgm != null){
			bgmManager = bgm.GetComponent<BGMManager>();
		}
		if(se != null){
			seManager = se.GetComponent<SEManager>();
		}

		SetVolume();


	}

	/// <summary>
	/// Steps the shared volume by 0.1 and clamps it. From 0.95, a step up gives 1.05, which becomes
	/// 1. From 0.05, a step down gives about -0.05, which becomes 0.
	/// </summary>
	public void ChangeVolume(bool isUp){
		
		if(isUp){
			volume += 0.1f;
			if(volume > 1f){
				volume = 1f;
			}
		}else{
			volume -= 0.1f;
			if(volume < 0f){
				volume = 0f;
			}
		}
		SetVolume();
		
	}

	public void SetVolume(){
		if(bgmManager != null){
			bgmManager.ChangeVolume(volume);
		}else{
			bgmManager = transform.FindChild("BGMManager").GetComponent<BGMManager>();
		}

		if(seManager != null){
			seManager.ChangeVolume(volume);
		}else{
			seManager = transform.FindChild("SEManager").GetComponent<SEManager>();
		}
	}

	/// <summary>
	/// BGMの再生
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetBGM(Scene_Define.SCENE_NAME name){

		isPlayingBGM = true;

		if(bgmManager == null){
			var bgm = transform.FindChild("BGMManager");
			if(bgm == null){
				Debug.Log("BGMマネージャが取得できていません!");
				return;
			}
			bgmManager = bgm.GetComponent<BGMManager>();
			if(bgmManager == null){
				Debug.Log("BGMマネージャが取得できていません!");
				return;
			}
		}

		// NONE is kept for any scene not listed in the switch below.
		AudioDefine.BGM_KIND kind = AudioDefine.BGM_KIND.NONE;

		// The title, farm, menu, ranking and profile scenes all share FARM, and the three action
		// scenes share ACTION_BATTLE.
		switch(name){
		case Scene_Define.SCENE_NAME.TITLE:
			kind = AudioDefine.BGM_KIND.FARM;
			break;
		case Scene_Define.SCENE_NAME.FARM:
			kind = AudioDefine.BGM_KIND.FARM;
			break;
		case Scene_Define.SCENE_NAME.CHARACTERS:
		case Scene_Define.SCENE_NAME.RECIPE:
		case Scene_Define.SCENE_NAME.SHOP:
			kind = AudioDefine.BGM_KIND.FARM;
			break;

		case Scene_Define.SCENE_NAME.RANKING:
			kind = AudioDefine.BGM_KIND.FARM;
			break;

		case Scene_Define.SCENE_NAME.PROFILE:
			kind = AudioDefine.BGM_KIND.FARM;
			break;

		case Scene_Define.SCENE_NAME.ACTION_SELECT:
			kind = AudioDefine.BGM_KIND.ACTION_BATTLE;
			break;

		case Scene_Define.SCENE_NAME.ACTION:
			kind = AudioDefine.BGM_KIND.ACTION_BATTLE;
			break;

		case Scene_Define.SCENE_NAME.ACTION_RESULT:
			kind = AudioDefine.BGM_KIND.ACTION_BATTLE;
			break;

		default:
			break;
		}

		bgmManager.PlayBGM(kind);

	}

	/// <summary>
	/// BGMを止める
	/// </summary>
	public void StopBGM(AudioDefine.AUDIO_STOP_KIND stopKind){

		isPlayingBGM = false;

		if(bgmManager == null){
			Debug.Log("BGMマネージャが取得できていません!");
			return;
		}

		switch(stopKind){

		  case AudioDefine.AUDIO_STOP_KIND.NORMAL  :
				bgmManager.StopBGM();
				break;
		
		  case AudioDefine.AUDIO_STOP_KIND.SUDDEN  :
				bgmManager.StopSuddenBGM();
				break;

		  case AudioDefine.AUDIO_STOP_KIND.FADE_OUT :
				bgmManager.StopSuddenBGM();
			break;
			
			default :
				bgmManager.StopBGM();			
			break;

		}

	}

	/// <summary>
	/// SEを再生する
	/// </summary>
	/// <param name="se">効果音のキー</param>
	public void SetSE(AudioDefine.SE_KIND se){
		
		if(seManager == null){
			seManager = transform.FindChild("SEManager").GetComponent<SEManager>();
			if(seManager == null){
				Debug.Log("SEマネージャが取得できていません!");
				return;
			}
		}

		seManager.PlaySE(se);
		
	}

}
