// A stand-in for Unity's part: time, log, input, camera, cursor, the blank art and sound
// placeholders, audio, animator and the inspector attributes, as the scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		//A folder the host sets; by default the current directory
		public static string persistentDataPath { get; internal set; }
	}

	public static class Input {
		internal static bool buttonDown;

		public static Vector3 mousePosition { get; internal set; }

		//True in the one frame of a press
		public static bool GetMouseButtonDown(int button) {
			return button == 0 && buttonDown;
		}
	}

	public class Camera : Behaviour {
		//The Camera on the active object tagged MainCamera
		public static Camera main {
			get {
				GameObject g = GameObject.FindWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		//The pointer is in world units already
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}
	}

	public enum CursorMode {
		Auto
	}

	public static class Cursor {
		internal static Texture2D shown;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {
			shown = texture;
		}
	}

	//No art exists: a named blank placeholder
	public class Texture2D : Object {
		public Texture2D(string name) {
			this.name = name;
		}
	}

	//No art exists: a named blank placeholder
	public class Sprite : Object {
		public Sprite(string name) {
			this.name = name;
		}
	}

	//No sound exists: a named silent placeholder of a given length in seconds
	public class AudioClip : Object {
		public float length { get; private set; }

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		private bool playing;
		private float end;

		//A clip that does not loop ends after its length
		public bool isPlaying {
			get { return playing && clip != null && (loop || Time.time < end); }
		}

		public void Play() {
			playing = true;
			end = Time.time + (clip == null ? 0 : clip.length);
		}

		public void Stop() {
			playing = false;
		}
	}

	public class AnimatorControllerParameter {
		public string name;
	}

	public class Animator : Behaviour {
		//The controller's parameters, given by the host
		public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool(string name) {
			return bools.TryGetValue(name, out bool value) && value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute {
		public TooltipAttribute(string tooltip) {
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute {
		public SpaceAttribute(float height) {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute {
	}
}
