// Not a Unity class: the part of the Unity player that the stand-in needs from outside, for the
// example and the tests. It runs frames, loads scenes through the builders registered by build
// index, feeds the pointer and a press, holds the layer table and tells the cursor shown. It also
// keeps the stand-in's own bookkeeping (objects, coroutines, invokes, pending destroys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		private static List<Coroutine> coroutines = new List<Coroutine>();
		private static List<(MonoBehaviour owner, MethodInfo method, double time)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
		private static List<Object> toDestroy = new List<Object>();
		private static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		private static int sceneToLoad = -1;
		private static bool pressed;
		private static double now;
		internal static int frameCount;
		internal static int activeScene;

		private const BindingFlags anyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		//Unity's built-in layers 0-5; the project adds its own as its Tags and Layers settings would
		public static List<string> layers = new List<string>();

		//Unity's Script Execution Order settings: lower runs first, 0 for a script not listed
		public static Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

		static Host() {
			reset();
		}

		public static IReadOnlyList<GameObject> all {
			get { return objects; }
		}

		public static Texture2D cursor {
			get { return Cursor.shown; }
		}

		//Destroys every object and forgets all state: a new run of the player
		public static void reset() {
			foreach (GameObject g in objects.ToArray()) {
				destroyNow(g);
			}

			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			builders.Clear();
			executionOrder.Clear();
			layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
			sceneToLoad = -1;
			pressed = false;
			now = 0;
			frameCount = 0;
			activeScene = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.mousePosition = Vector3.zero;
			Input.buttonDown = false;
			Cursor.shown = null;
			Application.persistentDataPath = System.IO.Directory.GetCurrentDirectory();
		}

		public static void addScene(int buildIndex, Action builder) {
			builders[buildIndex] = builder;
		}

		//Loads scene 0 at once, as the player does on start
		public static void start() {
			loadNow(0);
		}

		public static void dataPath(string folder) {
			Application.persistentDataPath = folder;
		}

		public static void pointAt(float x, float y) {
			Input.mousePosition = new Vector3(x, y, 0);
		}

		//A left press, seen in the next frame
		public static void press() {
			pressed = true;
		}

		public static void frame(float deltaTime) {
			frameCount++;
			now += deltaTime;
			Time.time = (float)now;
			Time.deltaTime = deltaTime;
			Input.buttonDown = pressed;
			pressed = false;

			if (Input.buttonDown) {
				RaycastHit2D hit = Physics2D.Raycast(Input.mousePosition, Vector2.zero, Mathf.Infinity, ~0);

				if (hit) {
					foreach (MonoBehaviour b in hit.collider.gameObject.GetComponents<MonoBehaviour>()) {
						send(b, "OnMouseDown");
					}
				}
			}

			List<MonoBehaviour> running = new List<MonoBehaviour>();

			foreach (GameObject g in objects.ToArray()) {
				running.AddRange(g.GetComponents<MonoBehaviour>());
			}

			running = running.OrderBy(b => executionOrder.GetValueOrDefault(b.GetType())).ToList();

			foreach (MonoBehaviour b in running) {
				if (!b.started && runs(b)) {
					b.started = true;
					send(b, "Start");
				}
			}

			foreach (MonoBehaviour b in running) {
				if (b.started && runs(b)) {
					send(b, "Update");
				}
			}

			resume(false);

			foreach (var i in invokes.ToArray()) {
				if (i.time <= now) {
					invokes.Remove(i);

					if (!i.owner.destroyed) {
						i.method.Invoke(i.owner, BindingFlags.DoNotWrapExceptions, null, null, null);
					}
				}
			}

			resume(true);
			Input.buttonDown = false;

			foreach (Object o in toDestroy.ToArray()) {
				destroyNow(o);
			}

			toDestroy.Clear();

			if (sceneToLoad != -1) {
				int index = sceneToLoad;
				sceneToLoad = -1;
				loadNow(index);
			}
		}

		internal static void loadLater(int buildIndex) {
			sceneToLoad = buildIndex;
		}

		private static void loadNow(int buildIndex) {
			foreach (GameObject g in objects.ToArray()) {
				if (g.transform.parent == null && !g.kept) {
					destroyNow(g);
				}
			}

			activeScene = buildIndex;
			builders[buildIndex]();
		}

		private static bool runs(MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		//Calls a message (Awake, Start, Update, OnMouseDown) whatever its access
		private static void send(MonoBehaviour b, string message) {
			MethodInfo m = b.GetType().GetMethod(message, anyInstance, Type.EmptyTypes);

			if (m != null) {
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		//Awake for every behaviour of an object and its children that is now active
		internal static void awaken(GameObject g) {
			if (!g.activeInHierarchy) {
				return;
			}

			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) {
				if (!b.awoken) {
					b.awoken = true;
					send(b, "Awake");
				}
			}

			foreach (Transform child in g.transform) {
				awaken(child.gameObject);
			}
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			step(c);
			return c;
		}

		private static void step(Coroutine c) {
			if (!c.routine.MoveNext() || c.stopped) {
				c.stopped = true;
				coroutines.Remove(c);
				return;
			}

			c.yieldFrame = frameCount;
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			c.resumeTime = c.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
		}

		//null and WaitForSeconds resume in a later frame; WaitForEndOfFrame at the end of this one
		private static void resume(bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.stopped || c.owner.destroyed) {
					coroutines.Remove(c);
				} else if (c.endOfFrame == endOfFrame && (endOfFrame || (c.yieldFrame < frameCount && c.resumeTime <= now))) {
					step(c);
				}
			}
		}

		internal static void invoke(MonoBehaviour owner, string methodName, float delay) {
			MethodInfo m = owner.GetType().GetMethod(methodName, anyInstance, Type.EmptyTypes);

			if (m == null) {
				Debug.Log("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}

			invokes.Add((owner, m, now + delay));
		}

		internal static void destroyLater(Object obj) {
			toDestroy.Add(obj);
		}

		//The object leaves its parent; its behaviours stop and its coroutines end
		private static void destroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}

			if (obj is GameObject g) {
				g.transform.setParentKeepLocal(null);
				destroyTree(g);
			} else if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		private static void destroyTree(GameObject g) {
			g.destroyed = true;
			objects.Remove(g);

			foreach (Component c in g.components) {
				c.destroyed = true;
			}

			foreach (Transform child in g.transform) {
				destroyTree(child.gameObject);
			}
		}

		//Copies the object, its children and their components, keeping activeSelf
		internal static GameObject instantiate(GameObject original, Transform parent, Vector3? position) {
			GameObject g = copy(original, parent, original.name + "(Clone)");

			if (position.HasValue) {
				g.transform.position = position.Value;
			}

			awaken(g);
			return g;
		}

		private static GameObject copy(GameObject original, Transform parent, string name) {
			GameObject g = new GameObject(name);
			g.tag = original.tag;
			g.layer = original.layer;
			g.active = original.active;
			g.transform.setParentKeepLocal(parent);
			g.transform.localPosition = original.transform.localPosition;

			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					g.attach(c.copy());
				}
			}

			foreach (Transform child in original.transform) {
				copy(child.gameObject, g.transform, child.name);
			}

			return g;
		}
	}
}
