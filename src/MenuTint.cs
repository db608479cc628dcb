using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The swatch menu of the paint screen: one ItemTint row per colour, on a panel that slides in.
/// </summary>
public class MenuTint : MonoBehaviour {
	public static MenuTint instance;

	private float speed = 0.3f;
	public List<ItemInfoTint> itemTintList;

	private Hashtable hashIn;
	private Hashtable hashOut;

	public GameObject panelTint;
	public GameObject grid;
	public GameObject itemTint;

	private void Awake() {
		instance = this;
	}

	void Start() {
		InitList();

		// The open position is one panel width left of the start, so the panel comes in from the
		// right edge.
		float xInit = panelTint.transform.localPosition.x;
		float xEnd = xInit - panelTint.GetComponent<RectTransform>().rect.width;
		hashIn = iTween.Hash("x", xEnd, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad, "time", speed);
		hashOut = iTween.Hash("x", xInit, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad, "time", speed);

		for (int i = 0; i < itemTintList.Count; i++) {
			GameObject clone = (GameObject)Instantiate(itemTint, Vector3.zero, Quaternion.identity);
			clone.transform.SetParent(grid.transform);
			clone.GetComponent<ItemTint>().Set(itemTintList[i].id, itemTintList[i].color);
			clone.transform.localScale = new Vector3(1, 1, 1);
			clone.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// The colours that achievements name are here exactly, since the match is on their text.
	/// </summary>
	private void InitList() {
		itemTintList = new List<ItemInfoTint>();
		Add(0, Color.white);
		Add(1, new Color(1, 1, 0));
		Add(2, new Color(1, 0, 0));
		Add(3, new Color(0.2f, 0.2f, 0.2f));
		Add(4, new Color(0, 0.6f, 0));
		Add(5, new Color(0, 0.4f, 1));
		Add(6, new Color(1, 0.5f, 0));
		Add(7, new Color(0.6f, 0.2f, 0.8f));
	}

	private void Add(int id, Color color) {
		ItemInfoTint itemInfo = new ItemInfoTint();
		itemInfo.id = id;
		itemInfo.color = color;
		itemTintList.Add(itemInfo);
	}

	public void OpenMenuTint() {
		iTween.MoveTo(panelTint, hashIn);
	}

	public void CloseMenuTint() {
		iTween.MoveTo(panelTint, hashOut);
	}

	public void ClickColor(Color color) {
		GameManager.instance.currentColor = color;
		CloseMenuTint();
	}
}
