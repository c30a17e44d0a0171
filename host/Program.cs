/*
 * Runs the game from standard input. Main builds the scene named by the first argument, or the
 * prologue's first part, then reads one command a line and passes it to Run, which drives the
 * Engine. The loop ends on quit, at end of input or when the Engine asks to quit; a malformed
 * command only prints a usage hint.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: does the engine's part for the game's scripts. It builds the named scene, runs frames
// of 1/60 s and reads commands from standard input, one a line.
public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Start(args.Length > 0 ? args[0] : "Scene_02_Prologue_Part1");

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}

			try
			{
				if (!Run(words))
				{
					break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line + " (press KEY..., hold KEY... SECONDS, wait SECONDS, screen, quit)");
			}
		}

		if (Engine.QuitRequested)
		{
			Console.WriteLine("Application.Quit");
		}
		return 0;
	}

	/// <summary>
	/// Runs one command; false ends the program.
	/// </summary>
	public static bool Run(string[] words)
	{
		switch (words[0])
		{
			case "press":
				for (int i = 1; i < words.Length; i++)
				{
					KeyCode key = Key(words[i]);
					Engine.SetKey(key, true);
					// Down for one frame and up the next, so each key is a separate press: "press
					// a a" presses twice.
					Engine.Step();
					Engine.SetKey(key, false);
					Engine.Step();
				}
				return true;
			case "hold":
				// Every word between the command and the last is a key, so "hold left jump 2"
				// holds both keys for 2 s. A bare "hold" throws on the range and is caught in
				// Main.
				KeyCode[] held = Array.ConvertAll(words[1..^1], Key);
				Array.ForEach(held, key => Engine.SetKey(key, true));
				Engine.Run(Seconds(words[words.Length - 1]));
				Array.ForEach(held, key => Engine.SetKey(key, false));
				Engine.Step();
				return true;
			case "wait":
				Engine.Run(Seconds(words[1]));
				return true;
			case "screen":
				Console.Write(Scenes.Screen());
				return true;
			case "quit":
				return false;
			default:
				throw new ArgumentException(words[0]);
		}
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static float Seconds(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
