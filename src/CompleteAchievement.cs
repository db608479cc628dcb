/*
 * Shows an achievement-complete banner: Set writes the localized title loaded in Start, then
 * slides the container to local y -150 over 0.4 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using VelbeVio;
using VelbeVio.Core;

public class CompleteAchievement : MonoBehaviour {
	public Text text;
	public RectTransform container;
	private string title;

	// Use this for initialization
	void Start () {
		title = EvviRelLocale.Instance.Value["achievementComplete"];
	}

	public void Set()
	{
		text.text = title;
		Move ();
	}

	void Move()
	{
		// When the slide ends, iTween calls WhaitAndBack on this object, which waits two seconds
		// and slides the banner back to y 0.
		Hashtable param = iTween.Hash ("y",-150, "islocal", true, "easetype", iTween.EaseType.linear, "time", 0.4f, "oncomplete", "WhaitAndBack", "oncompletetarget", this.gameObject);

		iTween.MoveTo (container.gameObject, param);

	}

	void WhaitAndBack()
	{
		Hashtable param = iTween.Hash ("y",0, "islocal", true, "easetype", iTween.EaseType.linear, "time", 0.4f, "delay", 2);
		iTween.MoveTo (container.gameObject, param);
	}
}
