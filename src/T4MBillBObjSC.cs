/*
 * Holds a Renderer and Transform reference that the Inspector hides.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour {

	[HideInInspector]
	public Renderer Render;
	[HideInInspector]
	public Transform Transf;

}
