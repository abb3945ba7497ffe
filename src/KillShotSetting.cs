/*
 * Decides whether the player's next shot can end the fight, and fires the kill-shot rocket.
 * calculateKillShot compares the player's damage with the health of the only remaining EnemyTank.
 * FireInTheHole plays the fire sound and activates the blast particle and rocket. Start must run
 * first.
 */
using UnityEngine;
public class KillShotSetting : MonoBehaviour
{
	public int MaxHitLastTankTake;
	public GameObject turretBlastParticle;
	public static int startKillShot;
	public GameObject RocketBullet;
	public bool isAnyEnemyCall;
	GameObject _player;
	float playerCanDamage;
	int enemiesCountLeft;
	Tank3DLevelController levelController;
	GameObject lastEnemy;
	// Use this for initialization
	void Start()
	{
		_player = GameObject.FindGameObjectWithTag("PlayerTank");
		startKillShot = MaxHitLastTankTake - 1;
		levelController = GameObject.FindObjectOfType<Tank3DLevelController>();
	}

	public bool calculateKillShot()
	{
		playerCanDamage = _player.GetComponent<HealthController>().damage;
		enemiesCountLeft = levelController.RemainingEnemies();
		
		// This is true only with exactly one enemy left and isAnyEnemyCall false. For example,
		// health 30 against damage 30 leaves 0, which counts as a kill.
		if( enemiesCountLeft == 1 && isAnyEnemyCall== false )
		{
			lastEnemy = GameObject.FindGameObjectWithTag("EnemyTank");
			float enemyHealth = lastEnemy.GetComponent<HealthController>().health;
			if(enemyHealth - playerCanDamage <=0)
			{
				return true;	
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	public void FireInTheHole()
	{
		// While the rocket is active, further calls do nothing.
		if(RocketBullet.activeSelf == false)
		{
			GameObject.FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
			turretBlastParticle.SetActive(true);
			RocketBullet.SetActive(true);
		}
	}

}
