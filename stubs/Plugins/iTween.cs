// Stand-in for iTween (third-party SDK, not served by any registry): one component per tween on the target, interpolating over frames with the named easing; callbacks by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Real iTween has more ease types than this enum (for example spring and easeInOutSine); here
	/// any other name given as a string falls back to easeOutExpo through Parse.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutQuart, easeInQuint, easeInSine, easeOutExpo, easeInOutExpo, easeOutCirc, easeOutBounce, easeInBack, easeOutBack, easeInOutBack }
	public enum LoopType { none, loop, pingPong }

	// No instance member but Update: the tweened object also receives the scripts' messages by name.
	string type, method;
	Hashtable args;
	float time, delay, waited, elapsed;
	bool started, paused, stopped, reverse, local, realTime;
	EaseType ease;
	LoopType loop;
	Vector3 from, to, applied;
	Vector4 valueFrom, valueTo;
	Type valueType;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "punch", "position"); }

	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) { t.stopped = true; Destroy(t); }
	}
	public static void Stop(GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren) foreach (Transform child in target.transform) Stop(child.gameObject, true);
	}
	public static void Pause(GameObject target) { SetPaused(target, "", true); }
	public static void Pause(GameObject target, string type) { SetPaused(target, type, true); }
	public static void Resume(GameObject target) { SetPaused(target, "", false); }
	public static void Resume(GameObject target, string type) { SetPaused(target, type, false); }
	static void SetPaused(GameObject target, string type, bool paused)
	{
		foreach (var t in target.GetComponents<iTween>())
			if ((t.type + t.method).StartsWith(type, StringComparison.OrdinalIgnoreCase)) t.paused = paused;
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		var a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;	// keys are case-insensitive
		var t = target.AddComponent<iTween>();
		t.type = type; t.method = method; t.args = a;
		// Only "time" sets the length; a "speed" argument, which real iTween turns into a duration
		// from the distance, is ignored here, so such a tween lasts the default 1 second.
		t.time = a.Contains("time") ? Convert.ToSingle(a["time"]) : 1f;
		t.delay = a.Contains("delay") ? Convert.ToSingle(a["delay"]) : 0f;
		t.local = a["islocal"] is bool l && l;
		t.realTime = a["ignoretimescale"] is bool r && r;
		t.ease = Parse(a["easetype"], EaseType.easeOutExpo);
		t.loop = Parse(a["looptype"], LoopType.none);
		if (t.delay <= 0) t.TweenBegin();
	}

	static T Parse<T>(object v, T dflt) where T : struct => v is T e ? e : v is string s && Enum.TryParse(s, true, out T p) ? p : dflt;

	void Update()
	{
		if (args == null) { Destroy(this); return; }	// a copy or an empty component: no tween
		if (paused || stopped) return;
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started) { waited += dt; if (waited >= delay) TweenBegin(); return; }
		elapsed += dt;
		float t = time > 0 ? Math.Min(1f, elapsed / time) : 1f;
		TweenApply(reverse ? 1 - t : t);
		if (t < 1 || stopped) return;
		if (loop == LoopType.none) { TweenEnd(); return; }
		elapsed = 0;
		if (loop == LoopType.pingPong) reverse = !reverse;
	}

	void TweenBegin()
	{
		started = true;
		// a tween that starts replaces a running one of the same kind on the object
		foreach (var o in GetComponents<iTween>())
			if (o != this && o.started && !o.stopped && o.type == type && o.method == method && type != "value") { o.stopped = true; Destroy(o); }
		var tr = transform;
		switch (type)
		{
			case "move":
				var cur = local ? tr.localPosition : tr.position;
				if (method == "by" || method == "add") { from = Vector3.zero; to = TweenAxes(Vector3.zero, "position"); }
				else if (method == "from") { from = TweenAxes(cur, "position"); to = cur; TweenApply(0); }
				else { from = cur; to = TweenAxes(cur, "position"); }
				break;
			case "scale": from = tr.localScale; to = TweenAxes(from, "scale"); break;
			case "rotate":
				from = local ? tr.localEulerAngles : tr.eulerAngles;
				var end = TweenAxes(from, "rotation");
				to = from + new Vector3(DeltaAngle(from.x, end.x), DeltaAngle(from.y, end.y), DeltaAngle(from.z, end.z));
				break;
			case "value":
				valueType = args["from"] is Vector3 ? typeof(Vector3) : args["from"] is Color ? typeof(Color) : typeof(float);
				valueFrom = ToVector4(args["from"]); valueTo = ToVector4(args["to"]);
				break;
			default: from = Vector3.zero; to = TweenAxes(Vector3.zero, "amount"); break;	// shake, punch
		}
	}

	Vector3 TweenAxes(Vector3 v, string key)
	{
		if (args[key] is Vector3 p) v = p;
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	void TweenApply(float p)
	{
		float e = Ease(ease, p);
		var tr = transform;
		var v = from + (to - from) * e;
		object value = null;
		switch (type)
		{
			case "move":
				if (method == "by" || method == "add") TweenOffset(v);
				else if (local) tr.localPosition = v; else tr.position = v;
				break;
			case "scale": tr.localScale = v; break;
			case "rotate": if (local) tr.localEulerAngles = v; else tr.eulerAngles = v; break;
			case "value":
				var c = new Vector4(Lerp(valueFrom.x, valueTo.x, e), Lerp(valueFrom.y, valueTo.y, e), Lerp(valueFrom.z, valueTo.z, e), Lerp(valueFrom.w, valueTo.w, e));
				value = valueType == typeof(float) ? c.x : valueType == typeof(Vector3) ? (object)(Vector3)c : new Color(c.x, c.y, c.z, c.w);
				break;
			case "shake":	// a random offset within the amount, fading out
				float k = 1 - p;
				// For shake with the default delay of 0, TweenBegin sets "to" at launch, so a
				// second launch on the same object stops the first while its offset is still
				// applied; that offset then stays on the object.
				TweenOffset(p >= 1 ? Vector3.zero : new Vector3(UnityEngine.Random.Range(-to.x, to.x) * k, UnityEngine.Random.Range(-to.y, to.y) * k, UnityEngine.Random.Range(-to.z, to.z) * k));
				break;
			case "punch":	// a damped swing about the start
				TweenOffset(to * ((float)Math.Sin(p * Math.PI * 4) * (1 - p)));
				break;
		}
		if (args["onupdate"] is string m) TweenSend(m, "onupdatetarget", args.Contains("onupdateparams") ? args["onupdateparams"] : value);
	}

	// relative tweens move by the change of their offset, so they add to other movement of the object
	void TweenOffset(Vector3 offset)
	{
		var d = offset - applied;
		applied = offset;
		if (local) transform.localPosition += d; else transform.position += d;
	}

	void TweenEnd()
	{
		stopped = true;
		Destroy(this);
		if (args["oncomplete"] is string m) TweenSend(m, "oncompletetarget", args["oncompleteparams"]);
	}

	void TweenSend(string message, string targetKey, object param)
	{
		var target = args[targetKey] as GameObject ?? gameObject;
		if (target != null) target.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
	}

	static Vector4 ToVector4(object o) => o is Vector3 v ? new Vector4(v.x, v.y, v.z, 0) : o is Color c ? new Vector4(c.r, c.g, c.b, c.a) : new Vector4(Convert.ToSingle(o), 0, 0, 0);
	static float Lerp(float a, float b, float t) => a + (b - a) * t;
	static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360;
		return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
	}

	static float Ease(EaseType e, float t)
	{
		const float s = 1.70158f, s2 = s * 1.525f;
		float u = t - 1;
		switch (e)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1 - u * u;
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
			case EaseType.easeOutQuart: return 1 - u * u * u * u;
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeInOutExpo: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * t)) / 2;
			case EaseType.easeOutCirc: return (float)Math.Sqrt(Math.Max(0, 1 - u * u));
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: return 1 + u * u * ((s + 1) * u + s);
			case EaseType.easeInOutBack:
				t *= 2;
				if (t < 1) return t * t * ((s2 + 1) * t - s2) / 2;
				t -= 2;
				return (t * t * ((s2 + 1) * t + s2) + 2) / 2;
			case EaseType.easeOutBounce:
				const float n = 7.5625f, d = 2.75f;
				if (t < 1 / d) return n * t * t;
				if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
				if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
				t -= 2.625f / d; return n * t * t + 0.984375f;
			default: return t;
		}
	}
}
