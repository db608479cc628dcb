/*
 * Runs one persistent side menu that slides in and out and lists localized entries as rows made
 * from a prefab. Start builds the entry list first, records the panel's closed and open x
 * positions, and measures the row prefab and grid before calling RefreshList, which needs those
 * values. The bg object's active state doubles as the open flag: OpenMenu toggles on it, and
 * CloseMenu and LeDebug clear it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using VelbeVio.Core;

public class MenuLeft : MonoBehaviour {
	public static MenuLeft instance;

	private float speed = 0.3f;
	public List<ItemInfo> itemMenuList;
	public Text topBarText;

	private Hashtable hashIn;
	private Hashtable hashOut;
	private float xInit;
	private float xEnd;

	public GameObject panelLeft;
	public GameObject bg;
	RectTransform panelLeftRectTransform;
	ScrollRect panelLeftScrollRect;

	//Scroll List
	public GameObject grid;
	public GameObject itemBar;
	List<GameObject> items;
	float height;
	RectTransform gridRectTransform;
	float verticalLayoutGroupSpacing;

	/// <summary>
	/// The first instance survives scene loads, and any later copy destroys itself at once, so
	/// instance keeps pointing at the first.
	/// </summary>
	private void Awake()
	{
		// singleton check
		if (instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	void Start(){
		InitList();

		xInit = panelLeft.transform.localPosition.x;
		// The open position is one panel width to the right: a panel at x -300 with width 300
		// opens at 0.
		xEnd = panelLeft.transform.localPosition.x + panelLeft.GetComponent<RectTransform>().rect.width;
		hashIn = iTween.Hash("x", xEnd, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad, "time", speed);
		hashOut = iTween.Hash("x", xInit, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad, "time", speed);
		bg.SetActive(false);
		
		panelLeftScrollRect = panelLeft.GetComponent<ScrollRect>();

		height = itemBar.GetComponent<RectTransform>().rect.height;
		gridRectTransform = grid.GetComponent<RectTransform>();
		panelLeftRectTransform = panelLeft.GetComponent<RectTransform>();
		verticalLayoutGroupSpacing = grid.GetComponent<VerticalLayoutGroup>().spacing;
		items = new List<GameObject>();
		RefreshList();
	}
	
	void Update(){
	}

	/// <summary>
	/// The ids are 0, 4, 5 and 6, and the last entry uses the "exit" label.
	/// </summary>
	private void InitList(){
		itemMenuList = new List<ItemInfo>();
		Add (0, "imagename", EvviRelLocale.Instance.Value["item"]);
		Add (4, "imagename", EvviRelLocale.Instance.Value["item"]);
		Add (5, "imagename", EvviRelLocale.Instance.Value["item"]);
		Add (6, "imagename", EvviRelLocale.Instance.Value["exit"]);
	}
	
	private void Add(int id, string imageName, string text){
		ItemInfo itemInfo = new ItemInfo();
		itemInfo.id = id;
		itemInfo.image = imageName;
		itemInfo.text = text;
		itemMenuList.Add(itemInfo);
	}

	public void OpenMenu()
	{
		if (!bg.activeSelf){
			iTween.MoveTo(panelLeft, hashIn);
			panelLeftScrollRect.verticalNormalizedPosition = 1;
			bg.SetActive (true);
			Debug.Log("OpenMenu");
		}
		else
		{
			CloseMenu();
		}
	}

	public void CloseMenu()
	{
		iTween.MoveTo(panelLeft, hashOut);
		bg.SetActive (false);
		Debug.Log("CloseMenu");
	}

	public void LeDebug(){
		bg.SetActive (false);
		Debug.Log("LeDebug");
	}

	public void RefreshList()
	{
		StartCoroutine(GenerateItems());
	}
	
	public IEnumerator GenerateItems()
	{
		// Old rows are destroyed and forgotten before new ones are made, so repeated refreshes
		// don't pile up rows.
		items.ForEach(go => Destroy(go));
		items.Clear();
		
		for (int i = 0; i < itemMenuList.Count; i++)
		{
			GameObject clone = (GameObject) Instantiate (itemBar, Vector3.zero, Quaternion.identity);
			clone.transform.SetParent(grid.transform);
			// The itemBar prefab must carry an ItemMenu component.
			clone.GetComponent<ItemMenu>().Set(itemMenuList[i].id, itemMenuList[i].text);
			clone.transform.localScale = new Vector3(1, 1, 1);
			clone.transform.localPosition = Vector3.zero;
			items.Add(clone);
		}
		
		// Rows times row height plus spacing: 4 rows of 40 with spacing 10 give 200, so the grid's
		// bottom edge sits 200 below its anchor.
		float scrollHeight = (height + verticalLayoutGroupSpacing) * items.Count;
		gridRectTransform.offsetMin = new Vector2(gridRectTransform.offsetMin.x, -scrollHeight);
		
		// Scrolling is turned off when every row fits inside the panel.
		if (gridRectTransform.rect.height <= panelLeftRectTransform.rect.height){
			panelLeftScrollRect.enabled = false;
		}else{
			panelLeftScrollRect.enabled = true;
		}
		
		// After a short wait the list is scrolled back to its top.
		yield return new WaitForSeconds(0.1f);
		panelLeftScrollRect.verticalNormalizedPosition = 1;
	}
}
