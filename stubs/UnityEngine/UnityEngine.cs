// A plain stand-in for the Unity engine, with only what the scripts in src/ and the example host use.

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// Removes the object from the scene list at once and leaves a component given here in
		/// place; Unity defers destruction to the end of the frame and destroys a component passed
		/// to it.
		/// </summary>
		public static void Destroy(Object o) => GameObject.scene.Remove(o as GameObject);
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public string name, tag;
		public int layer;
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			scene.Add(this);
		}
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}
	public class Transform : Component { public Vector3 position, forward; }
	public class MonoBehaviour : Component { public bool enabled = true; }
	// A box of this size around the object's position.
	public class Collider : Component { public Vector3 size = new Vector3(1, 1, 1); }
	public class CharacterController : Collider {
		public bool isGrounded;
		public Vector3 velocity;
		/// <summary>
		/// Moves by the full motion with no collision and never sets isGrounded, unlike Unity's
		/// CharacterController, which stops at colliders and updates isGrounded.
		/// </summary>
		public void Move(Vector3 motion) {
			transform.position = transform.position + motion;
			velocity = motion * (1 / Time.deltaTime);
		}
	}

	public class Camera : Component {
		public static Camera main => (Camera)GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent(typeof(Camera));
		// The screen point is the world x, y; the ray runs along +z from the camera.
		public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = new Vector3(p.x, p.y, transform.position.z), direction = new Vector3(0, 0, 1) };
	}
	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit {
		public Transform transform;
		public Vector3 point;
	}
	public static class Physics {
		// The nearest collider on a layer in the mask whose box the ray enters within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			foreach (var c in GameObject.scene.SelectMany(g => g.components).OfType<Collider>().Where(c => (layerMask >> c.gameObject.layer & 1) == 1)) {
				float enter = 0, leave = distance;
				// The nudge keeps a zero direction off a zero division.
				for (int i = 0; i < 3; i++) {
					float d = ray.direction[i] + 1e-30f, low = (c.transform.position[i] - c.size[i] / 2 - ray.origin[i]) / d, high = low + c.size[i] / d;
					enter = Math.Max(enter, Math.Min(low, high));
					leave = Math.Min(leave, Math.Max(low, high));
				}
				if (enter <= leave) {
					distance = enter;
					hit.transform = c.transform;
					hit.point = ray.origin + ray.direction * enter;
				}
			}
			return hit.transform != null;
		}
	}

	public enum TouchPhase { Began, Ended, Canceled }
	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}
	public enum KeyCode { Escape }
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keys = new List<KeyCode>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}
	public enum RuntimePlatform { LinuxPlayer, Android }
	public static class Application {
		/// <summary>
		/// Settable here so the host can pick Android, unlike Unity, where platform is read-only.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName;
		// Only records the name for the host.
		public static void LoadLevel(string name) => loadedLevelName = name;
	}
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
	}
	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
	public static class Time { public static float deltaTime; }
	public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}
	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
		public void Normalize() => this = normalized;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}
}
