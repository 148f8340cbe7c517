// Stand-in for the Unity engine (UnityEngine): the members that the game's scripts call, behaving as
// Unity does, plus Engine, the frame loop that the host (the example or a test) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		// No scene is ever unloaded here, so every object stays.
		public static void DontDestroyOnLoad(Object target) {
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	}

	public class Transform : Component {
		public Transform parent { get; set; }
	}

	public class MonoBehaviour : Component {
		// Runs the named coroutine method of this component to its first yield at once.
		public void StartCoroutine(string methodName, params object[] args) {
			Engine.Resume((IEnumerator)Engine.Method(this, methodName).Invoke(this, args));
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject() {
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Call(component, "Awake");
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() {
			return Engine.scene.Where(go => go.IsUnder(this)).SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		private bool IsUnder(GameObject root) {
			for (Transform t = transform; t != null; t = t.parent) {
				if (t.gameObject == root) {
					return true;
				}
			}
			return false;
		}

		public static GameObject Find(string name) {
			return Engine.scene.FirstOrDefault(go => go.name == name);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	// Saved ints, kept in memory for the run.
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) {
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			ints[key] = value;
		}
	}

	public static class Time {
		public static float realtimeSinceStartup { get { return Engine.frames / 60f; } }
	}

	public enum TouchPhase { Began }

	public struct Vector2 {
		public float x, y;
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		internal static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) {
			return touches[index];
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		// An int from min up to max - 1.
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	// A Java object: its methods are called by name, AndroidJavaObject arguments arriving as the
	// objects they wrap.
	public class AndroidJavaObject : IDisposable {
		internal readonly Type type;
		internal readonly object target;

		internal AndroidJavaObject(Type type, object target) {
			this.type = type;
			this.target = target;
		}

		public T Call<T>(string methodName, params object[] args) {
			MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			object[] unwrapped = args.Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
			return Wrap<T>(method.Invoke(target, unwrapped));
		}

		protected static T Wrap<T>(object value) {
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value.GetType(), value) : (T)value;
		}

		public void Dispose() {
		}
	}

	// A Java class, reached by its full name, whose static members are called by name.
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(Type.GetType(className, true), null) {
		}

		public void CallStatic(string methodName, params object[] args) {
			Call<object>(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			return Call<T>(methodName, args);
		}

		public T GetStatic<T>(string fieldName) {
			return Wrap<T>(type.GetField(fieldName).GetValue(null));
		}
	}

	// The host's frame loop, not a Unity API. Each frame advances the clock by 1/60 s, delivers the
	// native messages queued before it, calls Update on every component and resumes the coroutines
	// whose wait has passed.
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static int frames;
		private static readonly List<KeyValuePair<IEnumerator, float>> coroutines = new List<KeyValuePair<IEnumerator, float>>();
		private static readonly List<string[]> messages = new List<string[]>();

		// A message from the Java side reaches the named object's method on the next frame.
		internal static void SendMessage(string objectName, string methodName, string message) {
			messages.Add(new[] { objectName, methodName, message });
		}

		private static void Frame() {
			frames++;
			string[][] due = messages.ToArray();
			messages.Clear();
			foreach (string[] message in due) {
				foreach (Component component in GameObject.Find(message[0])?.components.ToArray() ?? new Component[0]) {
					Call(component, message[1], message[2]);
				}
			}
			foreach (Component component in scene.SelectMany(go => go.components).ToArray()) {
				Call(component, "Update");
			}
			foreach (KeyValuePair<IEnumerator, float> coroutine in coroutines.Where(c => c.Value <= Time.realtimeSinceStartup).ToArray()) {
				coroutines.Remove(coroutine);
				Resume(coroutine.Key);
			}
		}

		// Runs frames until the given seconds of the engine's clock have passed.
		public static void Run(float seconds) {
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end) {
				Frame();
			}
		}

		// One finger touches (x, y) for one frame, then lifts.
		public static void Touch(float x, float y) {
			Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2 { x = x, y = y } });
			Frame();
			Input.touches.Clear();
		}

		// Empties the scene, the saved prefs and what waits for a frame.
		public static void Reset() {
			scene.Clear();
			PlayerPrefs.ints.Clear();
			coroutines.Clear();
			messages.Clear();
		}

		internal static void Resume(IEnumerator routine) {
			if (routine.MoveNext()) {
				float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
				coroutines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.realtimeSinceStartup + wait));
			}
		}

		internal static MethodInfo Method(object target, string name) {
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		internal static void Call(object target, string name, params object[] args) {
			Method(target, name)?.Invoke(target, args);
		}
	}
}
