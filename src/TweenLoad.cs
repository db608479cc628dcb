/*
 * Spins the object about its local z axis with linear easing over 400 seconds and gives its Image
 * a random color.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TweenLoad : MonoBehaviour {
    void Start() {
        Hashtable tween = iTween.Hash("z", -359f, "islocal", true, "easetype", iTween.EaseType.linear, "time", 400);
        iTween.RotateBy(this.gameObject, tween);
        this.GetComponent<Image>().color = new Color(Random.value, Random.value, Random.value);
    }
}
