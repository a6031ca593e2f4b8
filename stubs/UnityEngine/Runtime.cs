// Stand-in for the Unity engine's static services: Time, Input (touches injected by the host, as on a phone), Debug,
// Application (the host plays an Android phone), Screen, SystemInfo, scenes, Resources, assets, PlayerPrefs, attributes.
// Resources: Load reads Assets/Resources/<path>.<any ext> as a TextAsset; a path with no file loads a blank placeholder:
// a Sprite/Texture2D/AudioClip/Font/... asset named after the last path segment, or a placeholder prefab GameObject
// (an untyped Load of a path under an "Audio" folder is an AudioClip, as the asset there would be). LoadAll of a folder
// gives its assets in name order; a sprite sheet's frames are the files of a folder named after the sheet.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The stand-in's own host control (not Unity API): settings, scene and animation-event tables, frames, injected input.</summary>
	public static class EngineHost
	{
		public static string ResourcesPath = FindResources();
		public static string PersistentDataPath = Env("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "player", "persistent"));
		public static string TemporaryCachePath = Env("TEMPORARY_CACHE_PATH", Path.Combine(Path.GetTempPath(), "player", "cache"));
		public static string StreamingAssetsPath = Env("STREAMING_ASSETS_PATH", Path.Combine(Path.GetTempPath(), "player", "StreamingAssets"));
		public static int ScreenWidth = 750, ScreenHeight = 1334;
		public static float FrameTime = 1f / 30f;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static bool IsEditor;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool PlaceholderScene = true;
		/// <summary>The project's own layers (its settings), from layer 8 on.</summary>
		public static readonly List<string> UserLayers = new List<string>();
		/// <summary>Names that no scene holds: only Instantiate makes them (as with "(Clone)"), so Find gives null while absent.</summary>
		public static readonly HashSet<string> RuntimeNames = new HashSet<string>();
		/// <summary>Scene name -> the components on SceneObjects/Managers/SceneManager (the scene's controller first).</summary>
		public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>();
		/// <summary>Animator/Animation state name -> message sent to the object when that state ends (animation events are asset data).</summary>
		public static readonly Dictionary<string, string> AnimationEvents = new Dictionary<string, string>();
		public static int AnimationFrames = 10;
		/// <summary>Animator controller name -> its default state, which an Animator plays when it is enabled.</summary>
		public static readonly Dictionary<string, string> DefaultStates = new Dictionary<string, string>();
		/// <summary>Script execution order (project settings): scripts of a lower order get Start, Update... first; default 0.</summary>
		public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static bool LogToConsole = true;
		/// <summary>Print the log even where the scripts turn Debug.logger off (setting PLAYER_LOG=all).</summary>
		public static bool LogAlways = Environment.GetEnvironmentVariable("PLAYER_LOG") == "all";
		/// <summary>Called when a scene has been built (name, the SceneManager object): the scene's serialized data.</summary>
		public static Action<string, GameObject> SceneBuilt;
		/// <summary>Called when a prefab path with no file gives a placeholder (path, prefab): the prefab's serialized data.</summary>
		public static Action<string, GameObject> PrefabLoaded;
		/// <summary>Address prefix that the scripts name -> the address its requests go to (the server stand-in).</summary>
		public static readonly Dictionary<string, string> Redirects = new Dictionary<string, string>();
		public static int Frame => Engine.frame;

		static string Env(string name, string dflt) => Environment.GetEnvironmentVariable(name) ?? dflt;
		static string FindResources()
		{
			var env = Environment.GetEnvironmentVariable("RESOURCES_PATH");
			if (env != null) return env;
			for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			{
				var p = Path.Combine(d.FullName, "Assets", "Resources");
				if (Directory.Exists(p)) return p;
			}
			return Path.Combine("Assets", "Resources");
		}

		public static void Step(int frames = 1) { for (int i = 0; i < frames && !QuitRequested; i++) Engine.Step(); }
		public static void LoadScene(string name) { SceneManager.LoadScene(name); Step(); }

		/// <summary>Destroys every object and starts again at frame 0, time 0 (tests).</summary>
		public static void Reset()
		{
			Engine.Clear();
			Time.Reset(); Input.Reset(); Resources.cache.Clear(); PlayerPrefs.Reset();
			Errors.Clear(); OpenedUrls.Clear(); QuitRequested = false;
			SceneManager.active = new Scene("");
		}

		public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }
		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		/// <summary>A touch (and the mouse it simulates) for the next frame.</summary>
		public static void Touch(float x, float y, TouchPhase phase, int finger = 0) { Input.Queue(new Touch { fingerId = finger, position = new Vector2(x, y), phase = phase, tapCount = 1 }); }
		/// <summary>Began on one frame, Ended on the next.</summary>
		public static void Tap(float x, float y) { Touch(x, y, TouchPhase.Began); Step(); Touch(x, y, TouchPhase.Ended); Step(); }
		/// <summary>A finger down at from, moved to to over steps frames, lifted. With pressed: the finger went down on that UI
		/// object (pointer down on its handlers before the first frame, pointer up after the last), as a press that slides off it.</summary>
		public static void Drag(Vector2 from, Vector2 to, int steps = 5, GameObject pressed = null)
		{
			if (pressed != null) pressed = Hit(pressed);
			var d = pressed == null ? null : new EventSystems.PointerEventData(EventSystems.EventSystem.current) { position = from, pressPosition = from, pointerPress = pressed };
			Touch(from.x, from.y, TouchPhase.Began);
			if (d != null) EventSystems.ExecuteEvents.Execute(pressed, d, EventSystems.ExecuteEvents.pointerDownHandler);
			Step();
			for (int i = 1; i <= steps; i++) { var p = Vector2.Lerp(from, to, i / (float)steps); Touch(p.x, p.y, TouchPhase.Moved); Step(); }
			Touch(to.x, to.y, TouchPhase.Ended); Step();
			if (d != null) { d.position = to; EventSystems.ExecuteEvents.Execute(pressed, d, EventSystems.ExecuteEvents.pointerUpHandler); }
		}
		/// <summary>A key pressed for the next frames (a press lasts a few frames), then released.</summary>
		public static void Key(KeyCode key, int frames = 3) { Input.QueueKey(key, frames); }
		/// <summary>The live objects of the scene (and those kept across scenes).</summary>
		public static IEnumerable<GameObject> Objects => Engine.objects.Where(g => !g.destroyed).ToArray();
		/// <summary>GameObject.Find without creating placeholders.</summary>
		public static GameObject Find(string path)
		{
			bool p = PlaceholderScene; PlaceholderScene = false;
			try { return Engine.FindPath(path); } finally { PlaceholderScene = p; }
		}
		/// <summary>Every live object at the path, matched as GameObject.Find matches it, in scene order.</summary>
		public static List<GameObject> FindAll(string path)
		{
			var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			return parts.Length == 0 ? new List<GameObject>() : Engine.Matches(parts, path.StartsWith("/"));
		}
		/// <summary>What a finger on go lands on, as the event system's raycast finds the topmost graphic: a shown panel drawn
		/// after go (later in the hierarchy, roots in scene order) whose Graphic blocks raycasts (no CanvasGroup above with
		/// blocksRaycasts off) and whose RectTransform is stretched over its parent (anchors 0 to 1) covers what lies in that
		/// parent, or the whole screen when that parent is a root (a popup's backdrop); else go.</summary>
		public static GameObject Hit(GameObject go)
		{
			var drawn = new List<GameObject>();
			foreach (var root in Engine.objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray()) Engine.Walk(root, drawn.Add);
			for (int i = drawn.Count - 1; i > drawn.IndexOf(go); i--)
			{
				var c = drawn[i];
				if (!c.activeInHierarchy || !(c.transform is RectTransform r) || r.anchorMin != Vector2.zero || r.anchorMax != Vector2.one) continue;
				if (!c.GetComponents<UI.Graphic>().Any(g => g.enabled) || c.GetComponentsInParent<CanvasGroup>().Any(g => !g.blocksRaycasts)) continue;
				if (r.parent?.parent == null || go.GetComponentsInParent<Transform>().Contains(r.parent)) return c;
			}
			return go;
		}
		/// <summary>Presses the object as a finger would: pointer down, up and click on its handlers (those of what covers it).</summary>
		public static bool Click(GameObject go)
		{
			go = Hit(go);
			var d = new EventSystems.PointerEventData(EventSystems.EventSystem.current) { position = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) : Vector2.zero, pointerPress = go };
			d.pressPosition = d.position;
			bool any = EventSystems.ExecuteEvents.Execute(go, d, EventSystems.ExecuteEvents.pointerDownHandler);
			any |= EventSystems.ExecuteEvents.Execute(go, d, EventSystems.ExecuteEvents.pointerUpHandler);
			any |= EventSystems.ExecuteEvents.Execute(go, d, EventSystems.ExecuteEvents.pointerClickHandler);
			return any;
		}
		/// <summary>Schedules an action a number of frames ahead (animation ends, plugin answers).</summary>
		public static void After(int frames, Action act) { Engine.frameActions.Add((Engine.frame + frames, act)); }
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeScale = 1f;
		public static float deltaTime => EngineHost.FrameTime * timeScale;
		public static float unscaledDeltaTime => EngineHost.FrameTime;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
		public static int frameCount => Engine.frame;
		internal static float levelLoadTime;
		internal static void Advance() { time += deltaTime; unscaledTime += EngineHost.FrameTime; }
		internal static void Reset() { time = 0; unscaledTime = 0; timeScale = 1; levelLoadTime = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition, rawPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly List<Touch> queued = new List<Touch>();
		static readonly Dictionary<KeyCode, int> queuedKeys = new Dictionary<KeyCode, int>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		static readonly Dictionary<int, Vector2> last = new Dictionary<int, Vector2>();
		static bool mouseHeld, mouseDown, mouseUp;
		public static bool simulateMouseWithTouches = true;
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches => current.ToArray();
		public static int touchCount => current.Length;
		public static Touch GetTouch(int index) => current[index];
		public static bool GetMouseButton(int b) => b == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
		public static bool GetMouseButtonUp(int b) => b == 0 && mouseUp;
		public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);

		internal static void Queue(Touch t) { queued.Add(t); }
		internal static void QueueKey(KeyCode k, int frames) { queuedKeys[k] = frames; }
		internal static void Reset() { queued.Clear(); queuedKeys.Clear(); keysDown.Clear(); keysHeld.Clear(); keysUp.Clear(); current = new Touch[0]; last.Clear(); mouseHeld = mouseDown = mouseUp = false; simulateMouseWithTouches = true; }

		internal static void BeginFrame()
		{
			keysUp.Clear(); keysDown.Clear();
			foreach (var k in queuedKeys.Keys.ToArray())
			{
				if (!keysHeld.Contains(k)) { keysDown.Add(k); keysHeld.Add(k); }
				if (--queuedKeys[k] < 0) { queuedKeys.Remove(k); keysHeld.Remove(k); keysUp.Add(k); }
			}
			var list = new List<Touch>();
			foreach (var q in queued)
			{
				var t = q;
				t.deltaPosition = last.TryGetValue(t.fingerId, out var p) && t.phase != TouchPhase.Began ? t.position - p : Vector2.zero;
				t.deltaTime = EngineHost.FrameTime;
				t.rawPosition = t.position;
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) last.Remove(t.fingerId); else last[t.fingerId] = t.position;
				list.Add(t);
			}
			queued.Clear();
			current = list.ToArray();
			mouseDown = mouseUp = false;
			if (current.Length > 0)
			{
				var f = current[0];
				mousePosition = new Vector3(f.position.x, f.position.y, 0);
				mouseDown = f.phase == TouchPhase.Began;
				mouseUp = f.phase == TouchPhase.Ended || f.phase == TouchPhase.Canceled;
				mouseHeld = !mouseUp;
			}
			else mouseHeld = false;
		}
	}

	public interface ILogger { bool logEnabled { get; set; } }
	class Logger : ILogger { public bool logEnabled { get; set; } = true; }

	public static class Debug
	{
		public static ILogger logger { get; } = new Logger();
		static void Write(string kind, object message)
		{
			if (!logger.logEnabled && !EngineHost.LogAlways) return;
			if (EngineHost.LogToConsole) Console.WriteLine(kind + message);
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("[warning] ", message); }
		public static void LogWarning(object message, Object context) { Write("[warning] ", message); }
		public static void LogError(object message) { EngineHost.Errors.Add(message?.ToString()); Write("[error] ", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { EngineHost.Errors.Add(e.ToString()); if (EngineHost.LogToConsole) Console.WriteLine("[exception] " + e); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform => EngineHost.Platform;
		public static bool isEditor => EngineHost.IsEditor;
		public static bool isPlaying => true;
		public static NetworkReachability internetReachability => EngineHost.Reachability;
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; } }
		public static string temporaryCachePath { get { Directory.CreateDirectory(EngineHost.TemporaryCachePath); return EngineHost.TemporaryCachePath; } }
		public static string streamingAssetsPath => EngineHost.StreamingAssetsPath;
		public static string dataPath => Path.GetDirectoryName(EngineHost.ResourcesPath);
		public static string productName = "Player";
		public static string companyName = "DefaultCompany";
		public static string version = "1.0";
		public static string identifier = "com.example.player";
		public static void Quit() { EngineHost.Quit(); }
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
	}


	public static class Screen
	{
		public static int width => EngineHost.ScreenWidth;
		public static int height => EngineHost.ScreenHeight;
		public static float dpi => 320f;
	}

	public static class SystemInfo
	{
		public static string operatingSystem => "Android OS 9 / API-28";
		public static string deviceModel => "Android Phone";
	}

	// ---- assets ----
	public class TextAsset : Object
	{
		internal string content = "";
		internal byte[] data = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { content = text; data = System.Text.Encoding.UTF8.GetBytes(text); }
		public string text => content;
		public byte[] bytes => data;
	}
	public class Texture : Object { public int width = 1, height = 1; public FilterMode filterMode; public TextureWrapMode wrapMode; }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }
	}
	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D();
		public Rect rect = new Rect(0, 0, 1, 1);
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
		public Vector2 pivot;
		public float pixelsPerUnit = 100;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
	}
	public class AudioClip : Object { public float length = 1f; public int samples, channels = 1, frequency = 44100; }
	public class Font : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Material() { }
		public Material(Material m) { color = m.color; shader = m.shader; }
		public Material(Shader s) { shader = s; }
		public void SetColor(string n, Color c) { color = c; }
		public void SetFloat(string n, float v) { }
	}
	public class Shader : Object { public static Shader Find(string n) => new Shader { name = n }; }
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}
	public class RuntimeAnimatorController : Object { }

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) => Load(path, null);
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out var hit) && hit != null) return hit;
			return cache[(path, type)] = Find(path, type);
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = Path.Combine(EngineHost.ResourcesPath, path);
			if (Directory.Exists(dir))
				return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), typeof(T)) as T).Where(x => x != null).ToArray();
			return new T[0];
		}

		static Object Find(string path, Type type)
		{
			string file = null;
			var full = Path.Combine(EngineHost.ResourcesPath, path);
			var dir = Path.GetDirectoryName(full);
			if (Directory.Exists(dir)) file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
			var last = path.Substring(path.LastIndexOf('/') + 1);
			if (file != null && (type == null || type == typeof(TextAsset) || type == typeof(Object)))
			{
				var bytes = File.ReadAllBytes(file);
				return new TextAsset(System.Text.Encoding.UTF8.GetString(bytes)) { name = last, data = bytes };
			}
			if (type == null || type == typeof(Object))
				type = path.Contains("Audio/") ? typeof(AudioClip) : typeof(GameObject);
			if (type == typeof(TextAsset)) return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (!cache.TryGetValue((path, typeof(GameObject)), out var p) || p == null)
				{
					cache[(path, typeof(GameObject))] = p = Engine.NewPlaceholder(last, true);
					EngineHost.PrefabLoaded?.Invoke(path, (GameObject)p);
				}
				var prefab = (GameObject)p;
				if (type == typeof(GameObject)) return prefab;
				return prefab.GetComponent(type);
			}
			if (type.IsAbstract) return null;
			var a = (Object)Activator.CreateInstance(type, true);
			a.name = last;
			return a;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(FilePath) ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return data;
			}
		}
		internal static void Reset() { data = null; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetFloat(string key, float value) { Data[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
		public static void DeleteKey(string key) { Data.Remove(key); }
		public static void Save() { if (data != null) File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(data)); }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		static string Name(int layer) => layer < 8 ? builtin[layer] : layer - 8 < EngineHost.UserLayers.Count ? EngineHost.UserLayers[layer - 8] : "";
		public static int NameToLayer(string name) { for (int i = 0; i < 32; i++) if (name != "" && Name(i) == name) return i; return -1; }
	}

	// ---- attributes ----
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string n) { } }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		public Scene(string name) { this.name = name; }
	}
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		internal static Scene active = new Scene("");
		public static Scene GetActiveScene() => active;
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
			return new AsyncOperation { doneCheck = () => Engine.pendingScene == null };
		}

		/// <summary>Ends the frame's scene (every object not kept by DontDestroyOnLoad is destroyed), then builds the next from the host's table.</summary>
		internal static void Build(string name)
		{
			if (!EngineHost.Scenes.TryGetValue(name, out var types))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var go in Engine.objects.ToArray()) if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) Engine.DestroyNow(go);
			active = new Scene(name);
			Time.levelLoadTime = Time.time;
			var cam = Engine.NewPlaceholder("Main Camera", false);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			var mgr = Engine.FindPath("SceneObjects/Managers/SceneManager");
			foreach (var t in types) mgr.AddComponent(t);
			EngineHost.SceneBuilt?.Invoke(name, mgr);
		}
	}
}
