/*
 * Checks the Utils helpers: time text, watermarking, colour comparison, string forms of maps and
 * lists, file saving and loading with and without encryption, scene lookups, event logging and the
 * ExpandBorder step of PaintMain. The tests on files and on the scene start the game first.
 * Utils.GetResourcesPath resolves under Game.Data, and each file written there is read back in the
 * same test.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using UnityEngine;
using Xunit;

public class UtilsTests {
	[Fact]
	public void GetTimeWritesMinutesSecondsAndMilliseconds() {
		// 75.5 seconds is 1 minute, 15 seconds and 500 milliseconds. Below one minute the minutes
		// part is left out, so 5.25 gives 05:250.
		Assert.Equal("01:15:500", Utils.GetTime(75.5f));
		Assert.Equal("05:250", Utils.GetTime(5.25f));
	}

	[Fact]
	public void AWatermarkLandsWholeAgainstTheRightEdgeFromRowZero() {
		// The mark must land at x 7 to 9, since 10 - 3 = 7, and at y 0 to 1, with every other
		// pixel still white.
		Texture2D background = new Texture2D(10, 4);
		Texture2D mark = new Texture2D(3, 2);
		for (int x = 0; x < 10; x++) {
			for (int y = 0; y < 4; y++) {
				background.SetPixel(x, y, Color.white);
				if (x < 3 && y < 2) {
					mark.SetPixel(x, y, new Color(x / 2f, 0, y, 1));
				}
			}
		}
		Texture2D result = Utils.AddWatermark(background, mark);
		for (int x = 0; x < 10; x++) {
			for (int y = 0; y < 4; y++) {
				Color expected = x >= 7 && y < 2 ? mark.GetPixel(x - 7, y) : Color.white;
				Assert.Equal(expected, result.GetPixel(x, y));
			}
		}
	}

	[Fact]
	public void ColorEqualsTellsRedFromBlackWithinTheSensitivity() {
		// A difference of 1 in red is beyond 0.01. Differences of 0.005 in red and blue pass, and
		// alpha values of 0 and 1 still compare as equal.
		Assert.False(Utils._colorEquals(new Color(1, 0, 0), Color.black, 0.01f));
		Assert.True(Utils._colorEquals(new Color(0.5f, 0.5f, 0.5f), new Color(0.505f, 0.5f, 0.495f, 0), 0.01f));
	}

	[Fact]
	public void MapsAndListsGoToStringsAndBack() {
		Dictionary<string, int> map = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };
		// Maps use ':' inside an entry and '@' between entries, and reading them back gives string
		// values, with an empty string giving null. ConvertListToString uses '?' instead and
		// returns null for an empty list.
		Assert.Equal("a:1@b:2", Utils.ConvertFromMapToString(map));
		Assert.Equal(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }, Utils.ConvertFromStringToMap("a:1@b:2"));
		Assert.Null(Utils.ConvertFromStringToMap(""));
		Assert.Equal("x@y", Utils.ConvertFromListToString(new List<string> { "x", "y" }));
		Assert.Equal(new List<string> { "x", "y" }, Utils.ConvertFromStringToList("x@y"));
		Assert.Equal("a?b", Utils.ConvertListToString(new List<string> { "a", "b" }));
		Assert.Null(Utils.ConvertListToString(new List<string>()));
		Assert.Equal(new List<string> { "a", "b" }, Utils.ConvertStringToList("a?b"));
	}

	[Fact]
	public void FilesAreWrittenAndReadBackWithAndWithoutEncryption() {
		Game.Start();
		string resources = Utils.GetResourcesPath();
		Assert.Equal(Game.Data + "/Resources", resources);
		List<DrawingsDicSerializable> drawings = Utils.ConvertDrawingsDicToSerializable(new Dictionary<string, List<string>> { { "desenho1", new List<string> { "p.png" } } });
		// By default the file is encrypted, so desenho1 cannot be read in it, yet it still reads
		// back as p.png. A false flag on writing or reading gives false or null, and so does
		// reading a missing file.
		Assert.True(Utils.SerializeToXMLFile<List<DrawingsDicSerializable>>(resources + "/secret.dat", drawings));
		Assert.DoesNotContain("desenho1", File.ReadAllText(resources + "/secret.dat"));
		Assert.Equal("p.png", Utils.ConvertSerializableToDrawingsDictionary(Utils.DeserializeFromXMLFile<List<DrawingsDicSerializable>>(resources + "/secret.dat"))["desenho1"][0]);
		Assert.False(Utils.SerializeToXMLFile<List<DrawingsDicSerializable>>(resources + "/secret.dat", drawings, false));
		Assert.Null(Utils.DeserializeFromXMLFile<List<DrawingsDicSerializable>>(resources + "/secret.dat", false));
		Assert.Null(Utils.DeserializeFromXMLFile<List<DrawingsDicSerializable>>(resources + "/none.dat"));

		Achievement achievement = new Achievement { AchievementName = "at3", DrawingName = "desenho5", Percent = 100, IsSecret = true, ColorValue = "c", IdList = new List<string> { "1", "2" } };
		// Passing true, false writes plain XML. Reading it back groups both entries under desenho5
		// in order, a missing IdList comes back null, and Percent 100 reports HasAchievement.
		Utils.SerializeToXMLFile<List<Achievement>>(resources + "/plain.dat", new List<Achievement> { achievement, new Achievement { AchievementName = "at4", DrawingName = "desenho5" } }, true, false);
		Assert.Contains("<AchievementName>at3</AchievementName>", File.ReadAllText(resources + "/plain.dat"));
		Dictionary<string, List<Achievement>> table = Utils.ConvertSerializableToAchievementDic(Utils.DeserializeFromXMLFile<List<Achievement>>(resources + "/plain.dat", false));
		Assert.Equal(2, table["desenho5"].Count);
		Assert.Equal(new List<string> { "1", "2" }, table["desenho5"][0].IdList);
		Assert.True(table["desenho5"][0].IsSecret && table["desenho5"][0].HasAchievement());
		Assert.Null(table["desenho5"][1].IdList);
		Assert.Equal("plain text", Crypto.decryptData(Crypto.encryptData("plain text")));

		Assert.True(Utils.WriteStringToFile(resources + "/text.txt", "one"));
		// The write with false returns false and leaves "one" in the file.
		Assert.False(Utils.WriteStringToFile(resources + "/text.txt", "two", false));
		Assert.Equal("one", File.ReadAllText(resources + "/text.txt"));
		Utils.SaveFileFromBytes(new byte[] { 1, 2 }, resources + "/bytes.bin");
		Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(resources + "/bytes.bin"));
		// A 3 by 2 texture saved as PNG and loaded again keeps its width and its red pixel at (2,
		// 1).
		Texture2D tex = new Texture2D(3, 2);
		tex.SetPixel(2, 1, new Color(1, 0, 0));
		Utils.SaveFileFromTexture(tex, resources + "/tex.png");
		Texture2D loaded = Utils.LoadTextureFromFile(resources + "/tex.png");
		Assert.Equal(3, loaded.width);
		Assert.Equal(new Color(1, 0, 0), loaded.GetPixel(2, 1));
	}

	[Fact]
	public void SceneAndServiceHelpersAnswerFromTheGame() {
		Game.Start();
		// IsConnected matches the system network check. GetTransformByName returns null for
		// ArrowLeft, which the current month does not show.
		Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), Utils.IsConnected());
		GameObject calendar = GameObject.Find("Calendar");
		Assert.Equal("ArrowRight", Utils.GetTransformByName(calendar, "ArrowRight").name);
		Assert.Null(Utils.GetTransformByName(calendar, "ArrowLeft"));
		Utils.LogEvent("Opened", "Screen", "Main");
		Utils.LogEvent("Shown");
		// An event with a null value is not logged at all, while an event with no parameters logs
		// just its name.
		Utils.LogEvent("Dropped", "Screen", null);
		Assert.Contains("ParseAnalytics: Opened Screen=Main", Game.Output);
		Assert.Contains("ParseAnalytics: Shown", Game.Output);
		Assert.DoesNotContain("Dropped", Game.Output);

		Texture2D tex = new Texture2D(2, 1);
		tex.SetPixel(0, 0, Color.white);
		tex.SetPixel(1, 0, new Color(0.9f, 0.9f, 0.9f));
		// Runs only the first step of the ExpandBorder coroutine. In that step the 0.9 grey pixel
		// becomes black and the white one stays white.
		new PaintMain().ExpandBorder(tex).MoveNext();
		Assert.Equal(Color.white, tex.GetPixel(0, 0));
		Assert.Equal(Color.black, tex.GetPixel(1, 0));
	}
}
