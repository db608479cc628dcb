using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list of drawings on the main screen, on the main camera: one ItemMain cell per drawing. A
/// clicked cell sends ShowOpt here, and the chosen drawing opens in the paint scene.
/// </summary>
public class MenuMain : MonoBehaviour {
	private const int DRAWINGS_COUNT = 21;

	public List<ItemMainInfo> itemMainList;
	public GameObject grid;
	public GameObject itemMain;

	void Start() {
		itemMainList = new List<ItemMainInfo>();
		for (int i = 1; i <= DRAWINGS_COUNT; i++) {
			ItemMainInfo itemInfo = new ItemMainInfo();
			itemInfo.textureName = "desenho" + i;
			itemMainList.Add(itemInfo);
		}

		for (int i = 0; i < itemMainList.Count; i++) {
			GameObject clone = (GameObject)Instantiate(itemMain, Vector3.zero, Quaternion.identity);
			clone.transform.SetParent(grid.transform);
			clone.GetComponent<ItemMain>().Set(itemMainList[i].textureName);
			clone.transform.localScale = new Vector3(1, 1, 1);
			clone.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// GameManager.currentDrawingName already holds the cell's drawing.
	/// </summary>
	void ShowOpt(GameObject item) {
		GameManager.instance.GoToScene("Scene_Paint");
	}
}
