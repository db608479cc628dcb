/*
 * Runs a coloring screen. It loads a drawing's saved or original PNG into a texture and lets the
 * user pan, pinch-zoom or tap to flood-fill regions bounded by black pixels. It saves the result
 * when leaving, pausing or quitting. Update copies the texture's pixels into colors and allocates
 * a fresh visited array whenever checkImageInfo is set, which happens after each load and after
 * each fill. FloodFillBorder edits that copy, writes it back to the texture and sets the flag
 * again, so the next fill starts with cleared visited marks. Each fill pushes its seed and restore
 * color onto a capped undo stack, and UndoPaint replays an entry as another fill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaintMain : MonoBehaviour {
    /// <summary>
    /// An undo entry: the seed pixel of a fill and the color to fill back with when undoing it.
    /// </summary>
    public struct PaintPoints {
        public int x;
        public int y;
        public Color color;

        public PaintPoints (int x, int y, Color color) {
            this.x = x;
            this.y = y;
            this.color = color;
        }
    }
    /// <summary>
    /// A queue node for the flood fill; coordinates are stored as shorts, so the int constructor
    /// wraps values above 32767.
    /// </summary>
    public struct Point {
        public short x, y;
        public Point(short aX, short aY) {
            x = aX;
            y = aY;
        }
        public Point(int aX, int aY) : this((short)aX, (short)aY) {}
    }
    /// <summary>
    /// The capacity of undoList; once more fills than this are recorded, the oldest can no longer
    /// be undone.
    /// </summary>
    private const int UNDO_LIST_SIZE = 20;

    public Canvas canvas;
    public Canvas canvasPaint;
    public ScrollRect scrollView;
    public RectTransform imageContent;
    public Button buttonToTint;
    private Texture2D tex;
    private GameObject rawImage;

    /// <summary>
    /// pinch holds the scaled distance change of the current frame, and only its sign is used;
    /// checkEndPinch marks a pinch in progress so it can be ended once all fingers lift.
    /// </summary>
    private float pinch = 0;
    private bool checkEndPinch = false;

    /// <summary>
    /// action holds an actionOptions value as an int; lastAction keeps the mode to return to after
    /// a pinch.
    /// </summary>
    private int lastAction = 0;
    private int action = (int)actionOptions.move;

    private UndoList<PaintPoints> undoList;
    /// <summary>
    /// Counts paint taps minus undos; any positive value makes the leave, pause and quit paths save
    /// the drawing.
    /// </summary>
    private int numPaint = 0;

    public GameObject clickEffect;
    public Text textApagar;
    private Color borderColor = Color.black;

    private AchievementCheck achievementCheck;

    void Start() {
        achievementCheck = GetComponent<AchievementCheck>();
        GameManager.instance.currentColor = Color.white;
        numPaint = 0;
        undoList = new UndoList<PaintPoints>(UNDO_LIST_SIZE);
        rawImage = GameObject.Find("RawImage").gameObject;
        LoadImage();
        ClickBtnMove();
        Utils.MemoryWarningIOS();
        GameManager.instance.RequestInterstitial();
    }

    /// <summary>
    /// Opens the last listed saved copy of the current drawing if DrawingsDic has an entry for it,
    /// otherwise the original PNG in streaming assets.
    /// </summary>
    void LoadImage() {
        string m_drawName = GameManager.instance.currentDrawingName;

        string path;
        if (GameManager.instance.DrawingsDic.ContainsKey(m_drawName)) {
            path = GameManager.instance.DrawingsDic[m_drawName][GameManager.instance.DrawingsDic[m_drawName].Count - 1];
        } else {
            path = Application.streamingAssetsPath + "/" + m_drawName + ".png";
        }

        StartCoroutine(LoadImageFromStreamingAssets(path));
    }

    /// <summary>
    /// Reverts to the original PNG. numPaint is set to 1 so that leaving still saves, and the saved
    /// copy is overwritten with the blank image. The undo history is dropped because its seeds
    /// refer to discarded paint.
    /// </summary>
    public void ReloadImage() {
        string path = Application.streamingAssetsPath + "/" + GameManager.instance.currentDrawingName + ".png";
        StartCoroutine(LoadImageFromStreamingAssets(path));
        numPaint = 1;
        undoList = new UndoList<PaintPoints>(UNDO_LIST_SIZE);
    }

    IEnumerator LoadImageFromStreamingAssets (string path) {
		WWW www;

		if (Application.platform == RuntimePlatform.Android) {
			if (path.Contains ("jar:")) {
                www = new WWW(path);
            } else {
                www = new WWW ("file:///" + path);
            }
        } else {
			www = new WWW ("file://" + path);
        }

		yield return www;

        // The loaded texture sizes the scroll content at one unit per pixel and becomes the
        // RawImage texture; setting checkImageInfo makes the next Update cache its pixels.
        tex = www.texture;
        www.Dispose();

        Vector2 size = new Vector2(tex.width, tex.height);

		imageContent.sizeDelta = size;

		rawImage.GetComponent<RawImage> ().texture = tex;
        checkImageInfo = true;
	}

    private enum actionOptions {
        pinch, move, paint, tint
    }

    void Update() {
        Pinch();
        // Disabling the scroll view during a pinch keeps the two-finger drag from also panning the
        // image.
        if (action == (int)actionOptions.pinch) {
            scrollView.enabled = false;
        }
        // The new checkedPixels array starts all zero, which clears the visited marks left by the
        // previous fill.
        if (checkImageInfo) {
            checkImageInfo = false;
            texWidth = tex.width;
            texHeight = tex.height;
            colors = tex.GetPixels();
            checkedPixels = new byte[colors.Length];
        }

        // Unity reports the Android back button as the escape key, so it also opens the leave
        // dialog.
        if (Input.GetKey("escape")) {
            BtnClose();
        }
	}

    void Pinch() {
        // Once all fingers lift after a pinch, the mode saved in lastAction and scrolling are
        // restored.
        if (Input.touchCount == 0 && checkEndPinch) {
            action = lastAction;
            scrollView.enabled = true;
            checkEndPinch = false;
        }

        if (Input.touchCount == 2) {
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {
                // Only the first moving frame of a pinch saves the current mode, so lastAction is
                // never overwritten with pinch itself.
                if (!checkEndPinch) {
                    lastAction = action;
                    action = (int)actionOptions.pinch;
                    checkEndPinch = true;
                }
                var firstDistance = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
                // secondDistance is the distance between the touches one frame earlier, found by
                // subtracting each deltaPosition; a positive difference means the fingers spread
                // apart.
                var secondDistance = ((Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition) - (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition)).magnitude;

                var deltaDistance = firstDistance - secondDistance;

                pinch = deltaDistance * 0.02f;

				// The zoom step grows with the current scale: at scale 1, sUP is 0.8125 and the
				// step is 0.040625; at scale 4, sUP is 1.75 and the step is 0.0875.
				float sUP = 0.3125f * canvasPaint.scaleFactor + 0.5f;

                // Scale shrinks only while it is above 0.5839 and grows only while it is below 8,
                // so one step can end slightly past either bound; a zero change takes the zoom-in
                // branch.
                if (pinch < 0) {
                    if (canvasPaint.scaleFactor > 0.5839f) {
                        canvasPaint.scaleFactor -= 0.05f * sUP;
                    }
                } else {
                    if (canvasPaint.scaleFactor < 8f) {
						canvasPaint.scaleFactor += 0.05f * sUP;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The fill is bounded by pixels equal to aBorderColor, by visited pixels and by the texture
    /// edges. aActualColor is the color being replaced; it only serves to detect mixed regions and
    /// to decide on undo recording.
    /// </summary>
    public IEnumerator FloodFillBorder(Texture2D aTex, int aX, int aY, Color aFillColor, Color aBorderColor, Color aActualColor, bool aAddToUndo = true) {
        bool hasMultiColors = false;
        PaintPoints firstUndoValue = new PaintPoints(-1, -1, Color.white);
        // If the pixel cache still waits for a refresh, the fill waits one frame; coroutines
        // resume after Update, so the pixels and visited marks are fresh when it starts.
        if (checkImageInfo) {
            yield return false;
        }
        int index = 0;
        int i = 0;
        Color refCol = aBorderColor;
        Queue<Point> nodes = new Queue<Point>();
        nodes.Enqueue(new Point(aX, aY));
        // The newest undo entry is read so the check below can recognize a repeat of it.
        if (undoList != null && undoList.Count > 0) {
            firstUndoValue = undoList.First.Value;
        }

        int idArea = 0;
        while (nodes.Count > 0) {
            Point current = nodes.Dequeue();
            // When the fill reaches the newest undo entry's seed while filling with the replaced
            // color, no undo entry is recorded; the yield only pauses for a frame, and the fill
            // then goes on.
            if (firstUndoValue.x != -1 && current.x == firstUndoValue.x && current.y == firstUndoValue.y && aFillColor.Equals(aActualColor)) {
                aAddToUndo = false;
                yield return false;
            }
            // Scans right from the node, then left from the pixel before it, stopping at a visited
            // or border pixel. Each filled pixel queues its unvisited, non-border neighbors above
            // and below. A pixel can be queued twice, but the later copy stops at once because its
            // start is already visited. The index i + y * texWidth follows the row order of
            // GetPixels.
            for (i = current.x; i < texWidth; i++) {
                // idArea counts pixels examined, including the pixel that stops each scan, so it
                // exceeds the filled area.
                idArea++;
                index = i + current.y * texWidth;
                if (checkedPixels[index] > 0 || colors[index] == refCol) {
                    break;
                }
                if (!colors[index].Equals(aActualColor)) {
                    hasMultiColors = true;
                }
                colors[index] = aFillColor;
                checkedPixels[index] = 1;
                if (current.y + 1 < texHeight && checkedPixels[index + texWidth] == 0 && colors[index + texWidth] != refCol) {
                    nodes.Enqueue(new Point(i, current.y + 1));
                }
                if (current.y - 1 >= 0 && checkedPixels[index - texWidth] == 0 && colors[index - texWidth] != refCol) {
                    nodes.Enqueue(new Point(i, current.y - 1));
                }
            }
            for (i = current.x - 1; i >= 0; i--) {
                idArea++;
                index = i + current.y * texWidth;
                if (checkedPixels[index] > 0 || colors[index] == refCol) {
                    break;
                }
                if (!colors[index].Equals(aActualColor)) {
                    hasMultiColors = true;
                }
                colors[index] = aFillColor;
                checkedPixels[index] = 1;
                if (current.y + 1 < texHeight && checkedPixels[index + texWidth] == 0 && colors[index + texWidth] != refCol) {
                    nodes.Enqueue(new Point(i, current.y + 1));
                }
                if (current.y - 1 >= 0 && checkedPixels[index - texWidth] == 0 && colors[index - texWidth] != refCol) {
                    nodes.Enqueue(new Point(i, current.y - 1));
                }
            }
        }
        // Undo refills from the same seed: with the replaced color if the whole region had that
        // one color, otherwise with white.
        if (aAddToUndo) {
            PaintPoints pp = new PaintPoints(aX, aY, hasMultiColors ? Color.white : aActualColor);
            undoList.Push(pp);
        }
        // Writes the whole cache back to the texture, waits a frame, then flags the cache for
        // refresh.
        aTex.SetPixels(colors);
        aTex.Apply();
        yield return null;
        checkImageInfo = true;

        // Shows the examined-pixel count and passes it as text, together with the drawing name and
        // current color, to the achievement check.
        textApagar.text = idArea.ToString();

        this.achievementCheck.Check(GameManager.instance.currentDrawingName, idArea.ToString(), GameManager.instance.currentColor.ToString());
    }

    public void Paint() {
        if (action == (int)actionOptions.paint) {
            numPaint++;
            Vector2 localHit;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(imageContent, Input.mousePosition, canvas.worldCamera, out localHit);
            // Local coordinates are relative to the content's pivot; adding half the content size
            // gives pixel coordinates from the bottom-left when the pivot is centered. For
            // example, size 800x600 and hit (-100, 50) give pixel (300, 350).
            Vector2 pixelUV = new Vector2(localHit.x + imageContent.sizeDelta.x / 2, localHit.y + imageContent.sizeDelta.y / 2);

            InstantiateClick();
            Color originalColor = tex.GetPixel((int)pixelUV.x, (int)pixelUV.y);
            // A tap on a black border pixel starts no fill, though numPaint has already been
            // counted.
            if (!originalColor.Equals(borderColor)) {
                StartCoroutine(FloodFillBorder(tex, (int)pixelUV.x, (int)pixelUV.y, GameManager.instance.currentColor, borderColor, originalColor));
            } else {
                Debug.Log("BORDERS ARE NOT ALLOWED");
            }
        }
    }

    public void ClickBtnMove() {
        action = (int)actionOptions.move;
        scrollView.enabled = true;
        ChangeNormalColor(buttonToTint, Color.white);
    }
    public void ClickBtnPaint() {
        action = (int)actionOptions.paint;
        scrollView.enabled = true;
        ChangeNormalColor(buttonToTint, Color.white);
    }
    public void ClickBtnTint() {
        action = (int)actionOptions.tint;
        ChangeNormalColor(buttonToTint, GameManager.instance.colorClick);
        MenuTint.instance.OpenMenuTint();
    }

    /// <summary>
    /// ColorBlock is a struct, so it is copied, changed and assigned back; setting
    /// btn.colors.normalColor directly would not compile.
    /// </summary>
    void ChangeNormalColor(Button btn, Color color) {
        ColorBlock tempColor = btn.colors;
        tempColor.normalColor = color;
        btn.colors = tempColor;
    }

    /// <summary>
    /// Refills the region of the newest recorded fill from its seed with the stored color, treating
    /// white as the replaced color and recording no new undo entry.
    /// </summary>
    public void UndoPaint() {
        if (undoList != null && undoList.Count > 0) {
            PaintPoints pp = undoList.Pop();
            StartCoroutine(FloodFillBorder(tex, pp.x, pp.y, pp.color, borderColor, Color.white, false));
            numPaint--;
        }
    }

    public void savePaint() {
        string m_drawName = GameManager.instance.currentDrawingName;
        // index stays 0, so every save writes the same name_0.png file, and slot 0 of the
        // drawing's path list points to it.
        int index = 0;

        List<string> Drawings;
        if (GameManager.instance.DrawingsDic.ContainsKey(m_drawName)) {
            Drawings = GameManager.instance.DrawingsDic[m_drawName];
            Drawings[0] = Utils.GetResourcesPath() + "/" + m_drawName + "_" + index + ".png";
            GameManager.instance.DrawingsDic[m_drawName] = Drawings;
        } else {
            Drawings = new List<string>();
            Drawings.Add(Utils.GetResourcesPath() + "/" + m_drawName + "_" + index + ".png");
            GameManager.instance.DrawingsDic.Add(m_drawName, Drawings);
        }

        Utils.SaveFileFromTexture(tex, Utils.GetResourcesPath() + "/" + m_drawName + "_" + index + ".png");

        List<DrawingsDicSerializable> lst = Utils.ConvertDrawingsDicToSerializable(GameManager.instance.DrawingsDic);
        // Persists the whole DrawingsDic, including the updated path, to drawingsDic.dat.
        Utils.SerializeToXMLFile<List<DrawingsDicSerializable>>(Utils.GetResourcesPath() + "/drawingsDic.dat", lst, true, true);
    }

    public void BtnClose() {
        // Asks for confirmation with localized texts; only the yes choice calls GotoMenu.
        GameManager.instance.CreateDialog(VelbeVio.Core.EvviRelLocale.Instance.Value["dialogGoMenu"], VelbeVio.Core.EvviRelLocale.Instance.Value["yes"], VelbeVio.Core.EvviRelLocale.Instance.Value["no"], GotoMenu, null);
    }

    public void GotoMenu() {
        if (numPaint > 0) {
            savePaint();
        }
        // The interstitial is shown after saving and before the scene switch.
        GameManager.instance.ShowInterstitial();
        GameManager.instance.GoToScene("Scene_Main");
    }

    void InstantiateClick() {
        // The click effect is parented to the canvas and placed at the pointer's screen position.
        GameObject click = (GameObject)Instantiate(clickEffect, Vector3.zero, Quaternion.identity);
        click.transform.SetParent(this.canvas.transform);
        click.transform.position = Input.mousePosition;
    }

    public void BtnGarbage() {
        GameManager.instance.CreateDialog(VelbeVio.Core.EvviRelLocale.Instance.Value["dialogGarbage"], VelbeVio.Core.EvviRelLocale.Instance.Value["yes"], VelbeVio.Core.EvviRelLocale.Instance.Value["no"], RebootImage, null);
    }

    public void RebootImage() {
        // Removes the confirmation dialog by its clone name before reloading the original image.
        Destroy(GameObject.Find("Dialog(Clone)").gameObject);
        ReloadImage();
    }

    void OnApplicationQuit() {
        if (numPaint > 0) {
            savePaint();
        }
    }

    void OnApplicationPause(bool paused) {
        // Saves only when the app goes into pause, not when it resumes.
        if (paused) {
            if (numPaint > 0) {
                savePaint();
            }
        }
    }

    /// <summary>
    /// Set after each load or fill; the next Update then caches the width, height and pixels again
    /// and clears the visited marks.
    /// </summary>
    bool checkImageInfo = false;
    int texWidth, texHeight;
    private Color[] colors;
    /// <summary>
    /// One flag per entry of colors; a nonzero flag marks a pixel that the current fill has already
    /// reached.
    /// </summary>
    private byte[] checkedPixels;

    /// <summary>
    /// Turns every pixel that is not exactly white into black, so all line and anti-aliased pixels
    /// count as border for the fill; Apply uploads the changes once at the end.
    /// </summary>
    public IEnumerator ExpandBorder(Texture2D aTex) {
        List<Color> colorList = new List<Color>();
        for (int x = 0; x < aTex.width; x++) {
            for (int y = 0; y < aTex.height; y++) {
                if (!aTex.GetPixel(x, y).Equals(Color.white)) {
                    aTex.SetPixel(x, y, Color.black);
                }
            }
        }
        aTex.Apply();
        yield return null;

        Debug.Log("Colors Size " + colorList.Count);
        foreach (Color color in colorList) {
            Debug.Log("Color " + color.ToString());
        }
    }

}
