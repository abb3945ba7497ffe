/*
 * Base for touch controls: Awake fills in an empty touch zone and the camera, then a subclass
 * calls IsTouchCaptured to take the first new touch inside the zone and TweakIfNeeded on each
 * later frame to follow that finger. While the finger stays down, TweakIfNeeded hands its position
 * to TweakControl; once the touch ends, is canceled or is gone, ResetControlState zeroes the axes
 * and raises FingerLiftedEvent.
 */
using UnityEngine;

namespace JoyStickNew
{
	public abstract class CNAbstractController : MonoBehaviour
	{
		// Screen pixels; an empty zone becomes the whole screen.
		public Rect TouchZone;

		public event JoystickMoveEventHandler ControllerMovedEvent = delegate {};
		public event FingerLiftedEventHandler FingerLiftedEvent = delegate {};

		public Camera ParentCamera { get; private set; }
		public Vector2 CurrentAxisValues { get; protected set; }
		public bool IsCurrentlyTweaking { get; protected set; }

		/// <summary>
		/// Id of the finger being followed; -1 before any capture.
		/// </summary>
		int lastFingerId = -1;

		void Awake () {
			if (TouchZone.width <= 0 || TouchZone.height <= 0)
				TouchZone = new Rect(0, 0, Screen.width, Screen.height);
			ParentCamera = GetComponentInParent<Camera>();
			if (ParentCamera == null)
				ParentCamera = Camera.main;
		}

		public float GetAxis (string axisName) {
			if (axisName == "Horizontal")
				return CurrentAxisValues.x;
			if (axisName == "Vertical")
				return CurrentAxisValues.y;
			return 0f;
		}

		protected bool IsTouchCaptured (out Touch capturedTouch) {
			foreach (Touch t in Input.touches) {
				if (t.phase == TouchPhase.Began && TouchZone.Contains(t.position)) {
					lastFingerId = t.fingerId;
					IsCurrentlyTweaking = true;
					capturedTouch = t;
					return true;
				}
			}
			capturedTouch = default(Touch);
			return false;
		}

		protected bool TweakIfNeeded () {
			if (!IsCurrentlyTweaking)
				return false;
			foreach (Touch t in Input.touches) {
				if (t.fingerId != lastFingerId)
					continue;
				// Breaking out falls through to the reset below, as does a finger no longer listed
				// among the touches.
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					break;
				TweakControl(t.position);
				return true;
			}
			ResetControlState();
			return false;
		}

		protected abstract void TweakControl (Vector2 touchPosition);

		protected virtual void ResetControlState () {
			CurrentAxisValues = Vector2.zero;
			IsCurrentlyTweaking = false;
			OnFingerLifted();
		}

		protected void OnControllerMoved (Vector3 axisValues) {
			ControllerMovedEvent(axisValues);
		}

		protected void OnFingerLifted () {
			FingerLiftedEvent();
		}
	}
}
