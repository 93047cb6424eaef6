/*
 * Plays one-shot sound effects on one AudioSource that lives across scenes. The SFX switch starts
 * from the saved setting (read again when the data folder changes) and, while it is off, nothing
 * is played. Callers save the setting themselves after ToggleEnableSFX.
 */
using UnityEngine;

public static class SoundManager
{
	static AudioSource source;
	static bool sfxEnabled;
	static string settingFolder;

	public static bool IsSFXEnabled()
	{
		if (settingFolder != Application.persistentDataPath)
		{
			settingFolder = Application.persistentDataPath;
			sfxEnabled = Creeps1FileIO.GetSFXEnabled() != 0;
		}
		return sfxEnabled;
	}

	public static void ToggleEnableSFX()
	{
		sfxEnabled = !IsSFXEnabled();
	}

	//	soundTable and pitchTable, when given, hold clips and pitches of which one is picked at
	//	random in place of clip and pitch; the pitch never goes below minPitch.
	public static void PlayOneShot(AudioClip clip, float volume = 1.0f, float pitch = 1.0f, float[] pitchTable = null, AudioClip[] soundTable = null, float minPitch = 0.0f)
	{
		if (!IsSFXEnabled())
		{
			return;
		}
		if (soundTable != null && soundTable.Length > 0)
		{
			clip = soundTable[Random.Range(0, soundTable.Length)];
		}
		if (clip == null)
		{
			return;
		}
		if (source == null)
		{
			GameObject soundObject = new GameObject("_SoundManager");
			Object.DontDestroyOnLoad(soundObject);
			source = soundObject.AddComponent<AudioSource>();
		}
		if (pitchTable != null && pitchTable.Length > 0)
		{
			pitch = pitchTable[Random.Range(0, pitchTable.Length)];
		}
		source.pitch = Mathf.Max(pitch, minPitch);
		source.PlayOneShot(clip, volume);
	}
}
