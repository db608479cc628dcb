using UnityEngine;

/// <summary>
/// Two-finger pinch: fingers moving apart zoom in and fingers moving together zoom out.
/// </summary>
public class PinchZoom : MonoBehaviour {
	public float perspectiveZoomSpeed = 0.5f;	
	public float orthoZoomSpeed = 0.5f;

	void Update () {
		if(Input.touchCount == 2) {
			// Store both touches.
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			
			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
			
			if(camera.isOrthoGraphic) {
				// camera.orthographicSize is the OPPOSITE of the magnitude.
				camera.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
				// The lower bound stops the size from reaching zero or going negative.
				camera.orthographicSize = Mathf.Max(camera.orthographicSize, 0.1f);
			}
			else {
				// camera.fieldOfView is equal to the magnitude
				camera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
				camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, 0.1f, 179.9f);				
			}
		}
	}
}
