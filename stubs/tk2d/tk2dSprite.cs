// Stand-in for the 2D Toolkit plug-in's tk2dSprite: a sprite holding its tint color.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
}
