/*
 * A menu thumbnail that loads its drawing image in the background. Set flags a load. Update then
 * starts the spinner and the LoadImage coroutine. The coroutine prefers the newest saved painting
 * in GameManager.DrawingsDic and falls back to a PNG in streaming assets. After fetching it
 * through WWW and a short random pause, it raises a flag so Update applies the texture. Click
 * records the drawing name and asks the main camera to show options.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ItemMain : MonoBehaviour {
	public string textureName;
	public RawImage ri;
	public Image load;

	/// <summary>
	/// Set raises this flag so the next Update starts the load.
	/// </summary>
	private bool loadImage;
	/// <summary>
	/// Raised by LoadImage only after a successful fetch; Update then swaps the spinner for the
	/// image.
	/// </summary>
	private bool loadTexture;
	
	private WWW www;
	
	public void Set(string textureName) {
		this.textureName = textureName;
		loadImage = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(loadImage) {
			loadImage = false;
			AnimationLoad();
			StartCoroutine(LoadImage());
		}
		
		if(loadTexture) {
			loadTexture = false;
			load.gameObject.SetActive(false);
			ri.GetComponent<RawImage>().texture = www.texture;
			ri.SetNativeSize();
			
			load.enabled = false;
		}
	}
	
	IEnumerator LoadImage() {
		while(textureName == null) {
			yield return new WaitForSeconds(0.001f);
		}
		
		string path;
		
		if(GameManager.instance.DrawingsDic.ContainsKey(textureName)) {
			List<string> strList = GameManager.instance.DrawingsDic[textureName];
			
			// The last path in the list is used as the newest saved painting.
			path = strList[strList.Count-1];
		}
		else {
			path = Application.streamingAssetsPath + "/" + textureName + ".png";
		}
		
		// Android streaming asset paths already include a "jar:" URL scheme and are used as they
		// are. Other paths become file URLs.
		if(path.Contains("jar:")) {
			yield return www = new WWW(path);
		}
		else {
			yield return www = new WWW("file:///" + path);
		}
		
		// On a fetch error loadTexture is never set, so the spinner keeps showing.
		if(string.IsNullOrEmpty(www.error)) {
			// A random wait of 0.5 to 0.6 seconds keeps thumbnails from all appearing in the same
			// frame.
			float swapTime = UnityEngine.Random.Range(0.5f,0.6f);
			
			yield return new WaitForSeconds(swapTime);
			
			loadTexture = true;
		}
	}
	
	public void Click(string name) {
		GameManager.instance.currentDrawingName = textureName;
		
		// DontRequireReceiver avoids an error when no script on the camera has a ShowOpt method.
		Camera.main.SendMessage("ShowOpt", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	private void AnimationLoad() {
		load.gameObject.SetActive(true);
		
		// Rotates 359 degrees over 400 seconds at a steady rate, and gives the spinner a random
		// color.
		Hashtable ht = iTween.Hash("z", -359f, "islocal", true, "easetype", iTween.EaseType.linear, "time", 400);
        iTween.RotateBy(load.gameObject, ht);
		
		load.color = GameManager.instance.GetRandomColor();
	}
}
