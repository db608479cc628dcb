using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as its Main does, on a fresh copy of its data folder, and runs typed commands.
/// </summary>
static class Game {
	static StringWriter output;
	static int read;

	public static string Data { get; private set; }

	public static string Output {
		get { return output.ToString(); }
	}

	/// <summary>
	/// prepare may put pictures or saves into the new data folder before the start.
	/// </summary>
	public static string Start(Action prepare = null, string data = null) {
		PlayerLoop.Reset();
		if (data == null) {
			if (Data != null) {
				Directory.Delete(Data, true);
			}
			data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
			Copy(Path.Combine(AppContext.BaseDirectory, "Data"), data);
		}
		Data = data;
		Application.dataPath = data;
		if (prepare != null) {
			prepare();
		}
		output = new StringWriter();
		Console.SetOut(output);
		Program.Start(data);
		string printed = output.ToString();
		read = printed.Length;
		return printed;
	}

	/// <summary>
	/// What the game printed since the last call, the commands' output with it.
	/// </summary>
	public static string Run(params string[] commands) {
		foreach (string command in commands) {
			Program.Command(command);
		}
		string all = output.ToString();
		string printed = all.Substring(read);
		read = all.Length;
		return printed;
	}

	/// <summary>
	/// Picks the Nth swatch, then paints at screen point (x, y) and lets the fill finish.
	/// </summary>
	public static string Fill(int swatch, float x, float y) {
		return Run("click ButtonTint", "click ItemTint(Clone) " + swatch, "click ButtonPaint", "mouse " + x + " " + y, "click RawImage", "wait 0.2");
	}

	public static T Find<T>(string name) {
		GameObject go = GameObject.Find(name);
		return go == null ? default(T) : go.GetComponent<T>();
	}

	/// <summary>
	/// A white picture in StreamingAssets, black where black(x, y) holds, row 0 at the bottom.
	/// </summary>
	public static void Picture(string name, int width, int height, Func<int, int, bool> black) {
		Texture2D tex = new Texture2D(width, height);
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				tex.SetPixel(x, y, black(x, y) ? Color.black : Color.white);
			}
		}
		File.WriteAllBytes(Application.streamingAssetsPath + "/" + name + ".png", tex.EncodeToPNG());
	}

	static void Copy(string from, string to) {
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}
}
