using UnityEngine;

/// <summary>
/// Plays the UI sounds while sound is on. The engine stand-in has no audio, so a played sound is
/// logged.
/// </summary>
public class SoundManager
{
	public enum SOUND_TYPE
	{
		Button_Press
	}

	public static void PlaySound(int id)
	{
		PlaySound(id, true, false);
	}

	public static void PlaySound(Sound sound)
	{
		PlaySound((int)sound);
	}

	public static void PlaySound(int id, bool once, bool loop)
	{
		if (GamePreferences.Instance.IsSoundOn)
		{
			Debug.Log("sound " + id + (loop ? " loop" : ""));
		}
	}
}
