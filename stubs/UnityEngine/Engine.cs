// Stand-in for the engine's player loop (UnityEngine), the part the host drives: the scene
// registry and LoadLevel, one frame at a time, messages sent by name, coroutines, Invoke timers,
// deferred Destroy and Instantiate's copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer { public MonoBehaviour owner; public string name; public float at, repeat; }

		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Timer> timers = new List<Timer>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool makingPrefab, loading;
		internal static string pendingLevel;
		internal static int frame;

		/// <summary>Registers a scene builder; its index is the order of registration.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		internal static string SceneName(int index) { return sceneOrder[index]; }

		/// <summary>Builds an object kept out of the scene: no messages, not found; Instantiate copies it.</summary>
		public static GameObject Prefab(Func<GameObject> make)
		{
			makingPrefab = true;
			try { return make(); } finally { makingPrefab = false; }
		}

		/// <summary>Destroys everything and clears the clock, the input and the services' state.</summary>
		public static void Reset()
		{
			foreach (GameObject g in LiveObjects()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); destroyQueue.Clear(); routines.Clear(); timers.Clear();
			pendingLevel = null; frame = 0;
			Time.Reset(); Input.Reset(); Application.Reset();
			Services.Reset();
		}

		/// <summary>Loads a scene at once, as the first scene of a run is loaded.</summary>
		public static void LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("no scene " + name);
			foreach (GameObject g in LiveObjects()) if (g.transform.parent == null && !g.keep) Object.Destroy(g);
			FlushDestroys();
			loading = true;
			int start = objects.Count;
			try { scenes[name](); } finally { loading = false; }
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Application.loadedLevelName = name;
			Console.WriteLine("[level] " + name);
			foreach (GameObject g in objects.Skip(start).ToList())
				if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Wake(c);
			foreach (Component c in LiveComponents().ToList()) if (c.awoken) Send(c, "OnLevelWasLoaded", Application.loadedLevel);
		}

		/// <summary>One frame: input edges, Start, Update, timers and coroutines, triggers, OnGUI, end of frame.</summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			frame++;
			Time.Advance(deltaTime);
			Input.BeginFrame();
			foreach (Component c in LiveComponents().ToList())
				if (c.awoken && !c.started && IsEnabled(c)) { c.started = true; Send(c, "Start"); }
			// Step sends only Start, Update and OnGUI; FixedUpdate and LateUpdate, which Unity
			// also calls each frame, are not sent.
			foreach (Component c in LiveComponents().ToList())
				if (c.started && IsEnabled(c) && !c.destroyed) Send(c, "Update");
			foreach (Timer t in timers.Where(t => t.at <= Time.time).ToList())
			{
				if (!timers.Contains(t)) continue;
				if (t.repeat > 0) t.at += t.repeat; else timers.Remove(t);
				if (t.owner.destroyed) { timers.Remove(t); continue; }
				Call(t.owner, t.name);
			}
			foreach (Coroutine r in routines.ToList())
				if (!r.done && !r.atEndOfFrame && r.wakeFrame <= frame && r.wakeAt <= Time.time && (r.waitFor == null || r.waitFor.done)) Resume(r);
			// Trigger messages come here after Update and the coroutines; Unity sends them in its
			// physics step, before Update.
			Physics.CheckTriggers();
			GUI.BeginFrame();
			// OnGUI is sent once a frame, whereas Unity sends it for each GUI event, at least once
			// for layout and once for repaint.
			foreach (Component c in LiveComponents().ToList())
				if (c.started && IsEnabled(c) && !c.destroyed) Send(c, "OnGUI");
			foreach (Coroutine r in routines.ToList()) if (!r.done && r.atEndOfFrame) Resume(r);
			routines.RemoveAll(r => r.done);
			FlushDestroys();
			Input.EndFrame();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadLevel(level); }
		}

		/// <summary>Runs frames at 60 a second for the given game time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Step();
		}

		/// <summary>Sends OnApplicationPause to every live component, as the phone does on leaving and returning.</summary>
		public static void Pause(bool paused)
		{
			foreach (Component c in LiveComponents().ToList()) if (c.awoken) Send(c, "OnApplicationPause", paused);
		}

		/// <summary>For the host: a live object by name, an active one first.</summary>
		public static GameObject FindAny(string name)
		{
			var found = LiveObjects().Where(g => g.name == name).ToList();
			return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
		}

		internal static void Register(GameObject g) { objects.Add(g); g.live = true; }
		internal static List<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<Component> LiveComponents()
		{
			return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList());
		}
		internal static IEnumerable<GameObject> Hierarchy(GameObject g)
		{
			yield return g;
			foreach (Transform t in g.transform.children.ToList()) foreach (GameObject d in Hierarchy(t.gameObject)) yield return d;
		}
		static bool IsEnabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).enabled; }

		internal static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Send(c, "Awake");
			if (IsEnabled(c) && c.go.activeInHierarchy) Send(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject g, bool active)
		{
			foreach (GameObject d in ActiveSubtree(g).ToList())
				foreach (Component c in d.components.ToList())
				{
					if (active) { if (!c.awoken) Wake(c); else if (IsEnabled(c)) Send(c, "OnEnable"); }
					else
					{
						if (c.awoken && IsEnabled(c)) Send(c, "OnDisable");
						foreach (Coroutine r in routines.Where(r => r.owner == c)) r.done = true;
					}
				}
		}
		static IEnumerable<GameObject> ActiveSubtree(GameObject g)
		{
			yield return g;
			foreach (Transform t in g.transform.children.ToList())
				if (t.gameObject.activeSelf) foreach (GameObject d in ActiveSubtree(t.gameObject)) yield return d;
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject) DestroyNow((GameObject)o);
				else if (o is Component) DestroyComponent((Component)o);
			}
		}
		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			foreach (GameObject d in Hierarchy(g).Reverse().ToList())
			{
				bool active = d.activeInHierarchy;
				foreach (Component c in d.components.ToList()) DestroyComponent(c, active);
				d.destroyed = true;
				objects.Remove(d);
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}
		static void DestroyComponent(Component c) { DestroyComponent(c, c.go.activeInHierarchy); c.go.components.Remove(c); }
		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c.awoken && active && IsEnabled(c)) Send(c, "OnDisable");
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
			timers.RemoveAll(t => t.owner == c);
			foreach (Coroutine r in routines.Where(r => r.owner == c)) r.done = true;
		}

		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			makingPrefab = true;
			GameObject copy;
			try { copy = CopyTree(original, map); } finally { makingPrefab = false; }
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				CopyFields(pair.Key, pair.Value, map);
			copy.name = original.name + "(Clone)";
			foreach (GameObject g in Hierarchy(copy).ToList()) { g.prefab = false; Register(g); }
			if (!loading && copy.activeInHierarchy)
				foreach (GameObject g in ActiveSubtree(copy).ToList()) foreach (Component c in g.components.ToList()) Wake(c);
			return copy;
		}
		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localScale = source.transform.localScale;
			g.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach (Component c in source.components.Skip(1))
			{
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.go = g;
				g.components.Add(d);
				map[c] = d;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject d = CopyTree(child.gameObject, map);
				d.transform.parent = g.transform;
				d.transform.localPosition = child.localPosition;
			}
			return g;
		}
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					// Every other field is copied, private ones too; Unity's Instantiate copies
					// only public or SerializeField fields, so private state carries into the copy
					// here but starts at its initial value there.
					if (f.IsNotSerialized) continue;
					if (v is Object && map.ContainsKey((Object)v)) v = map[(Object)v];
					else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) is Object && map.ContainsKey((Object)a.GetValue(i))) a.SetValue(map[(Object)a.GetValue(i)], i);
						v = a;
					}
					f.SetValue(to, v);
				}
		}

		/// <summary>As the engine's loading does, a script's serialized fields are never null: empty arrays, lists and strings, new serializable objects.</summary>
		internal static void Deserialize(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) != null || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		/// <summary>Calls a message on a component if it declares it, whatever its visibility; errors are logged, as the engine does.</summary>
		internal static void Send(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return;
			Deliver(c, m, args, name);
		}
		/// <summary>SendMessage: the method on every component of the target that declares it, with or without the argument.</summary>
		internal static void SendMessage(GameObject target, string method, params object[] args)
		{
			bool received = false;
			foreach (Component c in target.components.ToList())
			{
				object[] given = args;
				MethodInfo m = FindTaking(c.GetType(), method, ref given);
				if (m == null) continue;
				received = true;
				Deliver(c, m, given, method);
			}
			if (!received) Debug.LogError("SendMessage " + method + " has no receiver on " + target.name);
		}
		/// <summary>Calls a method by name (Invoke, StartCoroutine by name, UI messages), with or without its argument.</summary>
		internal static object Call(Component c, string name, params object[] args)
		{
			MethodInfo m = FindTaking(c.GetType(), name, ref args);
			if (m == null) { Debug.LogError(c.GetType().Name + " has no method " + name); return null; }
			return Invoke(c, m, args);
		}
		/// <summary>A message that returns a coroutine runs as one, as the engine does.</summary>
		static void Deliver(Component c, MethodInfo m, object[] args, string name)
		{
			object result = Invoke(c, m, args);
			if (result is IEnumerator && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, (IEnumerator)result, name);
		}
		static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}
		internal static void LogException(Exception e)
		{
			// Only the first line of the stack trace is printed, whereas Unity's console keeps the
			// whole trace.
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + at);
		}

		/// <summary>The method taking the arguments, else one taking none, which then gets none.</summary>
		static MethodInfo FindTaking(Type type, string name, ref object[] args)
		{
			MethodInfo m = Find(type, name, args.Length);
			if (m == null && args.Length > 0) { m = Find(type, name, 0); if (m != null) args = new object[0]; }
			return m;
		}
		static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
			return methods[key] = found;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var r = new Coroutine { owner = owner, routine = routine, methodName = name };
			if (routine == null) { r.done = true; return r; }
			routines.Add(r);
			Resume(r);
			return r;
		}
		static void Resume(Coroutine r)
		{
			if (r.owner.destroyed) { r.done = true; return; }
			bool more;
			try { more = r.routine.MoveNext(); }
			catch (Exception e) { r.done = true; LogException(e); return; }
			if (!more) { r.done = true; return; }
			object y = r.routine.Current;
			r.atEndOfFrame = y is WaitForEndOfFrame;
			r.waitFor = y as Coroutine ?? (y is IEnumerator ? StartRoutine(r.owner, (IEnumerator)y, null) : null);
			r.wakeFrame = frame + 1;
			// Any yielded value other than WaitForSeconds, WaitForEndOfFrame, a Coroutine or an
			// IEnumerator resumes on the next frame, so instructions such as WaitForFixedUpdate do
			// not wait as they do in Unity.
			r.wakeAt = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
		}
	}
}
