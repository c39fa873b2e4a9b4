// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: the members the game's
// scripts call, and PlayerLoop, through which the host in example/ plays Unity's player loop and
// scene loading. There is no renderer, sound device or phone here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool m_destroyed;
		public static implicit operator bool(Object obj) { return obj != null && !obj.m_destroyed; }
		/// <summary>Only game objects are destroyed here; with a delay, when it falls due in a frame.</summary>
		public static void Destroy(Object obj, float t = 0) {
			if (t > 0) {
				PlayerLoop.m_pending.Add(new KeyValuePair<GameObject, float>((GameObject)obj, PlayerLoop.m_time + t));
			} else {
				((GameObject)obj).destroy();
			}
		}
		/// <summary>A copy named as Unity names it; the prefabs here hold no components to copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).m_keep = true; }
	}

	public class GameObject : Object {
		public Transform transform = new Transform();
		internal List<Component> m_components = new List<Component>();
		internal bool m_keep;
		bool m_active = true;
		public GameObject(string name) : this(name, true) {}
		internal GameObject(string name, bool in_scene) {
			this.name = name;
			transform.gameObject = this;
			if (in_scene) PlayerLoop.objects.Add(this);
		}
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { m_active = value; }
		public T GetComponent<T>() where T : Component { return GetComponents<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return m_components.OfType<T>().ToArray(); }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			m_components.Add(c);
			PlayerLoop.call(c, "Awake", null);
			return c;
		}
		/// <summary>Calls the method, public or not, on each script of this object.</summary>
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component c in m_components.ToArray()) {
				received |= PlayerLoop.call(c, methodName, value);
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>Active live objects only, as in Unity.</summary>
		public static GameObject Find(string name) { return PlayerLoop.objects.Find(o => o.name == name && o.activeInHierarchy); }
		internal void destroy() {
			m_destroyed = true;
			PlayerLoop.objects.Remove(this);
			foreach (GameObject child in PlayerLoop.objects.ToArray()) {
				if (child.transform.parent == transform) child.destroy();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class MonoBehaviour : Component {
		internal bool m_started;
		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Positions are world positions; rotations are kept as Euler angles in 0..360, and a
	/// parent turns nothing, so eulerAngles is localEulerAngles.</summary>
	public class Transform : Component {
		public Transform parent;
		public Vector3 position;
		Vector3 m_euler;
		public Vector3 localEulerAngles {
			get { return m_euler; }
			set { m_euler = new Vector3(wrap(value.x), wrap(value.y), wrap(value.z)); }
		}
		public Vector3 eulerAngles { get { return localEulerAngles; } }
		public Quaternion rotation { get { return new Quaternion { m_euler = m_euler }; } set { localEulerAngles = value.m_euler; } }
		static float wrap(float angle) { return (angle % 360 + 360) % 360; }
	}

	public struct Quaternion {
		internal Vector3 m_euler;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random {
		static System.Random s_random = new System.Random();
		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) { return s_random.Next(min, max); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time {
		public static float deltaTime;
	}

	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		static string s_data_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "moto_game");
		public static string persistentDataPath {
			get { Directory.CreateDirectory(s_data_path); return s_data_path; }
			set { s_data_path = value; }
		}
		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then the host builds the scene.</summary>
		public static void LoadLevel(string name) {
			foreach (GameObject go in PlayerLoop.objects.ToArray()) {
				if (!go.m_keep) go.destroy();
			}
			PlayerLoop.sceneBuilder(name);
		}
	}

	/// <summary>Loads from the folder Resources/ beside the program; null when there is no such file.</summary>
	public static class Resources {
		public static Object Load(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			switch (Path.GetExtension(file)) {
				case ".xml": case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
				case ".prefab": return new GameObject(name, false);
				default: return new AudioClip { name = name };
			}
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {}

	/// <summary>Play only marks the source playing: there is no sound device.</summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	/// <summary>A box around its object's position.</summary>
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		/// <summary>The nearest box the ray enters; a ray that starts inside a box does not hit it, as in Unity.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in PlayerLoop.objects) {
				Collider box = go.GetComponent<Collider>();
				if (box == null || !go.activeInHierarchy) continue;
				float near = float.MinValue, far = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					float low = go.transform.position[i] - box.size[i] / 2, high = low + box.size[i];
					if (direction[i] == 0) {
						if (origin[i] < low || origin[i] > high) far = float.MinValue;
						continue;
					}
					float t1 = (low - origin[i]) / direction[i], t2 = (high - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near < best) {
					best = near;
					hitInfo.point = origin + direction * near;
				}
			}
			return best < float.MaxValue;
		}
	}

	public struct LayerMask {
		/// <summary>No layers are defined in this stand-in.</summary>
		public static int NameToLayer(string layerName) { return -1; }
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	// Phones only: these compile and do nothing on this platform.
	public enum KeyCode { Escape, Home }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public class AndroidJavaObject {
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Call(string methodName, params object[] args) {}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) {}
	}

	public class Texture2D : Object {}

	public class AsyncOperation {}

	/// <summary>The host's side: the live objects, the frame step, and the hook that builds a scene.</summary>
	public static class PlayerLoop {
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<string> sceneBuilder = delegate {};
		internal static List<KeyValuePair<GameObject, float>> m_pending = new List<KeyValuePair<GameObject, float>>();
		internal static float m_time;

		/// <summary>Each live active script gets Start once before its first Update; then delayed destroys fall due.</summary>
		public static void Frame(float seconds) {
			Time.deltaTime = seconds;
			m_time += seconds;
			GameObject[] live = objects.ToArray();
			foreach (bool starting in new[] { true, false }) {
				foreach (GameObject go in live) {
					foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>()) {
						if (!go || !go.activeInHierarchy || script.m_started == starting) continue;
						script.m_started = true;
						call(script, starting ? "Start" : "Update", null);
					}
				}
			}
			foreach (KeyValuePair<GameObject, float> due in m_pending.ToArray()) {
				if (due.Value <= m_time) {
					m_pending.Remove(due);
					due.Key.destroy();
				}
			}
		}

		/// <summary>Destroys every object, kept or not, for a new start.</summary>
		public static void Clear() {
			foreach (GameObject go in objects.ToArray()) go.destroy();
			m_pending.Clear();
		}

		/// <summary>Calls a method by name, public or not; as in Unity, an exception is logged and play goes on.</summary>
		internal static bool call(object target, string method, object value) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			try {
				m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
			return true;
		}
	}
}
