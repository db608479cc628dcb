/*
 * A color swatch row: Set stores the id and color and paints the Image, and Click hands the color
 * to MenuTint.instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTint : MonoBehaviour {

	public int id;
	public Color color;
	public Image imageColor;

	public ItemTint(){
	}

	public void Set(int id, Color color){
		this.id = id;
		this.color = color;
		imageColor.GetComponent<Image>().color = color;
	}

	public void Click(){
		MenuTint.instance.ClickColor(color);
	}

}
