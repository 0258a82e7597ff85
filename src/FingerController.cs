using UnityEngine;


/// <summary>
/// FingerGestures calls these handlers by name.
/// </summary>
public class FingerController: MonoBehaviour{
	private Vector2 downPos;
	void OnFingerDown (FingerDownEvent e){
		// Input.touchCount counts every finger on screen, so this event is dropped whenever a
		// second finger is touching.
		if (Input.touchCount > 1) return;  // ignore multitouch gestures
		Debug.Log (e.Position);
	}
	void OnFingerUp(FingerUpEvent e) {
		if (Input.touchCount > 1) return; // ignore when second finger still down
	}
	void OnFingerMove(FingerMotionEvent e) {
		if (Input.touchCount > 1) return; // ignore multitouch gestures
		Debug.Log(e.Position);
	}
}
