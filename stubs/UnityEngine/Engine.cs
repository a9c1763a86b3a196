// Stand-in for the Unity 4 player loop: scenes, messages at Unity's moments, coroutines, Invoke,
// Destroy and Instantiate. Own code; the example program registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	sealed class Timer
	{
		internal double due;
		internal MonoBehaviour owner;
		internal string name;
		internal Action action;
		internal bool Is(MonoBehaviour who, string method) { return owner != null && ReferenceEquals(owner, who) && (method == null || name == method); }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal Coroutine waitFor;
		internal double until;
		internal int frame;
		internal bool done;
	}

	/// <summary>
	/// The loop that Unity runs: the example registers one builder per scene, loads one and calls
	/// Frame (one 0.02 s frame with one fixed step) or Run.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> pending = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;
		static string nextLevel;

		/// <summary>True once Application.Quit was called.</summary>
		public static bool quit { get; internal set; }

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		/// <summary>Removes every object, as a new run of the player starts empty.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); pending.Clear(); coroutines.Clear(); timers.Clear(); doomed.Clear();
			nextLevel = null; quit = false;
			Time.Reset(); Input.Reset(); Physics.Reset(); PlayerPrefs.Reload();
			// Every reset starts Random from the same seed, so runs repeat; Unity's player seeds
			// Random differently on each start.
			Random.seed = 12345;
		}

		/// <summary>Marks a built object as an asset (a prefab): not in the scene, only cloned.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject.asset = true; objects.Remove(t.gameObject); }
			return go;
		}

		internal static void Add(GameObject go) { objects.Add(go); }
		internal static GameObject[] Live() { return objects.ToArray(); }
		public static GameObject[] Roots() { return objects.FindAll(go => go.transform.parent == null && !go.destroyed).ToArray(); }

		internal static void Added(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.gameObject.asset) return;
			if (loading) pending.Add(b);
			else if (c.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (loading || go.asset) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (nowActive) Wake(b);
				else if (b.awoken && b.enabled) { Call(b, "OnDisable"); StopCoroutines(b as MonoBehaviour, null); }
			}
			foreach (Transform t in go.transform) if (t.gameObject.active) ActiveChanged(t.gameObject, nowActive);
		}

		public static void LoadLevel(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.persistent) DestroyNow(go);
			Application.loadedLevelName = name;
			Console.WriteLine("scene: " + name);
			loading = true;
			pending.Clear();
			try { build(); } finally { loading = false; }
			foreach (Behaviour b in pending.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy && !b.gameObject.asset) Wake(b);
			pending.Clear();
		}

		internal static void RequestLevel(string name) { nextLevel = name; }

		public static void Frame()
		{
			Time.Advance(FrameTime);
			Starts();
			// One FixedUpdate and physics step runs per frame at any timeScale above zero. Unity
			// instead runs as many fixed steps as the scaled time since the last one covers, which
			// may be none or several.
			if (Time.timeScale > 0)
			{
				Phase("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Phase("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if ((co.waitFor == null || co.waitFor.done) && Time.frameCount >= co.frame && Time.exact + 1e-4 >= co.until) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			foreach (Timer t in timers.ToArray())
				if (Time.exact + 1e-4 >= t.due && timers.Remove(t)) t.action();
			Phase("LateUpdate");
			Input.EndFrame();
			foreach (Object o in doomed.ToArray()) DestroyNow(o);
			doomed.Clear();
			if (nextLevel != null) { string level = nextLevel; nextLevel = null; LoadLevel(level); }
		}

		/// <summary>Calls Start on the behaviours woken since the last frame, as Unity does before their first Update.</summary>
		public static void Starts()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (GameObject go in Live())
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || mb.started || !mb.awoken || !mb.enabled || mb.destroyed || !go.activeInHierarchy) continue;
						mb.started = again = true;
						Call(mb, "Start");
					}
			}
		}

		/// <summary>Runs frames for the given seconds of unscaled time, or until the game quits.</summary>
		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !quit; i--) Frame();
		}

		static void Phase(string message)
		{
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy) Call(mb, message);
				}
		}

		/// <summary>Sends a message to every active object, as Unity does for OnApplicationFocus.</summary>
		public static void Broadcast(string message, object value)
		{
			foreach (GameObject go in Live()) if (go.activeInHierarchy) Send(go, message, value, false);
		}

		internal static MethodInfo Method(Type type, string name) { return Method(type, name, false, null); }

		static MethodInfo Method(Type type, string name, bool hasValue, object value)
		{
			string key = type.FullName + ":" + name + ":" + hasValue + ":" + (value == null ? "" : value.GetType().FullName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 && (found == null || !hasValue)) found = m;
					else if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType || !hasValue : p[0].ParameterType.IsInstanceOfType(value))
						&& (found == null || hasValue)) found = m;
				}
			methods[key] = found;
			return found;
		}

		internal static void Call(Behaviour b, string message) { Invoke(b, Method(b.GetType(), message), null); }

		static void Invoke(Component c, MethodInfo m, object value)
		{
			if (m == null) return;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				IEnumerator routine = m.Invoke(c, args) as IEnumerator;
				if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine, m.Name);
			}
			catch (TargetInvocationException e) { Fault(e.InnerException); }
		}

		static void Fault(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>What an NGUI button's delegate does: calls the method on the object's behaviours, active or not.</summary>
		public static bool Call(GameObject go, string message, object value, bool hasValue)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Method(c.GetType(), message, hasValue, value);
				if (m == null) continue;
				found = true;
				Invoke(c, m, value);
			}
			return found;
		}

		/// <summary>Calls the method on each behaviour of an active object; false when none has it.</summary>
		internal static bool Send(GameObject go, string message, object value, bool hasValue)
		{
			return go.activeInHierarchy && Call(go, message, value, hasValue);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; Fault(e); return; }
			object y = co.routine.Current;
			co.waitFor = y as Coroutine;
			co.frame = Time.frameCount + 1;
			WaitForSeconds w = y as WaitForSeconds;
			co.until = w == null ? 0 : Time.exact + w.seconds;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			if (owner == null) return;
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && (name == null || co.name == name)) co.done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time)
		{
			timers.Add(new Timer { due = Time.exact + time, owner = owner, name = name,
				action = () => { if (!owner.destroyed) Invoke(owner, Method(owner.GetType(), name), null); } });
		}

		internal static void DestroyLater(Object obj) { if (!ReferenceEquals(obj, null)) doomed.Add(obj); }

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				// Destroying a Transform destroys its whole object here. Unity refuses to destroy
				// a Transform and logs an error.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				Ending(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform t in go.transform) DestroyNow(t.gameObject);
			foreach (Component c in go.components.ToArray()) Ending(c);
			go.destroyed = true;
			go.transform.Detach();
			objects.Remove(go);
		}

		static void Ending(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
			{
				if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			coroutines.RemoveAll(co => ReferenceEquals(co.owner, c));
			timers.RemoveAll(t => t.Is(c as MonoBehaviour, null));
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject copy = CopyTree(source, null, map, made);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Component c in made) Added(c);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (Transform t in source.transform) CopyTree(t.gameObject, copy.transform, map, made);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			// Unity's Instantiate copies only serialized fields and leaves the rest at their
			// defaults, and gives the clone its own copy of serialized arrays and lists. This
			// copies every instance field, private and non-serialized ones included. An array of
			// objects is copied with references into the cloned tree remapped, but other arrays
			// and every list stay shared with the original.
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(Behaviour) && f.Name != "_enabled") continue;
					object v = f.GetValue(from);
					Object o = v as Object;
					Object mapped;
					if (o != null && map.TryGetValue(o, out mapped)) v = mapped;
					Array a = v as Array;
					if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) != null && map.TryGetValue((Object)b.GetValue(i), out mapped)) b.SetValue(mapped, i);
						v = b;
					}
					f.SetValue(to, v);
				}
		}
	}
}
