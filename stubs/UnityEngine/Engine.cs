// Stand-in for the engine (UnityEngine): the scene, the message calls, the coroutines and the frame
// loop that a host drives. Not an engine member: the host's hook into the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static bool loading, pendingLoad;
		internal static int frame;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Builds the scene; Application.LoadLevel calls it again.</summary>
		public static Action SceneBuilder;
		/// <summary>Set once Application.Quit has run.</summary>
		public static bool QuitRequested;
		public const float FrameTime = 1f / 60;

		/// <summary>Destroys every object, resets time and input, then builds the scene.</summary>
		public static void Start(int seed)
		{
			foreach (GameObject g in scene.ToList()) g.keep = false;
			Unload();
			Random.rng = new System.Random(seed);
			Time.Reset();
			Input.Reset();
			QuitRequested = false;
			Physics.ignored.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Load();
		}

		static void Load()
		{
			loading = true;
			try { SceneBuilder(); }
			finally { loading = false; }
			foreach (GameObject g in scene.ToList()) if (g.activeInHierarchy && !g.prefab) foreach (Component c in g.components.ToList()) Wake(c);
		}

		static void Unload()
		{
			foreach (GameObject g in scene.ToList()) if (g.transform.parent == null && !g.keep) DestroyObject(g);
			scene.RemoveAll(g => g.destroyed);
			routines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		/// <summary>Turns an object built in the scene into a prefab: kept out of the scene, seen by no Find.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in Tree(go)) { g.prefab = true; scene.Remove(g); }
			return go;
		}

		/// <summary>The scene object of that name, active or not.</summary>
		public static GameObject FindAny(string name) { return scene.FirstOrDefault(g => g.name == name); }

		/// <summary>Sends a message to every active object, as the engine does for OnApplicationPause and the like.</summary>
		public static void SendToAll(string message, object value)
		{
			foreach (GameObject g in scene.ToList()) if (g.activeInHierarchy) g.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Runs one frame of FrameTime seconds.</summary>
		public static void Step()
		{
			frame++;
			Time.Advance(FrameTime);
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				Each(b => Call(b, "FixedUpdate", null));
				Time.inFixed = false;
			}
			Each(b => { if (!b.started) { b.started = true; Call(b, "Start", null); } });
			Each(b => { if (b.started) Call(b, "Update", null); });
			// Only WaitForSeconds and WaitForEndOfFrame are waited for. Any other yielded value, a
			// nested Coroutine included, resumes on the next frame, whereas Unity waits for a
			// yielded coroutine to finish.
			Resume(c => !(c.wait is WaitForEndOfFrame) && c.frame < frame && Time.time >= c.until);
			Each(b => { if (b.started) Call(b, "LateUpdate", null); });
			Resume(c => c.wait is WaitForEndOfFrame);
			Input.EndFrame();
			if (pendingLoad)
			{
				pendingLoad = false;
				Unload();
				Load();
			}
		}

		static void Each(Action<Behaviour> act)
		{
			foreach (GameObject g in scene.ToList())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToList())
						if (c is Behaviour b && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) act(b);
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in routines.ToList()) if (!c.done && ready(c)) MoveNext(c);
			routines.RemoveAll(c => c.done);
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(c);
			MoveNext(c);
			return c;
		}

		static void MoveNext(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				c.done = true;
				Report(c.owner, c.name, e);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			c.until = c.wait is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		static void Report(Component c, string method, Exception e)
		{
			if (e is TargetInvocationException t) e = t.InnerException;
			// Exceptions are printed with Debug.Log and the loop goes on; Unity logs them as
			// errors.
			Debug.Log("Exception in " + c.GetType().Name + "." + method + " on " + c.gameObject.name + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				methods[(type, name)] = m;
			}
			return m;
		}

		internal static object Invoke(Component c, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return m.Invoke(c, null);
			Type p = ps[0].ParameterType;
			if (value is string s && p != typeof(string)) value = Convert.ChangeType(s, p, System.Globalization.CultureInfo.InvariantCulture);
			return m.Invoke(c, new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) });
		}

		/// <summary>Calls a message by name whatever its access; false when the script has no such method.</summary>
		internal static bool Call(Component c, string name, object value)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			try { Invoke(c, m, value); }
			catch (Exception e) { Report(c, name, e); }
			return true;
		}

		internal static void Wake(Component c)
		{
			if (c is Behaviour b && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
			}
		}

		// The object and those below it that are active in themselves.
		static IEnumerable<GameObject> Live(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList()) if (t.gameObject.activeSelf) foreach (GameObject g in Live(t.gameObject)) yield return g;
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList()) foreach (GameObject g in Tree(t.gameObject)) yield return g;
		}

		internal static void Activate(GameObject go, bool on)
		{
			foreach (GameObject g in Live(go).ToList())
			{
				if (g.prefab) continue;
				foreach (Component c in g.components.ToList())
				{
					if (on) { if (c is Behaviour b && b.awoken) { if (b.enabled) Call(b, "OnEnable", null); } else if (!loading) Wake(c); }
					else
					{
						if (c is Behaviour b && b.awoken && b.enabled) Call(b, "OnDisable", null);
						Stop(c);
					}
				}
			}
		}

		static void Stop(Component c)
		{
			foreach (Coroutine r in routines.Where(r => r.owner == c)) r.done = true;
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go is null || go.destroyed) return;
			bool live = go.activeInHierarchy && !go.prefab;
			foreach (GameObject g in Tree(go).ToList())
			{
				foreach (Component c in g.components.ToList()) DestroyComponent(c, live && g.activeInHierarchy);
				g.destroyed = true;
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			scene.RemoveAll(g => g.destroyed);
		}

		internal static void DestroyComponent(Component c, bool live = true)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && b.awoken && live && !c.gameObject.prefab)
			{
				if (b.enabled) Call(b, "OnDisable", null);
				Call(b, "OnDestroy", null);
			}
			Stop(c);
			c.destroyed = true;
		}

		/// <summary>A copy of the whole hierarchy for Instantiate; references into it point at the copy.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>().ToList())
			{
				// Every field of the script is copied, including private ones without
				// SerializeField, and instances of plain classes are shared. Unity's Instantiate
				// copies only serialized fields and copies serializable class instances.
				for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
				c.Cloned();
			}
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
			map[src] = go;
			foreach (Component sc in src.components.Where(c => !c.destroyed))
			{
				Component c = (Component)sc.CloneRaw();
				if (c is Behaviour b) { b.awoken = false; b.started = false; }
				if (c is Transform t) { go.transform = t; t.children = new List<Transform>(); }
				go.Attach(c);
				map[sc] = c;
			}
			go.transform._parent = parent;
			if (parent != null) parent.children.Add(go.transform);
			scene.Add(go);
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Array a && !(v is string))
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in l) copy.Add(Remap(o, map));
				return copy;
			}
			return v;
		}

		/// <summary>Awake and OnEnable for a new copy, as Instantiate does.</summary>
		internal static void Enter(GameObject go)
		{
			if (!loading && go.activeInHierarchy) foreach (GameObject g in Live(go).ToList()) foreach (Component c in g.components.ToList()) Wake(c);
		}
	}
}
