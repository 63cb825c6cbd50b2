/*
 * Static helpers: file checks, parsing and comma-list formatting in invariant culture so files
 * read the same on every locale, time strings and the current Unix time.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Utils
{
	public static string GetStreamingAssetsPath()
	{
		return Application.streamingAssetsPath + "/";
	}

	public static void DeleteFile(string path)
	{
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	public static bool CheckFileExist(string path)
	{
		return File.Exists(path);
	}

	/// <summary>
	/// Maps value from [inMin, inMax] onto [outMin, outMax], clamped at the ends.
	/// </summary>
	public static float ClampScale(float value, float inMin, float inMax, float outMin, float outMax)
	{
		// Value 15 in [10, 20] mapped onto [0, 100] gives 50; 25 clamps to 100 and 5 to 0.
		return outMin + (outMax - outMin) * Math.Clamp((value - inMin) / (inMax - inMin), 0f, 1f);
	}

	public static bool isNull(string s)
	{
		return string.IsNullOrEmpty(s);
	}

	public static int parseInt(string s)
	{
		int value;
		// Null, empty or unparsable input gives 0 instead of throwing, so a bad field reads as
		// zero.
		return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static float parseFloat(string s)
	{
		float value;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
	}

	/// <summary>
	/// "r,g,b,a", as shaderDataNew.txt holds colours.
	/// </summary>
	public static Color StringToColor(string s)
	{
		// Fewer than four parts throws IndexOutOfRangeException; a fifth part and beyond is
		// ignored.
		string[] parts = s.Split(',');
		return new Color(parseFloat(parts[0]), parseFloat(parts[1]), parseFloat(parts[2]), parseFloat(parts[3]));
	}

	public static string ColorToString(Color c)
	{
		return Join(c.r, c.g, c.b, c.a);
	}

	/// <summary>
	/// "x,y".
	/// </summary>
	public static Vector2 StringToVector2(string s)
	{
		string[] parts = s.Split(',');
		return new Vector2(parseFloat(parts[0]), parseFloat(parts[1]));
	}

	public static string Vector2ToString(Vector2 v)
	{
		return Join(v.x, v.y);
	}

	private static string Join(params float[] values)
	{
		// Invariant culture keeps "." as the decimal mark, so the output reads back through
		// parseFloat.
		return string.Join(",", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// "hh:mm:ss".
	/// </summary>
	public static string FormatTimeWithHour(long seconds)
	{
		// 3725 gives "01:02:05"; hours are not wrapped, so 100 hours gives three digits.
		return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
	}

	/// <summary>
	/// "mm:ss".
	/// </summary>
	public static string FormatTimeWithMinute(int seconds)
	{
		// 125 gives "02:05"; minutes are not wrapped at 60, so 3600 gives "60:00".
		return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static long GetTimeNow()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
}
