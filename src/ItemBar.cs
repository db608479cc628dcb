/*
 * A list row showing a label: Set fills its id and text, and a click logs the id and then destroys
 * the row.
 */
using UnityEngine;

using UnityEngine.UI;
public class ItemBar : MonoBehaviour {

	public int id;
	public Text name;

	public ItemBar(){ 
	}
	
	public void Start(){ 
	}
	
	public void OnClick (){
		Debug.Log ("Item #" + id + " Clicked");
		Destroy(gameObject);
	}
	
	public void Set(int id, string name) {
		this.id = id;
		this.name.text = name;
	}

}
