// Stand-in for the Unity engine's runtime services (Application, Debug, Time, Input, Resources, WWW,
// Texture2D, Camera, Canvas): a plain replacement written for this game, not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxEditor, IPhonePlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown }

	public class UnityException : Exception {
	}

	public static class Application {
		/// <summary>
		/// Set by the host: the game's folder, holding Resources and StreamingAssets.
		/// </summary>
		public static string dataPath { get; set; }

		public static string streamingAssetsPath {
			get { return dataPath + "/StreamingAssets"; }
		}

		public static string persistentDataPath {
			get { return dataPath; }
		}

		/// <summary>
		/// As when the game runs in the editor.
		/// </summary>
		public static RuntimePlatform platform {
			get { return RuntimePlatform.LinuxEditor; }
		}

		public static SystemLanguage systemLanguage {
			get {
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (!culture.Parent.Equals(CultureInfo.InvariantCulture) && !culture.Equals(CultureInfo.InvariantCulture)) {
					culture = culture.Parent;
				}
				SystemLanguage language;
				return Enum.TryParse(culture.EnglishName, out language) && language != SystemLanguage.Unknown ? language : SystemLanguage.English;
			}
		}

		public static NetworkReachability internetReachability {
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void LoadLevel(string name) {
			PlayerLoop.LoadScene(name);
		}
	}

	public static class Debug {
		static readonly object consoleLock = new object();

		public static void Log(object message) {
			lock (consoleLock) {
				Console.WriteLine(message);
			}
		}

		public static void LogError(object message) {
			Log("Error: " + message);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>
	/// The host feeds the mouse, the touches and the keys; touches and keys last one frame.
	/// </summary>
	public static class Input {
		static Touch[] touches = new Touch[0];
		static readonly HashSet<string> keys = new HashSet<string>();

		public static Vector3 mousePosition { get; set; }

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static bool GetKey(string name) {
			return keys.Contains(name);
		}

		public static void SetTouches(params Touch[] frameTouches) {
			touches = frameTouches;
		}

		public static void PressKey(string name) {
			keys.Add(name);
		}

		internal static void EndFrame() {
			touches = new Touch[0];
			keys.Clear();
		}
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		/// <summary>
		/// A text asset from dataPath/Resources/path.txt; null where there is none.
		/// </summary>
		public static Object Load(string path) {
			string file = Application.dataPath + "/Resources/" + path + ".txt";
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Reads a local file at once: "file://" and "file:///" before a path both name it.
	/// </summary>
	public class WWW : IDisposable {
		byte[] bytes;

		public void Dispose() {
			bytes = null;
		}

		public string error { get; private set; }

		public WWW(string url) {
			try {
				bytes = File.ReadAllBytes("/" + url.Substring(url.StartsWith("file://") ? 7 : 0).TrimStart('/'));
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public Texture2D texture {
			get {
				Texture2D tex = new Texture2D(1, 1);
				if (bytes != null) {
					tex.LoadImage(bytes);
				}
				return tex;
			}
		}
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>
	/// Row 0 is the bottom; pixels run row by row from the bottom-left; reads outside wrap.
	/// </summary>
	public class Texture2D : Texture {
		Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y) {
			return pixels[(y % height + height) % height * width + (x % width + width) % width];
		}

		public void SetPixel(int x, int y, Color color) {
			pixels[y * width + x] = color;
		}

		public Color[] GetPixels() {
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors) {
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void Apply() {
		}

		/// <summary>
		/// Takes the picture's size; channel values are bytes / 255.
		/// </summary>
		public bool LoadImage(byte[] data) {
			ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			width = image.Width;
			height = image.Height;
			pixels = new Color[width * height];
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			}
			return true;
		}

		/// <summary>
		/// The top row is written first, as PNG wants.
		/// </summary>
		public byte[] EncodeToPNG() {
			byte[] data = new byte[width * height * 4];
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					Color c = pixels[y * width + x];
					int i = ((height - 1 - y) * width + x) * 4;
					for (int k = 0; k < 4; k++) {
						data[i + k] = (byte)Math.Round(Math.Clamp(c[k], 0, 1) * 255);
					}
				}
			}
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public class Camera : Behaviour {
		public bool isOrthoGraphic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;

		/// <summary>
		/// The active camera on the object named "Main Camera".
		/// </summary>
		public static Camera main {
			get {
				GameObject go = GameObject.Find("Main Camera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
	}

	public class Canvas : Behaviour {
		public float scaleFactor = 1;
		public Camera worldCamera;
	}

	public class AudioSource : Behaviour {
	}

	public static class RectTransformUtility {
		/// <summary>
		/// The screen point relative to the rect's centre, in the rect's own units.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			localPoint = (screenPoint - (Vector2)rect.position) * (1 / rect.WorldScale) - (rect.offsetMin + rect.offsetMax) * 0.5f;
			return true;
		}
	}
}
