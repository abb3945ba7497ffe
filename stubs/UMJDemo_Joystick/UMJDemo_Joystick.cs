// Stand-in for the UMJ joystick demo plug-in: the drag (pixels, radius 100) and force of a touch or mouse press held in its screen area.
using UnityEngine;

/// <summary>
/// Follows one press begun in touchZone, touches before mouse; direction is its drag, clamped to
/// length 100, and force that length.
/// </summary>
public class UMJDemo_Joystick : MonoBehaviour {
	public Rect touchZone = new Rect(0, 0, 640, 720);
	public float JSK_TouchForce;
	public Vector2 JSK_Direction;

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
		}
		bool held = false;
		Vector2 pos = start;
		if (finger == mouse) {
			held = Input.GetMouseButton(0);
			pos = Input.mousePosition;
		} else if (finger != none) {
			foreach (Touch t in Input.touches) {
				if (t.fingerId == finger && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) {
					held = true;
					pos = t.position;
				}
			}
		}
		if (!held) finger = none;
		JSK_Direction = held ? pos - start : Vector2.zero;
		if (JSK_Direction.magnitude > 100f) JSK_Direction = JSK_Direction.normalized * 100f;
		JSK_TouchForce = JSK_Direction.magnitude;
	}
}
