// Stand-in for the Unity engine: the application's settings, and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		// The folder named by GAME_DATA_PATH, else "save" beside the program.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				path = string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "save") : path;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Follows the LANG environment variable.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string language = Environment.GetEnvironmentVariable("LANG") ?? "";
				// Only Portuguese or English comes back: any other LANG, or none, gives English,
				// where Unity reports the system's own language.
				return language.StartsWith("pt", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Portuguese : SystemLanguage.English;
			}
		}

		public static void Quit()
		{
			// Only sets the flag, and nothing closes here, unlike Unity's player, which quits.
			Engine.QuitRequested = true;
		}
	}

	// Written to the persistent data folder on each Set.
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		public static int GetInt(string key, int defaultValue)
		{
			return Read().TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Write(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static string GetString(string key, string defaultValue)
		{
			return Read().TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Write(key, value);
		}

		static Dictionary<string, string> Read()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}

		static void Write(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
		}
	}
}
