// Stand-in for the Unity engine: text assets read from Resources/ beside the program, JSON, and the log.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		// Resources/<path>.txt as a TextAsset, or null.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/') + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	// Public fields, as Unity's serializer takes them; bad JSON is an ArgumentException, as in Unity.
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T>(string json)
		{
			try
			{
				return JsonSerializer.Deserialize<T>(json, options);
			}
			catch (JsonException exception)
			{
				throw new ArgumentException(exception.Message, exception);
			}
		}
	}

	// Each message is a line on standard output.
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
