// Stand-in of the game engine, written for the scripts in src/: plain holders for what the
// scripts set on the renderer, the camera, sound, animation and the UI. Nothing is drawn or
// played. It is not the engine.
using System.Collections.Generic;

namespace UnityEngine {

	public struct Color {

		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Camera : Component {

		public Color backgroundColor;
		public float farClipPlane;
		public float nearClipPlane;
	}

	public enum FogMode { Linear = 1 }

	public static class RenderSettings {

		public static bool fog;
		public static FogMode fogMode;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Color fogColor;
		public static Color ambientLight;
	}

	public class Material {

		public Color color;
	}

	public class Renderer : Component {

		public bool enabled = true;
		public Material material = new Material();
	}

	// Its length is set by the host, as sound is not rebuilt.
	public class AudioClip : Object {

		public float length;
	}

	public class AudioSource : Component {

		public void PlayOneShot (AudioClip clip) {
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
		}
	}

	public static class AudioListener {

		public static float volume = 1;
	}

	public class AnimationState {

		public float speed = 1;
		public float time;
		public float length;
	}

	// A clip missing from the art is made blank when first asked for.
	public class Animation : Component {

		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) {
					states[name] = new AnimationState();
				}
				return states[name];
			}
		}

		public void Play () {
		}

		public void Play (string animation) {
		}
	}

	public class GUIStyle {
	}

	public class HideInInspector : System.Attribute {
	}
}

namespace UnityEngine.UI {

	public class Text : Component {

		public string text;
		public Color color;
	}

	public class Image : Component {

		public Color color;
	}
}
