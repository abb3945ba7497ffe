/*
 * Refreshes the cash and gold labels from the values saved through ServerPreference.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public UILabel cashLabel, goldLabel;

	public void reloadCash () {
		cashLabel.text = ServerPreference.GetCash().ToString();
		goldLabel.text = ServerPreference.GetGold().ToString();
	}
}
