// Does Unity's part: registers the scene and prefab builders, loads scenes, runs frames and hands
// the player's input (the typed commands) to the engine stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	public class Game
	{
		public Game(string prefsPath)
		{
			ResetStatics();
			Engine.Reset();
			FB.Reset();
			PlayerPrefs.path = prefsPath;
			PlayerPrefs.Reload();
			Resources.root = FindResources();
			Engine.sceneBuilders.Clear();
			Engine.prefabBuilders.Clear();
			Resources.folders.Clear();
			Resources.clipLengths.Clear();
			Builders.Register();
		}

		public bool Quit { get { return Engine.quitRequested; } }
		public string Scene { get { return Engine.loadedLevel; } }

		public void Start() { Engine.LoadLevelNow("Intro"); }

		/// <summary>Starts the program over at a scene of its own choosing (a test's shortcut past the intro).</summary>
		public void Start(string scene) { Engine.LoadLevelNow(scene); }

		static string FindResources()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				if (Directory.Exists(Path.Combine(dir.FullName, "Resources"))) return Path.Combine(dir.FullName, "Resources");
			return "Resources";
		}

		static List<(FieldInfo field, object value)> pristine;

		/// <summary>
		/// A fresh program: every static field of the game's scripts back to the value it had before
		/// any script ran (a copy of it, so that nothing one run changes reaches the next).
		/// </summary>
		static void ResetStatics()
		{
			if (pristine == null)
			{
				pristine = new List<(FieldInfo, object)>();
				foreach (Type type in typeof(ComData).Assembly.GetTypes())
				{
					if (type.IsGenericTypeDefinition) continue;
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) pristine.Add((f, Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance))));
				}
			}
			foreach (var (field, value) in pristine) field.SetValue(null, Copy(value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
		}

		static object Copy(object value, Dictionary<object, object> done)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (done.TryGetValue(value, out object copied)) return copied;
			if (value is Array array)
			{
				var a = (Array)array.Clone();
				done[value] = a;
				if (!array.GetType().GetElementType().IsPrimitive)
					for (int i = 0; i < a.Length; i++) a.SetValue(Copy(array.GetValue(i), done), i);
				return a;
			}
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
			done[value] = copy;
			for (Type t = value.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, Copy(f.GetValue(value), done));
			return copy;
		}

		public void Command(string line)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			switch (w[0])
			{
				case "wait": Wait(Number(w[1])); break;
				case "send": Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null); break;
				case "key": Press(w[1], 0); break;
				case "hold": Press(w[1], Number(w[2])); break;
				case "button": Press(w[1], 0); break;
				case "axis": Axis(w[1], Number(w[2])); break;
				case "touch": Touch(w[1]); break;
				case "show": Console.Write(Show()); break;
				case "quit": Engine.quitRequested = true; break;
				default: throw new ArgumentException("unknown command " + w[0]);
			}
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		public void Wait(float seconds) { Engine.Run(seconds); }

		/// <summary>AndroidManager's messages: the Java activity's answers, which no player's input gives.</summary>
		static readonly string[] javaMessages = { "PurchaseOK", "PurchaseCancel", "PurchaseResult", "CharacterPurcahseState", "ApplicationQuit", "LabelLog" };

		/// <summary>What an NGUI button does: SendMessage to the active object of that name (or its clone).</summary>
		public void Send(string objectName, string method, string arg = null)
		{
			if (Array.IndexOf(javaMessages, method) >= 0) throw new ArgumentException(method + " is the Java activity's answer, not the player's");
			GameObject go = Find(objectName);
			if (arg == null) go.SendMessage(method, SendMessageOptions.RequireReceiver);
			else go.SendMessage(method, Argument(go, method, arg), SendMessageOptions.RequireReceiver);
			Engine.EndOfFrame();
		}

		static object Argument(GameObject go, string method, string arg)
		{
			foreach (Component c in go.components)
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == method && m.GetParameters().Length == 1)
					{
						Type t = m.GetParameters()[0].ParameterType;
						if (t == typeof(GameObject)) return Find(arg);
						if (t == typeof(string)) return arg;
						return Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
					}
			if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
			if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
			if (bool.TryParse(arg, out bool b)) return b;
			return arg;
		}

		public static GameObject Find(string name)
		{
			GameObject go = GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
			if (go == null) throw new ArgumentException("no active object " + name);
			return go;
		}

		/// <summary>Presses a key or button for one frame, or holds it for some seconds, then releases it.</summary>
		public void Press(string name, float seconds)
		{
			Input.down.Add(name);
			Input.held.Add(name);
			Engine.Frame();
			if (seconds > 0) Engine.Run(seconds);
			Input.held.Remove(name);
			Input.up.Add(name);
			Engine.Frame();
		}

		public void Axis(string name, float value)
		{
			Input.axes[name] = value;
			Input.down.Add(name);
			Engine.Frame();
		}

		/// <summary>The player runs into the object: OnTriggerEnter on both sides (the physics' part).</summary>
		public void Touch(string objectName)
		{
			GameObject target = Find(objectName);
			GameObject player = GameObject.FindWithTag("Player");
			Collider targetCollider = (Collider)target.GetComponent(typeof(Collider)) ?? (Collider)target.AddComponent(typeof(BoxCollider));
			Collider playerCollider = (Collider)player.GetComponent(typeof(Collider)) ?? (Collider)player.AddComponent(typeof(BoxCollider));
			target.SendMessage("OnTriggerEnter", playerCollider, SendMessageOptions.DontRequireReceiver);
			player.SendMessage("OnTriggerEnter", targetCollider, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
		}

		/// <summary>The screen's part: the active objects, with each label's text.</summary>
		public string Show()
		{
			var sb = new StringBuilder("[" + Scene + "]\n");
			foreach (GameObject go in Engine.SceneObjects())
				if (go.transform.parent == null) Show(go.transform, 0, sb);
			return sb.ToString();
		}

		static void Show(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf) return;
			sb.Append(' ', depth * 2).Append(t.name);
			UILabel label = t.GetComponent<UILabel>();
			if (label != null) sb.Append(": ").Append(label.text);
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
		}

		/// <summary>The text of the active label of that name (what the screen shows there).</summary>
		public string Label(string name)
		{
			UILabel label = Find(name).GetComponent<UILabel>();
			return label == null ? null : label.text;
		}

		public IList<string> Errors { get { return Engine.errors; } }
	}
}
