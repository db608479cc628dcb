/*
 * Tests the paint screen on a generated 40 by 20 picture. Clicks are aimed by turning picture
 * pixels into screen points with fixed offsets. Results are read back from the RawImage texture,
 * the log and the saved files. Each test opens the drawing again through Game.Start and a click on
 * the first main cell. The pinch test works out its points from the canvas scale factor, because
 * the offsets in Fill hold only at the starting zoom.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PaintSceneTests {
	/// <summary>
	/// Swatch 3 paints this colour in the fill tests.
	/// </summary>
	static readonly Color Red = new Color(1, 0, 0);

	/// <summary>
	/// Opens desenho1, 40 x 20 with a black column at x 20: pixel (x, y) is at screen point
	/// (x + 236, y + 246).
	/// </summary>
	static void OpenDrawing() {
		// The predicate makes x == 20 black in every row, which splits the picture into a left
		// area, x 0 to 19, and a right area, x 21 to 39.
		Game.Start(() => Game.Picture("desenho1", 40, 20, (x, y) => x == 20));
		Game.Run("click ItemMain(Clone) 1", "wait 0.2");
	}

	static Color Pixel(int x, int y) {
		return ((Texture2D)Game.Find<RawImage>("RawImage").texture).GetPixel(x, y);
	}

	static string Fill(int swatch, int x, int y) {
		// Pixel (5, 5) becomes screen point (241, 251), which is also where ClickEffect appears
		// after the fill.
		return Game.Fill(swatch, x + 236, y + 246);
	}

	[Fact]
	public void OpeningADrawingShowsItAndRequestsAnInterstitial() {
		// The picture has no black pixels at all. The log shows that the interstitial request
		// fails because no ad network is present.
		Game.Start(() => Game.Picture("desenho1", 40, 20, (x, y) => false));
		string log = Game.Run("click ItemMain(Clone) 1", "wait 0.2");
		Assert.Equal(40, Game.Find<RawImage>("RawImage").texture.width);
		Assert.Equal(new Vector2(40, 20), ((RectTransform)GameObject.Find("Content").transform).sizeDelta);
		Assert.Contains("HandleInterstitialFailedToLoad event received with message: No ad network is present", log);
	}

	[Fact]
	public void AFillTakesTheAreaInsideTheBlackLinesOnlyInPaintMode() {
		OpenDrawing();
		// Filling at (5, 5) colours the whole left area, including the corner (0, 19). The black
		// column and the right area stay as they were.
		Assert.Contains("Check: desenho1/ ", Fill(3, 5, 5));
		Assert.Equal(Red, Pixel(0, 19));
		Assert.Equal(Color.black, Pixel(20, 5));
		Assert.Equal(Color.white, Pixel(21, 5));
		Assert.NotEqual("", Game.Find<Text>("TextApagar").text);
		Assert.Equal(new Vector3(241, 251, 0), GameObject.Find("ClickEffect(Clone)").transform.position);
		// Point (256, 251) is pixel (20, 5), which is the line itself, and the click is refused
		// with a log line. After ButtonMove, a click in the right area leaves it white.
		Assert.Contains("BORDERS ARE NOT ALLOWED", Game.Run("mouse 256 251", "click RawImage"));
		Game.Run("click ButtonMove", "mouse 260 251", "click RawImage", "wait 0.2");
		Assert.Equal(Color.white, Pixel(30, 5));
	}

	[Fact]
	public void TheTintMenuOpensHighlightedAndASwatchSetsTheColour() {
		OpenDrawing();
		Transform panel = GameObject.Find("PanelTint").transform;
		// Opening the tint menu tints its button with colorClick and slides PanelTint to x 196.
		// Picking swatch 2 sets yellow and slides the panel back to 316.
		Game.Run("click ButtonTint", "wait 0.5");
		Assert.Equal(GameManager.instance.colorClick, Game.Find<Button>("ButtonTint").colors.normalColor);
		Assert.Equal(196, panel.localPosition.x, 3);
		Game.Run("click ItemTint(Clone) 2", "wait 0.5");
		Assert.Equal("RGBA(1.000, 1.000, 0.000, 1.000)", GameManager.instance.currentColor.ToString());
		Assert.Equal(316, panel.localPosition.x, 3);
	}

	[Fact]
	public void UndoGivesTheAreaItsColourBackAndKeepsTwentySteps() {
		OpenDrawing();
		// Red and then yellow are filled at one point, and a single undo brings back red, so each
		// fill is one step.
		Fill(3, 5, 5);
		Fill(2, 5, 5);
		Assert.Equal(new Color(1, 1, 0), Pixel(5, 5));
		Game.Run("click ButtonUndo", "wait 0.2");
		Assert.Equal(Red, Pixel(5, 5));

		// Capacity 20 drops the oldest entries. Pushing 1 to 25 discards 1 to 5, so Count is 20,
		// Pop returns 25 and Last holds 6.
		UndoList<int> undo = new UndoList<int>(20);
		for (int i = 1; i <= 25; i++) {
			undo.Push(i);
		}
		Assert.Equal(20, undo.Count);
		Assert.Equal(25, undo.Pop());
		Assert.Equal(6, undo.Last.Value);
	}

	[Fact]
	public void GarbageAsksAndYesReloadsTheOriginal() {
		OpenDrawing();
		Fill(3, 5, 5);
		// No closes the dialog and keeps the red. Yes reloads the original, so (5, 5) turns white,
		// and a later undo still leaves it white.
		Game.Run("click ButtonGarbage", "click ButtonNo", "wait 0.2");
		Assert.Null(GameObject.Find("Dialog(Clone)"));
		Assert.Equal(Red, Pixel(5, 5));
		Game.Run("click ButtonGarbage");
		Assert.Equal("Erase the whole painting?", Game.Find<Text>("DialogText").text);
		Game.Run("click ButtonYes", "wait 0.2");
		Assert.Null(GameObject.Find("Dialog(Clone)"));
		Assert.Equal(Color.white, Pixel(5, 5));
		Game.Run("click ButtonUndo", "wait 0.2");
		Assert.Equal(Color.white, Pixel(5, 5));
	}

	[Fact]
	public void CloseSavesThePaintingWhichTheMainScreenAndANewStartShow() {
		OpenDrawing();
		Fill(3, 5, 5);
		// Close asks first, and No stays on the paint screen. Yes writes desenho1_0.png and stores
		// drawingsDic.dat with no '<' characters, unlike plain XML. The main screen's Picture then
		// shows the red fill.
		Game.Run("click ButtonClose", "click ButtonNo");
		Assert.NotNull(GameObject.Find("PaintMain"));
		Game.Run("click ButtonClose", "click ButtonYes", "wait 1");
		Assert.Null(GameObject.Find("PaintMain"));
		string saved = Game.Data + "/Resources/desenho1_0.png";
		Assert.True(File.Exists(saved));
		Assert.DoesNotContain("<", File.ReadAllText(Game.Data + "/Resources/drawingsDic.dat"));
		Assert.Equal(Red, ((Texture2D)GameObject.Find("Picture").GetComponent<RawImage>().texture).GetPixel(5, 5));

		// Restarting on the same folder loads the saved path for desenho1, and reopening the
		// drawing shows the red pixel.
		Game.Start(null, Game.Data);
		Assert.Equal(saved, GameManager.instance.DrawingsDic["desenho1"][0]);
		Game.Run("click ItemMain(Clone) 1", "wait 0.2");
		Assert.Equal(Red, Pixel(5, 5));
	}

	[Fact]
	public void QuittingOrPausingAfterAFillSaves() {
		OpenDrawing();
		string saved = Game.Data + "/Resources/desenho1_0.png";
		// Pausing before any fill writes nothing. The file is deleted between pause and quit so
		// that quit is shown to write it on its own.
		Game.Run("pause");
		Assert.False(File.Exists(saved));
		Fill(3, 5, 5);
		Game.Run("pause");
		Assert.True(File.Exists(saved));
		File.Delete(saved);
		Game.Run("quit");
		Assert.True(File.Exists(saved));
	}

	[Fact]
	public void PinchZoomsThePaintCanvasWithinItsBoundsAndKeepsTheTool() {
		OpenDrawing();
		Canvas canvas = Game.Find<Canvas>("CanvasPaint");
		// Pinching out 150 more times stops the scale between 8 and 8.5 and sets the orthographic
		// size to 0.1. Pinching in 150 times stops it between 0.55 and 0.5839.
		Game.Run("pinch 40");
		Assert.True(canvas.scaleFactor > 1);
		for (int i = 0; i < 150; i++) {
			Game.Run("pinch 40");
		}
		Assert.InRange(canvas.scaleFactor, 8, 8.5f);
		Assert.Equal(0.1f, Game.Find<Camera>("Main Camera").orthographicSize);
		for (int i = 0; i < 150; i++) {
			Game.Run("pinch -40");
		}
		Assert.InRange(canvas.scaleFactor, 0.55f, 0.5839f);
		// Screen points are multiplied by s. Before ButtonPaint the click logs no Check line, and
		// after it the same point does, while pixel (20, 5) stays black.
		float s = canvas.scaleFactor;
		Assert.DoesNotContain("Check:", Game.Run("mouse " + (256 * s - 5 * s) + " " + (256 * s), "click RawImage", "wait 0.2"));
		Game.Run("click ButtonPaint", "mouse " + (236 * s + 5) + " " + (246 * s + 5), "click RawImage", "wait 0.2");
		Assert.Equal(Color.black, Pixel(20, 5));
		Assert.Contains("Check: desenho1/", Game.Run("mouse " + (256 * s - 5 * s) + " " + (256 * s), "click RawImage", "wait 0.2"));

		// On this added camera, pinching changes fieldOfView. Pinch 100 brings it to 10, and three
		// pinches of -150 stop at 179.9.
		GameObject perspective = new GameObject("Perspective", typeof(Camera), typeof(PinchZoom));
		Game.Run("pinch 100");
		Assert.Equal(10, perspective.GetComponent<Camera>().fieldOfView, 3);
		Game.Run("pinch -150", "pinch -150", "pinch -150");
		Assert.Equal(179.9f, perspective.GetComponent<Camera>().fieldOfView, 3);
	}
}
