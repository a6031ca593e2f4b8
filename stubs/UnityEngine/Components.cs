// Stand-in for the Unity engine's built-in components: renderers, camera (orthographic mapping), 2D colliders and
// Physics2D hit tests in world space, Animator/Animation (parameters and played state kept; the host's animation-event
// table names the message sent when a played state ends; an enabled Animator starts in its controller's default state,
// EngineHost.DefaultStates), AudioSource state (no sound), particles. Trigger messages: each frame after FixedUpdate,
// overlapping enabled 2D colliders (world bounds in x and y), one a trigger and one with a Rigidbody2D on it or a parent,
// get OnTriggerEnter2D, then OnTriggerStay2D while they overlap, then OnTriggerExit2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public string sortingLayerName = "Default";
		public int sortingOrder, sortingLayerID;
		/// <summary>
		/// Bounds are a box at the transform position sized by its lossy scale, not the rendered
		/// mesh's extent as in Unity.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public Vector2 size = Vector2.one;
		public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(transform.lossyScale, sprite != null ? sprite.bounds.size : Vector3.zero));
	}
	public enum TextAlignment { Left, Center, Right }
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public TextAlignment alignment;
		public Font font;
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class ParticleSystem : Component
	{
		bool playing, paused;
		public struct ShapeModule { public float radius; }
		public ShapeModule shape;
		public bool isPaused => paused;
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 1f;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public void Play() { playing = true; paused = false; }
		public void Play(bool withChildren) { Play(); }
		public void Pause() { playing = false; paused = true; }
		public void Stop() { playing = paused = false; }
		public void Clear() { }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 6.67f;
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect => Screen.width / (float)Screen.height;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
		float UnitsPerPixel => orthographicSize * 2f / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position; float u = UnitsPerPixel;
			// The mapping is always orthographic and ignores camera rotation and rect, while Unity
			// projects in perspective when orthographic is false.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * u, c.y + (p.y - Screen.height / 2f) * u, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position; float u = UnitsPerPixel;
			return new Vector3((p.x - c.x) / u + Screen.width / 2f, (p.y - c.y) / u + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
		internal virtual bool Contains(Vector2 p) => false;
		public bool OverlapPoint(Vector2 p) => Contains(p);
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override bool Contains(Vector2 p)
		{
			var local = (Vector2)transform.InverseTransformPoint(p) - offset;
			return Math.Abs(local.x) <= size.x / 2 && Math.Abs(local.y) <= size.y / 2;
		}
		public override Bounds bounds
		{
			get
			{
				Vector3 a = transform.TransformPoint(offset - size / 2), b = transform.TransformPoint(offset + size / 2);
				Vector3 c = transform.TransformPoint(offset + new Vector2(size.x, -size.y) / 2), d = transform.TransformPoint(offset + new Vector2(-size.x, size.y) / 2);
				Vector3 min = Vector3.Min(Vector3.Min(a, b), Vector3.Min(c, d)), max = Vector3.Max(Vector3.Max(a, b), Vector3.Max(c, d));
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool Contains(Vector2 p)
		{
			var s = transform.lossyScale;
			var center = transform.TransformPoint(offset);
			return Vector2.Distance(p, center) <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
		public override Bounds bounds { get { var s = transform.lossyScale; float r = 2 * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Bounds(transform.TransformPoint(offset), new Vector3(r, r, 0)); } }
	}
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1, mass = 1, angularVelocity;
		/// <summary>
		/// The force changes velocity at once, without the time step Unity applies for
		/// ForceMode2D.Force; the overload with a mode ignores it, so Impulse acts the same.
		/// </summary>
		public void AddForce(Vector2 f) { velocity += f / mass; }
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		bool sleeping;
		public void AddForce(Vector2 f, ForceMode2D m) { AddForce(f); }
	}
	public enum ForceMode2D { Force, Impulse }

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void Simulate()
		{
			var cols = Object.FindObjectsOfType<Collider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var bounds = cols.Select(c => c.bounds).ToArray();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Vector3 d = bounds[i].center - bounds[j].center, e = bounds[i].extents + bounds[j].extents;
					// Overlap uses axis-aligned world bounds, not the collider shapes Unity tests,
					// so a circle or rotated box can trigger at its box corners.
					if ((a.isTrigger || b.isTrigger) && Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && (a.attachedRigidbody != null || b.attachedRigidbody != null)) now.Add((a, b));
				}
			foreach (var p in now) Trigger(p, contacts.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in contacts) if (!now.Contains(p) && p.Item1 != null && p.Item2 != null) Trigger(p, "OnTriggerExit2D");
			contacts = now;
		}

		static void Trigger((Collider2D a, Collider2D b) p, string message)
		{
			if (p.a != null && p.b != null) Engine.Send(p.a.gameObject, message, p.b);
			if (p.a != null && p.b != null) Engine.Send(p.b.gameObject, message, p.a);	// unless the first answer destroyed one
		}

		static IEnumerable<Collider2D> Hits(Vector2 p, int mask) =>
			Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && ((1 << c.gameObject.layer) & mask) != 0 && c.Contains(p));
		public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, DefaultRaycastLayers);
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) => Hits(point, layerMask).OrderBy(c => c.transform.position.z).FirstOrDefault();
		public static Collider2D[] OverlapPointAll(Vector2 point) => OverlapPointAll(point, DefaultRaycastLayers);
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) => Hits(point, layerMask).OrderBy(c => c.transform.position.z).ToArray();
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			// a ray along the screen axis (zero direction) hits what lies under its origin; otherwise step along it
			if (direction.sqrMagnitude < 1e-10f || float.IsInfinity(distance))
			{
				// An infinite distance, which the shorter overloads pass, tests only the origin,
				// while Unity casts along the whole direction.
				var c = OverlapPoint(origin, layerMask);
				return new RaycastHit2D { collider = c, point = origin };
			}
			var d = direction.normalized;
			// Finite rays are sampled every 0.05 units, so a collider thinner than a step can be
			// missed and point and distance are rounded to it.
			for (float s = 0; s <= distance; s += 0.05f)
			{
				var c = OverlapPoint(origin + d * s, layerMask);
				if (c != null) return new RaycastHit2D { collider = c, point = origin + d * s, distance = s };
			}
			return default;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time;
		public float normalizedTime => time;
		public float length => 1f;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state;
		int playedFrame;
		RuntimeAnimatorController controller;
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController { get => controller; set { controller = value; Begin(); } }
		internal void Begin() { if (controller != null && isActiveAndEnabled && EngineHost.DefaultStates.TryGetValue(controller.name, out var s)) Play(s); }
		public void Play(string stateName) { Play(stateName, -1, 0); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName; playedFrame = Engine.frame;
			if (EngineHost.AnimationEvents.TryGetValue(stateName, out var message))
			{
				int played = playedFrame;
				EngineHost.After(EngineHost.AnimationFrames, () => { if (this != null && state == stateName && playedFrame == played) gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver); });
			}
		}
		/// <summary>
		/// The trigger plays a same-named state listed in the event table instead of following
		/// controller transitions as in Unity.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; if (EngineHost.AnimationEvents.ContainsKey(name)) Play(name); }
		public void SetBool(string name, bool v) { parameters[name] = v; }
		public void SetInteger(string name, int v) { parameters[name] = v; }
		public void SetFloat(string name, float v) { parameters[name] = v; }
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
	}

	public class AnimationState { public float speed = 1, time, normalizedTime, length = 1; public string name; }
	public class AnimationClip : Object { public float length = 1; }
	public class Animation : Behaviour
	{
		string playing;
		public AnimationClip clip;
		public bool isPlaying => playing != null;
		/// <summary>
		/// Each access builds a fresh state, so setting its speed or time changes nothing, unlike
		/// Unity's live state.
		/// </summary>
		public AnimationState this[string name] => new AnimationState { name = name };
		public bool Play() { return Play(clip?.name ?? "default"); }
		public bool Play(string animation)
		{
			playing = animation;
			var message = EngineHost.AnimationEvents.TryGetValue(animation, out var m) ? m : null;
			EngineHost.After(EngineHost.AnimationFrames, () => { if (this == null || playing != animation) return; playing = null; if (message != null) gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver); });
			return true;
		}
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop, mute, playOnAwake = true;
		bool playing;
		public bool isPlaying => playing;
		/// <summary>
		/// No sound plays, and isPlaying stays true until Stop or Pause even after a non-looping
		/// clip would end in Unity.
		/// </summary>
		public void Play() { playing = clip != null; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}
	public class AudioListener : Behaviour { public static float volume = 1; public static bool pause; }

	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Camera worldCamera;
		public float planeDistance = 100, scaleFactor = 1;
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
	public class CanvasRenderer : Component { public void SetAlpha(float a) { } public void SetColor(Color c) { } }

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : (Vector2)worldPoint;
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 local)
		{
			var w = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
			local = rect.InverseTransformPoint(w);
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
		{
			ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var l);
			return rect.rect.Contains(l);
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		/// <summary>
		/// Any name is accepted, while Unity returns false for a name that is not an exposed
		/// parameter.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
	}
	public class AudioMixerGroup : Object { public AudioMixer audioMixer; }
}
