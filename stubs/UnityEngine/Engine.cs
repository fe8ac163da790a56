// Stand-in for the Unity player loop: script life, messages, coroutines, cloning (Instantiate with Unity's
// serialization rules), destroys and level loads. Host is the stand-in's own host-side entry, not a Unity API:
// the example and the tests drive the engine through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal float resumeAt;
		internal Coroutine waitFor;
		internal int steppedFrame;
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		internal static int building;
		internal static readonly Dictionary<int, KeyValuePair<string, Action>> levels = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static int pendingLevel = -1;
		internal static readonly List<KeyValuePair<GameObject, string>> clicks = new List<KeyValuePair<GameObject, string>>();
		internal static GameObject pressed;

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		static bool Live(Component c) { return c && c.go.activeSelf && !c.go.isPrefab; }

		static IEnumerable<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go && !go.isPrefab)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && c) list.Add((MonoBehaviour)c);
			return list;
		}

		// The methods of this name on the most derived class that declares one.
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = Array.FindAll(t.GetMethods(All), m => m.Name == name);
				if (found.Length > 0) break;
			}
			methodCache[key] = found;
			return found;
		}

		// Calls the named method on one script; an IEnumerator result runs as a coroutine.
		internal static bool Call(MonoBehaviour script, string name, object[] args, bool rpcOnly)
		{
			MethodInfo[] candidates = Methods(script.GetType(), name);
			MethodInfo method = Array.Find(candidates, m => m.GetParameters().Length == args.Length && (!rpcOnly || m.IsDefined(typeof(RPC), true)));
			if (method == null && args.Length <= 1 && !rpcOnly) method = Array.Find(candidates, m => m.GetParameters().Length == 0);
			if (method == null) return false;
			ParameterInfo[] ps = method.GetParameters();
			object[] callArgs = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				object a = args[i];
				Type pt = ps[i].ParameterType;
				callArgs[i] = a != null && !pt.IsInstanceOfType(a) && a is IConvertible ? Convert.ChangeType(a, pt) : a;
			}
			try
			{
				object result = method.Invoke(script, callArgs);
				if (result is IEnumerator) StartCoroutine(script, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + " in " + script.GetType().Name + "." + name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}
		internal static bool Call(MonoBehaviour script, string name) { return Call(script, name, new object[0], false); }

		// Sends to every script on the object, disabled ones too.
		internal static bool Send(GameObject go, string name, object[] args, bool rpcOnly)
		{
			bool answered = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && c && Call((MonoBehaviour)c, name, args, rpcOnly)) answered = true;
			return answered;
		}

		internal static void SendToAll(string name, params object[] args)
		{
			foreach (MonoBehaviour s in Scripts()) if (Live(s)) Call(s, name, args, false);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null)
			{
				Serializer.Defaults(script, 0);
				if (!go.isPrefab) Wake(script);
			}
			return c;
		}

		static void Wake(MonoBehaviour script)
		{
			if (building > 0) { pendingAwake.Add(script); return; }
			if (script.awoken || !script.go.activeSelf || script.go.isPrefab || !script) return;
			script.awoken = true;
			Call(script, "Awake");
			if (script.isEnabled && script) Call(script, "OnEnable");
		}

		internal static void BeginBuild() { building++; }
		internal static void EndBuild()
		{
			if (--building > 0) return;
			MonoBehaviour[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour s in list) Wake(s);
		}

		internal static void SetActive(GameObject go, bool state)
		{
			if (go.activeSelf == state) return;
			go.activeSelf = state;
			if (go.isPrefab) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour s = c as MonoBehaviour;
				if (s == null || !s) continue;
				if (state)
				{
					if (!s.awoken) Wake(s);
					else if (s.isEnabled) Call(s, "OnEnable");
				}
				else
				{
					if (s.awoken && s.isEnabled) Call(s, "OnDisable");
					StopCoroutines(s);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in routines) if (c.owner == (object)owner) c.done = true;
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			c.waitFor = null;
			c.resumeAt = 0;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				c.done = true;
				Debug.LogError(e.GetType().Name + " in coroutine of " + c.owner.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return;
			}
			object y = c.routine.Current;
			// Any other yielded value resumes on the next frame, because StepCoroutines skips a
			// routine stepped in the current frame. Unity resumes WaitForEndOfFrame later in the
			// same frame and WaitForFixedUpdate after the next physics step.
			if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) c.waitFor = (Coroutine)y;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.go.activeSelf) { c.done = true; continue; }
				if (c.steppedFrame == Time.frameCount) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				if (Time.time < c.resumeAt) continue;
				Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				foreach (Transform t in go.transform.Hierarchy())
				{
					foreach (Component c in t.go.components.ToArray()) DestroyComponent(c);
					t.go.destroyed = true;
					objects.Remove(t.go);
				}
				return;
			}
			Component comp = (Component)obj;
			DestroyComponent(comp);
			comp.go.components.Remove(comp);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour s = c as MonoBehaviour;
			if (s != null && s && s.awoken && !c.go.isPrefab)
			{
				if (s.isEnabled && c.go.activeSelf) Call(s, "OnDisable");
				Call(s, "OnDestroy");
				StopCoroutines(s);
			}
			c.destroyed = true;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			BeginBuild();
			foreach (Transform st in source.transform.Hierarchy())
			{
				GameObject copy = new GameObject(st.go.name);
				copy.tag = st.go.tag;
				copy.layer = st.go.layer;
				copy.activeSelf = st.go.activeSelf;
				map[st.go] = copy;
				map[st] = copy.transform;
				pairs.Add(new KeyValuePair<Component, Component>(st, copy.transform));
				if (st != source.transform)
				{
					Transform p = (Transform)map[st.parentTransform];
					copy.transform.parentTransform = p;
					p.children.Add(copy.transform);
				}
				foreach (Component c in st.go.components.ToArray())
				{
					if (c is Transform || !c) continue;
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.go = copy;
					copy.components.Add(cc);
					map[c] = cc;
					pairs.Add(new KeyValuePair<Component, Component>(c, cc));
				}
			}
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				p.Value.CopyFrom(p.Key, map);
				if (p.Key is Behaviour) ((Behaviour)p.Value).isEnabled = ((Behaviour)p.Key).isEnabled;
				if (p.Key is MonoBehaviour)
				{
					Serializer.Copy(p.Key, p.Value, map);
					Serializer.Defaults(p.Value, 0);
					pendingAwake.Add((MonoBehaviour)p.Value);
				}
			}
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			EndBuild();
			return map[original];
		}

		internal static void Frame(float dt)
		{
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			GameObject held = pressed;
			foreach (KeyValuePair<GameObject, string> click in clicks.ToArray())
			{
				if (click.Key && click.Key.activeSelf) Send(click.Key, click.Value, new object[0], false);
				pressed = click.Value == "OnMouseDown" ? click.Key : (click.Key == pressed ? null : pressed);
			}
			clicks.Clear();
			// The pressed object gets OnMouseDrag each frame after its OnMouseDown until its release.
			if (held && held == pressed && held.activeSelf) Send(held, "OnMouseDrag", new object[0], false);
			// Scripts made during this frame start on the next one, so one list serves every pass.
			IEnumerable<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour s in scripts)
				if (!s.started && s.isEnabled && Live(s) && s.awoken) { s.started = true; Call(s, "Start"); }
			// FixedUpdate runs exactly once per frame here, with the frame's delta time, and
			// Physics steps once by that same delta. Unity runs FixedUpdate at its own fixed
			// timestep, zero or more times per frame.
			foreach (MonoBehaviour s in scripts)
				if (s.started && s.isEnabled && Live(s)) Call(s, "FixedUpdate");
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour s in scripts)
				if (s.started && s.isEnabled && Live(s)) Call(s, "Update");
			foreach (MonoBehaviour s in scripts)
				if (s.started && s.isEnabled && Live(s)) Call(s, "LateUpdate");
			StepCoroutines();
			foreach (GameObject go in objects.ToArray())
			{
				Animation a = go && go.activeSelf ? go.animation : null;
				if (a) a.Advance(Time.deltaTime);
			}
			ProcessDestroys();
			if (pendingLevel >= 0) LoadLevel();
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (Time.time >= d.Value) { destroys.Remove(d); DestroyNow(d.Key); }
		}

		internal static void RequestLevel(int index) { pendingLevel = index; }
		internal static void RequestLevel(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> l in levels)
				if (l.Value.Key == name) { pendingLevel = l.Key; return; }
			Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void LoadLevel()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (go && !go.isPrefab && go.transform.parentTransform == null) DestroyNow(go);
			routines.Clear();
			destroys.Clear();
			Physics.Clear();
			KeyValuePair<string, Action> level;
			levels.TryGetValue(index, out level);
			Application.loadedLevel = index;
			Application.loadedLevelName = level.Key ?? "";
			Debug.Log("Loaded level " + index + (level.Key != null ? " (" + level.Key + ")" : " (empty)"));
			if (level.Value == null) return;
			BeginBuild();
			try { level.Value(); }
			finally { EndBuild(); }
			// What the new scene destroyed while waking is gone before its first frame.
			ProcessDestroys();
		}
	}

	// Unity's serializer as cloning and adding a script see it.
	internal static class Serializer
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Kind(f.FieldType))
						yield return f;
		}

		static bool IsClass(Type t)
		{
			return t.IsClass && !t.IsArray && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool Kind(Type t)
		{
			// Only one-dimensional arrays count as list-like fields here. A List<T> field is never
			// treated as serialized, because its type comes from the core library that IsClass
			// excludes, while Unity serializes List<T> of serializable elements.
			if (t.IsArray) return t.GetArrayRank() == 1 && Kind(t.GetElementType());
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color)
				|| t == typeof(Quaternion) || t == typeof(LayerMask) || typeof(Object).IsAssignableFrom(t) || IsClass(t);
		}

		static object New(Type t)
		{
			return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (t.IsArray)
			{
				Array src = (Array)v;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), t.GetElementType(), map, depth), i);
				return dst;
			}
			if (IsClass(t))
			{
				if (depth > 7) return null;
				object copy = New(t);
				if (copy != null) Copy(v, copy, map, depth + 1);
				return copy;
			}
			return v;
		}

		internal static void Copy(object source, object target, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in Serialized(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
		}

		// A null string becomes "", a null array an empty one, a null [Serializable] class a new instance.
		internal static void Defaults(object target, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Serialized(target.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(target);
				if (t == typeof(string) && v == null) f.SetValue(target, "");
				else if (t.IsArray)
				{
					if (v == null) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (IsClass(t.GetElementType()))
					{
						Array a = (Array)v;
						for (int i = 0; i < a.Length; i++)
						{
							if (a.GetValue(i) == null) a.SetValue(New(t.GetElementType()), i);
							if (a.GetValue(i) != null) Defaults(a.GetValue(i), depth + 1);
						}
					}
				}
				else if (IsClass(t))
				{
					if (v == null) { v = New(t); f.SetValue(target, v); }
					if (v != null) Defaults(v, depth + 1);
				}
			}
		}
	}

	/// <summary>
	/// The stand-in's host-side entry (the engine's part, not a Unity API): levels, frames, input, clicks, the
	/// screen, other peers and the log.
	/// </summary>
	public static class Host
	{
		public static float frameTime = 1f / 60f;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Forgets every object, level, setting and peer, and restarts time at 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			Engine.objects.Clear();
			Engine.routines.Clear();
			Engine.destroys.Clear();
			Engine.pendingAwake.Clear();
			Engine.building = 0;
			Engine.levels.Clear();
			Engine.pendingLevel = -1;
			Engine.clicks.Clear();
			Engine.pressed = null;
			Physics.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Network.Reset();
			MasterServer.Reset();
			Screen.width = 960;
			Screen.height = 640;
			Screen.dpi = 0;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Log.Clear();
			Errors.Clear();
		}

		/// <summary>Runs the code as a scene's contents: Awake and OnEnable come once all of it is set up.</summary>
		public static void Build(Action build)
		{
			Engine.BeginBuild();
			try { build(); }
			finally { Engine.EndBuild(); }
		}

		/// <summary>Makes a prefab: the object that make returns, with its children, is kept out of the scene.</summary>
		public static GameObject Prefab(Func<GameObject> make)
		{
			GameObject root = null;
			Engine.BeginBuild();
			try { root = make(); }
			finally
			{
				if (root != null)
					foreach (Transform t in root.transform.Hierarchy())
					{
						t.go.isPrefab = true;
						Engine.objects.Remove(t.go);
						Engine.pendingAwake.RemoveAll(s => s.go == t.go);
					}
				Engine.EndBuild();
			}
			return root;
		}

		/// <summary>Registers what a level holds; Application.LoadLevel runs the builder in an emptied scene.</summary>
		public static void RegisterLevel(int index, string name, Action build)
		{
			Engine.levels[index] = new KeyValuePair<string, Action>(name, build);
		}

		/// <summary>Loads a level at once, as the player does at its start.</summary>
		public static void LoadLevel(int index)
		{
			Engine.RequestLevel(index);
			Engine.LoadLevel();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Engine.Frame(frameTime);
		}

		/// <summary>Steps frames until the given game time has passed.</summary>
		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			for (int i = 0; Time.time < end - 1e-5f && i < 1000000; i++) Engine.Frame(frameTime);
		}

		public static void SetKey(KeyCode key, bool down) { Input.Set("key:" + key, down); }
		public static void SetButton(string name, bool down) { Input.Set(name, down); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		/// <summary>Where the finger or mouse is on the screen, in pixels.</summary>
		public static void SetMouse(Vector3 position) { Input.mousePosition = position; }

		/// <summary>A finger or mouse press on the object (OnMouseDown) at the start of the next frame.</summary>
		public static void Click(GameObject target) { Engine.clicks.Add(new KeyValuePair<GameObject, string>(target, "OnMouseDown")); }
		/// <summary>The press ends (OnMouseUp) at the start of the next frame.</summary>
		public static void Release(GameObject target) { Engine.clicks.Add(new KeyValuePair<GameObject, string>(target, "OnMouseUp")); }

		public static void SetScreen(int width, int height, float dpi)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		/// <summary>Brings in an object that another peer network-instantiated and owns.</summary>
		public static Object Remote(Object prefab, Vector3 position, Quaternion rotation, NetworkPlayer owner)
		{
			return Network.Spawn(prefab, position, rotation, 0, owner);
		}

		/// <summary>A game hosted by another machine enters the master server's list.</summary>
		public static HostData AddHost(string gameType, string gameName, string password)
		{
			return MasterServer.Add(gameType, gameName, password, "127.0.0.1", 25002);
		}

		/// <summary>A client joins this server.</summary>
		public static NetworkPlayer AddClient() { return Network.AddClient(); }

		/// <summary>A client of this server drops: the server's scripts get OnPlayerDisconnected.</summary>
		public static void DropClient(NetworkPlayer player) { Network.CloseConnection(player, false); }

		/// <summary>This client loses its connection: its scripts get OnDisconnectedFromServer(LostConnection).</summary>
		public static void LoseConnection() { Network.Drop(NetworkDisconnection.LostConnection); }
	}
}
