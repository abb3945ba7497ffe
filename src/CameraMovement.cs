/*
 * Empty component: attaching it adds no fields or behavior.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
}
