#region Using Directives

// System-Defined


// Unity-Specific

using UnityEngine;

#endregion

//***********************************************

public class TouchCameraControl : MonoBehaviour
{
    //***********************************************
    // Private Member Data
    //***********************************************

    bool isTouchDown;
    /// <summary>
    /// Set once the pointer moves more than touchThreshold pixels between two frames while pressed;
    /// releasing clears it.
    /// </summary>
    bool hasTouchMoved;
    /// <summary>
    /// Holds the press position, then is overwritten each held frame, so each turn uses only that
    /// frame's movement.
    /// </summary>
    Vector3 tapPosition;

    public float cameraSpeed;
    public Transform turret;
    public Transform cannon;
    public float cannonRotMin;
    public float cannonRotMax;
    //************************************* Public Interface

    public float touchThreshold = 1f;
    public bool isEnabled = true;
    public float speed = 1.0f;
    void Update()
    {
        if (isEnabled == false) { return; }
        // The early return means a joystick drag never also turns the cannon.
        if (Constants.joystickTouched) { return; }
        if (Input.GetMouseButtonDown(0))
        {
            isTouchDown = true;
            tapPosition = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (isTouchDown && !hasTouchMoved)
            {
                Vector3 touchPosition = new Vector3(
                    Input.mousePosition.x,
                    Input.mousePosition.y,
                    10);

                if (Camera.main != null)
                {
                    touchPosition = Camera.main.ScreenToWorldPoint(
                        touchPosition);
                }
            }

            // Releasing ends the gesture, and both flags reset so the next press starts fresh.
            hasTouchMoved = isTouchDown = false;
        }

        if (isTouchDown)
        {
            var mousePos = Input.mousePosition;
            // This measures movement since the last frame, not total drag distance.
            if (Vector3.Distance(tapPosition, mousePos) > touchThreshold)
            {
                hasTouchMoved = true;
            }
            // Only vertical drag turns the cannon: dragging 20 pixels up with cameraSpeed 5 at
            // 0.02 s per frame gives -2 degrees about local z.
            var turnRot = (tapPosition - mousePos) * cameraSpeed * Time.deltaTime;
            cannon.Rotate(0f, 0f, turnRot.y, Space.Self);
            var newAngle = cannon.transform.localRotation.eulerAngles.z;
            // eulerAngles reports 0..360, so 350 becomes -10; otherwise a small downward tilt
            // would clamp to cannonRotMax.
            if (newAngle > 180f) newAngle -= 360f;
            cannon.transform.localRotation = Quaternion.Euler(0f, 0f, ClampAngle(newAngle, cannonRotMin, cannonRotMax));
            tapPosition = mousePos;
        }
    }
    /// <summary>
    /// Wraps the angle once by 360 when it lies beyond ±360, then clamps it; -370 becomes -10,
    /// which stays -10 with limits -30..20.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
