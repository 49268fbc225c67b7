// Stand-in for Unity's player loop. Host is the stand-in's own class: the start and the tests use it to
// register scenes, prefabs and resources, step frames, feed input and read what the screen shows.
// Deterministic: a frame lasts 1/Application.targetFrameRate of game time, no wall clock is read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invoker> invokes = new List<Invoker>();
		static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static List<(string name, AsyncOperation op, int frame)> pendingLoads = new List<(string, AsyncOperation, int)>();
		static int building, deferring;
		static List<Component> deferred = new List<Component>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Echo Debug.Log lines to the console as they happen.</summary>
		public static bool echo;
		public static readonly List<string> log = new List<string>();
		/// <summary>Exceptions thrown by scripts (logged, as Unity does, and kept for the host).</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>What the last frame drew with IMGUI (labels, buttons, textures).</summary>
		public static List<string> gui = new List<string>();
		public static int qualityLevel = 3;
		public static string loadedScene = "";

		internal class Invoker { public MonoBehaviour owner; public string method; public float next, rate; }

		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); scenes.Clear(); resources.Clear();
			pendingLoads.Clear(); log.Clear(); errors.Clear(); gui.Clear(); deferred.Clear(); building = deferring = 0;
			loadedScene = ""; qualityLevel = 3;
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Random.Reset(); global::cInput.Clear();
			Physics.Reset(); RenderSettings.fog = false; RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);
			Application.targetFrameRate = -1; QualitySettings.antiAliasing = 0;
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterResource(string path, Object asset) => resources[path] = asset;
		internal static Object Resource(string path) => path != null && resources.TryGetValue(path, out var o) ? o : null;

		/// <summary>Builds a prefab: a GameObject kept out of the scene (no messages) until Instantiate copies it in.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			building++;
			try { return build(); } finally { building--; }
		}

		// ---- object lifecycle ----
		internal static void Attach(GameObject go, Component c) { c.go = go; go.components.Add(c); }
		internal static void Created(GameObject go)
		{
			if (building > 0) return;
			go.inScene = true;
			objects.Add(go);
		}
		internal static void Added(Component c)
		{
			if (!c.go.inScene) return;
			if (deferring > 0) { deferred.Add(c); return; }
			if (c.go.activeInHierarchy) Wake(c);
		}
		static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour) Call(c, "Awake", null); }
			if (c is Behaviour b && b.enabled && !b.enabledSent && c.go.activeInHierarchy && !c.destroyed)
			{
				b.enabledSent = true; b.OnEnableInternal();
				if (c is MonoBehaviour) Call(c, "OnEnable", null);
			}
		}
		static void WakeTree(Transform t)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components.ToArray()) Wake(c);
			foreach (Transform child in t.children.ToArray()) WakeTree(child);
		}
		static void Defer(Action build)
		{
			deferring++;
			try { build(); } finally { deferring--; }
			if (deferring > 0) return;
			var list = deferred.ToList(); deferred.Clear();
			foreach (Component c in list) if (c.go.activeInHierarchy) Wake(c);
		}
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!go.inScene) return;
			if (nowActive) { WakeTree(go.transform); return; }
			foreach (Component c in go.GetComponentsInChildren(typeof(Behaviour), true))
				if (((Behaviour)c).enabledSent) { ((Behaviour)c).enabledSent = false; if (c is MonoBehaviour) Call(c, "OnDisable", null); }
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.go.inScene || !b.go.activeInHierarchy) return;
			if (b.enabled) Wake(b);
			else if (b.enabledSent) { b.enabledSent = false; if (b is MonoBehaviour) Call(b, "OnDisable", null); }
		}
		/// <summary>The active root objects of the scene.</summary>
		public static IEnumerable<GameObject> Roots() => objects.Where(g => !g.destroyed && g.transform.parent == null && g.activeSelf).ToList();
		internal static IEnumerable<Component> Live() =>
			objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();

		internal static void Destroy(Object obj)
		{
			if (!Object.IsNull(obj) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}
		static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.SetParent(null, false);
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.go); return; }
				if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy", null);
				c.destroyed = true;
				c.go.components.Remove(c);
				coroutines.RemoveAll(r => r.owner == c);
				invokes.RemoveAll(i => i.owner == c);
			}
			else obj.destroyed = true;
		}

		// ---- Instantiate: copies a GameObject with its children and components ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Material m) return m.Copy(m.name + "(Clone)");
			if (original is Mesh mesh) return mesh.Copy();
			GameObject source = original as GameObject ?? ((Component)original).go;
			GameObject clone = null;
			Defer(() =>
			{
				var map = new Dictionary<object, object>();
				clone = CloneTree(source, null, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component from) CopyFields(from, pair.Value, map);
				clone.name = source.name + "(Clone)";
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			});
			return original is GameObject ? clone : clone.components[source.components.IndexOf((Component)original)];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			building++;
			GameObject go;
			try { go = new GameObject(src.name); } finally { building--; }
			go.components.Clear();
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer; go.m_IsActive = src.m_IsActive;
			foreach (Component c in src.components)
			{
				var copy = (Component)Activator.CreateInstance(c.GetType());
				Attach(go, copy);
				map[c] = copy;
			}
			var t = go.transform;
			t.m_Parent = parent; parent?.children.Add(t);
			Created(go);
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map);
			foreach (Component c in go.components) Added(c);
			return go;
		}
		static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
		}
		/// <summary>As Unity's serializer: a serialized field of an array, string or [Serializable] class type is never null.</summary>
		internal static void FillSerialized(object o)
		{
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t)) continue;
				// Only [Serializable] classes outside any namespace get a new instance here,
				// whereas Unity's serializer also fills [Serializable] classes declared inside a
				// namespace.
				if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsSerializable && !t.IsAbstract && t.Namespace == null && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(o, Activator.CreateInstance(t));
			}
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (t.IsSerializable)
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		// ---- messages ----
		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var mi)) return mi;
			for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = mi;
		}
		/// <summary>Sends a message by name to a script: public or private, with or without its one parameter.</summary>
		internal static object Call(Component c, string name, object arg, bool startCoroutine = true)
		{
			MethodInfo mi = Find(c.GetType(), name);
			if (mi == null) return null;
			object result = Guard(() => mi.Invoke(c, mi.GetParameters().Length == 0 ? null : new[] { arg }));
			if (startCoroutine && result is IEnumerator e && c is MonoBehaviour mb) return StartCoroutine(mb, e, null);
			return result;
		}
		internal static object Guard(Func<object> f)
		{
			try { return f(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				errors.Add(e);
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return null;
			}
		}
		static void Broadcast(string message)
		{
			foreach (Component c in Live())
				if (c is MonoBehaviour b && b.enabled && b.started && !b.destroyed && b.go.activeInHierarchy) Call(b, message, null);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			c.wait = null; c.resumeAt = 0; c.waitFixed = false; c.nextFrame = -1;
			bool more = false;
			Guard(() => more = c.routine.MoveNext());
			if (!more) { c.done = true; coroutines.Remove(c); return; }
			object cur = c.routine.Current;
			if (cur is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			else if (cur is WaitForFixedUpdate) c.waitFixed = true;
			else if (cur is Coroutine || cur is AsyncOperation) c.wait = cur;
			else if (cur is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested, null);
			else c.nextFrame = Time.frameCount + 1;
		}
		static bool Ready(Coroutine c, bool fixedStep)
		{
			if (fixedStep) return c.waitFixed;
			if (c.waitFixed) return false;
			if (c.wait is Coroutine n) return n.done;
			if (c.wait is AsyncOperation op) return op.isDone;
			if (c.nextFrame >= 0) return Time.frameCount >= c.nextFrame;
			return Time.time >= c.resumeAt;
		}
		static void RunCoroutines(bool fixedStep)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c)) continue;
				if (Object.IsNull(c.owner) || !c.owner.go.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (Ready(c, fixedStep)) Advance(c);
			}
		}

		// ---- scenes ----
		internal static AsyncOperation LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered by the host."); return null; }
			var op = new AsyncOperation();
			pendingLoads.Add((name, op, Time.frameCount));
			return op;
		}
		static void LoadPending()
		{
			while (pendingLoads.Count > 0 && pendingLoads[0].frame < Time.frameCount)
			{
				var (name, op, _) = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
				Defer(scenes[name]);
				loadedScene = name;
				Time.levelLoadTime = Time.time;
				// The level passed is the scene's position in registration order, where Unity
				// passes the scene's build index.
				foreach (Component c in Live()) if (c is MonoBehaviour) Call(c, "OnLevelWasLoaded", scenes.Keys.ToList().IndexOf(name));
				op.isDone = true;
				RunCoroutines(false);
			}
		}

		// ---- the frame ----
		public static void Step(int frames) { for (int i = 0; i < frames; i++) Frame(); }
		public static void Frame()
		{
			float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.unscaledDeltaTime = dt;
			Time.frameDelta = dt * Time.timeScale;
			foreach (Component c in Live())
				if (c is MonoBehaviour b && b.awoken && b.enabled && !b.started) { b.started = true; Call(b, "Start", null); }
			Time.fixedAccumulator += Time.frameDelta;
			while (Time.timeScale > 0 && Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				RunCoroutines(true);
				Time.inFixedStep = false;
			}
			Time.time += Time.frameDelta;
			foreach (Component c in Live()) if (c is Animation a && a.enabled) a.Advance(Time.frameDelta);
			Broadcast("Update");
			foreach (Invoker i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.next || Object.IsNull(i.owner) || !i.owner.go.activeInHierarchy) continue;
				i.next += i.rate;
				Call(i.owner, i.method, null);
			}
			RunCoroutines(false);
			LoadPending();
			Broadcast("LateUpdate");
			Broadcast("OnRenderObject");
			gui = new List<string>();
			GUI.BeginFrame();
			Broadcast("OnGUI");
			Input.MouseClickTargets();
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			Input.EndFrame();
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner; internal IEnumerator routine; internal string methodName;
		internal object wait; internal float resumeAt; internal bool waitFixed, done; internal int nextFrame;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }
	public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }
}
