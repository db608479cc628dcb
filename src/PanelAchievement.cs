/*
 * Lists every achievement as a row in a vertical grid. Start caches the row height, the grid
 * transform and the layout spacing, then RefreshList runs the GenerateItems coroutine. Each run
 * destroys the previous rows, creates one row per achievement across all groups in
 * AchievementManager's dictionary, and stretches the grid to fit them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using VelbeVio;
using VelbeVio.Core;

public class PanelAchievement : MonoBehaviour {

	public GameObject itemBar;
	private List<GameObject> items;
	public GameObject grid;
	private float height;
	RectTransform gridRectTransform;
	float verticalLayoutGroupSpacing;

	// Use this for initialization
	void Start () {

		height = itemBar.GetComponent<RectTransform>().rect.height;
		gridRectTransform = grid.GetComponent<RectTransform>();
		verticalLayoutGroupSpacing = grid.GetComponent<VerticalLayoutGroup>().spacing;
		items = new List<GameObject>();

		RefreshList();
	}

	public void SetList()
	{

	}

	public void RefreshList()
	{
		StartCoroutine (GenerateItems ());
	}

	public IEnumerator GenerateItems ()
	{
		items.ForEach(go => { 
			Destroy(go);
		});

		items.Clear();
		foreach(KeyValuePair<string, List<Achievement>> entry in AchievementManager.Instance.AchievementDic)
		{
			foreach(Achievement achievement in entry.Value)
			{
				
				GameObject localItem = (GameObject)Instantiate(itemBar, Vector3.zero, Quaternion.identity);
				localItem.transform.SetParent(grid.transform);

				string id = achievement.AchievementName;
				string text = EvviRelLocale.Instance.Value[achievement.AchievementName];

				// An unearned secret achievement shows the generic secret text instead of its own
				// name.
				if(!achievement.HasAchievement() && achievement.IsSecret)
				{
					text = EvviRelLocale.Instance.Value["achievementSecret"];
				}
				

				localItem.GetComponent<ItemAchievement>().Set(id, text, achievement.HasAchievement());

				localItem.transform.localScale = Vector3.one;
				localItem.transform.localPosition = Vector3.zero;

				items.Add (localItem);
			}
		}

		// Each row takes its height plus one spacing, so ten 80-high rows with spacing 10 give a
		// scroll height of 900.
		float scrollHeight = (height+verticalLayoutGroupSpacing)*items.Count;

		// Moving the bottom edge down lengthens the grid so the scroll view can reach every row.
		gridRectTransform.offsetMin = new Vector2(gridRectTransform.offsetMin.x,-scrollHeight);

		yield return new WaitForSeconds(0.1f);
	}

	public void Close()
	{
		Destroy (this.gameObject);
	}
}
