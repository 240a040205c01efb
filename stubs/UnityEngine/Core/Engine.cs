// Host side of the engine stand-in (no Unity counterpart): the frame loop on simulated time, message
// sending (found by reflection, private too), coroutines, Invoke, deferred Destroy and scene loads.
// The host (Player, tests) calls Step/Run/PressKey/Touch/Quit/Reset, logs what game code it calls
// throws with LogException, and creates each scene's root objects
// on SceneLoaded.
//
// One frame (Step), in Unity's order: time advances by FrameStep (1/30 s, times timeScale for the
// scaled clock); Start for behaviours that have not started; Update; Invoke calls that are due;
// coroutines that can resume (no earlier than the frame after their yield); Animators (clips advance,
// their events fire); LateUpdate; OnGUI (once); scene loads and unloads asked for this frame.
// Objects passed to Destroy go away at the end of each of these phases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Simulated seconds per frame.</summary>
		public const float FrameStep = 1f / 30f;

		/// <summary>Name of the scene the world starts in (scene 0).</summary>
		public const string FirstScene = "Start";

		/// <summary>Raised after a scene load took effect, with the scene's name; handlers create its root objects.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>Exceptions thrown by game code inside messages, coroutines, Invoke and the host's calls (logged, then kept here).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		static string s_ResourcesPath;

		/// <summary>Folder Resources.Load reads: env GAME_RESOURCES, else AppContext.BaseDirectory/Resources.</summary>
		public static string ResourcesPath
		{
			get
			{
				if (s_ResourcesPath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
					s_ResourcesPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(AppContext.BaseDirectory, "Resources");
				}
				return s_ResourcesPath;
			}
			set { s_ResourcesPath = value; }
		}

		/// <summary>Longest real time a frame waits for web requests in flight (WWW) before it runs.</summary>
		static readonly TimeSpan NetworkWait = TimeSpan.FromSeconds(30);

		internal static GameObject s_ConstructingFor;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<SceneRequest> s_SceneRequests = new List<SceneRequest>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		static string s_LoadingScene;

		sealed class InvokeCall
		{
			public MonoBehaviour Target;
			public string Method;
			public float Due;
		}

		sealed class SceneRequest
		{
			public string Name;
			public LoadSceneMode Mode;
			public AsyncOperation Unload;
		}

		static Engine()
		{
			SceneManager.s_Loaded.Add(FirstScene);
			SceneManager.s_Active = FirstScene;
		}

		// =====================================================================
		// Host API
		// =====================================================================

		/// <summary>Runs one frame of FrameStep simulated seconds.</summary>
		public static void Step()
		{
			WaitForNetwork();
			Time.Advance();
			Input.BeginFrame();

			RunStarts();
			RunMessage("Update");
			ProcessDestroys();
			RunInvokes();
			RunCoroutines();
			ProcessDestroys();
			Animator.UpdateAll();
			ProcessDestroys();
			RunMessage("LateUpdate");
			ProcessDestroys();
			RunMessage("OnGUI");
			ProcessDestroys();
			ProcessSceneRequests();
			ProcessDestroys();

			Input.EndFrame();
		}

		/// <summary>Plays that many simulated seconds (at least one frame when seconds &gt; 0).</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++)
				Step();
		}

		/// <summary>Presses a key for the next frame (Input.GetKeyDown is true during it).</summary>
		public static void PressKey(KeyCode key) => Input.Queue(key);

		/// <summary>Touches the object during the next frame: Input.GetMouseButtonDown(0) is true and a pointer
		/// ray (Physics.Raycast with a Ray) hits it.</summary>
		public static void Touch(Transform target) => Input.QueueTouch(target);

		/// <summary>Sends OnApplicationQuit to every active behaviour, as a quitting player does.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.IsLive)
					Send(mb, "OnApplicationQuit");
			ProcessDestroys();
		}

		/// <summary>A fresh world for a test: every object gone (no messages), time 0, scene 0 loaded, caches empty.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroy.Clear();
			s_DelayedDestroy.Clear();
			s_SceneRequests.Clear();
			s_LoadingScene = null;
			Exceptions.Clear();
			SceneManager.s_Loaded.Clear();
			SceneManager.s_Loaded.Add(FirstScene);
			SceneManager.s_Active = FirstScene;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			GUI.PressedLabel = null;
		}

		/// <summary>A scene object of that name standing for scene content the code expects (see GameObject placeholders).</summary>
		public static GameObject CreatePlaceholder(string name)
		{
			GameObject go = new GameObject(name);
			go.m_IsPlaceholder = true;
			return go;
		}

		/// <summary>A component type by simple or full name, from the loaded assemblies.</summary>
		public static Type FindComponentType(string typeName)
		{
			lock (s_TypeByName)
			{
				if (s_TypeByName.TryGetValue(typeName, out Type cached))
					return cached;
				TryLoadAssembly("Assembly-CSharp");
				TryLoadAssembly("NGUI");
				TryLoadAssembly("Plugins");
				// A full name wins; then a simple name, a type outside any namespace first.
				Type found = null, bySimpleName = null;
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = asm.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
					{
						if (t == null || !typeof(Component).IsAssignableFrom(t))
							continue;
						if (t.FullName == typeName)
							found = t;
						else if (t.Name == typeName && (bySimpleName == null || (bySimpleName.Namespace != null && t.Namespace == null)))
							bySimpleName = t;
					}
					if (found != null)
						break;
				}
				found ??= bySimpleName;
				if (found != null)
					s_TypeByName[typeName] = found;
				return found;
			}
		}

		static readonly Dictionary<string, Type> s_TypeByName = new Dictionary<string, Type>();

		static void TryLoadAssembly(string name)
		{
			try { Assembly.Load(new AssemblyName(name)); }
			catch (Exception) { }
		}

		// =====================================================================
		// Objects and components
		// =====================================================================

		internal static void RegisterGameObject(GameObject go)
		{
			s_Objects.Add(go);
			go.m_Scene = s_LoadingScene ?? SceneManager.s_Active;
			go.m_Live = go.IsLive;
		}

		/// <summary>Scene objects (not destroyed, not assets) in creation order.</summary>
		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.m_IsAsset)
					yield return go;
		}

		internal static IEnumerable<Object> FindLiveObjects(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.IsLive)
					continue;
				if (type.IsInstanceOfType(go))
				{
					yield return go;
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		internal static bool CanCreateComponent(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
		}

		internal static Component CreateComponentObject(GameObject go, Type type)
		{
			GameObject previous = s_ConstructingFor;
			s_ConstructingFor = go;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				throw e.InnerException;
			}
			finally
			{
				s_ConstructingFor = previous;
			}
			c.m_GameObject = go;
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a component type that can be added.");
			Component c = CreateComponentObject(go, type);
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb && !go.m_IsAsset)
				s_Behaviours.Add(mb);
			if (go.IsLive)
			{
				go.m_Live = true;
				Activate(c);
			}
			return c;
		}

		/// <summary>Joins an Instantiate copy (built as an asset) to the scene and sends its messages.</summary>
		internal static void AddToScene(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
			{
				go.m_IsAsset = false;
				go.m_Live = false;
				s_Objects.Add(go);
				go.m_Scene = s_LoadingScene ?? SceneManager.s_Active;
				foreach (Component c in go.m_Components)
					if (c is MonoBehaviour mb)
						s_Behaviours.Add(mb);
			}
			RefreshActivation(root);
		}

		static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			void Walk(GameObject go)
			{
				list.Add(go);
				foreach (Transform child in go.transform.m_Children)
					Walk(child.m_GameObject);
			}
			Walk(root);
			return list;
		}

		/// <summary>Sends Awake/OnEnable or OnDisable where the active-in-scene state of the subtree changed.</summary>
		internal static void RefreshActivation(GameObject root)
		{
			if (ReferenceEquals(root, null) || root.m_IsAsset || root.m_Destroyed)
				return;
			foreach (GameObject go in Subtree(root))
			{
				if (go.m_Destroyed)
					continue;
				bool live = go.IsLive;
				if (live == go.m_Live)
					continue;
				go.m_Live = live;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (live)
					{
						if (!go.IsLive)
							break;
						Activate(c);
					}
					else
					{
						Deactivate(c);
					}
				}
			}
		}

		static void Activate(Component c)
		{
			if (c.m_Destroyed)
				return;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour awake)
					Send(awake, "Awake");
			}
			if (c is Behaviour b && b.enabled && !b.m_EnableSent && !b.m_Destroyed && b.m_GameObject.IsLive)
			{
				b.m_EnableSent = true;
				if (b is MonoBehaviour mb)
					Send(mb, "OnEnable");
			}
		}

		static void Deactivate(Component c)
		{
			if (c is Behaviour b && b.m_EnableSent)
			{
				b.m_EnableSent = false;
				if (b is MonoBehaviour mb)
					Send(mb, "OnDisable");
			}
			if (c is MonoBehaviour owner)
				StopCoroutines(owner, null);
		}

		internal static void RefreshEnabled(Behaviour b)
		{
			if (b.m_Destroyed || b.m_GameObject == null || !b.m_Awoken || !b.m_GameObject.IsLive)
				return;
			if (b.enabled && !b.m_EnableSent)
			{
				b.m_EnableSent = true;
				if (b is MonoBehaviour mb)
					Send(mb, "OnEnable");
			}
			else if (!b.enabled && b.m_EnableSent)
			{
				b.m_EnableSent = false;
				if (b is MonoBehaviour mb)
					Send(mb, "OnDisable");
			}
		}

		// =====================================================================
		// Destroy
		// =====================================================================

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (delay > 0f)
				s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			else if (!s_PendingDestroy.Contains(obj))
				s_PendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
			{
				if (s_DelayedDestroy[i].Value <= Time.time + 1e-4f)
				{
					QueueDestroy(s_DelayedDestroy[i].Key, 0f);
					s_DelayedDestroy.RemoveAt(i);
				}
			}
			int guard = 0;
			while (s_PendingDestroy.Count > 0 && guard++ < 100)
			{
				Object[] batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in batch)
					if (!o.m_Destroyed)
						DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject go)
				DestroyGameObject(go);
			else if (obj is Transform t)
				DestroyGameObject(t.m_GameObject);
			else if (obj is Component c)
				DestroyComponent(c);
			else
				obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject root)
		{
			if (root.m_Destroyed)
				return;
			List<GameObject> all = Subtree(root);
			foreach (GameObject go in all)
			{
				go.m_Live = false;
				foreach (Component c in go.m_Components.ToArray())
					Deactivate(c);
			}
			foreach (GameObject go in all)
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
						Send(mb, "OnDestroy");
			foreach (GameObject go in all)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
				s_Objects.Remove(go);
			}
			Transform parent = root.transform.m_Parent;
			if (parent != null)
				parent.m_Children.Remove(root.transform);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		static void DestroyComponent(Component c)
		{
			Deactivate(c);
			if (c is MonoBehaviour mb && mb.m_Awoken)
				Send(mb, "OnDestroy");
			c.m_Destroyed = true;
			c.m_GameObject?.m_Components.Remove(c);
			if (c is MonoBehaviour)
				s_Behaviours.Remove((MonoBehaviour)c);
		}

		// =====================================================================
		// Messages
		// =====================================================================

		/// <summary>The parameterless instance method of that name, private ones and base classes' too.</summary>
		static MethodInfo FindMethod(Type type, string name)
		{
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue((type, name), out MethodInfo cached))
					return cached;
				MethodInfo found = null;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
						{
							found = m;
							break;
						}
					}
				}
				s_Methods[(type, name)] = found;
				return found;
			}
		}

		/// <summary>An animation event: calls the parameterless method of that name on every behaviour of the
		/// object (disabled ones too); false when none has it.</summary>
		internal static bool SendToObject(GameObject go, string message)
		{
			bool found = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
					continue;
				MethodInfo m = FindMethod(mb.GetType(), message);
				if (m == null)
					continue;
				found = true;
				Call(mb, m);
			}
			return found;
		}

		static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null)
				return;
			Call(mb, m);
		}

		static void Call(MonoBehaviour mb, MethodInfo m)
		{
			try
			{
				object result = m.Invoke(mb, null);
				if (result is IEnumerator routine && !mb.m_Destroyed && mb.m_GameObject.IsLive)
					StartCoroutine(mb, routine, null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
		}

		/// <summary>Logs an exception thrown by game code and keeps it in Exceptions.</summary>
		public static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.enabled || !mb.m_GameObject.IsLive)
						continue;
					mb.m_Started = true;
					any = true;
					Send(mb, "Start");
				}
				if (!any)
					break;
			}
		}

		static void RunMessage(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started || mb.m_Destroyed || !mb.enabled || !mb.m_GameObject.IsLive)
					continue;
				Send(mb, message);
			}
		}

		// =====================================================================
		// Invoke
		// =====================================================================

		internal static void Invoke(MonoBehaviour mb, string methodName, float delay)
		{
			s_Invokes.Add(new InvokeCall { Target = mb, Method = methodName, Due = Time.time + delay });
		}

		static void RunInvokes()
		{
			foreach (InvokeCall call in s_Invokes.ToArray())
			{
				if (call.Due > Time.time + 1e-4f)
					continue;
				s_Invokes.Remove(call);
				if (call.Target.m_Destroyed)
					continue;
				MethodInfo m = FindMethod(call.Target.GetType(), call.Method);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + call.Target.GetType().Name + "." + call.Method + " couldn't be called.");
				else
					Call(call.Target, m);
			}
		}

		// =====================================================================
		// Coroutines
		// =====================================================================

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner == owner && (methodName == null || co.m_MethodName == methodName))
					StopCoroutine(co);
		}

		/// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
		static void Advance(Coroutine co)
		{
			int entered = 0;   // nested routines pushed in this run
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					StopCoroutine(co);
					return;
				}
				if (co.m_Done)
					return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						Finish(co);
						return;
					}
					// One yielded in this run and over already (a request already answered): the routine that yielded
					// it goes on next frame.
					if (entered > 0)
					{
						co.m_WaitFrame = Time.frameCount;
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					entered++;
					continue;
				}
				co.m_Wait = y;
				co.m_WaitFrame = Time.frameCount;
				if (y is WaitForSeconds w)
					co.m_WaitUntil = Time.time + w.m_Seconds;
				else if (y is WaitForSecondsRealtime r)
					co.m_WaitUntil = Time.realtimeSinceStartup + r.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
			// Coroutines waiting for this one go on at once.
			foreach (Coroutine waiter in s_Coroutines.ToArray())
			{
				if (!waiter.m_Done && ReferenceEquals(waiter.m_Wait, co))
				{
					waiter.m_Wait = null;
					Advance(waiter);
				}
			}
		}

		static bool Ready(Coroutine co)
		{
			object wait = co.m_Wait;
			switch (wait)
			{
				case Coroutine other:
					return other.m_Done && Time.frameCount > co.m_WaitFrame;
				case WaitForSeconds _:
					return Time.time + 1e-4f >= co.m_WaitUntil && Time.frameCount > co.m_WaitFrame;
				case WaitForSecondsRealtime _:
					return Time.realtimeSinceStartup + 1e-4f >= co.m_WaitUntil && Time.frameCount > co.m_WaitFrame;
				case AsyncOperation op:
					return op.isDone && Time.frameCount > co.m_WaitFrame;
				default:
					return Time.frameCount > co.m_WaitFrame;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done)
					continue;
				MonoBehaviour owner = co.m_Owner;
				if (owner.m_Destroyed || !owner.m_GameObject.IsLive)
				{
					StopCoroutine(co);
					continue;
				}
				if (!Ready(co))
					continue;
				co.m_Wait = null;
				Advance(co);
			}
		}

		static void WaitForNetwork()
		{
			if (WWW.InFlight == 0)
				return;
			DateTime end = DateTime.UtcNow + NetworkWait;
			while (WWW.InFlight > 0 && DateTime.UtcNow < end)
				Thread.Sleep(1);
		}

		// =====================================================================
		// Scenes
		// =====================================================================

		internal static void QueueSceneLoad(string name, LoadSceneMode mode)
		{
			s_SceneRequests.Add(new SceneRequest { Name = name, Mode = mode });
		}

		internal static void QueueSceneUnload(string name, AsyncOperation op)
		{
			s_SceneRequests.Add(new SceneRequest { Name = name, Unload = op });
		}

		static void ProcessSceneRequests()
		{
			while (s_SceneRequests.Count > 0)
			{
				SceneRequest req = s_SceneRequests[0];
				s_SceneRequests.RemoveAt(0);
				if (req.Unload != null)
				{
					DestroyRoots(req.Name);
					SceneManager.s_Loaded.Remove(req.Name);
					req.Unload.m_IsDone = true;
					continue;
				}
				if (req.Mode == LoadSceneMode.Single)
				{
					DestroyRoots(null);
					SceneManager.s_Loaded.Clear();
					SceneManager.s_Active = req.Name;
				}
				if (!SceneManager.s_Loaded.Contains(req.Name))
					SceneManager.s_Loaded.Add(req.Name);
				s_LoadingScene = req.Name;
				try
				{
					SceneLoaded?.Invoke(req.Name);
				}
				catch (Exception e)
				{
					LogException(e);
				}
				finally
				{
					s_LoadingScene = null;
				}
			}
		}

		/// <summary>Destroys root objects of that scene (null: of every scene but DontDestroyOnLoad).</summary>
		static void DestroyRoots(string scene)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (go.m_Destroyed || go.transform.m_Parent != null)
					continue;
				bool match = scene == null ? go.m_Scene != SceneManager.DontDestroyOnLoadScene : go.m_Scene == scene;
				if (match)
					DestroyGameObject(go);
			}
		}
	}
}
