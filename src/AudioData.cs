/*
 * Loads an AudioClip by name from Resources under Common/Audio; m_clip is null when no asset
 * exists at that path.
 */
using UnityEngine.Audio;
using UnityEngine;

/// <summary>
/// 音楽を再生する際に必要な情報以外もってこない
/// </summary>
public class AudioData
{
	public AudioClip m_clip;

	public AudioData(string res)
	{
		m_clip = (AudioClip)Resources.Load("Common/Audio/" + res);
	}
}
