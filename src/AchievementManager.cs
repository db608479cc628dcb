/*
 * Keeps one instance alive across scenes and owns every achievement, grouped by drawing name.
 * Awake either loads the saved list from achievements.dat or builds a default set and saves it at
 * once. The CheckAchievement coroutine runs the matching on a worker thread and polls until that
 * thread ends. The worker leaves any credited achievement's name in newAchievementName, and the
 * coroutine then shows the completion UI and saves. The dictionary entries are the same objects
 * that AddAchievement changes, so saving writes current progress.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

public class AchievementManager : MonoBehaviour {
	/// <summary>
	/// Stored under Utils.GetResourcesPath(); the same file name is used for both loading and
	/// saving.
	/// </summary>
	private const string ACHIEVEMENTS_FILE = "achievements.dat";
	/// <summary>
	/// Passed as the crypto flag when the saved file is written and read back.
	/// </summary>
	private const bool usesCrypto = false;
		
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves and leave this reference unchanged.
	/// </summary>
	public static AchievementManager Instance;
	
	/// <summary>
	/// Keys are drawing names. The "general" key holds achievements that are checked after the
	/// current drawing's own list, whatever drawing is open.
	/// </summary>
	public Dictionary<string, List<Achievement>> AchievementDic;
	
	/// <summary>
	/// Optional; when null, a completed achievement is still saved but nothing is displayed.
	/// </summary>
	public GameObject CompleteAchievement { get; set; }
	
	/// <summary>
	/// Written on the worker thread only when progress is credited. It is read and cleared on the
	/// main thread only after that thread has ended.
	/// </summary>
	private string newAchievementName;
	
	private void Awake() {
		// A second manager loaded with a later scene removes itself, so the first one and its data
		// remain.
		if (Instance) {
			DestroyImmediate(gameObject);
		}
		else {
			DontDestroyOnLoad(gameObject);
			Instance = this;
			
			// Whether the file exists decides between loading saved progress and creating the
			// defaults below.
			if(File.Exists(Utils.GetResourcesPath() + "/" + ACHIEVEMENTS_FILE)) {
				// The file holds a flat list; Utils regroups it into the dictionary by drawing
				// name.
				List<Achievement> serializable = Utils.DeserializeFromXMLFile<List<Achievement>>(Utils.GetResourcesPath() + "/" + ACHIEVEMENTS_FILE, usesCrypto);
				AchievementDic = Utils.ConvertSerializableToAchievementDic(serializable);
				Debug.Log("AchievementDic " + AchievementDic.Count);
			}
			else {
				// Default set. Each block below fills a list for one drawing and adds it under the
				// last achievement's DrawingName. Achievements in one list must therefore share a
				// drawing name. Dictionary.Add throws on a repeated key, so each drawing name may
				// start only one block.
				AchievementDic = new Dictionary<string, List<Achievement>>();
				
				List<Achievement> list = new List<Achievement>();
				Achievement ac = new Achievement();
				ac.AchievementName = "at1";
				ac.DrawingName = "desenho1";
				ac.Percent = 0;
				ac.IsSecret = false;
				List<string> idList = new List<string>();
				idList.Add("9189");
				idList.Add("6893");
				idList.Add("1923");
				idList.Add("1601");
				idList.Add("1523");
				idList.Add("1831");
				idList.Add("1659");
				idList.Add("1200");
				idList.Add("977");
				idList.Add("359");
				idList.Add("453");
				idList.Add("524");
				idList.Add("122");
				idList.Add("1065");
				idList.Add("541");
				idList.Add("600");
				idList.Add("373");
				idList.Add("1391");
				idList.Add("794");
				idList.Add("522");
				idList.Add("502");
				ac.IdList = idList;
				// The list stays open so the next achievement for the same drawing joins it before
				// the Add below.
				list.Add(ac);
				
				ac = new Achievement();
				ac.AchievementName = "at10";
				ac.DrawingName = "desenho1";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("11799");
				ac.IdList = idList;
				list.Add(ac);
				
				// Adds the entry under ac.DrawingName, which at this point belongs to the second
				// achievement; both share "desenho1".
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at12";
				ac.DrawingName = "desenho2";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("2782");
				idList.Add("3368");
				idList.Add("1137696");
				idList.Add("1137665");
				idList.Add("1137692");
				idList.Add("6310");
				idList.Add("1137592");
				idList.Add("1137650");
				idList.Add("1137732");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at11";
				ac.DrawingName = "desenho3";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("4862");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at4";
				ac.DrawingName = "desenho4";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("45931");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at3";
				ac.DrawingName = "desenho5";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("26557");
				idList.Add("2646");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				

				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at5";
				ac.DrawingName = "desenho6";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("2479");
				idList.Add("2465");
				idList.Add("2343");
				idList.Add("2471");
				idList.Add("2200");
				idList.Add("2495");
				ac.IdList = idList;
				list.Add(ac);
				
				ac = new Achievement();
				ac.AchievementName = "at6";
				ac.DrawingName = "desenho6";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("2803");
				idList.Add("2785");
				idList.Add("2720");
				idList.Add("2825");
				idList.Add("2816");
				idList.Add("2702");
				idList.Add("2830");
				idList.Add("2269");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at8";
				ac.DrawingName = "desenho10";
				ac.Percent = 0;
				ac.IsSecret = false;
				// Setting ColorValue means the area must also be painted with exactly this color
				// string before AddAchievement credits it.
				ac.ColorValue = "RGBA(1.000, 1.000, 0.000, 1.000)";
				idList = new List<string>();
				idList.Add("31378");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at2";
				ac.DrawingName = "desenho11";
				ac.Percent = 0;
				ac.IsSecret = false;
				ac.ColorValue = "RGBA(1.000, 1.000, 0.000, 1.000)";
				idList = new List<string>();
				idList.Add("5237");
				ac.IdList = idList;
				list.Add(ac);
				
				ac = new Achievement();
				ac.AchievementName = "at9";
				ac.DrawingName = "desenho11";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("26113");
				idList.Add("31344");
				idList.Add("30596");
				idList.Add("29573");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				// The only "general" entry and the only secret one. Because it is checked from
				// every drawing, its ids and its color can complete it anywhere.
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at7";
				// CheckAchievementAsync looks up this key by name, so it must stay spelled exactly
				// "general".
				ac.DrawingName = "general";
				ac.Percent = 0;
				ac.IsSecret = true;
				ac.ColorValue = "RGBA(0.200, 0.200, 0.200, 1.000)";
				idList = new List<string>();
				idList.Add("41615");
				idList.Add("470");
				idList.Add("32540");
				idList.Add("339");
				idList.Add("32955");
				idList.Add("358");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at13";
				ac.DrawingName = "desenho12";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("6140");
				idList.Add("6141");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at14";
				ac.DrawingName = "desenho13";
				ac.Percent = 0;
				ac.IsSecret = false;
				ac.ColorValue = "RGBA(1.000, 0.000, 0.000, 1.000)";
				idList = new List<string>();
				idList.Add("5631");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at15";
				ac.DrawingName = "desenho14";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("2918");
				idList.Add("2909");
				ac.IdList = idList;
				list.Add(ac);
				
				ac = new Achievement();
				ac.AchievementName = "at16";
				ac.DrawingName = "desenho14";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("670");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at17";
				ac.DrawingName = "desenho15";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("3716");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at18";
				ac.DrawingName = "desenho16";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("3929");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at19";
				ac.DrawingName = "desenho17";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("6424");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				// Two achievements share "desenho18"; one area click credits at most one of them,
				// the first in list order whose id list contains it.
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at20";
				ac.DrawingName = "desenho18";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("125917");
				ac.IdList = idList;
				list.Add(ac);
				
				ac = new Achievement();
				ac.AchievementName = "at21";
				ac.DrawingName = "desenho18";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("1656");
				idList.Add("1689");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at22";
				ac.DrawingName = "desenho19";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("388");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at23";
				ac.DrawingName = "desenho20";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("7321");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);
				
				
				
				list = new List<Achievement>();
				ac = new Achievement();
				ac.AchievementName = "at24";
				ac.DrawingName = "desenho21";
				ac.Percent = 0;
				ac.IsSecret = false;
				idList = new List<string>();
				idList.Add("11052");
				ac.IdList = idList;
				list.Add(ac);
				
				AchievementDic.Add(ac.DrawingName, list);

				// Saves the defaults so that the next launch takes the loading branch; later
				// progress is saved by CheckAchievement.
				SaveAchievements();
			}
		}
	}
	
	/// <summary>
	/// The current drawing's list is searched first, then "general". The search stops at the first
	/// achievement credited, so one click completes at most one. Each achievement's own DrawingName
	/// is passed in, so the drawing test in AddAchievement always passes, and only the area id and
	/// color decide. The increment of 100 completes an achievement on its first match.
	/// </summary>
	void CheckAchievementAsync(string currentDrawingName, string idArea, string color = null) {
		if(AchievementDic != null && AchievementDic.ContainsKey(currentDrawingName)) {
			List<Achievement> achievements = null;
			AchievementDic.TryGetValue(currentDrawingName, out achievements);
			
			// TryGetValue can still yield a null list if one was stored, so this check guards the
			// loop.
			if(achievements != null) {
				for(int i=0; i<achievements.Count; i++) {
					if(achievements[i].AddAchievement(achievements[i].DrawingName, idArea, color, 100)) {
						newAchievementName = achievements[i].AchievementName;
						return;
					}
				}
			}
		}
		
		// Reached when the drawing has no entry or none of its achievements matched.
		if(AchievementDic != null) {
			List<Achievement> achievementsGeneral = null;
			AchievementDic.TryGetValue("general", out achievementsGeneral);
			if(achievementsGeneral != null) {
				for(int i=0; i<achievementsGeneral.Count; i++) {
					if(achievementsGeneral[i].AddAchievement(achievementsGeneral[i].DrawingName, idArea, color, 100)) {
						newAchievementName = achievementsGeneral[i].AchievementName;
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Must be started with StartCoroutine. The main thread yields every 0.1 seconds while the
	/// worker runs, so the frame loop keeps going.
	/// </summary>
	public IEnumerator CheckAchievement(string currentDrawingName, string idArea, string color = null) {
		Thread thread = new Thread(() => CheckAchievementAsync(currentDrawingName, idArea, color));
		thread.Start();
		
		//Wait the thread to finish
		while (thread.IsAlive) {
			yield return new WaitForSeconds(0.1f);
		}
		
		// Empty means nothing was credited, so there is nothing to show and no save.
		if(!string.IsNullOrEmpty(newAchievementName)) {
			if (CompleteAchievement != null) {
				CompleteAchievement.GetComponent<CompleteAchievement>().Set();
			}
			
			// Cleared before saving so the next check starts with no leftover name.
			newAchievementName = null;
			
			SaveAchievements();
		}
	}

	/// <summary>
	/// Flattens the dictionary back into the list form that Awake reads, and writes it to the same
	/// path.
	/// </summary>
	public void SaveAchievements() {
		List<Achievement> serializable = Utils.ConvertAchievementDicToSerializable(AchievementDic);
		Utils.SerializeToXMLFile<List<Achievement>>(Utils.GetResourcesPath() + "/" + ACHIEVEMENTS_FILE, serializable, true, usesCrypto);
	}
}
