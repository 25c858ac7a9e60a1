// Plain stand-in for the Unity 4 engine (not Unity's code): the built-in components. Nothing is
// rendered or heard; each keeps the state that the scripts set (bodies move in Physics.Step).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
		/// <summary>
		/// Unity's renderer bounds enclose the rendered mesh. Here they are only a box centred on
		/// the position and sized by the world scale, whatever is drawn.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			var r = (Renderer)clone;
			r.enabled = enabled;
			r.material.color = material.color;
		}
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public Rect rect { get; set; }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.camera;
			}
		}

		/// <summary>A flat view down the z axis: one world unit is 20 pixels from the screen centre.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			return new Vector3(pixelWidth / 2f + local.x * 20, pixelHeight / 2f + local.y * 20, local.z);
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) { return !ReferenceEquals(r, null); }
	}

	public sealed class AnimationState : TrackedReference
	{
		internal string name;
		internal float startTime = float.NegativeInfinity;
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1;
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; internal set; }

		internal bool Playing
		{
			get
			{
				if (!enabled) return false;
				if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.ClampForever) return true;
				float length = clip == null ? 0 : clip.length / Math.Max(Math.Abs(speed), 1e-6f);
				return Time.time - startTime < length;
			}
		}
	}

	/// <summary>Keeps its clips and which of them plays; a clip plays until its length has passed.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;

		public bool playAutomatically { get; set; } = true;

		public AnimationClip clip
		{
			get { return defaultClip; }
			set { defaultClip = value; }
		}

		AnimationState State(string name) { return states.Find(s => s.name == name); }

		public AnimationState this[string name] { get { return State(name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public int GetClipCount() { return states.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = State(newName);
			if (state == null) states.Add(state = new AnimationState { name = newName });
			state.clip = clip;
		}

		public void RemoveClip(AnimationClip clip)
		{
			states.RemoveAll(s => s.clip == clip);
			if (defaultClip == clip) defaultClip = null;
		}

		public bool Play(string animation)
		{
			AnimationState state = State(animation);
			if (state == null) return false;
			foreach (AnimationState s in states) s.enabled = false;
			state.enabled = true;
			state.startTime = Time.time;
			return true;
		}

		/// <summary>
		/// The fade length is ignored: the clip starts at once and every other state stops, whereas
		/// Unity blends the weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Rewind(string name)
		{
			AnimationState state = State(name);
			if (state != null) state.startTime = Time.time;
		}

		public void Stop() { foreach (AnimationState s in states) s.enabled = false; }
		public bool IsPlaying(string name) { AnimationState s = State(name); return s != null && s.Playing; }
		public bool isPlaying { get { return states.Exists(s => s.Playing); } }

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			var a = (Animation)clone;
			a.playAutomatically = playAutomatically;
			a.defaultClip = defaultClip;
			foreach (AnimationState s in states)
				a.states.Add(new AnimationState { name = s.name, clip = s.clip, wrapMode = s.wrapMode, speed = s.speed });
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that does not loop; Unity's turns false
		/// when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Empty here, so nothing plays; Unity creates a temporary audio source at the position,
		/// plays the clip on it and then removes it.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1;
		public RigidbodyConstraints constraints { get; set; }

		/// <summary>A continuous force over one physics step changes the velocity; the physics step (Physics.Step) moves the body by it.</summary>
		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text { get; set; }
		public Material material { get; set; } = new Material();
	}
}
