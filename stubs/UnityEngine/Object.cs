// Stand-in of the game engine, written for the scripts in src/: the scene's objects, components
// and transforms, with only what the scripts and the host's part use. It is not the engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {

		public string name;
		internal bool destroyed;

		internal virtual bool gone { get { return destroyed; } }

		// False for null or for a destroyed object, as the engine's own objects are.
		public static implicit operator bool (Object obj) {
			return obj != null && !obj.gone;
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.Copy(original.name + "(Clone)", null);
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// The object leaves the scene at the end of the frame.
		public static void Destroy (GameObject obj) {
			Engine.destroyed.Add(obj);
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		// Copies the object, its components (fields copied) and its children, keeping local poses.
		internal GameObject Copy (string copyName, Transform parent) {
			GameObject copy = new GameObject(copyName) { tag = tag, layer = layer, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components) {
				Component clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(child.gameObject.name, copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		internal override bool gone { get { return gameObject.destroyed; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal Component Clone () {
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component {

		internal bool started;

		public bool useGUILayout { get; set; } = true;

		// Runs to the first yield at once, then one step a frame.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext()) {
				Engine.coroutines.Add((this, routine));
			}
		}
	}

	public enum Space { World, Self }

	// Poses are held relative to the parent; scale stays the object's own.
	public class Transform : Component {

		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		private Quaternion parentRotation { get { return parentTransform ? parentTransform.rotation : Quaternion.identity; } }
		private Vector3 parentPosition { get { return parentTransform ? parentTransform.position : new Vector3(); } }

		public Vector3 position {
			get { return parentRotation * localPosition + parentPosition; }
			set { localPosition = Quaternion.Inverse(parentRotation) * (value - parentPosition); }
		}

		public Quaternion rotation {
			get { return parentRotation * localRotation; }
			set { localRotation = Quaternion.Inverse(parentRotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (parentTransform) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value) {
					value.children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public void Translate (Vector3 translation, Space relativeTo = Space.Self) {
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}

		public void Rotate (Vector3 eulers, Space relativeTo = Space.Self) {
			Quaternion turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
			rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
		}

		public void LookAt (Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position);
		}

		// A direct child by name, active or not.
		public Transform Find (string childName) {
			return children.FirstOrDefault(c => c.gameObject.name == childName);
		}
	}
}
