/*
 * Tests the dialog that GameManager builds and the Ads component through the Game host. Each test
 * starts a fresh game, acts on it, lets game time pass with wait commands, then checks the scene
 * by object name and the captured console output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogAndAdsTests {
	[Fact]
	public void OneButtonAndLoadingDialogsOpenAndClose() {
		Game.Start();
		GameManager.instance.CreateDialog("Hello", "OK");
		Game.Run("wait 0.1");
		Assert.Equal("Hello", Game.Find<Text>("DialogText").text);
		Assert.Equal("OK", GameObject.Find("ButtonOk").GetComponentInChildren<Text>().text);
		Assert.Null(GameObject.Find("ButtonYes"));
		Assert.False(GameObject.Find("Dialog(Clone)").transform.FindChild("Load").gameObject.activeSelf);
		Game.Run("click ButtonOk");
		Assert.Null(GameObject.Find("Dialog(Clone)"));

		GameManager.instance.CreateDialog("Loading");
		Game.Run("wait 1");
		Assert.Equal("Loading", Game.Find<Text>("DialogText").text);
		Assert.Null(GameObject.Find("ButtonOk"));
		Assert.NotEqual(0, GameObject.Find("Dialog(Clone)").transform.FindChild("Load").localEulerAngles.z);
		GameManager.instance.DestroyDialog();
		Game.Run("wait 0.1");
		Assert.Null(GameObject.Find("Dialog(Clone)"));
	}

	[Fact]
	public void AdRequestsReachTheHandlersAndNoInterstitialIsShown() {
		Game.Start();
		Ads ads = GameManager.instance.GetComponent<Ads>();
		ads.RequestBanner();
		ads.RequestInterstitial();
		ads.ShowInterstitial();
		// The ad calls are made directly rather than through Run, so these checks search Output,
		// the whole log captured since Start.
		Assert.Contains("HandleFailedToReceiveAd event received with message: No ad network is present", Game.Output);
		Assert.Contains("HandleInterstitialFailedToLoad event received with message: No ad network is present", Game.Output);
		Assert.Contains("Interstitial is not ready yet.", Game.Output);
	}
}
