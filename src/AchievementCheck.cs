/*
 * Registers its completeAchievement object with AchievementManager on Start, then runs each area
 * check as a coroutine on the manager.
 */
using UnityEngine;

public class AchievementCheck : MonoBehaviour
{
	public GameObject completeAchievement;

	void Start(){
		AchievementManager.Instance.CompleteAchievement = completeAchievement;
	}

	public void Check(string currentDrawingName, string idArea, string color = null){
		Debug.Log ("Check: " + currentDrawingName + "/ " + idArea + "/ " + color);
		// Opaque white, in Color's string form, skips the check.
		if (color != "RGBA(1.000, 1.000, 1.000, 1.000)") {
			StartCoroutine (AchievementManager.Instance.CheckAchievement (currentDrawingName, idArea, color));
		}
	}
}
