// Stand-in for the Unity engine, which is not on these machines and no registry serves: only the
// members the game's scripts call, plus Host, the frame loop and scene loading the example drives.
// Nothing is drawn or heard; sounds, links and quitting are recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		/// <summary>
		/// Only a null check here; in Unity, a destroyed object also converts to false.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.scene.Add(this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component, new()
		{
			// Unity calls Awake as soon as a component is added to an active object; this stub
			// never calls Awake, only OnEnable and Start through Host.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public static GameObject Find(string name) { return Host.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		Transform _parent;
		List<Transform> children = new List<Transform>();
		public Transform parent
		{
			get { return _parent; }
			set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
		}
		/// <summary>
		/// Only a direct child's exact name matches here; Unity's Find also accepts a path through
		/// several levels of children.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		IEnumerable<Component> Tree(bool includeInactive)
		{
			if(!includeInactive && !gameObject.activeInHierarchy) return Enumerable.Empty<Component>();
			return gameObject.components.Concat(children.SelectMany(c => c.Tree(includeInactive)));
		}
		public T GetComponentInChildren<T>() { return Tree(false).OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).OfType<T>().ToArray(); }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class Collider : Behaviour { }
	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public int timesPlayed;
		public void Play() { timesPlayed++; }
		public void PlayOneShot(AudioClip clip) { timesPlayed++; }
	}
	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour { public LightShadows shadows; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }
		public void StartCoroutine(string methodName, object value)
		{
			// An unknown name leaves method null, and the Invoke call then throws here, where
			// Unity only logs an error.
			MethodInfo method = GetType().GetMethod(methodName, Host.Flags);
			IEnumerator routine;
			try { routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }); }
			catch(ArgumentException e) { Debug.Log("Coroutine " + methodName + " couldn't be started: " + e.Message); return; }
			Host.Resume(new Host.Routine { owner = this, name = methodName, it = routine });
		}
		public void StopCoroutine(string methodName)
		{
			foreach(Host.Routine r in Host.routines) { if(r.owner == this && r.name == methodName) r.done = true; }
		}
		public void Invoke(string methodName, float time) { Host.Resume(new Host.Routine { owner = this, it = Later(methodName, time) }); }
		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Host.Call(this, methodName);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForSecondsRealtime : WaitForSeconds { public WaitForSecondsRealtime(float time) : base(time) { } }

	/// <summary>The engine's host part: builds scenes through BuildScene, starts their scripts and runs frames.</summary>
	public static class Host
	{
		public const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public const double frame = 1.0 / 64;
		public static Action<int> BuildScene;
		public static double time, realtime;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int pending = -1;
		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator it; public bool real, done; public double end; }

		/// <summary>Clears the engine's state, as a new run of the game has it.</summary>
		public static void Reset()
		{
			scene.Clear(); routines.Clear(); pending = -1; time = realtime = 0; Time.timeScale = 1;
			PlayerPrefs.prefs.Clear(); Application.openedURLs.Clear(); Application.quitCalled = false;
			RenderSettings.ambientLight = default;
		}
		public static void Load(int buildIndex)
		{
			scene.Clear(); routines.Clear(); pending = -1;
			Application.loadedLevel = buildIndex;
			BuildScene(buildIndex);
			StartNew();
		}
		/// <summary>Lets that many seconds of unscaled time pass in frames of 1/64 s.</summary>
		public static void Run(double seconds)
		{
			for(int n = (int)Math.Ceiling(seconds / frame); n > 0; n--)
			{
				StartNew();
				realtime += frame;
				time += frame * Time.timeScale;
				foreach(Routine r in routines.ToArray()) { if(!r.done && (r.real ? realtime : time) >= r.end) Resume(r); }
				routines.RemoveAll(r => r.done);
				if(pending >= 0) Load(pending);
			}
		}
		/// <summary>What the physics engine does when other enters or leaves the trigger zone.</summary>
		public static void Touch(GameObject zone, Collider other, bool enter)
		{
			foreach(MonoBehaviour b in zone.components.OfType<MonoBehaviour>().ToArray()) Call(b, enter ? "OnTriggerEnter" : "OnTriggerExit", other);
		}
		static void StartNew()
		{
			List<MonoBehaviour> fresh = scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList();
			foreach(MonoBehaviour b in fresh) { b.started = true; Call(b, "OnEnable"); }
			foreach(MonoBehaviour b in fresh) Call(b, "Start");
		}
		internal static void Call(Object target, string methodName, params object[] args)
		{
			target.GetType().GetMethod(methodName, Flags)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
		internal static void Resume(Routine r)
		{
			if(!r.it.MoveNext()) { r.done = true; return; }
			WaitForSeconds wait = r.it.Current as WaitForSeconds;
			r.real = wait == null || wait is WaitForSecondsRealtime;
			r.end = (r.real ? realtime : time) + (wait == null ? 0 : wait.seconds);
			if(!routines.Contains(r)) routines.Add(r);
		}
	}

	public static class Time { public static float timeScale = 1; }
	public static class Screen
	{
		public static int width, height;
		public static bool fullScreen;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}
	public record struct Color(float r, float g, float b, float a)
	{
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
	}
	public static class RenderSettings { public static Color ambientLight; }
	public static class Application
	{
		public static int loadedLevel;
		public static List<string> openedURLs = new List<string>();
		public static bool quitCalled;
		public static void OpenURL(string url) { Debug.Log("Open " + url); openedURLs.Add(url); }
		/// <summary>
		/// Unity ends the running player; here only quitCalled is set.
		/// </summary>
		public static void Quit() { Debug.Log("Quit"); quitCalled = true; }
	}
	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		/// <summary>
		/// Values live in memory and Host.Reset clears them; Unity keeps them on disk between runs.
		/// </summary>
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
	}
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class SerializeField : Attribute { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls?.Invoke(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Like the engine, loads the scene at the end of the frame.</summary>
		public static void LoadScene(int sceneBuildIndex) { Host.pending = sceneBuildIndex; }
	}
}
