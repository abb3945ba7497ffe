/*
 * Parameterless touch delegates, a joystick delegate that takes a relative vector, and fade modes,
 * some of which apply only after a collision.
 */
using UnityEngine;

public delegate void FingerTouchedEventHandler();
public delegate void FingerLiftedEventHandler();
public delegate void JoystickMoveEventHandler(Vector3 relativeVector);

public enum FadeInOutStatus
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
