// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform): a plain replacement written for this game, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>
	/// A destroyed Object tests false and equals null, as in Unity.
	/// </summary>
	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static void Destroy(Object obj) {
			PlayerLoop.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj) {
			PlayerLoop.DestroyNow(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = PlayerLoop.Clone((GameObject)original);
			copy.transform.position = position;
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.persistent = true;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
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
			return this == other as Object;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool persistent;
		[NonSerialized] internal bool asset;

		public Transform transform { get; private set; }

		/// <summary>
		/// A new object stands at the root of the current scene. Listing RectTransform among the
		/// types makes it the object's transform, as on UI objects.
		/// </summary>
		public GameObject(string name, params Type[] types) : this(name, Array.IndexOf(types, typeof(RectTransform)) >= 0) {
			PlayerLoop.roots.Add(this);
			foreach (Type type in types) {
				if (type != typeof(RectTransform)) {
					AddComponent(type);
				}
			}
		}

		internal GameObject(string name, bool rect) {
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.owner = this;
			components.Add(transform);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Components that come alive for the first time get their Awake here.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			if (value) {
				PlayerLoop.Awaken(this);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = AddRaw(type);
			PlayerLoop.Awaken(this);
			return component;
		}

		internal Component AddRaw(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>() {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>
		/// The object itself first, then its active descendants in hierarchy order.
		/// </summary>
		public T[] GetComponentsInChildren<T>() {
			List<GameObject> objects = new List<GameObject> { this };
			foreach (Transform child in transform.children) {
				objects.AddRange(PlayerLoop.ActiveObjects(child.gameObject));
			}
			List<T> found = new List<T>();
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					if (c is T) {
						found.Add((T)(object)c);
					}
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Calls the named method, public or not, on every component; a method with one parameter
		/// gets value.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MethodInfo method = PlayerLoop.FindMethod(c.GetType(), methodName);
				if (method != null) {
					received = true;
					method.Invoke(c, method.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// The first active object of the scene with that name; prefabs are not seen.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in PlayerLoop.ActiveObjects()) {
				if (go.name == name) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public T GetComponent<T>() {
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return owner.GetComponentInChildren<T>();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			owner.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			PlayerLoop.StartCoroutine(this, routine);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class Transform : Component {
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent {
			get { return parentTransform; }
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		/// <summary>
		/// The scale that this transform's local positions are multiplied by: its own and its
		/// parents' scales, and the scale factor of each Canvas on the way.
		/// </summary>
		internal float WorldScale {
			get {
				Canvas canvas = GetComponent<Canvas>();
				float scale = localScale.x * (canvas != null ? canvas.scaleFactor : 1);
				return parentTransform == null ? scale : parentTransform.WorldScale * scale;
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition * parentTransform.WorldScale; }
			set { localPosition = parentTransform == null ? value : (value - parentTransform.position) * (1 / parentTransform.WorldScale); }
		}

		/// <summary>
		/// Keeps the world position, as Unity's SetParent(parent) does.
		/// </summary>
		public void SetParent(Transform newParent) {
			Vector3 world = position;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			} else {
				PlayerLoop.roots.Remove(gameObject);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			} else {
				PlayerLoop.roots.Add(gameObject);
			}
			position = world;
			PlayerLoop.Awaken(gameObject);
		}

		public Transform FindChild(string name) {
			foreach (Transform child in children) {
				if (child.name == name) {
					return child;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The rect is kept as its two corners around the pivot; sizeDelta is their difference.
	/// </summary>
	public class RectTransform : Transform {
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		public Vector2 sizeDelta {
			get { return offsetMax - offsetMin; }
			set {
				Vector2 centre = (offsetMin + offsetMax) * 0.5f;
				offsetMin = centre - value * 0.5f;
				offsetMax = centre + value * 0.5f;
			}
		}

		public Rect rect {
			get { return new Rect(offsetMin.x, offsetMin.y, offsetMax.x - offsetMin.x, offsetMax.y - offsetMin.y); }
		}
	}
}
