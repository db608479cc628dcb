/*
 * Plain holder of a menu entry's id, image name and label text.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour {

	public int id;
	public string image;
	public string text;

	public ItemInfo(){
	}

}
