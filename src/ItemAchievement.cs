/*
 * One achievement row: Set stores the id and label and colors the trophy yellow when complete or
 * gray otherwise, and a click logs the id and destroys the row.
 */
using UnityEngine;

using UnityEngine.UI;
using VelbeVio;
using VelbeVio.Core;

public class ItemAchievement : MonoBehaviour {
	public string id;
	public Text text;
	public Image trophy;
	// Use this for initialization
	public void Start () {
	
	}

	public void OnClick()
	{
		Debug.Log("Item #"+id+" Clicked");
		Destroy(this.gameObject);
	}

	public void Set(string id, string text, bool complete = false)
	{
		this.id = id;
		this.text.text = text;

		if (complete)
			trophy.color = Color.yellow;
		else
			trophy.color = Color.gray;
	}
}
