using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: sets the data folder, builds Scene_Main, then reads one command a line and
/// runs a frame after each.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Data"));
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Command(line)) {
				return;
			}
		}
		PlayerLoop.Quit();
	}

	/// <summary>
	/// The data folder holds Resources and StreamingAssets; the game saves into its Resources.
	/// </summary>
	public static void Start(string dataPath) {
		Application.dataPath = Path.GetFullPath(dataPath);
		Scenes.Register();
		Application.LoadLevel("Scene_Main");
		PlayerLoop.Frame();
		PlayerLoop.Frame();
	}

	/// <summary>
	/// Runs one typed command and then a frame, a click within it; false once the program is to end.
	/// </summary>
	public static bool Command(string line) {
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		Action events = null;
		switch (words[0]) {
		case "click":
			events = () => Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
			break;
		case "mouse":
			Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
			break;
		case "key":
			Input.PressKey(words[1]);
			break;
		case "pinch":
			float d = Number(words[1]);
			Vector2 centre = new Vector2(256, 256);
			Vector2 half = new Vector2(100 + d / 2, 0);
			Input.SetTouches(new Touch { position = centre - half, deltaPosition = new Vector2(-d / 2, 0), phase = TouchPhase.Moved },
			                 new Touch { position = centre + half, deltaPosition = new Vector2(d / 2, 0), phase = TouchPhase.Moved });
			PlayerLoop.Frame();
			break;
		case "wait":
			PlayerLoop.Run(Number(words[1]));
			break;
		case "show":
			GameObject under = words.Length > 1 ? GameObject.Find(words[1]) : null;
			if (words.Length > 1 && under == null) {
				Console.WriteLine("no active object " + words[1]);
			} else {
				Show(under);
			}
			break;
		case "pause":
			PlayerLoop.Pause(true);
			break;
		case "quit":
			PlayerLoop.Quit();
			return false;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
		}
		PlayerLoop.Frame(events);
		return true;
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Clicks the Nth active object of that name, as the event system does within a frame.
	/// </summary>
	static void Click(string name, int n) {
		GameObject target = PlayerLoop.ActiveObjects().FindAll(go => go.name == name).ElementAtOrDefault(n - 1);
		if (target == null || target.GetComponent<Button>() == null) {
			Console.WriteLine("no active button " + name);
			return;
		}
		try {
			target.GetComponent<Button>().onClick.Invoke();
		} catch (Exception e) {
			Debug.LogError(e.InnerException ?? e);
		}
	}

	/// <summary>
	/// Every active object, indented under its parent, with what it shows.
	/// </summary>
	static void Show(GameObject under) {
		foreach (GameObject go in PlayerLoop.ActiveObjects(under)) {
			string line = "";
			for (Transform t = go.transform; t.parent != null && t.gameObject != under; t = t.parent) {
				line += "  ";
			}
			line += go.name + " pos=" + go.transform.localPosition;
			Text text = go.GetComponent<Text>();
			if (text != null) {
				line += " text=\"" + text.text.Replace("\n", "\\n") + "\" textColor=" + text.color;
			}
			Image image = go.GetComponent<Image>();
			if (image != null) {
				line += " color=" + image.color;
			}
			Button button = go.GetComponent<Button>();
			if (button != null) {
				line += " normalColor=" + button.colors.normalColor;
			}
			RawImage raw = go.GetComponent<RawImage>();
			if (raw != null && raw.texture != null) {
				line += " texture=" + raw.texture.width + "x" + raw.texture.height;
			}
			Canvas canvas = go.GetComponent<Canvas>();
			if (canvas != null) {
				line += " scaleFactor=" + canvas.scaleFactor.ToString("F3", CultureInfo.InvariantCulture);
			}
			Camera camera = go.GetComponent<Camera>();
			if (camera != null) {
				line += camera.isOrthoGraphic ? " orthographicSize=" + camera.orthographicSize : " fieldOfView=" + camera.fieldOfView;
			}
			Console.WriteLine(line);
		}
	}
}
