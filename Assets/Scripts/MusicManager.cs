using UnityEngine;

/// <summary>
/// The background music switch. The engine stand-in has no audio, so the switch is kept and logged.
/// </summary>
public class MusicManager
{
	public static bool isMusicOn = true;

	public static void SetMusicOn(bool on)
	{
		isMusicOn = on;
		Debug.Log("music " + (on ? "on" : "off"));
	}
}
