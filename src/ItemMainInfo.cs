/*
 * Stores one texture name on the GameObject it is attached to.
 */
using UnityEngine;

public class ItemMainInfo : MonoBehaviour {
	public string textureName;
}
