/*
 * Plays sound effects through two separate mechanisms. String ids are loaded into their own
 * AudioSource components on a child object and are played, looped or stopped by id. Enum kinds
 * become AudioData entries in sePool and play one at a time through the AudioSource on this
 * GameObject. Every playback call first checks the saved se setting, then reads the volume from
 * PlayerPrefs and clamps it to 0..1 at play time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クラス名：SEManager
/// 概要　　：効果音(SE)再生に関する処理
/// 処理内容：主にパブリック・プライベート関数
/// </summary>
public class SEManager : MonoBehaviour
{
	// インスタンス
	private AudioSource audioSource;
	
	// 効果音をプールするための変数
	private Dictionary <string, AudioSource> audioList = new Dictionary <string, AudioSource>();

	// 効果音をプールするための変数
	public Dictionary <AudioDefine.SE_KIND, AudioData > sePool = new Dictionary <AudioDefine.SE_KIND, AudioData >();
	
	/// <summary>
	/// Created lazily by the first string LoadSE and parented to that call's manager; later calls
	/// reuse it and ignore their manager's transform.
	/// </summary>
	private GameObject seManagerObject = null;

	void Start()
	{
		audioSource = this.gameObject.GetComponent<AudioSource>();
	}

	public void LoadSE(GameObject target, params string[] seIdList) {
		foreach(var id in seIdList) {
			this.LoadSE(target, id);
		}
	}

	// 効果音データの読み込み
	public void LoadSE(GameObject manager, string seId)
	{
		if(seManagerObject == null) {
			seManagerObject = new GameObject("SEManager");
			seManagerObject.transform.parent = manager.transform;
		}

		//ファイルパスから音声ファイルをロードする
		var seSource = (AudioClip)Resources.Load(string.Format("Common/Audio/SE/{0}", seId));
		// Each id gets its own AudioSource, so several of these effects can sound at once. A
		// repeated id makes Dictionary.Add throw, and a clip that fails to load is still
		// registered as null.
		var audio = seManagerObject.AddComponent<AudioSource>();
		audio.clip = seSource;

		this.audioList.Add(seId, audio);
	}

	// 効果音を再生する処理
	public void Play(string seId)
	{
		//SEがオンなら以下実行
		if (LocalSaveManager.GetData<LocalSaveConfig>().se){
			// Ids that were never loaded are ignored silently.
			if (!audioList.ContainsKey(seId)) {
				return;
			}

			var a = audioList[seId];
			// Stopping first makes an effect that is already playing restart from the beginning.
			a.Stop();
			//ボリューム調整
			float fVol = PlayerPrefs.GetFloat( "Setting_SEVolume", 0.5f );
			// The saved value is played as it is; the clamp below keeps it in 0..1.
			if( fVol > 1.0f )
			{
				fVol = 1.0f;
			}
			else if( fVol < 0.0f )
			{
				fVol = 0.00f;
			}

			a.loop = false;
			a.volume = fVol;
			a.Play();
		}
	}

	public void PlayLoop(string seId)
	{
		//SEがオンなら以下実行
		if (LocalSaveManager.GetData<LocalSaveConfig>().se){
			if (!audioList.ContainsKey(seId)) {
				return;
			}
			
			var a = audioList[seId];
			a.Stop();
			//ボリューム調整
			float fVol = PlayerPrefs.GetFloat( "Setting_SEVolume", 0.5f );
			if( fVol > 1.0f )
			{
				fVol = 1.0f;
			}
			else if( fVol < 0.0f )
			{
				fVol = 0.00f;
			}
			
			// Keeps looping until Stop is called for the same id.
			a.loop = true;
			a.volume = fVol;
			a.Play();
		}
	}

	// 効果音を止める処理
	public void Stop(string seId)
	{
		//SEがオンなら以下実行
		if (LocalSaveManager.GetData<LocalSaveConfig>().se){
			// Stop is also skipped while se is off, so a loop started earlier keeps playing after
			// the setting is turned off.
			if (!audioList.ContainsKey(seId)) {
				return;
			}
			
			var a = audioList[seId];
			a.Stop();
		}
	}

	// SEキーから効果音を再生
	public void PlaySE(AudioDefine.SE_KIND seKind)
	{
		//SEがオンなら以下実行
		if (LocalSaveManager.GetData<LocalSaveConfig>().se){
			//もしまだロードされていないなら一旦ロード
			LoadSE(seKind);

			// 効果音が存在するか確認する。
			if (!sePool.ContainsKey(seKind)){return;}

			// 再生中の効果音を止める。
			if (null == audioSource){
				// 効果音再生用のAudioSourceを取得する。
				audioSource = this.gameObject.GetComponent<AudioSource>();
				// 取得に失敗したら再生処理を終了する。
				if (audioSource == null){return;}
			}else{
				// One shared source plays one kind at a time, so a new kind cuts off the previous
				// one.
				audioSource.Stop();
			}

			//ボリューム調整
			float fVol = PlayerPrefs.GetFloat( "Setting_SEVolume", 0.5f );
			if( fVol > 1.0f )
			{
				fVol = 1.0f;
			}
			else if( fVol < 0.0f )
			{
				fVol = 0.00f;
			}
			
			// 効果音再生
			this.audioSource.clip = this.sePool[seKind].m_clip;
			this.audioSource.loop = false;
			this.audioSource.volume = fVol;
			this.audioSource.Play();
		}
	}
	
	// SEキーから効果音をロード
	public void LoadSE(AudioDefine.SE_KIND key)
	{
		// 効果音が存在するか確認する。
		if (this.sePool.ContainsKey(key))
		{
			// Because an existing entry is replaced rather than kept, every call, including each
			// PlaySE, builds a new AudioData. A key missing from dicSeToName throws before the
			// add.
			this.sePool.Remove(key);
		}
		
		// 効果音データ作成
		var audioData = new AudioData(AudioDefine.dicSeToName[key]);
		// 効果音プールに追加
		this.sePool.Add(key, audioData);

	}
	
	// 効果音の音量変更
	public void ChangeVolume(float volume)
	{
		// The volume is saved only once audioSource has been found by Start or PlaySE. Sources
		// already playing keep their old volume, and the value is clamped when it is next read,
		// not here.
		if (this.audioSource != null){
			PlayerPrefs.SetFloat("Setting_SEVolume", volume);
		}
	}

}
