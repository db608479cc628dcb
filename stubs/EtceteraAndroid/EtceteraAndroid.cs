// Stand-in for the Etcetera Android device plug-in: there is no device here, so it logs what it would open.
using UnityEngine;

public static class EtceteraAndroid {
	public static void showWebView(string url) {
		Debug.Log("EtceteraAndroid: web view " + url);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) {
		Debug.Log("EtceteraAndroid: e-mail composer to " + toAddress + " subject \"" + subject + "\"");
	}
}
