// Stand-in of the game engine, written for the scripts in src/: the frame loop, the one open
// scene, time, input, saved numbers and ray casts. It is not the engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

	public static class Engine {

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		private static List<GameObject> leaving = new List<GameObject>();
		private static bool inFrame;

		// The host's call: one frame of deltaTime seconds.
		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			inFrame = true;
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
				Call(behaviour, "Update");
			}
			foreach (var coroutine in coroutines.ToList()) {
				if (!coroutine.owner || !coroutine.routine.MoveNext()) {
					coroutines.Remove(coroutine);
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
				Call(behaviour, "LateUpdate");
			}
			inFrame = false;
			Input.anyKeyDown = false;
			destroyed.ForEach(Remove);
			destroyed.Clear();
			leaving.ForEach(Remove);
			leaving.Clear();
		}

		// Every object of the old scene leaves at the end of the frame, or at once between frames.
		internal static void LoadScene () {
			leaving.AddRange(objects);
			if (!inFrame) {
				leaving.ForEach(Remove);
				leaving.Clear();
			}
		}

		private static List<MonoBehaviour> Behaviours () {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		// As the engine does, by name, on a behaviour still active.
		private static void Call (MonoBehaviour behaviour, string method) {
			if (behaviour && behaviour.gameObject.activeInHierarchy) {
				behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
			}
		}

		private static void Remove (GameObject obj) {
			obj.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnDestroy"));
			obj.destroyed = true;
			objects.Remove(obj);
			obj.transform.children.ForEach(c => Remove(c.gameObject));
		}
	}

	public static class Time {

		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	// What the host presses; a key press lasts one frame.
	public static class Input {

		public static bool anyKeyDown;
		public static int touchCount;
	}

	public static class Application {

		public static void LoadLevel (string name) {
			SceneManagement.SceneManager.activeScene = name;
			Engine.LoadScene();
		}
	}

	// Held in memory for the run.
	public static class PlayerPrefs {

		private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt (string key) {
			int value;
			ints.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt (string key, int value) {
			ints[key] = value;
		}
	}

	public static class Debug {

		public static void Log (object message) {
			System.Console.WriteLine(message);
		}
	}

	public struct LayerMask {

		private int mask;

		public static implicit operator int (LayerMask layerMask) { return layerMask.mask; }
		public static implicit operator LayerMask (int mask) { return new LayerMask { mask = mask }; }
	}

	public struct RaycastHit {

		public Transform transform;
	}

	// Each active object on a layer in the mask is taken as an axis-aligned box of its scale around
	// its position.
	public static class Physics {

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject obj in Engine.objects.Where(o => (layerMask & 1 << o.layer) != 0 && o.activeInHierarchy)) {
				N.Vector3 half = obj.transform.localScale * 0.5f;
				N.Vector3 start = origin - obj.transform.position;
				N.Vector3 a = (-half - start) / direction;
				N.Vector3 b = (half - start) / direction;
				N.Vector3 near = N.Vector3.Min(a, b);
				N.Vector3 far = N.Vector3.Max(a, b);
				float enter = System.Math.Max(0, System.Math.Max(near.X, System.Math.Max(near.Y, near.Z)));
				if (enter <= System.Math.Min(far.X, System.Math.Min(far.Y, far.Z)) && enter <= nearest) {
					nearest = enter;
					hit.transform = obj.transform;
				}
			}
			return hit.transform != null;
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {

		public string name;
	}

	public static class SceneManager {

		internal static string activeScene = "";

		public static Scene GetActiveScene () {
			return new Scene { name = activeScene };
		}
	}
}
