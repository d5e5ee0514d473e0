using UnityEngine;

/// <summary>
/// Plays effects and music through two AudioSources on one object kept across scenes. The mute flags
/// are kept in PlayerPrefs, so they outlive the program.
/// </summary>
public static class SoundManager
{
	static AudioSource musicSource;
	static AudioSource soundSource;

	static void Init()
	{
		if (musicSource && soundSource)
		{
			return;
		}
		GameObject go = new GameObject("SoundManager");
		Object.DontDestroyOnLoad(go);
		musicSource = go.AddComponent<AudioSource>();
		musicSource.loop = true;
		musicSource.mute = GetMusicMuted();
		soundSource = go.AddComponent<AudioSource>();
		soundSource.mute = GetSoundMuted();
	}

	public static void PlaySound(AudioClip clip)
	{
		Init();
		soundSource.PlayOneShot(clip);
	}

	public static void PlaySound(string name)
	{
		PlaySound(Resources.Load<AudioClip>(name));
	}

	public static void PlayMusic(string name)
	{
		Init();
		musicSource.clip = Resources.Load<AudioClip>(name);
		musicSource.Play();
	}

	public static void SetSoundVolume(float volume)
	{
		Init();
		soundSource.volume = volume;
	}

	public static bool GetMusicMuted()
	{
		return PlayerPrefs.GetInt("musicMuted") == 1;
	}

	public static void SetMusicMuted(bool muted)
	{
		PlayerPrefs.SetInt("musicMuted", muted ? 1 : 0);
		Init();
		musicSource.mute = muted;
	}

	public static bool GetSoundMuted()
	{
		return PlayerPrefs.GetInt("soundMuted") == 1;
	}

	public static void SetSoundMuted(bool muted)
	{
		PlayerPrefs.SetInt("soundMuted", muted ? 1 : 0);
		Init();
		soundSource.mute = muted;
	}
}
