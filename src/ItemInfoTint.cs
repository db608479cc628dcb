/*
 * Plain holder that pairs an id with a color for a tint entry.
 */
using UnityEngine;

public class ItemInfoTint : MonoBehaviour {

	public int id;
	public Color color;

	public ItemInfoTint(){
	}

}
