// Stand-in for UnityEngine (objects, components and the player loop), so the game's scripts run
// headless. Not Unity: only the members the scripts call, and the player's part that the host
// drives through Player.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public string name;

		static bool Alive(Object o) {
			return (object)o != null && !o.destroyed;
		}

		// Like Unity, a destroyed object compares equal to null and tests false.
		public static implicit operator bool(Object o) {
			return Alive(o);
		}
		public static bool operator ==(Object a, Object b) {
			return ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		public override bool Equals(object o) {
			return this == o as Object;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Clone((GameObject)original, null);
			copy.transform.position = position;
			copy.Awake();
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name + (parent == null ? "(Clone)" : ""));
			copy.activeSelf = original.activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			foreach (Component c in original.components) {
				Component cc = (Component)c.MemberwiseClone();
				cc.gameObject = copy;
				copy.Add(cc);
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, copy.transform);
			return copy;
		}

		public static void Destroy(Object o) {
			if (!Alive(o))
				return;
			o.destroyed = true;
			if (o is Component c) {
				c.gameObject.components.Remove(c);
			} else if (o is GameObject go) {
				foreach (Component cc in go.components)
					cc.destroyed = true;
				foreach (Transform child in go.transform.children)
					Destroy(child.gameObject);
			}
		}

		public static void DontDestroyOnLoad(Object o) {
			Player.RootOf(o is Component c ? c.gameObject : (GameObject)o).kept = true;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (Component c in Player.components)
				if (c && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
					found.Add(c);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;

		// Every new object belongs to the running scene, except while the host builds prefabs.
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			if (!Player.buildingPrefab)
				Player.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		internal void Add(Component c) {
			components.Add(c);
			if (!Player.buildingPrefab)
				Player.components.Add(c);
		}

		internal void Awake() {
			foreach (Component c in components.ToArray())
				Player.Call(c, "Awake");
			foreach (Transform child in transform.children)
				child.gameObject.Awake();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			Add(c);
			if (!Player.buildingPrefab)
				Player.Call(c, "Awake");
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t)
					found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found != null)
					break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		// Like Unity, finds only active objects.
		public static GameObject Find(string name) {
			foreach (GameObject go in Player.objects)
				if (go && go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public sealed class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
			}
		}

		// A child keeps its offset from its parent, so it moves with it.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public void Translate(Vector3 v) {
			position = position + v;
		}
	}

	/// <summary>
	/// The player's part: the running scene, the registered scenes and prefabs, and the frame loop
	/// that the host steps. Time advances 1/60 s a frame.
	/// </summary>
	public static class Player {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static bool buildingPrefab;
		internal static string levelToLoad;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// Calls a script's message method if it has one; what it throws is printed to standard
		/// error with its stack, and the frame goes on, as in Unity.
		/// </summary>
		public static void Call(Component c, string method) {
			string key = c.GetType().FullName + "." + method;
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = c is MonoBehaviour ? c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) : null;
			if (m == null)
				return;
			try {
				m.Invoke(c, null);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		/// <summary>
		/// Clears the scene, kept objects too, and builds the named scene.
		/// </summary>
		public static void Start(string scene) {
			foreach (GameObject go in objects)
				Object.Destroy(go);
			Time.frameCount = 0;
			levelToLoad = null;
			Load(scene);
		}

		static void Load(string scene) {
			foreach (GameObject go in objects.ToArray())
				if (!RootOf(go).kept)
					Object.Destroy(go);
			Sweep();
			scenes[scene]();
		}

		internal static GameObject RootOf(GameObject go) {
			Transform t = go.transform;
			while (t.parent != null)
				t = t.parent;
			return t.gameObject;
		}

		static void Sweep() {
			objects.RemoveAll(go => go.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		internal static bool Running(Behaviour b) {
			return b && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// One frame: Start for scripts that have not started, Update in creation order, then
		/// animators and sounds advance; a level asked for loads at the end.
		/// </summary>
		public static void Frame() {
			Time.time = ++Time.frameCount / 60f;
			Component[] now = components.ToArray();
			foreach (Component c in now) {
				if (c is MonoBehaviour m && !m.started && Running(m)) {
					m.started = true;
					Call(m, "Start");
				}
			}
			foreach (Component c in now)
				if (c is MonoBehaviour m && m.started && Running(m))
					Call(m, "Update");
			foreach (Component c in now) {
				if (c is Animator a && Running(a))
					a.Step();
				if (c is AudioSource s && s)
					s.Step();
			}
			if (levelToLoad != null) {
				string scene = levelToLoad;
				levelToLoad = null;
				Load(scene);
			}
			Sweep();
		}

		/// <summary>
		/// The running scene's live objects, in creation order.
		/// </summary>
		public static IEnumerable<GameObject> Objects() {
			foreach (GameObject go in objects.ToArray())
				if (go)
					yield return go;
		}
	}
}
