/*
 * A singleton that survives scene loads reads both flags in Awake, with a missing key read as 1.
 * Each Change method flips one flag, writes both back and calls RefreshState on every
 * CustomAudioSource present, so sources that are already playing follow at once.
 */
using UnityEngine;

/// <summary>
/// Sound and music flags, kept in PlayerPrefs. Both are on until turned off.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance = null;

	public bool isSound = true;
	public bool isMusic = true;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);

			Load();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Load()
	{
		isSound = PlayerPrefs.GetInt("IsSound", 1) == 1;
		isMusic = PlayerPrefs.GetInt("IsMusic", 1) == 1;
	}

	void Save()
	{
		// PlayerPrefs has no bool, so the flags are stored as 1 or 0.
		PlayerPrefs.SetInt("IsSound", isSound ? 1 : 0);
		PlayerPrefs.SetInt("IsMusic", isMusic ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void ChangeSoundState()
	{
		isSound = !isSound;
		Save();
		RefreshAudioSources();
	}

	public void ChangeMusicState()
	{
		isMusic = !isMusic;
		Save();
		RefreshAudioSources();
	}

	void RefreshAudioSources()
	{
		foreach (CustomAudioSource source in FindObjectsOfType<CustomAudioSource>())
		{
			source.RefreshState();
		}
	}
}
