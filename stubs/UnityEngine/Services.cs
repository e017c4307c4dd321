// Stand-in for the engine's static services (UnityEngine): Application, PlayerPrefs kept in a file,
// Time, Random, Debug, Input fed by the host, Screen, trigger checks, Physics2D picking, GUI, WWW,
// the Android bridge, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public sealed class Application
	{
		public static bool isEditor { get { return false; } }
		/// <summary>Set by the host (online/offline).</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.SceneName(index); }
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
		public static void Quit() { Console.WriteLine("[quit]"); }
		internal static void Reset()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevel = -1; loadedLevelName = "";
		}
	}

	/// <summary>Values are kept in a JSON file, so they survive a restart of the start.</summary>
	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> values;
		/// <summary>The file; GAME_PREFS names it, else it sits beside the program.</summary>
		public static string FilePath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(AppContext.BaseDirectory, "game.prefs.json");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, "i" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		/// <summary>For tests that point the prefs at another file.</summary>
		public static void Reload() { values = null; }
	}

	public sealed class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static void Advance(float dt) { deltaTime = dt; time += dt; realtimeSinceStartup += dt; }
		internal static void Reset() { deltaTime = 0; time = 0; realtimeSinceStartup = 0; }
	}

	public sealed class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public enum KeyCode { None, Escape, Return, Backspace, Space, K, Menu }

	/// <summary>Fed by the host before each frame: two fingers (the first is the mouse), keys, tilt, typed text.</summary>
	public sealed class Input
	{
		static readonly bool[] down = new bool[2], wasDown = new bool[2];
		static readonly Vector2[] at = new Vector2[2];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), hadKeys = new HashSet<KeyCode>();

		public static void SetFinger(int finger, bool isDown, Vector2 position) { down[finger] = isDown; at[finger] = position; }
		public static void SetKey(KeyCode key, bool isDown) { if (isDown) keys.Add(key); else keys.Remove(key); }
		public static void SetAcceleration(Vector3 value) { acceleration = value; }
		public static void Type(string text) { inputString += text; }

		public static Vector3 mousePosition { get { return at[0]; } }
		public static bool GetMouseButton(int button) { return down[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button] && !wasDown[button]; }
		public static bool GetMouseButtonUp(int button) { return !down[button] && wasDown[button]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !hadKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && hadKeys.Contains(key); }
		public static Vector3 acceleration { get; private set; }
		public static string inputString { get; private set; } = "";
		public static int touchCount { get { return down.Count(d => d); } }
		/// <summary>The finger's position and whether it is down now and was in the frame before.</summary>
		internal static Vector2 Finger(int finger, out bool isDown, out bool wasDownBefore)
		{
			isDown = down[finger]; wasDownBefore = wasDown[finger];
			return at[finger];
		}

		internal static void BeginFrame() { }
		internal static void EndFrame()
		{
			Array.Copy(down, wasDown, 2);
			hadKeys.Clear(); hadKeys.UnionWith(keys);
			inputString = "";
		}
		internal static void Reset()
		{
			Array.Clear(down); Array.Clear(wasDown); keys.Clear(); hadKeys.Clear();
			acceleration = Vector3.zero; inputString = "";
		}
	}

	public sealed class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	/// <summary>Trigger overlaps of enabled 3D colliders, checked once a frame and sent to both objects.</summary>
	internal static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void CheckTriggers()
		{
			var all = ((Collider[])Object.FindObjectsOfType(typeof(Collider))).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && Overlap(all[i].bounds, all[j].bounds))
						now.Add((all[i], all[j]));
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
				if (Live(pair.Item1) && Live(pair.Item2)) Tell(pair, "OnTriggerExit");
			touching = now;
		}
		/// <summary>A collider that was turned off, or whose object was, leaves without an exit message, as in the engine.</summary>
		static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }
		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}
		static void Tell((Collider, Collider) pair, string message)
		{
			foreach (Component c in pair.Item1.gameObject.components.ToList()) if (c.awoken && !c.destroyed) Engine.Send(c, message, pair.Item2);
			foreach (Component c in pair.Item2.gameObject.components.ToList()) if (c.awoken && !c.destroyed) Engine.Send(c, message, pair.Item1);
		}
		internal static void Reset() { touching.Clear(); }

		/// <summary>The object of the collider Pick finds, or null.</summary>
		internal static GameObject PickObject(Vector2 p, int layerMask = -1)
		{
			Collider hit = Pick(p, layerMask);
			return hit != null ? hit.gameObject : null;
		}

		/// <summary>The nearest (smallest z) enabled collider of a live object on a layer of the mask, and seen by a camera that is on, whose box holds the point in x and y.</summary>
		internal static Collider Pick(Vector2 p, int layerMask = -1)
		{
			layerMask &= ((Camera[])Object.FindObjectsOfType(typeof(Camera))).Where(c => c.enabled).Aggregate(0, (seen, c) => seen | c.cullingMask);
			return ((Collider[])Object.FindObjectsOfType(typeof(Collider)))
				.Where(c => { Bounds b = c.bounds; return c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; })
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}
	public sealed class Physics2D
	{
		/// <summary>With a zero direction: the nearest enabled Collider2D under the point on a layer of the mask.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hit = ((Collider2D[])Object.FindObjectsOfType(typeof(Collider2D)))
				.Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(origin))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			return new RaycastHit2D { collider = hit };
		}
	}

	public class GUI
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		internal static void BeginFrame() { matrix = Matrix4x4.identity; }
		public static void Box(Rect position, string text) { }
		/// <summary>True in the frame the pointer goes down inside the rect, placed by GUI.matrix (GUI y runs down).</summary>
		public static bool Button(Rect position, string text)
		{
			if (!Input.GetMouseButtonDown(0)) return false;
			Vector2 p = Input.mousePosition;
			p.y = Screen.height - p.y;
			Vector2 from = matrix.Apply(new Vector2(position.x, position.y)), to = matrix.Apply(new Vector2(position.x + position.width, position.y + position.height));
			return p.x >= from.x && p.x < to.x && p.y >= from.y && p.y < to.y;
		}
	}
	public class GUILayout
	{
		public static void Label(string text) { }
	}

	/// <summary>A real GET of http and https URLs in the background, isDone when it ends; a file URL is read at once.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> fetch;
		public string url { get; private set; }
		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) fetch = Task.FromException<byte[]>(new ArgumentException("malformed URL"));
			else if (uri.IsFile)
			{
				try { fetch = Task.FromResult(File.ReadAllBytes(uri.LocalPath)); }
				catch (Exception e) { fetch = Task.FromException<byte[]>(e); }
			}
			else fetch = client.GetByteArrayAsync(uri);
		}
		public bool isDone { get { return fetch.IsCompleted; } }
		public string error { get { return fetch.IsFaulted ? fetch.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return isDone && error == null ? fetch.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(8, 8) { name = url }; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		public void Dispose() { }
	}

	/// <summary>The Android bridge: each call is printed. The game's activity has no ad network here:
	/// its interstitial answers, as the activity does when it has none, with a message to the ad object.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected string path;
		public AndroidJavaObject(string path) { this.path = path; }
		public void CallStatic(string method, params object[] args)
		{
			Console.WriteLine("[android] " + path + "." + method + "(" + string.Join(", ", args) + ")");
			GameObject ads = GameObject.Find("StartAppPrefab(Clone)");
			if (path.EndsWith(".currentActivity") && method == "showInterstitial" && ads != null)
				Engine.SendMessage(ads, "OnAmazonInterstitialFailed", "no ad");
		}
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public FieldType GetStatic<FieldType>(string field)
		{
			return (FieldType)(object)new AndroidJavaObject(path + "." + field);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
