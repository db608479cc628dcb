/*
 * A menu row whose Set stores the id and writes the label text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemMenu : MonoBehaviour {
	public int id;
	public Text text;

	public ItemMenu(){
	}

	public void Set(int id, string text){
		this.id = id;
		this.text.text = text;
	}
}
