/*
 * Plays one looping music track at a time on the AudioSource of its own GameObject. PlayBGM
 * reloads the requested kind into bgmPool, stops the current clip and starts the new one at the
 * volume stored in PlayerPrefs under Setting_BGMVolume. ChangeVolume only writes that stored
 * value, so the new volume is read at the next PlayBGM or FadeoutBGM. StopBGM fades out through a
 * coroutine, while StopSuddenBGM stops at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class BGMManager : MonoBehaviour {

	public AudioSource audioSource;
	public Dictionary<AudioDefine.BGM_KIND,AudioData> bgmPool = new Dictionary<AudioDefine.BGM_KIND, AudioData>();

	public BGMManager(){

	}

	void Start () {
		audioSource = this.gameObject.GetComponent<AudioSource>();
	}

	/// <summary>
	/// BGMの再生
	/// </summary>
	/// <param name="bgmKind">Kind.</param>
	public void PlayBGM(AudioDefine.BGM_KIND bgmKind){

		LoadBGM(bgmKind);

		//poolにあるかチェック
		if(!bgmPool.ContainsKey(bgmKind)){
			return;
		}

		if(null == audioSource){
			audioSource = this.gameObject.GetComponent<AudioSource>();
			if(audioSource == null){
				return;
			}
		}
		else{
			audioSource.Stop();
		}

		// The stored value is played as it is, clamped to 0–1.
		float volume = PlayerPrefs.GetFloat("Setting_BGMVolume",0.5f);

		//ボリューム調整
		if(volume > 1f){
			volume = 1f;
		}
		else if(volume < 0f){
			volume = 0f;
		}

		audioSource.clip = bgmPool[bgmKind].m_clip;
		audioSource.loop = true;
		audioSource.volume = volume;
		audioSource.Play();
		
		Debug.Log("Playing BGM : " + isPlayingBGM());
	}

	/// <summary>
	/// BGMを止める
	/// </summary>
	public void StopBGM(){
		StartCoroutine(FadeoutBGM());
	}

	public void StopSuddenBGM(){
		audioSource.Stop();
	}
	
	IEnumerator FadeoutBGM(){
		
		// Same default as PlayBGM, so the fade starts from the playing volume.
		float startVolume = PlayerPrefs.GetFloat("Setting_BGMVolume",0.5f);
		
		//ボリューム調整
		if(startVolume > 1f){
			startVolume = 1f;
		}
		else if(startVolume < 0f){
			startVolume = 0f;
		}
		
		float endVolume = 0f;
		float volume = startVolume;
		float time = 0f;
		// The fade runs over 80% of AUDIO_FADE_TIME, counted in scaled frame time. Halfway through
		// that window, a start volume of 0.8 has dropped to 0.4.
		while(time < ConstDefine.AUDIO_FADE_TIME * 0.8f){
			time += Time.deltaTime;
			volume = Mathf.Lerp(startVolume,endVolume,time / (ConstDefine.AUDIO_FADE_TIME * 0.8f));
			audioSource.volume = volume;
			yield return null;
		}
		
		// The volume is set back to 0.5 before the stop, so a later ReplayBGM does not start
		// silent.
		audioSource.volume = 0.5f;
		audioSource.Stop();
	}

	/// <summary>
	/// BGMを一時停止
	/// </summary>
	public void PauseBGM(){
		audioSource.Pause();
	}

	/// <summary>
	/// BGMを最初から再生
	/// </summary>
	public void ReplayBGM(){
		audioSource.Play();
	}

	/// <summary>
	/// BGMの音量を変更
	/// </summary>
	/// <param name="volume">Volume.</param>
	public void ChangeVolume(float volume){

		if(audioSource != null){
			PlayerPrefs.SetFloat("Setting_BGMVolume",volume);
		}

	}

	/// <summary>
	/// BGMが再生中かを判定する
	/// </summary>
	public bool isPlayingBGM(){
		return audioSource.isPlaying;
	}


	/// <summary>
	/// Any pooled entry for the key is dropped and a fresh AudioData is built from the name in
	/// AudioDefine.dicBgmToName, so each PlayBGM call rebuilds it.
	/// </summary>
	public void LoadBGM(AudioDefine.BGM_KIND key){

		if(bgmPool.ContainsKey(key)){
			bgmPool.Remove(key);
		}
		
		AudioData data = new AudioData(AudioDefine.dicBgmToName[key]);
		
		bgmPool.Add(key,data);
	}

}
