using UnityEngine;
using UnityEngine.UI;
using VelbeVio.Core;

public class About : MonoBehaviour
{
	public Text madeBy;
	public Text version;

	void Start(){
		madeBy.text = EvviRelLocale.Instance.Value["aboutMadeBy"];
		version.text = EvviRelLocale.Instance.Value["aboutVersion"];
	}

	public void Close(){
		Destroy(gameObject);
	}
	
	public void LinkIndiana(){
		string site = "http://www.studio.example";
		#if UNITY_ANDROID
		if (site.Length > 0)
			EtceteraAndroid.showWebView(site);
		#endif
	}
	
	public void BtnEmailUs(){
		Debug.Log("mail");
		
		string email = "contact@studio.example";
		string mailSubject = EvviRelLocale.Instance.Value["mainEmailSubject"];
		#if UNITY_ANDROID
		if (email.Length > 0)
			EtceteraAndroid.showEmailComposer (email, mailSubject, string.Empty, false);
		#endif
	}

}
