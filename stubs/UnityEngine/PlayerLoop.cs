// Stand-in for the Unity player loop: scenes, lifecycle calls, coroutines, Destroy and Instantiate, driven
// by a host program. A plain replacement written for this game, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	public static class PlayerLoop {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int readyFrame;
			public float readyTime;
		}

		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static string pendingScene;
		static bool building;
		static int frame;

		/// <summary>
		/// Game time of one frame, in seconds.
		/// </summary>
		public static float FrameTime = 1 / 30f;

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		/// <summary>
		/// Application.LoadLevel: the scene is built at the end of the frame.
		/// </summary>
		public static void LoadScene(string name) {
			pendingScene = name;
		}

		/// <summary>
		/// A prefab is an asset: it leaves the scene, and it and its copies' originals never run.
		/// </summary>
		public static void MakePrefab(GameObject go) {
			roots.Remove(go);
			foreach (GameObject o in AllObjects(go, false)) {
				o.asset = true;
			}
		}

		/// <summary>
		/// The active objects of the scene, or of the hierarchy under one object, in hierarchy order.
		/// </summary>
		public static List<GameObject> ActiveObjects(GameObject under = null) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject root in under != null ? new List<GameObject> { under } : new List<GameObject>(roots)) {
				found.AddRange(AllObjects(root, true));
			}
			return found;
		}

		static List<GameObject> AllObjects(GameObject go, bool activeOnly) {
			List<GameObject> found = new List<GameObject>();
			if (!activeOnly || go.active) {
				found.Add(go);
				foreach (Transform child in go.transform.children) {
					found.AddRange(AllObjects(child.gameObject, activeOnly));
				}
			}
			return found;
		}

		/// <summary>
		/// One frame: Start for what has not started, the host's input events, Update, coroutines,
		/// then the Destroy calls and a scene load asked for during the frame.
		/// </summary>
		public static void Frame(Action events = null) {
			frame++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live) {
				if (mb && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Call(mb, "Start");
				}
			}
			if (events != null) {
				events();
			}
			foreach (MonoBehaviour mb in live) {
				if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) {
					Call(mb, "Update");
				}
			}
			foreach (Routine r in routines.ToArray()) {
				if (!r.owner) {
					routines.Remove(r);
				} else if (frame >= r.readyFrame && Time.time >= r.readyTime && !Step(r)) {
					routines.Remove(r);
				}
			}
			Input.EndFrame();
			foreach (Object obj in destroyQueue.ToArray()) {
				DestroyNow(obj);
			}
			destroyQueue.Clear();
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject root in roots.ToArray()) {
					if (!root.persistent) {
						DestroyNow(root);
					}
				}
				building = true;
				scenes[name]();
				building = false;
				foreach (GameObject root in roots.ToArray()) {
					Awaken(root);
				}
			}
		}

		/// <summary>
		/// Frames for that much game time.
		/// </summary>
		public static void Run(float seconds) {
			for (float t = 0; t < seconds; t += FrameTime) {
				Frame();
			}
		}

		public static void Quit() {
			foreach (MonoBehaviour mb in LiveBehaviours()) {
				Call(mb, "OnApplicationQuit");
			}
		}

		public static void Pause(bool paused) {
			foreach (MonoBehaviour mb in LiveBehaviours()) {
				Call(mb, "OnApplicationPause", paused);
			}
		}

		/// <summary>
		/// Destroys every object, persistent ones too, and forgets what was pending: a new start.
		/// </summary>
		public static void Reset() {
			foreach (GameObject root in roots.ToArray()) {
				DestroyNow(root);
			}
			routines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			Time.time = 0;
		}

		static List<MonoBehaviour> LiveBehaviours() {
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in ActiveObjects()) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour mb && mb.awoken) {
						live.Add(mb);
					}
				}
			}
			return live;
		}

		/// <summary>
		/// Awake for each component under go that comes alive: active, in the scene, and not while
		/// a scene is being built.
		/// </summary>
		internal static void Awaken(GameObject go) {
			if (building || go.asset || !go.activeInHierarchy || !roots.Contains(go.transform.root.gameObject)) {
				return;
			}
			foreach (GameObject o in ActiveObjects(go)) {
				foreach (Component c in o.components.ToArray()) {
					if (c is MonoBehaviour mb && !mb.awoken && !o.destroyed) {
						mb.awoken = true;
						Call(mb, "Awake");
					}
				}
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj is Component component) {
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				return;
			}
			foreach (GameObject o in AllObjects(go, false)) {
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
			roots.Remove(go);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
			Routine r = new Routine { owner = owner, steps = steps };
			if (Step(r)) {
				routines.Add(r);
			}
		}

		/// <summary>
		/// Runs a coroutine to its next yield: WaitForSeconds resumes after that much game time,
		/// anything else in the next frame.
		/// </summary>
		static bool Step(Routine r) {
			if (!r.steps.MoveNext()) {
				return false;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.readyFrame = frame + 1;
			r.readyTime = wait != null ? Time.time + wait.seconds : 0;
			return true;
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			for (; type != null && type != typeof(Object); type = type.BaseType) {
				foreach (MethodInfo m in type.GetMethods(ALL)) {
					if (m.Name == name) {
						return m;
					}
				}
			}
			return null;
		}

		static void Call(Component c, string name, params object[] args) {
			MethodInfo method = FindMethod(c.GetType(), name);
			if (method != null && !c.destroyed) {
				try {
					method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
				} catch (TargetInvocationException e) {
					Debug.LogError(e.InnerException);
				}
			}
		}

		/// <summary>
		/// Instantiate: copies the object, its children and their components. Engine components
		/// keep all their fields; the game's keep their public ones. A field that points into the
		/// copied hierarchy points to the copy; an event keeps its persistent listeners, bound the
		/// same way.
		/// </summary>
		internal static GameObject Clone(GameObject original) {
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(original, map);
			roots.Add(copy);
			foreach (KeyValuePair<object, object> pair in map) {
				if (pair.Key is Component) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			copy.name = original.name + "(Clone)";
			Awaken(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<object, object> map) {
			GameObject copy = new GameObject(original.name, original.transform is RectTransform);
			copy.active = original.active;
			map[original] = copy;
			foreach (Component c in original.components) {
				map[c] = c is Transform ? copy.transform : copy.AddRaw(c.GetType());
			}
			foreach (Transform child in original.transform.children) {
				Transform childCopy = CopyTree(child.gameObject, map).transform;
				childCopy.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType) {
				bool engine = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in type.GetFields(ALL)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!engine && !f.IsPublic)) {
						continue;
					}
					object value = f.GetValue(from);
					if (value is UnityEvent e) {
						value = e.CloneFor(map);
					} else if (value != null && map.ContainsKey(value)) {
						value = map[value];
					}
					f.SetValue(to, value);
				}
			}
		}
	}
}
