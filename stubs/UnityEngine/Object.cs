// Plain stand-in for the Unity 4 engine (not Unity's code): objects, game objects, components and
// behaviours, with the members the game's scripts call. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Gives the bare name, while Unity appends the type in parentheses, so logging a game
		/// object named Player prints Player here and Player (UnityEngine.GameObject) in Unity.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) found.Add(go);
				else foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;
		Transform transformComponent;
		string objectTag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAsset;
			transformComponent = new Transform();
			Attach(transformComponent);
			if (!isAsset) Engine.AddToScene(this);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		/// <summary>
		/// Internal here, while Unity 4 exposes activeInHierarchy publicly on GameObject, so
		/// scripts see only activeSelf through this stub.
		/// </summary>
		internal bool activeInHierarchy
		{
			get { return active && (transformComponent.parent == null || transformComponent.parent.gameObject.activeInHierarchy); }
		}

		public string tag { get { return objectTag; } set { objectTag = value; } }
		public int layer { get; set; }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }

		public bool CompareTag(string tag) { return objectTag == tag; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) Engine.ActivationChanged(this, activeInHierarchy);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transformComponent.children.ToArray()) child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component own = GetComponent(type);
			if (own != null) return own;
			foreach (Transform child in transformComponent.children)
			{
				Component found = child.gameObject.GetComponentInChildren(type);
				if (found != null) return found;
			}
			return null;
		}

		internal void CollectInChildren(Type type, List<Component> found)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			foreach (Transform child in transformComponent.children) child.gameObject.CollectInChildren(type, found);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			var found = new List<Component>();
			CollectInChildren(type, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<Component>();
			CollectInChildren(typeof(T), found);
			return found.ConvertAll(c => (T)c).ToArray();
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			Attach(component);
			Engine.ComponentAdded(component);
			return component;
		}

		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}


		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transformComponent; t != null; t = t.parent)
				received |= Messages.Send(t.gameObject, methodName, value, true, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Compares the whole name only, while Unity's GameObject.Find also accepts a hierarchy
		/// path such as Arm/Hand; here that string matches only an object whose own name is
		/// Arm/Hand.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// Matches the tag string only, so a tag that is not defined gives null in this stub,
		/// unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.objectTag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

		internal override string GetName() { return owner == null ? base.GetName() : owner.name; }
		internal override void SetName(string value) { if (owner == null) base.SetName(value); else owner.name = value; }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public bool CompareTag(string tag) { return owner.CompareTag(tag); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { owner.SendMessageUpwards(methodName, value, options); }

		/// <summary>Copies the engine state of a built-in component into its clone.</summary>
		internal virtual void CopyTo(Component clone, Func<object, object> remap) { Cloner.CopyFields(this, clone, remap); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool enabledRaw { set { isEnabled = value; } }

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && owner != null && owner.activeInHierarchy && mb.awoken)
					Messages.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = (IEnumerator)Messages.Invoke(this, methodName, value, value != null);
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				bool before = owner.activeInHierarchy;
				parentTransform = value;
				if (value != null) value.children.Add(this);
				if (!owner.isAsset && value != null && value.owner.isAsset) Engine.RemoveFromScene(owner);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				if (before != owner.activeInHierarchy) Engine.ActivationChanged(owner, owner.activeInHierarchy);
			}
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		/// <summary>
		/// Internal here, unlike Unity's public lossyScale, and it multiplies local scales
		/// component by component up the parent chain without accounting for rotations, so under a
		/// rotated, non-uniformly scaled parent it differs from Unity's value; TransformPoint,
		/// InverseTransformPoint and the parent setter all build on it.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children) if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		internal IEnumerable<Transform> Descendants()
		{
			yield return this;
			foreach (Transform child in children.ToArray())
				foreach (Transform t in child.Descendants()) yield return t;
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion r = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			if (relativeTo == Space.Self) localRotation = localRotation * r;
			else rotation = r * rotation;
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			var t = (Transform)clone;
			t.localPosition = localPosition;
			t.localRotation = localRotation;
			t.localScale = localScale;
		}

		internal void SetParentLocal(Transform newParent)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
		}
	}

	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
