using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementTests {
	/// <summary>
	/// A 339 x 1 white picture: any fill of it has area id 339, which earns the secret "general"
	/// achievement at7 in RGBA(0.2, 0.2, 0.2).
	/// </summary>
	static void OpenStrip(string drawing) {
		Game.Start(() => Game.Picture(drawing, 339, 1, (x, y) => false));
		Game.Run("click ItemMain(Clone) " + drawing.Substring(7), "wait 0.2");
	}

	/// <summary>
	/// The check runs on a worker thread, which game time does not wait for: up to half a second of
	/// real time is given for an award to come and for its banner to start sliding down.
	/// </summary>
	static string Fill(int swatch) {
		string log = Game.Fill(swatch, 100, 256);
		Transform banner = GameObject.Find("Container").transform;
		for (int i = 0; i < 50 && !(log.Contains("NewAchievement") && banner.localPosition.y < 0); i++) {
			Thread.Sleep(10);
			log += Game.Run("wait 0.1");
		}
		return log;
	}

	[Fact]
	public void AFillOfANamedAreaInItsColourEarnsItOnceWithTheBanner() {
		OpenStrip("desenho7");
		Assert.DoesNotContain("NewAchievement", Fill(3));
		Assert.Contains("NewAchievement Achievement=at7", Fill(4));
		Transform banner = GameObject.Find("Container").transform;
		Game.Run("wait 0.5");
		Assert.Equal(-150, banner.localPosition.y, 3);
		Assert.Equal("Achievement complete!", banner.GetComponentInChildren<Text>().text);
		Assert.Contains("<Percent>100</Percent>", File.ReadAllText(Game.Data + "/Resources/achievements.dat"));
		Game.Run("wait 2.5");
		Assert.Equal(0, banner.localPosition.y, 3);
		Assert.DoesNotContain("NewAchievement", Fill(4));
	}

	[Fact]
	public void WhiteFillsAreSkippedAndOneFillEarnsOneAchievement() {
		OpenStrip("desenho2");
		List<Achievement> general = AchievementManager.Instance.AchievementDic["general"];
		general[0].ColorValue = null;
		Achievement second = new Achievement { AchievementName = "at24", DrawingName = "general", IdList = new List<string> { "339" } };
		general.Add(second);
		Assert.DoesNotContain("NewAchievement", Fill(1));
		Assert.Contains("NewAchievement Achievement=at7", Fill(2));
		Assert.False(second.HasAchievement());
		Assert.Contains("NewAchievement Achievement=at24", Fill(3));
	}
}
