/*
 * Counts the level's enemies after one physics step and hooks the enemy tanks, SAMs and player to
 * their HealthController death events. It turns those events into HUD updates, analytics events
 * and the win or game-over call. enemyCount falls by one per enemy death while totalEnemies stays
 * fixed, so eliminated equals total minus remaining. The counters only hold real values once Start
 * has passed its first yield.
 */
using UnityEngine;
using System.Collections;

public class Tank3DLevelController : MonoBehaviour {

	[SerializeField]
	private HudScript hudscript;
	private int enemyCount;
	private int totalEnemies;
	private HealthController playerHealthController;
	
	public int TotalEnemies { get { return totalEnemies; } }

	IEnumerator Start () {
	    // Start resumes after the first FixedUpdate, so anything reading the counts before then
	    // sees zero.
	    yield return new WaitForFixedUpdate();
		playerHealthController = GameObject.FindGameObjectWithTag("PlayerTank").GetComponent<HealthController>();
		playerHealthController.onDeath += PlayerDied;

		GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyTank");
		GameObject[] sams = GameObject.FindGameObjectsWithTag("SAM");

		totalEnemies = enemyCount = enemies.Length + sams.Length; 
		// With no tagged enemies or SAMs, the level is treated as the tutorial: its three tanks
		// are hooked instead and the count is fixed at 3.
		if(totalEnemies == 0) {
			totalEnemies = enemyCount = 3;
			if(enemies == null || enemies.Length == 0)
			{
				//this is the case we are starting from tutorial
				Tank3DGamePlayTutorial gameplayTutorial = FindObjectOfType<Tank3DGamePlayTutorial>();
				enemies = new GameObject[3];
				enemies[0] = gameplayTutorial.Tank1.gameObject;
				enemies[1] = gameplayTutorial.Tank2.gameObject;
				enemies[2] = gameplayTutorial.Tank3.gameObject;
			}
		}

		for (int i = 0; i < enemies.Length; i++) {
			enemies[i].GetComponent<HealthController>().onDeath += EnemyDied;
		}
		for (int i = 0; i < sams.Length; i++) {
			sams[i].GetComponent<HealthController>().onDeath += EnemyDied;
		}

		hudscript.UpdateEnemyCountAndBar(totalEnemies - enemyCount, totalEnemies);
	}

	public int EnemiesEliminated{
		get{
			return totalEnemies - enemyCount;
		}
	}
	
	public int EnemiesCount{
		get{
			return totalEnemies;
		}
	}

	public int RemainingEnemies()
	{
		return EnemiesCount - EnemiesEliminated;
	}

	void Update () {
		if(playerHealthController != null) {
			hudscript.updateHealthBar(playerHealthController.health/playerHealthController.TotalHealth);
		}
	}

	void PlayerDied() {
		GAManager.LogDesignEvent("Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack() + ":Fail");
		hudscript.gameOver();
	}

	void EnemyDied() {

		// With 5 enemies, the first death leaves enemyCount at 4 and the HUD shows 1 of 5. The
		// fifth death reaches 0 and completes the level.
		enemyCount --;
		hudscript.UpdateEnemyCountAndBar(totalEnemies - enemyCount, totalEnemies);
		if(enemyCount <= 0) {
			GAManager.LogDesignEvent("Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack() + ":Success");
			hudscript.lvlComplete();
		}
		GAManager.LogDesignEvent("Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack() + ":TankDestroyed"+(totalEnemies - enemyCount));
	}
}
