using UnityEngine;

/// <summary>
/// Placeholder component for the main scene.
/// </summary>
public class SceneLoad_Main : MonoBehaviour {
	
	// Use this for initialization
	void Start() {
	}
}
