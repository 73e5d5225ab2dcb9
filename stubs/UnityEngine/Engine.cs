// Stand-in for the rest of the Unity engine the scripts touch: time, device, application and scene
// loading, PlayerPrefs, contacts, and plain data types that only hold values.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1f;
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public enum KeyCode { Escape }

	// Tilt and keys are set by the host; a key counts as down for one frame.
	public static class Input {
		public static Vector3 acceleration;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static void PressKey(KeyCode key) {
			keysDown.Add(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}
	}

	public static class Handheld {
		/// <summary>
		/// Does nothing here; Unity vibrates the device.
		/// </summary>
		public static void Vibrate() {
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English, Vietnamese }

	public class AsyncOperation {
		public float progress;
		public bool isDone;
	}

	public static class Application {
		public static string loadedLevelName = "";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		// The scene is built at the end of the frame; progress then ends at exactly 1.
		public static AsyncOperation LoadLevelAsync(string levelName) {
			return Host.Load(levelName);
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) {
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}
	}

	public static class Debug {
		public static bool quiet;

		public static void Log(object message) {
			if (!quiet) {
				Console.WriteLine("log: " + message);
			}
		}

		public static void LogError(object message) {
			// Writes the same line as Log, whereas Unity logs it as an error.
			Log(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				foreach (GameObject go in Host.objects) {
					if (go.CompareTag("MainCamera") && go.activeInHierarchy && !go.destroyed) {
						return go.GetComponent<Camera>();
					}
				}
				return null;
			}
		}
	}

	public class Light : Behaviour {
	}

	public class Shader : Object {
		public static Shader Find(string shaderName) {
			// Gives a shader for any name, whereas Unity returns null when no shader of that name
			// is found.
			return new Shader { name = shaderName };
		}
	}

	public class Material : Object {
		public Shader shader = new Shader();
	}

	public class Renderer : Component {
		public Material material = new Material();
		public Material[] materials = new Material[0];
	}

	public class ParticleSystem : Component {
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;
		public bool isPlaying;

		public void Play() {
			// No sound plays and isPlaying stays true until Stop, whereas Unity clears it once the
			// clip ends; a disabled source leaves it false.
			isPlaying = enabled;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Texture : Object {
		public int width = 256;
		public int height = 256;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public void SetPixel(int x, int y, Color color) {
		}

		public void Apply() {
		}
	}

	public class Font : Object {
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	// Draws nothing; the label texts of the frame are kept so the host can show them.
	public static class GUI {
		public static int depth;
		public static readonly List<string> labels = new List<string>();

		public static void DrawTexture(Rect position, Texture image) {
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			labels.Add(text);
		}
	}

	public class Collider : Behaviour {
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) {
						return body;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 impulse;

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
			// Only adds the force to impulse: position and mode are ignored, so no torque arises,
			// unlike Unity, which turns the body when the point lies off its centre of mass.
			impulse = impulse + force;
		}
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public readonly GameObject gameObject;
		public readonly ContactPoint[] contacts;

		public Collision(Collider other, Vector3 point) {
			Rigidbody body = other.attachedRigidbody;
			gameObject = body != null ? body.gameObject : other.gameObject;
			contacts = new[] { new ContactPoint { point = point } };
		}

		public Transform transform { get { return gameObject.transform; } }
	}
}
