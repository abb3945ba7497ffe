// Stand-in for the CN Controls joystick plug-in: reports the drag of a touch (or the mouse) begun in its screen area.
using UnityEngine;

public class CNJoystick : MonoBehaviour {
	public Rect touchZone = new Rect(0, 0, 640, 720);
	public float dragRadius = 100f;
	public event JoystickMoveEventHandler JoystickMovedEvent;
	public event FingerLiftedEventHandler FingerLiftedEvent;

	const int none = -2, mouse = -1;
	int finger = none;
	Vector2 start;

	void Update () {
		if (finger == none) {
			foreach (Touch t in Input.touches) {
				if (t.phase == TouchPhase.Began && touchZone.Contains(t.position)) {
					finger = t.fingerId;
					start = t.position;
					break;
				}
			}
			if (finger == none && Input.GetMouseButtonDown(0) && touchZone.Contains(Input.mousePosition)) {
				finger = mouse;
				start = Input.mousePosition;
			}
			if (finger == none) return;
		}
		bool held = false;
		Vector2 pos = start;
		if (finger == mouse) {
			held = Input.GetMouseButton(0);
			pos = Input.mousePosition;
		} else {
			foreach (Touch t in Input.touches) {
				if (t.fingerId == finger && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) {
					held = true;
					pos = t.position;
				}
			}
		}
		if (held) {
			Vector2 drag = (pos - start) / dragRadius;
			if (drag.magnitude > 1f) drag = drag.normalized;
			if (JoystickMovedEvent != null) JoystickMovedEvent(new Vector3(drag.x, drag.y, 0f));
		} else {
			finger = none;
			if (FingerLiftedEvent != null) FingerLiftedEvent();
		}
	}
}
