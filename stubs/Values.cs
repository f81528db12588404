// Stand-in for Unity's value types and static services (UnityEngine): plain, not rebuilt. Vectors,
// colours, maths, random numbers, time, keys, the log, the device's settings and saved preferences
// (PlayerPrefs, written through to a file in Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static float value { get { return (float)random.NextDouble(); } }

		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { A, K, L }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
		/// <summary>
		/// True on every frame the key is in the host's set, just like GetKey, unlike Unity, where
		/// GetKeyDown is true only on the frame the key goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key); }
	}

	public static class Debug
	{
		private static void Write(string kind, object message)
		{
			string line = kind + message;
			EngineHost.Log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write(string.Empty, message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
	}

	public enum SystemLanguage { Arabic, Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// A fixed value unless code assigns it, unlike Unity, which reports the device's
		/// connection state.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string persistentDataPath { get; internal set; } = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TileGame");

		/// <summary>The machine's language, as Unity names it; English where Unity has no name for it.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				var culture = CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
					culture = culture.Parent;
				// A culture with no matching name gives English here, unlike Unity, which gives
				// SystemLanguage.Unknown.
				return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.English;
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 unless code assigns it, unlike Unity's read-only report of the screen's
		/// width.
		/// </summary>
		public static int width = 1280;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always true unless assigned, unlike Unity, which reports what the graphics device
		/// supports.
		/// </summary>
		public static bool supportsShadows = true;
	}

	public static class QualitySettings
	{
		public static int level { get; private set; }

		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> data;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return data;
			}
		}

		internal static void Reload() { data = null; }

		private static void Set(string key, string value)
		{
			Data[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			// Every set writes the whole table to the file at once, whereas Unity writes
			// preferences to disk on PlayerPrefs.Save or when the application quits.
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data));
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Data.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data.TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Data.TryGetValue(key, out var v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal string scene;
		internal bool isDone;
		public bool allowSceneActivation = true;

		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}
