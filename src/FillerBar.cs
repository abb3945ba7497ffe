/*
 * Sets the bar's fill to value over maximum, clamped to 0..1: 50 gives 0.5, 150 gives 1.
 */
using UnityEngine;

public class FillerBar : MonoBehaviour {

	public UISprite bar;
	public float maximum = 100;

	public void updateBar (float value) {
		bar.fillAmount = Mathf.Clamp01(value / maximum);
	}
}
