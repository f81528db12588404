// Stand-in for the Unity engine's objects and player loop (UnityEngine), which can't be had here:
// plain, not rebuilt. Objects, components, Awake/OnEnable/Start/Update/OnDisable, coroutines,
// Invoke and Destroy run as Unity runs them; EngineHost is the host's side, for example/ and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// This stub has no overloaded equality, so a destroyed object still compares unequal to null,
	/// while Unity makes it equal null.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static void Destroy(Object obj)
		{
			EngineHost.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var t = (target as GameObject ?? ((Component)target).gameObject).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			return EngineHost.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		private bool active = true;
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when a tag that is not
		/// defined in the project is set.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			transform = (Transform)Attach(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			EngineHost.objects.Add(this);
			foreach (var type in components.Where(c => !typeof(Transform).IsAssignableFrom(c)))
				AddComponent(type);
		}

		private Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = Attach(type);
			if (c is MonoBehaviour mb && !EngineHost.building && activeInHierarchy)
				EngineHost.Awaken(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (EngineHost.mainThread != null && Thread.CurrentThread != EngineHost.mainThread)
				throw new InvalidOperationException("SetActive can only be called from the main thread.");
			if (active == value)
				return;
			if (!value)
				EngineHost.Disable(this);
			active = value;
			if (value && activeInHierarchy && !EngineHost.building)
				foreach (var o in Tree().Where(o => o.activeInHierarchy).ToList())
					EngineHost.Awaken(o);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				received |= EngineHost.Call(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// The name is compared whole here, while Unity's Find also accepts a slash-separated
			// path through the hierarchy.
			return EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, while Unity throws.
			return EngineHost.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public Vector3 position
		{
			// World position is the parent's position plus localPosition in this stub, while Unity
			// also applies the parent's rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Rotation is added to the Euler angles here, while Unity composes rotations, which gives
		/// a different result once more than one axis turns.
		/// </summary>
		public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
					EngineHost.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double wake;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(Tuple.Create(this, methodName, EngineHost.now + time));
		}

		/// <summary>
		/// The routine starts even on an inactive object in this stub, while Unity refuses to start
		/// a coroutine there and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			if (EngineHost.Advance(co))
				EngineHost.routines.Add(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			EngineHost.routines.RemoveAll(co => co.owner == this);
		}
	}

	/// <summary>
	/// The host's side of the engine: scenes registered by name, frames stepped, keys pressed, and a
	/// clean start. Frames run on the host's thread, as Unity's main thread: a plain ContinueWith
	/// runs on a worker thread, what is queued on the loop's scheduler at the next frame.
	/// </summary>
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		internal static readonly HashSet<Object> doomed = new HashSet<Object>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static readonly LoopScheduler scheduler = new LoopScheduler();
		internal static Thread mainThread;
		internal static AsyncOperation loading;
		internal static bool building;
		internal static double now;

		/// <summary>Every line the game logged since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();

		public static void Register(string scene, Action build)
		{
			scenes[scene] = build;
		}

		internal static bool HasScene(string scene)
		{
			return scenes.ContainsKey(scene);
		}

		public static void Press(KeyCode key)
		{
			keys.Add(key);
		}

		/// <summary>Runs an action on the loop at the next frame, as a service's answer arrives.</summary>
		public static void Later(Action action)
		{
			Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, scheduler);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 60); i++)
				Step(1f / 60);
		}

		public static void Step(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			Time.time = (float)now;
			mainThread = Thread.CurrentThread;
			scheduler.Drain();
			Frame();
		}

		/// <summary>Drops every object and pending callback and points the saved data at a folder.</summary>
		public static void Reset(string dataPath)
		{
			foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
				DestroyNow(go);
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			keys.Clear();
			Log.Clear();
			scheduler.Clear();
			loading = null;
			mainThread = Thread.CurrentThread;
			now = 0;
			Time.time = 0;
			Application.persistentDataPath = dataPath;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Reload();
			Prime31.PlayGameServices.SignOut();
			Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser = null;
			Prime31.FacebookAndroid.shareParameters = null;
			UnityEngine.Purchasing.UnityPurchasing.Clear();
		}

		private static void Frame()
		{
			if (loading != null && loading.allowSceneActivation)
				LoadScene();
			foreach (var mb in Live().Where(mb => !mb.started))
			{
				mb.started = true;
				if (Call(mb, "Start", null, out var result) && result is IEnumerator routine)
					mb.StartCoroutine(routine);
			}
			// Only Start and Update are called each frame here, while Unity also calls FixedUpdate
			// and LateUpdate, which never run in this stub.
			foreach (var mb in Live().Where(mb => mb.started))
				Call(mb, "Update");
			foreach (var due in invokes.Where(i => i.Item3 <= now + 1e-6).ToList())
			{
				invokes.Remove(due);
				if (!due.Item1.destroyed)
					Call(due.Item1, due.Item2);
			}
			foreach (var co in routines.ToList())
				if (routines.Contains(co) && !Advance(co))
					routines.Remove(co);
			keys.Clear();
			foreach (var obj in doomed.ToList())
			{
				if (obj is GameObject go)
					DestroyNow(go);
				else if (obj is Component c && !c.destroyed)
				{
					if (c is MonoBehaviour mb)
						Disable(mb);
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			doomed.Clear();
		}

		private static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(mb => mb.awoken && mb.enabled).ToList();
		}

		private static void LoadScene()
		{
			var scene = loading.scene;
			loading.isDone = true;
			loading = null;
			foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
				DestroyNow(go);
			Build(scenes[scene]);
		}

		/// <summary>Makes objects as a scene file does: Awake and OnEnable run once all are made.</summary>
		public static void Build(Action build)
		{
			int first = objects.Count;
			building = true;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
			building = false;
			foreach (var go in objects.Skip(first).Where(o => o.activeInHierarchy).ToList())
				Awaken(go);
		}

		internal static void Awaken(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				Awaken(mb);
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled)
				Call(mb, "OnEnable");
		}

		internal static void Disable(GameObject go)
		{
			if (go.activeInHierarchy)
				foreach (var o in go.Tree().Where(o => o.activeInHierarchy).ToList())
					foreach (var mb in o.components.OfType<MonoBehaviour>().ToList())
						Disable(mb);
		}

		private static void Disable(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
				Call(mb, "OnDisable");
		}

		private static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			Disable(go);
			foreach (var o in go.Tree().ToList())
			{
				// No OnDestroy message is sent when an object or component is destroyed in this
				// stub, while Unity sends it to each behaviour that has awoken.
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
				objects.Remove(o);
			}
			go.transform.parent = null;
		}

		internal static bool Advance(Coroutine co)
		{
			if (now + 1e-6 < co.wake || co.owner.destroyed)
				return !co.owner.destroyed;
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				try
				{
					if (!top.MoveNext())
					{
						co.stack.Pop();
						continue;
					}
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					return false;
				}
				if (top.Current is WaitForSeconds wait)
				{
					co.wake = now + wait.seconds;
					return true;
				}
				// Any other yielded value, including a Coroutine returned by StartCoroutine, waits
				// one frame here, while Unity waits until a yielded Coroutine finishes.
				if (!(top.Current is IEnumerator inner))
					return true;
				co.stack.Push(inner);
			}
			return false;
		}

		internal static bool Call(MonoBehaviour mb, string method, object arg = null)
		{
			return Call(mb, method, arg, out _);
		}

		/// <summary>Calls a method by name, as Unity calls its messages; an exception is logged.</summary>
		private static bool Call(MonoBehaviour mb, string method, object arg, out object result)
		{
			result = null;
			var key = Tuple.Create(mb.GetType(), method);
			if (!methods.TryGetValue(key, out var info))
			{
				for (var t = mb.GetType(); t != null && info == null; t = t.BaseType)
					info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
				methods[key] = info;
			}
			if (info == null)
				return false;
			try
			{
				result = info.Invoke(mb, info.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		/// <summary>The loop's own scheduler: what is queued on it runs on the loop, at the next frame.</summary>
		internal class LoopScheduler : TaskScheduler
		{
			private readonly List<Task> queue = new List<Task>();

			protected override void QueueTask(Task task)
			{
				lock (queue)
					queue.Add(task);
			}

			protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
			{
				return false;
			}

			protected override IEnumerable<Task> GetScheduledTasks()
			{
				lock (queue)
					return queue.ToList();
			}

			public void Clear()
			{
				lock (queue)
					queue.Clear();
			}

			public void Drain()
			{
				List<Task> due;
				lock (queue)
				{
					due = queue.ToList();
					queue.Clear();
				}
				foreach (var task in due)
				{
					TryExecuteTask(task);
					if (task.IsFaulted)
						Debug.LogError(task.Exception.InnerException.ToString());
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			LoadSceneAsync(sceneName);
		}

		/// <summary>The scene loads at the start of the next frame once activation is allowed.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { scene = sceneName };
			if (EngineHost.HasScene(sceneName))
				EngineHost.loading = op;
			else
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
			return op;
		}
	}
}
