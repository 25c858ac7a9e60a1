// Plain stand-in for the Unity 4 engine (not Unity's code): time, input, screen, saved preferences,
// resources, the application, logging, physics queries and the small value types the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		internal static bool inFixedStep;
		internal static float step;

		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime * scale : step * scale; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

		internal static void Advance(float seconds)
		{
			step = seconds;
			time += seconds * scale;
			realtimeSinceStartup += seconds;
		}

		internal static void Reset()
		{
			time = 0;
			realtimeSinceStartup = 0;
			scale = 1;
			step = 0;
		}
	}

	public enum KeyCode { None, DownArrow, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
		public int tapCount { get; internal set; }
	}

	/// <summary>Input state that the host sets for one frame (or holds over several).</summary>
	public static class Input
	{
		internal static readonly HashSet<string> down = new HashSet<string>(), held = new HashSet<string>(), up = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] touchList = new Touch[0];

		public static Touch[] touches { get { return touchList; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }

		internal static void Clear()
		{
			down.Clear();
			up.Clear();
			axes.Clear();
			touchList = new Touch[0];
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }
	public enum ScreenOrientation { Unknown, Portrait }

	public static class Screen
	{
		/// <summary>
		/// The width is fixed at 720 here, unlike Unity, where Screen.width gives the real size of
		/// the screen or window.
		/// </summary>
		public static int width { get { return 720; } }
		/// <summary>
		/// The height is fixed at 1280 here, unlike Unity, which reports the real screen height.
		/// </summary>
		public static int height { get { return 1280; } }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}

	/// <summary>Preferences kept in a file, so that saved progress survives a restart of the host.</summary>
	public static class PlayerPrefs
	{
		internal static string path = "playerprefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
					}
				return values;
			}
		}

		/// <summary>Reads the file again at the next access (a new start of the program).</summary>
		internal static void Reload() { values = null; }

		static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Key + "\t" + pair.Value.Replace("\\", "\\\\").Replace("\n", "\\n"));
			File.WriteAllLines(path, lines);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		/// <summary>
		/// Every setter here writes the whole file at once, unlike Unity, which keeps changes in
		/// memory until PlayerPrefs.Save or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }

		internal static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}

		internal static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
		public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AnimationClip : Object { public float length { get; internal set; } }
	public class AudioClip : Object { public float length { get; internal set; } }

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	/// <summary>
	/// Resources: data tables from the Resources folder, prefabs from the host's builders, and a
	/// blank placeholder for art, sounds and animations, which are not shipped (an animation clip
	/// gets the length the host gives its name).
	/// </summary>
	public static class Resources
	{
		internal static string root = "Resources";
		internal static readonly Dictionary<string, string[]> folders = new Dictionary<string, string[]>();
		internal static readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Transform))
			{
				GameObject prefab = Engine.Prefab(path);
				if (prefab == null) Debug.LogWarning("Resources.Load: no prefab " + path);
				return systemTypeInstance == typeof(Transform) && prefab != null ? prefab.transform : prefab;
			}
			if (systemTypeInstance == typeof(TextAsset))
			{
				string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
				string file = Path.GetFileName(path);
				if (!Directory.Exists(dir)) return null;
				foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
					if (Path.GetFileNameWithoutExtension(candidate) == file)
						return new TextAsset { name = file, text = File.ReadAllText(candidate) };
				return null;
			}
			// A type other than GameObject, Transform or TextAsset gives a new blank object named
			// after the last path segment, even for a path with no asset, unlike Unity, which
			// loads the stored asset or returns null.
			var placeholder = (Object)Activator.CreateInstance(systemTypeInstance);
			placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
			if (placeholder is AnimationClip clip && clipLengths.TryGetValue(clip.name, out float length)) clip.length = length;
			return placeholder;
		}

		/// <summary>The placeholders of a folder whose asset names the host registered.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var found = new List<Object>();
			if (path != null && folders.TryGetValue(path, out string[] names))
				foreach (string name in names) found.Add(Load(path + "/" + name, systemTypeInstance));
			return found.ToArray();
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// Frees nothing and returns a new AsyncOperation, unlike Unity, which unloads assets no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer here, so any branch for Android or iPhone never runs under this stub.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			Engine.pendingLevel = levelName;
			return new AsyncOperation();
		}

		/// <summary>
		/// Only sets a flag for the host, unlike Unity, where Quit closes the player.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }

		public static void OpenURL(string url)
		{
			Engine.lastOpenedURL = url;
			Debug.Log("[open] " + url);
		}
	}

	public class YieldInstruction { }
	public class AsyncOperation : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.log("[warning] " + message); }
		public static void LogError(object message) { Engine.log("[error] " + message); }
		/// <summary>
		/// Draws nothing here, unlike Unity, which draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Player", "Coin", "HideCoin", "Item", "Burst", "Strike" };

		/// <summary>
		/// Layer names come from this fixed list, unlike Unity, which reads the project's layer
		/// settings.
		/// </summary>
		public static int NameToLayer(string layerName) { return layers.IndexOf(layerName); }
	}

	/// <summary>
	/// Physics queries answered from the colliders' bounds. The only simulation: after FixedUpdate
	/// a body that is not kinematic moves by its velocity (gravity is the scripts' own AddForce) and,
	/// falling, lands on the top of a collider below its position.
	/// </summary>
	public static class Physics
	{
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				Rigidbody body = go.activeInHierarchy ? go.rigidbody : null;
				if (body == null || body.isKinematic) continue;
				Vector3 from = go.transform.position, v = body.velocity;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				Vector3 to = from + v * dt;
				if (v.y < 0)
					foreach (Collider c in Colliders(~0))
					{
						Bounds b = c.bounds;
						if (Within(c.transform, go.transform) || to.x < b.min.x || to.x > b.max.x || to.z < b.min.z || to.z > b.max.z) continue;
						if (b.max.y <= from.y + 1e-4f && b.max.y >= to.y)
						{
							to.y = b.max.y;
							body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
						}
					}
				go.transform.position = to;
			}
		}

		static bool Within(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed) yield return col;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			Vector3 d = direction * (1 / direction.magnitude);
			foreach (Collider c in Colliders(~0))
			{
				Bounds b = c.bounds;
				if (Inside(b, origin)) continue;
				float near = 0, far = distance;
				if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)
					&& Slab(origin.z, d.z, b.min.z, b.max.z, ref near, ref far)) return true;
			}
			return false;
		}

		static bool Inside(Bounds b, Vector3 p)
		{
			return p.x > b.min.x && p.x < b.max.x && p.y > b.min.y && p.y < b.max.y && p.z > b.min.z && p.z < b.max.z;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, ~0); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				var closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				if (Vector3.Distance(closest, position) <= radius) found.Add(c);
			}
			return found.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
