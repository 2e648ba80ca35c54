// Stand-in for the Unity engine's player loop: object registry, life cycle, frames, messages, cloning and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each Step is one frame lasting exactly this many seconds times timeScale. A Unity frame
		/// lasts as long as real time takes, so here the frame delta changes only through
		/// timeScale.
		/// </summary>
		public const float FixedStep = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();        // creation order, prefabs too
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo> plainCache = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static string pendingScene, loaded = "";
		internal static double time;
		internal static int frame;
		internal static float timeScale = 1f, delta = FixedStep;

		/// <summary>Every Debug.LogError / LogException message since the last Reset (tests can check it stays empty).</summary>
		public static readonly List<string> errors = new List<string>();

		public static string loadedScene { get { return loaded; } }

		public static void Reset()
		{
			Quit();
			foreach (GameObject g in objects.Where(g => g.transform.p == null).ToArray()) Guard(() => DestroyNow(g));
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); deferred.Clear(); doomed.Clear(); scenes.Clear();
			building = 0; pendingScene = null; loaded = "";
			time = 0; frame = 0; timeScale = 1f; delta = FixedStep;
			Object.nextId = 0;
			Input.Clear();
			Resources.cache.Clear();
			Application.openedUrls.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.systemLanguage = SystemLanguage.English;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			errors.Clear();
		}

		public static void RegisterScene(string name, Action build)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0) scenes.Add(new KeyValuePair<string, Action>(name, build));
			else scenes[i] = new KeyValuePair<string, Action>(name, build);
		}

		public static void Boot(string firstScene)
		{
			if (Known(firstScene)) Load(firstScene, false);
		}

		internal static bool Known(string name)
		{
			if (scenes.Any(s => s.Key == name)) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return false;
		}
		internal static void RequestLoad(string name) { if (Known(name)) pendingScene = name; }

		/// <summary>Runs an action as a scene builder does: Awake/OnEnable of what it creates run after it returns.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) Flush();
		}

		static void Load(string name, bool notify)
		{
			foreach (GameObject root in Roots()) if (!root.persistent) Guard(() => DestroyNow(root));
			loaded = name;
			int index = scenes.FindIndex(s => s.Key == name);
			Build(scenes[index].Value);
			// The value passed is the scene's position in RegisterScene order, where Unity passes
			// the build index.
			if (notify) Broadcast("OnLevelWasLoaded", index);
		}

		public static GameObject Prefab(GameObject go)
		{
			go.transform.SetParent(null, true);
			foreach (GameObject g in go.Tree(true))
			{
				g.prefab = true;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) { mb.isOn = false; StopAll(mb); }
			}
			return go;
		}

		public static List<GameObject> Roots() { return objects.Where(g => !g.destroyed && !g.prefab && g.transform.p == null).ToList(); }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.prefab).ToList(); }

		/// <summary>Sends OnApplicationPause(paused) to every active script, as the device does when the app leaves or returns.</summary>
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
		/// <summary>Sends OnApplicationQuit to every active script (Reset does this first).</summary>
		public static void Quit() { Broadcast("OnApplicationQuit", null, false); }

		static void Broadcast(string message, object value, bool hasValue = true)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && mb.go.live) Deliver(mb, message, value, hasValue);
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FixedStep - 1e-3);
			for (int i = 0; i < n; i++) Step();
		}

		public static void Step()
		{
			frame++;
			delta = FixedStep * timeScale;
			time += delta;
			Input.NextFrame();

			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.started || !mb.isOn || mb.destroyed) continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
			}
			Each("Update");

			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.cancelled || Object.Dead(inv.owner)) { inv.cancelled = true; continue; }
				if (inv.due > time + 1e-5) continue;
				if (inv.rate < 0f) inv.cancelled = true;
				else inv.due += Math.Max(inv.rate, 1e-4f);
				MethodInfo m = Plain(inv.owner.GetType(), inv.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Invoke(inv.owner, m, null);
			}
			invokes.RemoveAll(i => i.cancelled);

			foreach (Coroutine co in coroutines.ToArray()) if (co.Ready) Resume(co);
			coroutines.RemoveAll(c => c.done);

			Animation.TickAll(delta);
			Each("LateUpdate");
			// Physics advances once per frame here, after LateUpdate. Unity runs its
			// fixed-timestep physics before Update, and it may run several times or not at all in
			// one frame.
			Physics.Step();
			EndOfFrame();
		}

		static void Each(string method)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.started && mb.isOn && !mb.destroyed) Call(mb, method);
			}
		}

		static void EndOfFrame()
		{
			for (int guard = 0; guard < 10000; guard++)
			{
				int i = doomed.FindIndex(d => d.Value <= time + 1e-5);
				if (i < 0) break;
				Object o = doomed[i].Key;
				doomed.RemoveAt(i);
				DestroyNow(o);
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				Load(name, true);
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		// ---- life cycle ----

		internal static void Enable(MonoBehaviour mb)
		{
			if (building > 0)
			{
				if (!mb.queued) { mb.queued = true; deferred.Add(mb); }
				return;
			}
			if (mb.destroyed || !mb.go.live) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.on && !mb.isOn && !mb.destroyed && mb.go.live) { mb.isOn = true; Call(mb, "OnEnable"); }
		}

		static void Flush()
		{
			while (deferred.Count > 0)
			{
				MonoBehaviour[] list = deferred.ToArray();
				deferred.Clear();
				foreach (MonoBehaviour mb in list) { mb.queued = false; Enable(mb); }
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.isOn) return;
			mb.isOn = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.go == null || !mb.go.live || !mb.awoken) return;
			if (mb.on) Enable(mb);
			else Disable(mb);
		}

		// A GameObject became active or inactive in the hierarchy: OnEnable/Awake or OnDisable below it.
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.prefab || go.destroyed) return;
			if (active)
			{
				foreach (GameObject g in go.Tree(false).ToArray())
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Enable(mb);
			}
			else
			{
				foreach (GameObject g in go.Below(false).ToArray())
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) { Disable(mb); StopAll(mb); }
			}
		}

		static void StopAll(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true; }

		internal static void Destroy(Object o, float t)
		{
			if (!Object.Dead(o)) doomed.Add(new KeyValuePair<Object, double>(o, time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.Dead(o) || o.dying) return;
			if (o is GameObject go)
			{
				GameObject[] tree = go.Tree(true).ToArray();
				foreach (GameObject g in tree) g.dying = true;
				if (go.live) ActiveChanged(go, false);
				foreach (GameObject g in tree)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
					{
						StopAll(mb);
						if (mb.awoken && !mb.destroyed) { mb.dying = true; Call(mb, "OnDestroy"); }
					}
				if (go.transform.p != null) go.transform.p.kids.Remove(go.transform);
				go.transform.p = null;
				foreach (GameObject g in tree) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			else if (o is Component c)
			{
				c.dying = true;
				if (c is MonoBehaviour mb)
				{
					if (c.go.live) Disable(mb);
					StopAll(mb);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// ---- finding ----

		internal static Object[] FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in objects)
			{
				if (!g.live) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
			found.CopyTo(result);
			return result;
		}

		// ---- reflection: messages, coroutines, invokes ----

		internal static MethodInfo[] Methods(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] ms;
			if (methodCache.TryGetValue(key, out ms)) return ms;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methodCache[key] = list.ToArray();
		}

		// Unity's choice of the method a message or named coroutine calls: 1 parameter for a value, 0 otherwise.
		internal static MethodInfo Pick(Type type, string name, object value, bool hasValue, out object[] args, bool coroutine = false)
		{
			args = null;
			MethodInfo[] ms = Methods(type, name);
			if (coroutine) ms = ms.Where(m => typeof(IEnumerator).IsAssignableFrom(m.ReturnType)).ToArray();
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (!hasValue && ps.Length == 0) return m;
				if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					args = new[] { value };
					return m;
				}
			}
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) return m;
				if (!hasValue || value == null)
				{
					Type t = ps[0].ParameterType;
					args = new[] { ps[0].HasDefaultValue ? ps[0].DefaultValue : t.IsValueType ? Activator.CreateInstance(t) : null };
					return m;
				}
			}
			return null;
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		// The method with no parameters of that name (life cycle and Invoke targets).
		internal static MethodInfo Plain(Type type, string name)
		{
			MethodInfo m;
			if (!plainCache.TryGetValue((type, name), out m))
				plainCache[(type, name)] = m = Methods(type, name).FirstOrDefault(x => x.GetParameters().Length == 0);
			return m;
		}

		static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Plain(mb.GetType(), name);
			return m == null ? null : Invoke(mb, m, null);
		}

		static bool Deliver(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			if (Methods(mb.GetType(), name).Length == 0) return false;
			object[] args;
			MethodInfo m = Pick(mb.GetType(), name, value, hasValue, out args);
			if (m == null) Debug.LogError("SendMessage " + name + ": " + mb.GetType().Name + "." + name + " can't take a " + value.GetType().Name);
			else if (Invoke(mb, m, args) is IEnumerator e) StartCoroutine(mb, e, name);
			return true;
		}

		internal static void Message(IEnumerable<GameObject> targets, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets.ToArray())
			{
				if (g.destroyed || !g.live) continue;
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && Deliver(mb, name, value, hasValue)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (mb.destroyed || !mb.go.live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			if (routine == null) return null;
			Coroutine co = new Coroutine { owner = mb, method = method, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count > 0) continue;
					co.done = true;
					foreach (Coroutine w in coroutines.ToArray())
						if (w.waitFor == co && !w.done) { w.waitFor = null; if (w.yieldFrame < frame) Resume(w); }
					return;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.yieldFrame = frame;
				co.waitFor = yielded as Coroutine;
				// Only a nested enumerator, a Coroutine and WaitForSeconds get their own waits
				// here. Any other yielded value resumes on the next frame, whereas Unity gives
				// WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation and custom yield
				// instructions waits of their own.
				co.until = yielded is WaitForSeconds wait ? time + wait.seconds : double.NegativeInfinity;
				return;
			}
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject clone = CloneTree(src, null, map, made);
			clone.name = src.name + "(Clone)";
			clone.transform.localScale = src.transform.localScale;
			clone.transform.position = position ?? src.transform.position;
			clone.transform.rotation = position.HasValue ? rotation : src.transform.rotation;
			// Every instance field declared below Component is copied here, private and
			// non-serialized ones included. Unity's Instantiate copies only serialized fields and
			// leaves the rest at what the constructor and field initialisers give.
			foreach (Component c in made) if (!(c is Transform)) CopyFields(c, c.GetType(), map);
			if (clone.live) ActiveChanged(clone, true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			GameObject go = (GameObject)src.Copy();
			go.prefab = go.persistent = false;
			go.components = new List<Component>();
			map[src] = go;
			objects.Add(go);
			foreach (Component c in src.components.Where(c => !c.destroyed))
			{
				Component cc = (Component)c.Copy();
				cc.ResetState();
				go.Attach(cc);
				map[c] = cc;
				made.Add(cc);
			}
			Transform t = go.transform;
			t.p = parent;
			t.kids = new List<Transform>();
			if (parent != null) parent.kids.Add(t);
			foreach (Transform k in src.transform.kids.Where(k => !k.destroyed)) CloneTree(k.go, t, map, made);
			return go;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// A field value of a clone: references into the cloned tree go to the clones; arrays, lists, dictionaries and
		// plain objects outside System are copied so the clone doesn't share them with the original (each instance
		// has its own, as each Unity instance runs its own field initialisers).
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			Type t = v.GetType();
			if (v is Object || t.IsValueType || v is string || v is Delegate || v is Type) return v;
			if (v is Array a)
			{
				Array na = (Array)a.Clone();
				map[v] = na;
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object x in (IList)v) nl.Add(CopyValue(x, map));
				return nl;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in (IDictionary)v) nd[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return nd;
			}
			if (t.IsClass && t.Namespace?.StartsWith("System") != true)
			{
				object c = memberwiseClone.Invoke(v, null);
				map[v] = c;
				CopyFields(c, t, map);
				return c;
			}
			return v;
		}

		static void CopyFields(object target, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target), nv = CopyValue(v, map);
					if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
				}
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
