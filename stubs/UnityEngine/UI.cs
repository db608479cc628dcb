// Stand-in for Unity's UI module and events (UnityEngine.UI, UnityEngine.Events): a plain replacement
// written for this game, not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Persistent listeners are the ones a scene binds, and Instantiate copies them; listeners
	/// added at run time are not copied.
	/// </summary>
	public class UnityEvent {
		class PersistentCall {
			public object target;
			public MethodInfo method;
			public object[] arguments;
		}

		readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();
		UnityAction runtimeCalls;

		public void AddListener(UnityAction call) {
			runtimeCalls += call;
		}

		public void AddPersistentListener(UnityAction call) {
			persistentCalls.Add(new PersistentCall { target = call.Target, method = call.Method });
		}

		public void AddPersistentListener<T>(UnityAction<T> call, T argument) {
			persistentCalls.Add(new PersistentCall { target = call.Target, method = call.Method, arguments = new object[] { argument } });
		}

		public void Invoke() {
			foreach (PersistentCall call in persistentCalls) {
				call.method.Invoke(call.target, call.arguments);
			}
			if (runtimeCalls != null) {
				runtimeCalls();
			}
		}

		internal UnityEvent CloneFor(Dictionary<object, object> map) {
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			foreach (PersistentCall call in persistentCalls) {
				object target;
				copy.persistentCalls.Add(new PersistentCall { target = map.TryGetValue(call.target, out target) ? target : call.target, method = call.method, arguments = call.arguments });
			}
			return copy;
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	/// <summary>
	/// Text set to null reads back as "".
	/// </summary>
	public class Text : Graphic {
		string value = "";

		public string text {
			get { return value; }
			set { this.value = value ?? ""; }
		}
	}

	public class Image : Graphic {
	}

	public class RawImage : Graphic {
		public Texture texture;

		/// <summary>
		/// Only sizeDelta is set here; Unity's RawImage.SetNativeSize also sets anchorMax to
		/// anchorMin first, so stretched anchors stay stretched in this stub.
		/// </summary>
		public void SetNativeSize() {
			((RectTransform)transform).sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public struct ColorBlock {
		public Color normalColor;
	}

	public class Button : Behaviour {
		public class ButtonClickedEvent : Events.UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public ColorBlock colors = new ColorBlock { normalColor = Color.white };
	}

	public class ScrollRect : Behaviour {
		public float verticalNormalizedPosition;
	}

	public class GridLayoutGroup : Behaviour {
		public Vector2 spacing;
		public Vector2 cellSize;
	}

	public class VerticalLayoutGroup : Behaviour {
		public float spacing;
	}
}
