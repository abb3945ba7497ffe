/*
 * Shows kills as "eliminated/total" with a matching bar fill (1 of 3 gives "1/3" and 0.333), sets
 * the health slider, and switches on the fail or win panel.
 */
using UnityEngine;

public class HudScript : MonoBehaviour {

	public UILabel enemyCountLabel;
	public UISprite enemyBar;
	public UISlider healthBar;
	public GameObject failPanel;
	public GameObject winPanel;

	public void UpdateEnemyCountAndBar (int eliminated, int total) {
		enemyCountLabel.text = eliminated + "/" + total;
		enemyBar.fillAmount = (float)eliminated / total;
	}

	public void updateHealthBar (float fraction) {
		healthBar.value = fraction;
	}

	public void gameOver () {
		failPanel.SetActive(true);
	}

	public void lvlComplete () {
		winPanel.SetActive(true);
	}
}
