// Stand-in for the iTween tweening plug-in: MoveTo and RotateBy over game time, written for this game
// from its callers, not the plug-in's code.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One tween, as a component on the object it moves or turns. RotateBy amounts are whole turns.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutQuad }

	private Hashtable args;
	private bool rotate;
	private bool running;
	private float elapsed;
	private Vector3 from;
	private Vector3 to;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, args, false);
	}

	public static void RotateBy(GameObject target, Hashtable args) {
		Launch(target, args, true);
	}

	static void Launch(GameObject target, Hashtable args, bool rotate) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.rotate = rotate;
	}

	float Number(string key, float otherwise) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	bool IsLocal {
		get { return args.ContainsKey("islocal") && (bool)args["islocal"]; }
	}

	Vector3 Current {
		get { return rotate ? transform.localEulerAngles : IsLocal ? transform.localPosition : transform.position; }
		set {
			if (rotate) {
				transform.localEulerAngles = value;
			} else if (IsLocal) {
				transform.localPosition = value;
			} else {
				transform.position = value;
			}
		}
	}

	void Update() {
		elapsed += Time.deltaTime;
		float delay = Number("delay", 0);
		if (elapsed < delay) {
			return;
		}
		if (!running) {
			running = true;
			from = Current;
			float turn = rotate ? 360 : 1;
			Vector3 start = rotate ? from : Vector3.zero;
			to = new Vector3(start.x + Number("x", rotate ? 0 : from.x) * turn, start.y + Number("y", rotate ? 0 : from.y) * turn, start.z + Number("z", rotate ? 0 : from.z) * turn);
		}
		float t = Math.Min(1, (elapsed - delay) / Number("time", 1));
		float eased = t;
		// Without an easetype, with a name given as a string, or with any enum value but
		// easeInOutQuad, this stub moves linearly; iTween itself eases with easeOutExpo by default
		// and accepts ease names as strings.
		if (args["easetype"] is EaseType ease && ease == EaseType.easeInOutQuad) {
			eased = t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		}
		Current = from + (to - from) * eased;
		if (t >= 1) {
			Destroy(this);
			if (args.ContainsKey("oncomplete")) {
				GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				target.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
