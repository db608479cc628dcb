/*
 * On Start, looks up Key in the current locale and shows the result on the sibling Text, turning
 * backslash-n pairs into line breaks.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using VelbeVio.Core;

public class UITextLocale : MonoBehaviour {

	public string Value {
		get;
		private set;
	}

	public string Key;

	private void Start(){
		try{
			Value = VelbeVio.Core.EvviRelLocale.Instance.Value[Key];
			GetComponent<Text>().text = Value.Replace ("\\n", "\n");
		}catch(Exception ex){
			Debug.LogError("Failed to localize text " + Key + " for component " + gameObject.name + " with message " + ex.Message);
		}
	}

	private void Update(){
	}
}
