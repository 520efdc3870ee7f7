// A stand-in for Unity's part: the UI components, UnityEvent and scene management that the
// scripts use.
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Image : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();

		//A copy gets its own empty onClick
		internal override Component copy() {
			Button b = (Button)base.copy();
			b.onClick = new UnityEngine.Events.UnityEvent();
			return b;
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call) {
			listeners.Remove(call);
		}

		public void RemoveAllListeners() {
			listeners.Clear();
		}

		//Calls the listeners there when it starts
		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode {
		Single
	}

	public struct Scene {
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager {
		//Done at the end of the frame: the roots not kept are destroyed and the host builds the scene
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) {
			Host.loadLater(sceneBuildIndex);
		}

		public static Scene GetActiveScene() {
			return new Scene { buildIndex = Host.activeScene };
		}
	}
}
