/*
 * Keeps one instance alive across scenes with shared state: the selected color, the current
 * drawing name, the last scene and DrawingsDic. DrawingsDic maps drawing names to saved painting
 * paths and is loaded once in Awake. The class also builds dialogs from a prefab under the scene
 * object named "Canvas", and makes random colors. It calls the Ads component for interstitials and
 * passes memory warnings on to Utils.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using Parse;

public class GameManager : MonoBehaviour {

	public static GameManager instance;
	
	public Color colorClick;
	public Color currentColor { get; set; }
	
	public string currentDrawingName { get; set; }
	/// <summary>
	/// ItemMain treats the last path in each list as the image to show for that drawing.
	/// </summary>
	public Dictionary<string, List<string>> DrawingsDic { get; set; }
	
	public string lastScene;
	
	private AudioSource channel1_music;
	private AudioSource channel1_effect;
	private AudioSource channel2_effect;
	private AudioSource channel3_effect;
	private AudioSource[] allAudioSources;
	private AudioSource[] allAudioSourcesAudioEffect;
	private AudioSource[] allAudioSourcesAudioMusic;
	
	public GameObject dialog;
	private GameObject tempDialog;

	private Ads ads;
	
	private void Awake() {
		// A duplicate created by a later scene is removed, so the first instance and its loaded
		// data remain.
		if (instance) {
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			
			instance = this;
			currentColor = Color.white;
			
			// Saved paintings, written encrypted by PaintMain.savePaint; none before the first save.
			DrawingsDic = Utils.ConvertSerializableToDrawingsDictionary(Utils.DeserializeFromXMLFile<List<DrawingsDicSerializable>>(Utils.GetResourcesPath() + "/drawingsDic.dat"));
			// Keeps DrawingsDic non-null so that lookups such as ItemMain's ContainsKey work
			// before anything is saved.
			if(DrawingsDic == null) {
				DrawingsDic = new Dictionary<string, List<string>>();
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		ParseAnalytics.TrackAppOpenedAsync();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void GoToScene(string sceneName) {		
		Application.LoadLevel(sceneName);
	}
	
	/// <summary>
	/// Each CreateDialog overload shares this setup. It needs an object named "Canvas" in the
	/// scene, because GameObject.Find returns null otherwise and the SetParent line then throws.
	/// Zero offsets make the dialog's rect match its anchors.
	/// </summary>
	public void CreateDialog(string text, string okText) {
		GameObject dialogInstantiate = (GameObject)Instantiate(dialog, Vector3.zero, Quaternion.identity);
		dialogInstantiate.transform.SetParent(GameObject.Find("Canvas").transform);
		dialogInstantiate.transform.localScale = new Vector3(1, 1, 1);
		dialogInstantiate.transform.localPosition = Vector3.zero;
		
		RectTransform rt = dialogInstantiate.GetComponent<RectTransform>();
		rt.offsetMin = new Vector2(0, 0);
		rt.offsetMax = new Vector2(0, 0);
		
		dialogInstantiate.GetComponent<Dialog>().SetOneButton(text, okText);
	}
	
	public void CreateDialog(string text, string yesText, string noText, UnityAction onClickYes = null, UnityAction onClickNo = null) {
		GameObject dialogInstantiate = (GameObject)Instantiate(dialog, Vector3.zero, Quaternion.identity);
		dialogInstantiate.transform.SetParent(GameObject.Find("Canvas").transform);
		dialogInstantiate.transform.localScale = new Vector3(1, 1, 1);
		dialogInstantiate.transform.localPosition = Vector3.zero;
		
		RectTransform rt = dialogInstantiate.GetComponent<RectTransform>();
		rt.offsetMin = new Vector2(0, 0);
		rt.offsetMax = new Vector2(0, 0);
		
		dialogInstantiate.GetComponent<Dialog>().SetTwoButton(text, yesText, noText, onClickYes, onClickNo);
	}
	
	/// <summary>
	/// Loading dialog. Only the most recent one is kept in tempDialog, so DestroyDialog removes
	/// that one alone.
	/// </summary>
	public void CreateDialog(string text) {
		GameObject dialogInstantiate = (GameObject)Instantiate(dialog, Vector3.zero, Quaternion.identity);
		dialogInstantiate.transform.SetParent(GameObject.Find("Canvas").transform);
		dialogInstantiate.transform.localScale = new Vector3(1, 1, 1);
		dialogInstantiate.transform.localPosition = Vector3.zero;
		
		RectTransform rt = dialogInstantiate.GetComponent<RectTransform>();
		rt.offsetMin = new Vector2(0, 0);
		rt.offsetMax = new Vector2(0, 0);
		
		dialogInstantiate.GetComponent<Dialog>().SetLoad(text);
		
		tempDialog = dialogInstantiate;
	}
	
	public void DestroyDialog() {
		Destroy(tempDialog);
	}
	
	public Color GetRandomColor() {
		// Each channel is random in 0 to 1 and alpha is always fully opaque.
		return new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value,	1.0f);
	}
	
	/// <summary>
	/// The Ads component is fetched from this GameObject on first use. Any exception, for example
	/// from a missing component, is logged instead of thrown.
	/// </summary>
	public void RequestInterstitial() {
		try {
			if(ads == null) {
				ads = gameObject.GetComponent<Ads>();
			}
			
			ads.RequestInterstitial();
		}
		catch(Exception ex) {
			Debug.Log("Can't request interstitial " + ex.Message);
		}
	}
	
	public void ShowInterstitial() {
		try {
			// On first use an interstitial is requested before Show, because no request has been
			// made yet.
			if(ads == null) {
				ads = gameObject.GetComponent<Ads>();
				ads.RequestInterstitial();
			}
			
			ads.interstitial.Show();
		}
		catch(Exception ex) {
			Debug.Log("Can't load interstitial " + ex.Message);
		}
	}
	
	public void MemoryWarningIOS() {
		Debug.Log("Clean up memory");
		Utils.MemoryWarningIOS();
	}
}
