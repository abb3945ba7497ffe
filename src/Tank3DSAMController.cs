/*
 * A component with no members; adding it gives its object no behaviour.
 */
using UnityEngine;

public class Tank3DSAMController : MonoBehaviour {
}
