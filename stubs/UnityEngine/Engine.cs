// Stand-in for the Unity player loop (not Unity API): objects in the scene, lifecycle messages by reflection
// (private ones and those of base classes included, the most derived one called once), coroutines, Invoke,
// Destroy at the end of the frame, Instantiate as a deep copy with references inside the copy remapped (a UnityEvent's
// listeners included: the copy's own event calls the copy), and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
		internal static readonly List<(int frame, Action act)> frameActions = new List<(int, Action)>();
		internal static string pendingScene;
		internal static int frame;
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Clear()
		{
			foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go, false);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); frameActions.Clear();
			pendingScene = null;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methodCache.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				if (m != null) break;
			}
			return methodCache[key] = m;
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				var r = m.Invoke(mb, args);
				if (r is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e, m.Name);
				return r;
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { Debug.LogException(ex); }
			return null;
		}

		internal static bool Call(MonoBehaviour mb, string name, params object[] args)
		{
			var m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return false;
			Invoke(mb, m, args.Length == 0 ? null : args);
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (var c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				var m = arg != null ? FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0) : FindMethod(mb.GetType(), name, 0) ?? FindMethod(mb.GetType(), name, 1);
				if (m == null) continue;
				any = true;
				var ps = m.GetParameters();
				object a = arg;
				if (ps.Length == 1 && a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
				Invoke(mb, m, ps.Length == 0 ? null : new[] { a });
			}
			return any;
		}

		internal static void Broadcast(string name, params object[] args)
		{
			foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, name, args);
		}

		// ---- components and activation ----
		internal static Component Attach(GameObject go, Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = go;
			go.components.Add(c);
			// the host's script execution order: a lower order gets its messages first (default 0)
			if (c is MonoBehaviour mb) behaviours.Insert(behaviours.FindLastIndex(b => Order(b) <= Order(mb)) + 1, mb);
			return c;
		}

		static int Order(MonoBehaviour mb) => EngineHost.ExecutionOrder.TryGetValue(mb.GetType(), out var o) ? o : 0;

		internal static bool CanAutoAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
			&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);

		internal static Component AddComponent(GameObject go, Type t)
		{
			if (typeof(Transform).IsAssignableFrom(t))
			{
				if (t.IsInstanceOfType(go.tr)) return go.tr;
				var old = go.tr; var nt = (Transform)Activator.CreateInstance(t, true);
				nt.go = go; nt.localPosition = old.localPosition; nt.localRotation = old.localRotation; nt.localScale = old.localScale;
				nt.parentTr = old.parentTr;
				if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = nt;
				foreach (var ch in old.children) { ch.parentTr = nt; nt.children.Add(ch); }
				go.components[go.components.IndexOf(old)] = nt; go.tr = nt; old.destroyed = true;
				return nt;
			}
			var c = Attach(go, t);
			if (go.placeholder) FillPlaceholderFields(c, 0);
			if (c is MonoBehaviour mb && go.activeInHierarchy) Awake(mb);
			return c;
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void Walk(GameObject go, Action<GameObject> act)
		{
			act(go);
			foreach (var ch in go.transform.children.ToArray()) if (!ch.destroyed) Walk(ch.gameObject, act);
		}

		internal static void ActivationChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (before == after) return;
			Walk(go, g =>
			{
				if (!g.activeFlag && g != go) return;
				foreach (var c in g.components.ToArray())
				{
					if (after && c is Animator an && an.enabledFlag) an.Begin();
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (after) { if (!mb.awoken) Awake(mb); else if (mb.enabledFlag) Call(mb, "OnEnable"); }
					else
					{
						if (mb.awoken && mb.enabledFlag) Call(mb, "OnDisable");
						StopCoroutines(x => x.owner == mb);
					}
				}
			});
		}

		internal static void SetAsset(GameObject go, bool asset)
		{
			Walk(go, g =>
			{
				g.isAsset = asset;
				if (asset) objects.Remove(g); else if (!objects.Contains(g)) objects.Add(g);
			});
		}

		internal static GameObject NewPlaceholder(string name, bool asset) => new GameObject(name, asset, true);

		// ---- placeholders: null serialized fields of engine-object types are filled ----
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
		}

		internal static IEnumerable<FieldInfo> SerializedFieldsOf(Type type)
		{
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
		}

		static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

		internal static void FillPlaceholderFields(Component c, int depth)
		{
			if (IsEngineType(c.GetType())) return;
			foreach (var f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				var ft = f.FieldType;
				object v = null;
				if (ft == typeof(GameObject)) v = PlaceholderChild(c, f.Name).gameObject;
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					if (!IsEngineType(ft)) v = Object.FindObjectOfType(ft);
					if (v == null && depth < 2 && (CanAutoAdd(ft) || ft == typeof(Transform)))
					{
						var child = PlaceholderChild(c, f.Name);
						v = ft == typeof(Transform) ? child : AddComponentAt(child.gameObject, ft, depth + 1);
					}
				}
				else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract) { var a = (Object)Activator.CreateInstance(ft, true); a.name = f.Name; v = a; }
				else if (ft == typeof(string)) v = "";
				else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
				else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
				if (v != null) f.SetValue(c, v);
			}
		}

		static Transform PlaceholderChild(Component c, string name)
		{
			var t = NewPlaceholder(name, c.go.isAsset).transform;
			t.SetParent(c.transform, false);
			return t;
		}

		static Component AddComponentAt(GameObject go, Type t, int depth)
		{
			if (typeof(Transform).IsAssignableFrom(t)) return AddComponent(go, t);
			var c = Attach(go, t);
			FillPlaceholderFields(c, depth);
			if (c is MonoBehaviour mb && go.activeInHierarchy) Awake(mb);
			return c;
		}

		// ---- Find ----
		static bool PathMatches(GameObject g, string[] parts, bool rooted)
		{
			var t = g.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.gameObject.name != parts[i]) return false;
				t = t.parent;
			}
			return !rooted || t == null;
		}

		internal static List<GameObject> Matches(string[] parts, bool rooted) =>
			objects.Where(g => !g.destroyed && g.name == parts[parts.Length - 1] && PathMatches(g, parts, rooted)).ToList();

		internal static GameObject FindPath(string path)
		{
			bool rooted = path.StartsWith("/");
			var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			var all = Matches(parts, rooted);
			// a path needs only its first object active: the rest is found as Transform.Find does, inactive ones included
			var found = all.FirstOrDefault(g => { var t = g.transform; for (int i = 1; i < parts.Length; i++) t = t.parent; return t.gameObject.activeInHierarchy; });
			if (found != null || all.Count > 0 || !EngineHost.PlaceholderScene) return found;
			// a path that exists nowhere in a placeholder scene: its missing part is created as a placeholder
			int k = parts.Length - 1;
			GameObject at = null;
			for (; k > 0 && at == null; k--) at = Matches(parts.Take(k).ToArray(), rooted).FirstOrDefault();
			if (at != null) k++;
			if (EngineHost.RuntimeNames.Contains(parts[parts.Length - 1])) return null;
			for (int i = k; i < parts.Length; i++) if (parts[i].EndsWith("(Clone)")) return null;
			var cur = at?.transform;
			for (int i = k; i < parts.Length; i++)
			{
				var next = NewPlaceholder(parts[i], false).transform;
				if (cur != null) next.SetParent(cur, false);
				cur = next;
			}
			return cur.gameObject.activeInHierarchy ? cur.gameObject : null;
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object o, float at) { pendingDestroy.Add((o, at)); }

		internal static void DestroyNow(Object o, bool callbacks = true)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				bool wasActive = go.activeInHierarchy;
				go.transform.parent?.children.Remove(go.transform);
				go.transform.parentTr = null;
				DestroyTree(go, wasActive, callbacks);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				DestroyComponent(c, c.go != null && c.go.activeInHierarchy, callbacks);
				c.go?.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyTree(GameObject go, bool active, bool callbacks)
		{
			active = active && go.activeFlag;
			foreach (var c in go.components.ToArray()) DestroyComponent(c, active, callbacks);
			foreach (var ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject, active, callbacks);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool active, bool callbacks)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (callbacks && mb.awoken)
				{
					if (active && mb.enabledFlag) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				StopCoroutines(x => x.owner == mb);
				invokes.RemoveAll(i => i.owner == mb);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// Unity clones a ScriptableObject or other plain asset through serialization, so
				// private fields and fields marked NonSerialized come back at their defaults. This
				// stub passes true for every field, so the copy also carries those non-serialized
				// values over from the original.
				CopyFields(original, copy, new Dictionary<Object, Object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(src, map);
			foreach (var kv in map) if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map, IsEngineType(sc.GetType()));
			foreach (var kv in map) if (kv.Key is Transform st) { var t = (Transform)kv.Value; t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale; if (st is RectTransform sr && t is RectTransform r) CopyFields(sr, r, map, true); }
			root.name = src.name + "(Clone)";
			if (parent != null) { root.transform.parentTr = parent; parent.children.Add(root.transform); }
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			else if (parent != null && worldStays) { root.transform.position = src.transform.position; }
			bool asset = parent != null && parent.gameObject.isAsset;
			if (asset) SetAsset(root, true);
			if (root.activeInHierarchy) ActivationChanged(root, false);
			return original is GameObject ? (Object)root : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, false, src.placeholder) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
			map[src] = g;
			if (src.tr.GetType() != typeof(Transform)) AddComponent(g, src.tr.GetType());
			map[src.tr] = g.tr;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = Attach(g, c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
				map[c] = nc;
			}
			foreach (var ch in src.tr.children)
			{
				if (ch.destroyed) continue;
				var cg = CloneTree(ch.gameObject, map);
				cg.tr.parentTr = g.tr; g.tr.children.Add(cg.tr);
			}
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all)
		{
			for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsLiteral || (t == typeof(Transform) && (f.Name == "parentTr" || f.Name == "children"))) continue;
					if (!all && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
					if (f.IsInitOnly) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Events.UnityEventBase ev) return ev.CopyFor(x => x is Object xo && map.TryGetValue(xo, out var xn) ? xn : x);
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			var t = v.GetType();
			if (t.IsArray)
			{
				var a = (Array)v; var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(CopyValue(x, map, depth + 1));
				return l;
			}
			if (depth < 4 && t.IsClass && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var c = Activator.CreateInstance(t);
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
				return c;
			}
			return v;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = routine, methodName = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> pred)
		{
			foreach (var c in coroutines.ToArray()) if (pred(c)) c.done = true;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; return; }
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
				if (c.done) return;
				if (!moved) { c.stack.Pop(); continue; }
				var cur = top.Current;
				if (cur is IEnumerator ie) { c.stack.Push(ie); continue; }
				c.wait = cur;
				c.resumeFrame = frame + 1;
				if (cur is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame < c.resumeFrame) return false;
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.time >= c.resumeTime - 1e-5f;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || c.owner.go == null || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- the frame ----
		internal static void Step()
		{
			Input.BeginFrame();
			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && !mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate runs exactly once per Step in this stub, followed by one
			// Physics2D.Simulate call. Unity instead runs FixedUpdate on its fixed timestep, so a
			// rendered frame may get zero, one or several fixed updates, depending on how much
			// time the frame took.
			foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
			Physics2D.Simulate();
			foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
			RunCoroutines(false);
			foreach (var inv in invokes.Where(i => Time.time >= i.at).ToArray())
			{
				if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
				if (!inv.owner.destroyed) Call(inv.owner, inv.method);
			}
			foreach (var fa in frameActions.Where(f => f.frame <= frame).ToArray()) { frameActions.Remove(fa); fa.act(); }
			foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			RunCoroutines(true);
			foreach (var d in pendingDestroy.Where(d => d.at <= Time.time + 1e-5f).ToArray()) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
			if (pendingScene != null)
			{
				var name = pendingScene; pendingScene = null;
				SceneManagement.SceneManager.Build(name);
			}
			Time.Advance();
			frame++;
		}
	}
}
