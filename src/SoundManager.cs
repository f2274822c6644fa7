/*
 * Loads audio clips by path on demand, caches them, and plays them either as one-shot effects at
 * the main camera or as looping tracks on pooled AudioSource components added to this object. Each
 * public Play method adds a folder prefix and forwards to PlaySound, which splits into the loop
 * path or the one-shot path. Looping tracks are tracked by full path in one shared map, so they
 * can be stopped one at a time or all at once. Player settings stored in PlayerPrefs decide
 * whether anything sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : SingleObject<SoundManager>
{
	/// <summary>
	/// Clip cache keyed by full resource path; the Hashtable indexer yields null for a missing key,
	/// which Add and Get rely on instead of ContainsKey.
	/// </summary>
	private Hashtable sounds = new Hashtable();

	/// <summary>
	/// Every AudioSource this manager has added; none are ever removed, so the pool only grows to
	/// the peak number of loops playing at once.
	/// </summary>
	private List<AudioSource> m_AudioCantaner = new List<AudioSource>();

	/// <summary>
	/// Loops now playing, keyed by full path; background music and loop effects share it, which is
	/// why StopAllBackGroundMusic also silences loop effects.
	/// </summary>
	private Dictionary<string, AudioSource> m_WrokingAudioSource = new Dictionary<string, AudioSource>();

	private void Awake()
	{
	}

	private void Add(string key, AudioClip value)
	{
		// The first clip stored for a key is kept; null clips are never cached, so a failed load
		// is tried again on the next request.
		if (sounds[key] != null || value == null)
		{
			return;
		}
		sounds.Add(key, value);
	}

	private AudioClip Get(string key)
	{
		if (sounds[key] == null)
		{
			return null;
		}
		return sounds[key] as AudioClip;
	}

	private AudioClip LoadAudioClip(string path)
	{
		AudioClip audioClip = Get(path);
		if (audioClip == null)
		{
			audioClip = ResourceManager.instance.LoadAsset<AudioClip>("GameSound", path);
			if (audioClip == null)
			{
				return null;
			}
			Add(path, audioClip);
		}
		return audioClip;
	}

	private bool CanPlayBackSound()
	{
		// An unset preference counts as 1, so music is on by default; any other stored value turns
		// it off.
		int @int = PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 1);
		return @int == 1;
	}

	private AudioSource GetCanUseAudioSorce()
	{
		AudioSource audioSource = null;
		// The loop never breaks, so when several sources are idle the last one in the list is
		// chosen.
		foreach (AudioSource audioCantaner in m_AudioCantaner)
		{
			if (audioCantaner != null && (audioCantaner.clip == null || !audioCantaner.isPlaying))
			{
				audioSource = audioCantaner;
			}
		}
		if (audioSource != null)
		{
			return audioSource;
		}
		audioSource = base.gameObject.AddComponent<AudioSource>();
		// Every pooled source is set to loop, and reused sources keep that setting.
		audioSource.loop = true;
		m_AudioCantaner.Add(audioSource);
		return audioSource;
	}

	private void PlayBacksound(string name, bool canPlay)
	{
		AudioSource audioSource = null;
		// Stopping also clears the clip so GetCanUseAudioSorce sees the source as free and can
		// hand it out again.
		if (!canPlay)
		{
			if (m_WrokingAudioSource.TryGetValue(name, out audioSource))
			{
				audioSource.Stop();
				audioSource.clip = null;
				m_WrokingAudioSource.Remove(name);
				Util.ClearMemory();
			}
			return;
		}
		// A request for a loop already playing under the same path is ignored, so repeated calls
		// never stack copies.
		if (m_WrokingAudioSource.ContainsKey(name))
		{
			return;
		}
		audioSource = GetCanUseAudioSorce();
		if (audioSource == null)
		{
			return;
		}
		AudioClip audioClip = LoadAudioClip(name);
		if (audioClip == null)
		{
			return;
		}
		audioSource.clip = audioClip;
		audioSource.Play();
		m_WrokingAudioSource.Add(name, audioSource);
	}

	private bool CanPlaySoundEffect()
	{
		int @int = PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1);
		return @int == 1;
	}

	private void Play(AudioClip clip, Vector3 position)
	{
		if (CanPlaySoundEffect())
		{
			AudioSource.PlayClipAtPoint(clip, position);
		}
	}

	public void PlayLoopEffectSound(string name, bool isStop = false)
	{
		// The prefix is added before the lookup, so a stop call must pass the same short name that
		// started the loop.
		name = AppConstString.soundPath + name;
		AudioSource audioSource = null;
		if (isStop)
		{
			if (m_WrokingAudioSource.TryGetValue(name, out audioSource))
			{
				audioSource.Stop();
				audioSource.clip = null;
				m_WrokingAudioSource.Remove(name);
				Util.ClearMemory();
			}
			return;
		}
		// The effect setting is checked only when starting; a stop request always goes through.
		if (!CanPlaySoundEffect())
		{
			return;
		}
		if (m_WrokingAudioSource.ContainsKey(name))
		{
			return;
		}
		else
        {
			audioSource = GetCanUseAudioSorce();

			if (audioSource == null)
			{
				return;
			}
			AudioClip audioClip = LoadAudioClip(name);
			if (audioClip == null)
			{
				return;
			}
			audioSource.clip = audioClip;
			audioSource.Play();
			m_WrokingAudioSource.Add(name, audioSource);
		}
	}

	public void StopAllBackGroundMusic()
	{
		if (m_WrokingAudioSource.Count < 1)
		{
			return;
		}
		// The map is cleared only after the loop, because removing entries while enumerating Keys
		// would throw.
		foreach (string item in m_WrokingAudioSource.Keys)
		{
			AudioSource value = null;
			if (m_WrokingAudioSource.TryGetValue(item, out value))
			{
				value.Stop();
				value.clip = null;
			}
		}
		m_WrokingAudioSource.Clear();
		Util.ClearMemory();
	}

	public void PlaySound(string name, bool isLoop = false, bool isStop = false)
	{
		// isStop only matters for looping requests; with isLoop false it is ignored.
		if (isLoop)
		{
			if (!isStop)
			{
				PlayBacksound(name, CanPlayBackSound());
			}
			else
			{
				PlayBacksound(name, false);
			}
			return;
		}
		// A one-shot clip is loaded and cached even when effects are off; Play then decides
		// whether it sounds.
		AudioClip audioClip = LoadAudioClip(name);
		if (!(audioClip == null))
		{
			Play(audioClip, Camera.main.transform.position);
		}
	}

	public void PlayBingoSound(string name, bool isLoop = false, bool isStop = false)
	{
		name = "Sound/BingoTime/" + name;
		PlaySound(name, isLoop, isStop);
	}

	public void PlayNumber(int number)
	{
		// For example, 7 gives "numbers/b7", which PlayBingoSound expands to
		// "Sound/BingoTime/numbers/b7".
		string name = "numbers/" + GetBallColor(number) + number;
		PlayBingoSound(name);
	}

	private string GetBallColor(int number)
	{
		// Ranges: below 16 is b, 16–30 i, 31–45 n, 46–60 g, 61 and up o; zero or negative numbers
		// also fall to b.
		if (number < 16)
		{
			return "b";
		}
		if (number < 31)
		{
			return "i";
		}
		if (number < 46)
		{
			return "n";
		}
		if (number < 61)
		{
			return "g";
		}
		return "o";
	}

	public void PlayPrivateSlotsSound(string name, bool isLoop = false, bool isStop = false)
	{
		name = "Sound/PriteSlots/" + name;
		PlaySound(name, isLoop, isStop);
	}

	public void PlayVideoPukerSound(string name, bool isLoop = false, bool isStop = false)
	{
		name = "Sound/VideoPuker/" + name;
		PlaySound(name, isLoop, isStop);
	}

	public void ClassPrivateSlotsSound(string name, bool isLoop = false, bool isStop = false)
	{
		name = "Sound/ClassSlot/" + name;
		PlaySound(name, isLoop, isStop);
	}

	public void PlayeGameSound(string name, bool isLoop = false, bool isStop = false)
	{
		name = AppConstString.soundPath + name;
		PlaySound(name, isLoop, isStop);
	}
}
