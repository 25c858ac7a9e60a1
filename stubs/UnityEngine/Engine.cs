// Plain stand-in for the Unity 4 engine (not Unity's code): the scene, the frame loop, Invoke,
// coroutines, messages by reflection, Instantiate and Destroy. The host program drives it through
// the internal members of Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		/// <summary>
		/// Each frame advances game time by exactly this step, whatever real time passes, whereas
		/// in Unity the frame length follows the actual frame rate.
		/// </summary>
		internal const float FrameStep = 0.02f;

		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		static List<GameObject> scene = new List<GameObject>();
		static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();

		internal static bool buildingAsset;
		static int deferring;
		internal static string loadedLevel = "";
		internal static string pendingLevel;
		internal static bool quitRequested;
		internal static string lastOpenedURL;
		internal static float fixedAccumulator;
		internal static readonly List<string> errors = new List<string>();
		internal static Action<string> log = Console.WriteLine;

		/// <summary>Forgets the scene, the prefabs built so far and all engine state (for a fresh start).</summary>
		internal static void Reset()
		{
			scene = new List<GameObject>();
			prefabs.Clear();
			destroyQueue.Clear();
			invocations.Clear();
			routines.Clear();
			pendingLevel = null;
			loadedLevel = "";
			quitRequested = false;
			lastOpenedURL = null;
			errors.Clear();
			Time.Reset();
			Input.Clear();
			Random.generator = new System.Random();
		}

		internal static List<GameObject> SceneObjects() { return new List<GameObject>(scene); }
		internal static void AddToScene(GameObject go) { scene.Add(go); }
		internal static void RemoveFromScene(GameObject go) { scene.Remove(go); }

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new ArgumentException("No component type " + name);
		}

		//---------------------------------------------------------------- scenes and prefabs

		/// <summary>Destroys the scene and runs the builder registered for the level name.</summary>
		internal static void LoadLevelNow(string name)
		{
			pendingLevel = null;
			// Every root object is destroyed and nothing is kept across the change of level,
			// unlike Unity, which keeps objects passed to DontDestroyOnLoad.
			foreach (GameObject go in SceneObjects()) if (go.transform.parent == null) DestroyNow(go);
			scene.Clear();
			invocations.Clear();
			routines.Clear();
			destroyQueue.Clear();
			if (!sceneBuilders.TryGetValue(name, out Action builder)) throw new ArgumentException("No scene " + name);
			loadedLevel = name;
			log("[scene] " + name);
			deferring++;
			try { builder(); }
			finally { deferring--; }
			foreach (GameObject go in SceneObjects()) if (go.transform.parent == null) Awaken(go);
		}

		/// <summary>The asset for a path: built once by its prefab builder, kept out of the scene.</summary>
		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			if (!prefabBuilders.TryGetValue(path, out Action<GameObject> builder)) return null;
			bool wasBuilding = buildingAsset;
			buildingAsset = true;
			deferring++;
			try
			{
				prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				prefabs[path] = prefab;
				builder(prefab);
			}
			finally
			{
				deferring--;
				buildingAsset = wasBuilding;
			}
			return prefab;
		}

		//---------------------------------------------------------------- lifecycle

		internal static void ComponentAdded(Component c)
		{
			if (deferring > 0 || c.owner.isAsset) return;
			if (c is MonoBehaviour mb && c.owner.activeInHierarchy) AwakeAndEnable(mb);
		}

		static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy) Messages.Call(mb, "OnEnable");
		}

		/// <summary>Awake and OnEnable for the active behaviours of a new hierarchy.</summary>
		internal static void Awaken(GameObject root)
		{
			foreach (Transform t in root.transform.Descendants())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) AwakeAndEnable(mb);
			}
		}

		internal static void ActivationChanged(GameObject root, bool active)
		{
			if (root.isAsset || deferring > 0) return;
			foreach (Transform t in root.transform.Descendants())
			{
				GameObject go = t.gameObject;
				if (go != root && !go.activeSelf) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (active) AwakeAndEnable(mb);
					else
					{
						routines.RemoveAll(r => r.owner == mb);
						if (mb.awoken && mb.enabled) Messages.Call(mb, "OnDisable");
					}
				}
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			destroyQueue.Add((obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			// Only GameObjects and components other than Transform are torn down. A Transform ends
			// in the last branch, which only marks it destroyed and leaves its object in place,
			// while Unity refuses to destroy a Transform and logs an error.
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				foreach (Transform t in new List<Transform>(go.transform.Descendants()))
				{
					foreach (Component c in t.gameObject.components.ToArray())
					{
						if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy");
						c.destroyed = true;
					}
					t.gameObject.destroyed = true;
					scene.Remove(t.gameObject);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && mb.owner.activeInHierarchy) Messages.Call(mb, "OnDisable");
					Messages.Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else obj.destroyed = true;
			invocations.RemoveAll(i => i.owner.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
		}

		//---------------------------------------------------------------- the frame

		/// <summary>Runs frames until the given game time (unscaled) has passed.</summary>
		internal static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		internal static void Frame()
		{
			Time.Advance(FrameStep);
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && IsLive(mb))
				{
					mb.started = true;
					Messages.Call(mb, "Start");
				}
			fixedAccumulator += FrameStep * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (MonoBehaviour mb in live) if (mb.started && IsLive(mb)) Messages.Call(mb, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			foreach (MonoBehaviour mb in live) if (mb.started && IsLive(mb)) Messages.Call(mb, "Update");
			RunInvocations();
			RunRoutines();
			foreach (MonoBehaviour mb in live) if (mb.started && IsLive(mb)) Messages.Call(mb, "LateUpdate");
			EndOfFrame();
			Input.Clear();
		}

		static bool IsLive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.owner.activeInHierarchy; }

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && mb.enabled && mb.awoken) list.Add(mb);
			return list;
		}

		internal static void EndOfFrame()
		{
			foreach (var entry in destroyQueue.ToArray())
				if (entry.time <= Time.time)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.target);
				}
			if (pendingLevel != null) LoadLevelNow(pendingLevel);
		}

		//---------------------------------------------------------------- Invoke

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invocations.Exists(i => i.owner == owner && i.method == method);
		}

		static void RunInvocations()
		{
			foreach (Invocation inv in invocations.ToArray())
			{
				if (inv.due > Time.time + 1e-5f || !invocations.Contains(inv) || inv.owner.destroyed) continue;
				if (inv.repeat >= 0) inv.due += Math.Max(inv.repeat, Time.fixedDeltaTime);
				else invocations.Remove(inv);
				Messages.Call(inv.owner, inv.method);
			}
		}

		//---------------------------------------------------------------- coroutines

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public float resumeAt;
			public Coroutine waitFor;
			public Coroutine handle;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var r = new Routine { owner = owner, name = name, handle = new Coroutine() };
			if (routine == null) { r.handle.done = true; return r.handle; }
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines.FindAll(r => r.owner == owner && r.name == name)) Finish(r);
		}

		static void Finish(Routine r)
		{
			r.handle.done = true;
			routines.Remove(r);
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r) || r.owner.destroyed) continue;
				if (r.waitFor != null && !r.waitFor.done) continue;
				if (r.resumeAt > Time.time + 1e-5f) continue;
				Step(r);
			}
		}

		static void Step(Routine r)
		{
			r.waitFor = null;
			r.resumeAt = 0;
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Report(e, r.owner, "coroutine");
					Finish(r);
					return;
				}
				if (!routines.Contains(r)) return;
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { r.stack.Push(nested); continue; }
				if (current is WaitForSeconds wait) r.resumeAt = Time.time + wait.seconds;
				else if (current is Coroutine other) r.waitFor = other;
				return;
			}
			Finish(r);
		}

		internal static void Report(Exception e, Object where, string what)
		{
			if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
			string text = "[error] " + what + " of " + (where == null ? "?" : where.GetType().Name + " on " + where.name) + ": " + e.GetType().Name + ": " + e.Message;
			errors.Add(text + "\n" + e.StackTrace);
			log(text);
		}
	}

	/// <summary>Calls of engine messages and SendMessage by reflection.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			var seen = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethod) continue;
					string key = m.GetParameters().Length + ":" + string.Join(",", Array.ConvertAll(m.GetParameters(), p => p.ParameterType.Name));
					if (seen.Add(key)) list.Add(m);
				}
			return cache[(type, name)] = list.ToArray();
		}

		static MethodInfo Match(Type type, string name, object value, bool hasValue)
		{
			MethodInfo noArgs = null;
			foreach (MethodInfo m in Find(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) noArgs = noArgs ?? m;
				else if (ps.Length == 1 && hasValue &&
					(value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					return m;
			}
			return noArgs;
		}

		/// <summary>Runs an engine message (Awake, Update, ...) when the behaviour declares it.</summary>
		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Match(mb.GetType(), name, null, false);
			if (m == null) return;
			try { m.Invoke(mb, null); }
			catch (Exception e) { Engine.Report(e, mb, name); }
		}

		internal static object Invoke(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Match(mb.GetType(), name, value, hasValue);
			if (m == null) return null;
			return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
		}

		/// <summary>SendMessage to every behaviour of an active game object; true when one received it.</summary>
		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy || go.isAsset)
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					MethodInfo m = Match(mb.GetType(), name, value, hasValue);
					if (m == null)
					{
						if (Find(mb.GetType(), name).Length > 0)
							Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the argument does not fit");
						continue;
					}
					received = true;
					try
					{
						// As Unity's: a message to a method returning IEnumerator starts it as a coroutine.
						object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
						if (result is IEnumerator routine) Engine.StartCoroutine(mb, routine, null);
					}
					catch (Exception e) { Engine.Report(e, mb, name); }
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}
	}

	/// <summary>Instantiate: a copy of a whole hierarchy whose references into itself point at the copy.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is GameObject g ? g : (original as Component)?.owner;
			if (source == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType());
				CopyFields(original, copy, o => o);
				copy.name = original.name;
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = Engine.buildingAsset;
			Engine.buildingAsset = false;
			GameObject root;
			try { root = CopyHierarchy(source, null, map); }
			finally { Engine.buildingAsset = wasBuilding; }
			Func<object, object> remap = o => o != null && map.TryGetValue(o, out object m) ? m : o;
			foreach (var pair in map)
				if (pair.Key is Component c) c.CopyTo((Component)pair.Value, remap);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			Engine.Awaken(root);
			return (Object)map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf) go.SetActive(false);
			if (parent != null) go.transform.SetParentLocal(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				map[c] = copy;
				if (c is Behaviour b && !b.enabled) ((Behaviour)copy).enabledRaw = false;
			}
			foreach (Transform child in source.transform.children) CopyHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		/// <summary>
		/// Copies what Unity would serialise: every field of the engine's own types; of a script,
		/// its public fields of serialisable types.
		/// </summary>
		internal static void CopyFields(object from, object to, Func<object, object> remap)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && Array.IndexOf(engineBases, t) < 0 && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly && !engineType) continue;
					// Of a script only public fields are copied. Unity's Instantiate also copies
					// private fields marked SerializeField, which this check skips.
					if (!engineType && (f.IsNotSerialized || !f.IsPublic)) continue;
					object value = f.GetValue(from);
					if (engineType) f.SetValue(to, CopyValue(value, remap, true));
					else if (Serializable(f.FieldType)) f.SetValue(to, CopyValue(value, remap, false));
				}
		}

		static bool Serializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
			if (type.IsValueType) return type.Namespace == "UnityEngine" || type.IsDefined(typeof(SerializableAttribute), false);
			if (type.IsArray) return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
			return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
		}

		static object CopyValue(object value, Func<object, object> remap, bool engineType)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object) return remap(value);
			if (value is Array array && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), remap, engineType), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, remap, engineType));
				return copy;
			}
			if (value.GetType().IsValueType || engineType || value is Delegate) return value;
			object clone = Activator.CreateInstance(value.GetType());
			CopyFields(value, clone, remap);
			return clone;
		}
	}
}
