// Stands in for the Unity player loop: the world's objects, the fixed-step frame, life cycle, coroutines, Invoke, messages, scene loading, placeholders and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal string MethodName;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Wait;
		internal float WaitUntil;
		internal int WaitFrame;
		internal bool Done;
	}

	// The host side of the engine: the start program and the tests drive the game through these members.
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		// Build order of the scenes, for Application.LoadLevel(int): the order the game moves through them.
		public static readonly string[] Scenes = { "GameLogo", "GamePrologue", "GameRuns", "GameEnding" };
		// Placeholders are made this many levels deep below a component added by code.
		const int MaxDepth = 6;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<Object> s_toDestroy = new List<Object>();
		internal static readonly List<WWW> s_requests = new List<WWW>();
		internal static TouchScreenKeyboard s_keyboard;	// the on-screen keyboard opened last
		static string s_pendingScene;
		static bool s_inFrame;

		static string s_dataDir;
		// The data folder: set by Reset, else GAME_DATA_DIR, else GameData beside the program.
		public static string DataDir
		{
			get { return s_dataDir ?? Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(AppContext.BaseDirectory, "GameData")); }
		}
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested;
		// What a scene would set on a component's field beyond a blank placeholder (player/SceneValues.cs). Return null for
		// nothing; an int gives an array of Unity objects that length; an Action<GameObject, int> builds inside each
		// placeholder of that field (given its array index, or -1); a (length, build) pair does both; Empty leaves the field as
		// the code has it; any other value is assigned.
		public static Func<Component, string, object> SceneValue;
		public static readonly object Empty = new object();

		class Invocation { public MonoBehaviour Owner; public string Method; public float Time; public float Repeat; }

		// Empties the world and starts time, input, preferences and hosts afresh on the given data folder.
		public static void Reset(string dataDir)
		{
			foreach (GameObject go in s_objects) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
			s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_toDestroy.Clear(); s_requests.Clear();
			OpenedUrls.Clear(); Exceptions.Clear();
			s_pendingScene = null; QuitRequested = false; s_inFrame = false;
			s_dataDir = null;
			s_dataDir = Path.GetFullPath(dataDir ?? DataDir);
			Time.Reset(); Input.Reset(); UnityEngine.Random.Reset(); PlayerPrefs.Reset(); Resources.Reset(); WWW.ResetHosts();
			Application.loadedLevelName = string.Empty;
		}
		internal static string Folder(string name)
		{
			string d = Path.Combine(DataDir, name);
			Directory.CreateDirectory(d);
			return d;
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }
		// The app goes to the background (true) or comes back (false): every running behaviour hears OnApplicationPause.
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				MethodInfo m = FindMethod(b.GetType(), "OnApplicationPause", true);
				if (m != null && Runs(b)) Invoke(b, m, m.GetParameters().Length == 1 ? new object[] { paused } : null);
			}
		}
		// A finger on the screen at this point for the next frame, read as Unity's first mouse button.
		public static void Touch(Vector3 screenPoint) { Input.mousePosition = screenPoint; Input.Press(KeyCode.Mouse0); }
		// The player types on the on-screen keyboard, if one is open.
		public static bool TypeText(string text)
		{
			if (s_keyboard == null || !s_keyboard.active) return false;
			s_keyboard.text = text;
			return true;
		}
		public static int PlaceIndex(GameObject go) { return go.m_placeIndex; }
		public static string PathOf(GameObject go) { return go.transform.Path; }
		public static IEnumerable<GameObject> SceneObjects() { return s_objects.Where(g => !g.m_asset && !g.m_destroyed).ToList(); }
		internal static void Register(GameObject go) { s_objects.Add(go); }

		// ---- the frame ----
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameTime); n > 0 && !QuitRequested; n--) Frame();
		}

		public static void Frame()
		{
			s_inFrame = true;
			Time.Advance();
			Input.BeginFrame();
			foreach (WWW w in s_requests.ToList()) if (w.Answer()) s_requests.Remove(w);
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && !b.m_started) CallStart(b);
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && b.m_started) Call(b, "FixedUpdate");	// one fixed step a frame
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) { if (!b.m_started) CallStart(b); if (Runs(b)) Call(b, "Update"); }
			ResumeCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && b.m_started) Call(b, "LateUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && b.m_started) Call(b, "OnGUI");
			ResumeCoroutines(true);
			s_inFrame = false;
			FlushDestroy();
			if (s_pendingScene != null) LoadSceneNow();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_asset && !go.m_destroyed) list.AddRange(go.m_components.OfType<MonoBehaviour>());
			return list;
		}
		static bool Runs(MonoBehaviour b) { return !b.m_destroyed && b.m_enabled && b.m_gameObject.activeInHierarchy; }
		static void CallStart(MonoBehaviour b) { b.m_started = true; Call(b, "Start"); }

		// Calls a message method (private ones and those of base classes included); an exception is logged, as Unity does.
		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = FindMethod(b.GetType(), method, false);
			if (m == null || m.GetParameters().Length != 0) return;
			Invoke(b, m, null);
		}
		static object Invoke(Object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			catch (ArgumentException e) { Debug.LogException(e); return null; }
		}

		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			MethodInfo found;
			if (s_methods.TryGetValue((type, name, withArgument), out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).ToList();
				found = withArgument ? ms.LastOrDefault() : ms.FirstOrDefault();
			}
			return s_methods[(type, name, withArgument)] = found;
		}

		// ---- messages ----
		internal static bool SendMessage(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToList())
				{
					MethodInfo m = FindMethod(b.GetType(), method, hasValue);
					if (m == null || b.m_destroyed) continue;
					any = true;
					Invoke(b, m, m.GetParameters().Length == 1 ? new[] { value } : null);
				}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
			return any;
		}

		// ---- life cycle ----
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent cannot add " + type.Name);
				return null;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			s_filling++;
			try { Fill(c); } finally { s_filling--; }
			// As in a loaded scene, everything is wired before anything wakes: the new component first, then its placeholders.
			if (s_filling == 0 && go.activeInHierarchy)
			{
				if (c is MonoBehaviour b) Activate(b);
				foreach (GameObject g in go.transform.Walk().ToList())
					foreach (MonoBehaviour x in g.m_components.OfType<MonoBehaviour>().ToList())
						if (!x.m_awoken && !x.m_destroyed && g.activeInHierarchy) Activate(x);
			}
			return c;
		}
		static int s_filling;

		static void Activate(MonoBehaviour b)
		{
			if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
			if (b.m_enabled && !b.m_onEnabled && !b.m_destroyed && b.m_gameObject.activeInHierarchy) { b.m_onEnabled = true; Call(b, "OnEnable"); }
		}
		static void Deactivate(MonoBehaviour b)
		{
			if (b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable"); }
		}

		// Brings every behaviour below go in line with its active state: Awake/OnEnable on activation, OnDisable (and the end
		// of its coroutines) on deactivation.
		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (go.m_asset || go.activeInHierarchy == wasActive) return;
			foreach (GameObject g in go.transform.Walk().ToList())
			{
				bool active = g.activeInHierarchy;
				foreach (MonoBehaviour b in g.m_components.OfType<MonoBehaviour>().ToList())
				{
					if (b.m_destroyed) continue;
					if (active) Activate(b);
					else { Deactivate(b); StopCoroutines(b, c => true); }
				}
			}
		}
		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (!(behaviour is MonoBehaviour b) || b.m_gameObject.m_asset || !b.m_gameObject.activeInHierarchy) return;
			if (b.m_enabled) Activate(b); else Deactivate(b);
		}

		// Destroy waits for the end of the frame (the object stays non-null until then); DestroyImmediate does it now.
		internal static void Destroy(Object obj, bool immediate)
		{
			if (!obj) return;
			if (immediate || !s_inFrame) DestroyNow(obj);
			else if (!s_toDestroy.Contains(obj)) s_toDestroy.Add(obj);
		}
		static void FlushDestroy()
		{
			while (s_toDestroy.Count > 0)
			{
				Object o = s_toDestroy[0];
				s_toDestroy.RemoveAt(0);
				if (o) DestroyNow(o);
			}
		}
		static void DestroyNow(Object obj)
		{
			if (obj is Transform t) obj = t.gameObject;
			if (obj is GameObject go)
			{
				List<GameObject> tree = go.transform.Walk().ToList();
				foreach (GameObject g in tree)
					foreach (MonoBehaviour b in g.m_components.OfType<MonoBehaviour>().ToList()) Deactivate(b);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToList()) EndComponent(c);
				go.transform.parent?.m_children.Remove(go.transform);
				foreach (GameObject g in tree) { g.m_destroyed = true; s_objects.Remove(g); }
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b) Deactivate(b);
				EndComponent(c);
				c.m_gameObject.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}
		static void EndComponent(Component c)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour b)
			{
				StopCoroutines(b, x => true);
				CancelInvoke(b, null);
				if (b.m_awoken) Call(b, "OnDestroy");
			}
			c.m_destroyed = true;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
		{
			s_invokes.Add(new Invocation { Owner = b, Method = method, Time = Time.time + time, Repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			s_invokes.RemoveAll(i => i.Owner == (object)b && (method == null || i.Method == method));
		}
		internal static bool IsInvoking(MonoBehaviour b, string method)
		{
			return s_invokes.Any(i => i.Owner == (object)b && (method == null || i.Method == method));
		}
		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToList())
			{
				if (!s_invokes.Contains(i) || Time.time < i.Time) continue;
				if (i.Repeat > 0f) i.Time += i.Repeat; else s_invokes.Remove(i);
				if (!i.Owner) { s_invokes.Remove(i); continue; }
				Call(i.Owner, i.Method);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!b.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { Owner = b, Routine = routine, MethodName = methodName };
			co.Stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in s_coroutines.Where(c => c.Owner == (object)b && which(c)).ToList()) { co.Done = true; s_coroutines.Remove(co); }
		}

		// Runs the coroutine to its next yield; a yielded enumerator runs nested until it ends.
		static void Step(Coroutine co)
		{
			while (!co.Done)
			{
				IEnumerator top = co.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; co.Stack.Clear(); }
				if (!more)
				{
					if (co.Stack.Count > 0) co.Stack.Pop();
					if (co.Stack.Count == 0) { co.Done = true; s_coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.Stack.Push(nested); continue; }
				co.Wait = y;
				co.WaitFrame = Time.frameCount;
				if (y is WaitForSeconds w) co.WaitUntil = Time.time + w.m_seconds;
				return;
			}
		}
		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToList())
			{
				if (co.Done || !co.Owner) continue;
				object w = co.Wait;
				bool ready = endOfFrame ? w is WaitForEndOfFrame
					: !(w is WaitForEndOfFrame) && co.WaitFrame < Time.frameCount
					  && (w is WaitForSeconds ? Time.time >= co.WaitUntil : w is Coroutine c ? c.Done : w is WWW www ? www.isDone : true);
				if (ready) Step(co);
			}
		}

		// ---- scenes ----
		internal static void LoadLevel(string name)
		{
			s_pendingScene = name;
			if (!s_inFrame) LoadSceneNow();
		}
		static void LoadSceneNow()
		{
			string name = s_pendingScene;
			s_pendingScene = null;
			FlushDestroy();
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null && !go.m_keep && !go.m_destroyed) DestroyNow(go);
			Application.loadedLevelName = name;
			Type type = FindType(name);
			var root = new GameObject(name);
			if (type != null) root.AddComponent(type);
			else Debug.LogError("No MonoBehaviour class for scene " + name);
		}

		// A class by its name, from the loaded assemblies and those they reference.
		public static Type FindType(string name)
		{
			var seen = new HashSet<string>();
			var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			while (queue.Count > 0)
			{
				Assembly a = queue.Dequeue();
				if (!seen.Add(a.FullName)) continue;
				Type t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return t;
				foreach (AssemblyName r in a.GetReferencedAssemblies())
					if (!seen.Contains(r.FullName))
						try { queue.Enqueue(Assembly.Load(r)); } catch (IOException) { }
			}
			return null;
		}

		// ---- placeholders: what a scene or prefab would have wired into serialized fields ----
		// What a prefab carries that no script asks it for (player/SceneValues.cs): the component types for a prefab's name.
		public static Func<string, IEnumerable<Type>> PrefabParts;
		internal static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name, true) { m_anyComponent = true };
			foreach (Type t in PrefabParts?.Invoke(name) ?? Type.EmptyTypes) go.AddComponent(t);
			return go;
		}

		static bool IsUnityObject(Type t) { return typeof(Object).IsAssignableFrom(t); }
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && !f.IsDefined(typeof(HideInInspector))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		static void Fill(Component c)
		{
			GameObject owner = c.gameObject;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				object row = SceneValue?.Invoke(c, f.Name);
				int length = 8;
				Action<GameObject, int> build = null;
				if (row is int n && f.FieldType.IsArray) length = n;
				else if (row is Action<GameObject, int> b) build = b;
				else if (row is ValueTuple<int, Action<GameObject, int>> both) { length = both.Item1; build = both.Item2; }
				else if (row == Empty) continue;
				else if (row != null)
				{
					f.SetValue(c, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, row) : Convert.ChangeType(row, f.FieldType));
					continue;
				}
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (owner.m_depth >= MaxDepth || (v != null && !(v is Array a0 && a0.Length == 0))) continue;
				if (ft.IsArray && IsUnityObject(ft.GetElementType()))
				{
					var arr = Array.CreateInstance(ft.GetElementType(), length);
					for (int i = 0; i < length; i++) arr.SetValue(Placeholder(owner, f.Name + "[" + i + "]", ft.GetElementType(), i, build), i);
					f.SetValue(c, arr);
				}
				else if (IsUnityObject(ft))
					f.SetValue(c, Placeholder(owner, f.Name, ft, -1, build));
			}
		}

		// A blank object of the given type: an asset named after the field, or a child of parent carrying the component.
		public static Object Placeholder(GameObject parent, string name, Type type, int index, Action<GameObject, int> build = null)
		{
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				if (type.IsAbstract) return null;
				var asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			if (type.IsAbstract && type != typeof(Component)) return null;
			var go = new GameObject(name, parent.m_asset) { m_anyComponent = true, m_placeIndex = index, m_depth = parent.m_depth + 1 };
			go.transform.SetParent(parent.transform, false);
			build?.Invoke(go, index);
			if (type == typeof(GameObject)) return go;
			if (type == typeof(Transform)) return go.transform;
			return go.GetComponent(type);
		}

		// ---- Instantiate: a deep copy of the hierarchy; references inside the copy point into the copy ----
		internal static Object Clone(Object original)
		{
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<Object, Object>();
				GameObject root = CopyTree(src, null, map);
				root.name = src.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform))
						CopyFields(from, (Component)pair.Value, map);
				ActivationChanged(root, false);
				return map[original];
			}
			Object copy = original.Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name)
			{
				tag = src.tag, layer = src.layer, m_activeSelf = src.m_activeSelf,
				m_anyComponent = src.m_anyComponent, m_placeIndex = src.m_placeIndex, m_depth = src.m_depth
			};
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children.ToList()) CopyTree(child.gameObject, go.transform, map);
			return go;
		}
		// Unity copies what it serializes; the stand-ins' own components (this assembly) are copied whole but for delegates
		// and readonly fields (a fresh copy keeps its own lists).
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool standIn = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && (standIn
						|| ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && Serializable(f.FieldType))))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}
		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || IsUnityObject(t) || t.IsSerializable;
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (v is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(Remap(e, map));
				return copy;
			}
			return v;
		}
	}
}
