/*
 * A component with no members; it adds no behaviour to its object.
 */
using UnityEngine;

public class Tank3DTurretRotationMonitor : MonoBehaviour {
}
