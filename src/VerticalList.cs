/*
 * Fills a vertical grid with ten numbered rows from a prefab, replacing any earlier rows on each
 * refresh, and stretches the grid to their total height. Start must measure the prefab and grid
 * before RefreshList runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class VerticalList : MonoBehaviour
{
	public GameObject itemBar;
	List<GameObject> items;
	public GameObject grid;

	float height;
	RectTransform gridRectTransform;
	float verticalLayoutGroupSpacing;
	
	void Start ()
	{
		height = itemBar.GetComponent<RectTransform>().rect.height;
		gridRectTransform = grid.GetComponent<RectTransform>();
		verticalLayoutGroupSpacing = grid.GetComponent<VerticalLayoutGroup>().spacing;
		
		items = new List<GameObject>();
		
		RefreshList();
	}

	public void RefreshList()
	{
		StartCoroutine(GenerateItems());
	}
	
	public IEnumerator GenerateItems()
	{
		items.ForEach(go => Destroy(go));
		items.Clear();
		
		int number = 10;
		// Row i gets id i+1 and a label with the same number, so ids run from 1 to 10. The prefab
		// needs an ItemBar component.
		for (int i = 0; i < number; i++)
		{
			GameObject localItem = (GameObject) Instantiate (itemBar, Vector3.zero, Quaternion.identity);
			localItem.transform.SetParent(grid.transform);
			int id = i + 1;
			string text = (i + 1).ToString();
			localItem.GetComponent<ItemBar>().Set(id, text);
			localItem.transform.localScale = Vector3.one;
			localItem.transform.localPosition = Vector3.zero;
			items.Add(localItem);
		}
		
		// Ten rows of 50 with spacing 5 stretch the grid 550 below its anchor.
		float scrollHeight = (height + verticalLayoutGroupSpacing) * items.Count;
		gridRectTransform.offsetMin = new Vector2(gridRectTransform.offsetMin.x, -scrollHeight);
		
		yield return new WaitForSeconds(0.1f);
	}
}
