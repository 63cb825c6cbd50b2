using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The Unity player's part: boots the game, runs frames and turns typed commands into touches,
/// the back key and waiting.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.Reset();
		Scenes.Register();
		Scenes.Boot();
		Host.Run(1f);
		Console.WriteLine(Host.Show());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			string ui = null;
			switch (words[0])
			{
			case "click":
				if (words.Length < 2 || !Host.Click(words[1]))
				{
					Console.WriteLine("nothing enabled to click is named so");
					continue;
				}
				Host.Run(0.5f);
				break;
			case "back":
				Host.PressKey(KeyCode.Escape);
				Host.Run(0.5f);
				break;
			case "wait":
				float seconds = 1f;
				if (words.Length > 1 && !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					Console.WriteLine("wait takes a number of seconds");
					continue;
				}
				// Frames at the player's pace, so downloads and unpacking in threads keep up.
				for (float t = 0f; t < seconds - 1e-4f; t += 1f / 30f)
				{
					Host.Step();
					Thread.Sleep(33);
				}
				break;
			case "show":
				ui = Host.Show();
				break;
			case "quit":
				return;
			default:
				Console.WriteLine("commands: click NAME, back, wait SECONDS, show, quit");
				continue;
			}
			if (ui == null)
			{
				ui = Host.Show();
				int lines = ui.Split('\n').Length;
				if (lines > 80)
				{
					ui = "(" + lines + " lines; type show)";
				}
			}
			Console.WriteLine(ui);
			if (Host.HasQuit)
			{
				return;
			}
		}
	}
}
