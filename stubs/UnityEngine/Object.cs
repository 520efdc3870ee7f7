// A stand-in for Unity's part: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and the coroutine yield types, as the game's scripts use them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		//A destroyed object compares equal to null, as in Unity
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;

			if (aNull || bNull) {
				return aNull && bNull;
			}

			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public override bool Equals(object other) {
			return other is Object o && this == o;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		//Takes effect at the end of the frame
		public static void Destroy(Object obj) {
			Host.destroyLater(obj);
		}

		public static GameObject Instantiate(GameObject original, Transform parent) {
			return Host.instantiate(original, parent, null);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
			// The rotation is ignored here, unlike Unity, which gives the copy that rotation.
			return Host.instantiate(original, parent, position);
		}

		public static void DontDestroyOnLoad(Object target) {
			// A component passed in is ignored here, unlike Unity, which keeps that component's
			// GameObject.
			if (target is GameObject g) {
				g.kept = true;
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			attach(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;

			if (value) {
				Host.awaken(this);
			}
		}

		internal void attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			attach(c);

			if (activeInHierarchy) {
				Host.awaken(this);
			}

			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}

			return null;
		}

		public T[] GetComponents<T>() where T : class {
			List<T> found = new List<T>();

			foreach (Component c in components) {
				if (c is T t) {
					found.Add(t);
				}
			}

			return found.ToArray();
		}

		//Active objects only; null when none
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject g in Host.objects) {
				if (g.tag == tag && g.activeInHierarchy) {
					return g;
				}
			}

			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindWithTag(tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		/// <summary>
		/// A component's name set here goes to the base property, which this getter never reads,
		/// unlike Unity, where the name set on a component renames its GameObject.
		/// </summary>
		public override string name {
			get { return gameObject.name; }
		}

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}

		//The copy Instantiate makes: field values copied
		internal virtual Component copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		internal override Component copy() {
			MonoBehaviour c = (MonoBehaviour)base.copy();
			c.awoken = false;
			c.started = false;
			return c;
		}

		//Runs at once up to the first yield
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Host.startCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine) {
			routine.stopped = true;
		}

		//Calls the named method of this behaviour after the delay
		public void Invoke(string methodName, float time) {
			Host.invoke(this, methodName, time);
		}
	}

	public class Transform : Component, IEnumerable {
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		//To the parent; no rotation or scale
		public Vector3 localPosition { get; set; }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
		}

		//Keeps the world position
		public void SetParent(Transform newParent) {
			Vector3 world = position;
			setParentKeepLocal(newParent);
			position = world;
		}

		internal void setParentKeepLocal(Transform newParent) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}

			parentTransform = newParent;

			if (newParent != null) {
				newParent.children.Add(this);
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool stopped;
		internal int yieldFrame;
		internal double resumeTime;
		internal bool endOfFrame;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}
}
