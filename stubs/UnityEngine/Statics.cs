// Stand-in of the Unity engine (UnityEngine), from the game's callers: clock, prefs, screen, log, input, resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		/// <summary>
		/// Save does nothing here and the values live only in memory for the process, unlike Unity,
		/// which writes them to disk.
		/// </summary>
		public static void Save() { }
		internal static void DeleteAll() => values.Clear();
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static Resolution[] resolutions { get; set; } // set: host side
		public static Resolution currentResolution { get; private set; }
		public static int width => currentResolution.width;
		public static int height => currentResolution.height;
		public static bool fullScreen { get; set; }

		static Screen() => Reset();

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			currentResolution = new Resolution { width = width, height = height };
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			SetResolution(1920, 1080, false);
			resolutions = new[] { currentResolution };
		}
	}

	public static class Application
	{
		static readonly string defaultDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in-" + Environment.ProcessId);

		public static bool isPlaying { get; set; } = true; // set: host side
		/// <summary>
		/// version is fixed at 1.0 here, unlike Unity, which returns the project's version.
		/// </summary>
		public static string version => "1.0";
		public static string persistentDataPath { get; set; }

		static Application()
		{
			AppDomain.CurrentDomain.ProcessExit += (s, e) => Delete();
			Reset();
		}

		static void Delete()
		{
			if (Directory.Exists(defaultDataPath) == true)
				Directory.Delete(defaultDataPath, true);
		}

		internal static void Reset()
		{
			Delete();
			persistentDataPath = Directory.CreateDirectory(defaultDataPath).FullName;
			isPlaying = true;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Log writes to the standard error stream with a prefix and ignores context, unlike Unity,
		/// which logs to its console.
		/// </summary>
		public static void Log(object message, Object context = null) => Console.Error.WriteLine("[Log] " + message);
		public static void LogWarning(object message, Object context = null) => Console.Error.WriteLine("[Warning] " + message);
		public static void LogError(object message, Object context = null) => Console.Error.WriteLine("[Error] " + message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogException(Exception e) => Console.Error.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + (e.InnerException == null ? "" : " ---> " + e.InnerException.Message));
	}

	public static class Input
	{
		static Dictionary<string, bool> keys = new Dictionary<string, bool>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// An unknown key or axis name gives false or 0 here, unlike Unity, which throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetKey(string name) => keys.TryGetValue(name, out bool down) && down;
		public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
		public static void SetKey(string name, bool down) => keys[name] = down; // this and SetAxis: host side
		public static void SetAxis(string name, float value) => axes[name] = value;

		internal static void Clear()
		{
			keys.Clear();
			axes.Clear();
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// Assets are read from plain files in a Resources folder beside the program, and types
			// other than TextAsset are filled from JSON, unlike Unity, which loads built assets.
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			return file == null ? null : Make<T>(file);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(Make<T>).ToArray() : new T[0];
		}

		static T Make<T>(string file) where T : Object
		{
			string text = File.ReadAllText(file);
			Object asset;
			if (typeof(T) == typeof(TextAsset))
				asset = new TextAsset { text = text };
			else
			{
				asset = ScriptableObject.CreateInstance(typeof(T));
				JsonConvert.PopulateObject(text, asset);
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			return (T)asset;
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
	}

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }
}
