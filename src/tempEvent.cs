/*
 * Handles the HUD fire, zoom, reset and air-strike buttons and their cooldowns. Firing and air
 * strikes each start a timer that Update advances every frame, refilling the shared reloadBar
 * until the timer reaches its period and the action is allowed again. OnClick dispatches by this
 * object's name, while fireButton and the other public methods are called directly.
 */
using UnityEngine;

public class tempEvent : MonoBehaviour {
	GameObject reloadEffect;
	[SerializeField]
	private UISprite reloadBar;

	/// <summary>
	/// Starts as an empty delegate, so raising it with no subscribers does not throw.
	/// </summary>
	public static event System.Action OnAirStrike = delegate {};


	/// <summary>
	/// Seconds between shots; PlayerAttributesLoader overwrites it from the selected tank's stats.
	/// </summary>
	public float rateOfFire = 3.0f;
	float reloadTime = 3.0f;
	bool canFire = true;
	bool canContinuesFire = true;

	bool canFireAircraft = true;
	float reloadTimeAircraft = 20.0f;
	float rateOfFireAircraft = 20.0f;

	void OnClick()
	{
		if (gameObject.name.Equals("fireBTN"))
		{
			foreach (GameObject playerGO in GameObject.FindGameObjectsWithTag("PlayerTank"))
			{
				if (playerGO.name.Equals("PlayerTank"))
				{
					playerGO.GetComponent<TankController>().fireRocket();
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().fireShakeCamera();
				}
			}
		}

		if (gameObject.name.Equals("ZoomButton"))
		{
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().changeZoom();
		}
		else if (gameObject.name.Equals("ResetButton"))
		{
			Application.LoadLevel(0);
		}

		if (gameObject.name.Equals("AircraftBTN"))
		{
			foreach (GameObject playerTank in GameObject.FindGameObjectsWithTag("PlayerTank"))
			{
				Debug.Log(playerTank.name);
				// Only the first call per cooldown fires; the later ones return early because
				// canFireAircraft is already false.
				AircraftButton();
			}
		}

	}

	// Use this for initialization
	void Start () {
		reloadEffect = GameObject.FindGameObjectWithTag("AimColorEffect");
	}

	public void fireButton ()
	{
		if(!canFire){
			return;
		}
		canFire = false;
		reloadTime = 0.0f;
		reloadBar.fillAmount = 0.0f; 

		foreach (GameObject playerTank in GameObject.FindGameObjectsWithTag("PlayerTank")) {
			if(playerTank.name.Contains("PlayerTank"))
			{

				// When a KillShotSetting exists, the turret aims straight at an enemy and the kill
				// shot check passes, the kill shot replaces the rocket and every active enemy
				// NavMeshAgent is stopped.
				if(FindObjectOfType<KillShotSetting>() != null 
				   && TurretAimScript.directlyAimingOnEnemy 
				   && FindObjectOfType<KillShotSetting>().calculateKillShot())
				{
					
					FindObjectOfType<KillShotSetting>().FireInTheHole();
					GameObject[] enemyTanks = GameObject.FindGameObjectsWithTag("EnemyTank");
					foreach (GameObject enemy in enemyTanks) {
						if(enemy.GetComponent<NavMeshAgent>()!=null && enemy.GetComponent<NavMeshAgent>().isActiveAndEnabled)
						{
							enemy.GetComponent<NavMeshAgent>().Stop();
						}
					}
						
				}

				else{
					playerTank.GetComponent<TankController>().fireRocket();
					if(reloadEffect != null )
					{
						StartCoroutine(reloadEffect.GetComponent<reloadEffect>().reload());
					}
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().fireShakeCamera();
				}
			}
		}


	}

	public void ContinuesFiringButton (){
		if (canContinuesFire) {
			foreach (GameObject playerTank in GameObject.FindGameObjectsWithTag("PlayerTank")) {
				if (playerTank.name.Contains ("PlayerTank")) {

					playerTank.GetComponent<TankController> ().fireGunBullets ();
					GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraEffects> ().fireShakeCameraForGun ();
			
				}
			}
		}
	}


	// Update is called once per frame
	void Update () {
		if (canFire == false) {
			reloadTime += Time.deltaTime;
			// With rateOfFire 3, after 1.5 seconds the bar is half full; at 3 seconds firing is
			// allowed again.
			reloadBar.fillAmount = reloadTime/rateOfFire;
			if (reloadTime >= rateOfFire) {
				canFire = true;
				reloadBar.fillAmount = 1.0f;
			}
		}

	

		if (canFireAircraft == false) {
			reloadTimeAircraft += Time.deltaTime;
			// Both timers write reloadBar, so while both run the air-strike fill, set later, is
			// shown.
			reloadBar.fillAmount = reloadTimeAircraft/rateOfFireAircraft;
			if (reloadTimeAircraft >= rateOfFireAircraft) {
				canFireAircraft = true;
				reloadBar.fillAmount = 1.0f;
			}
		}
	}

	public void reset(){
		Application.LoadLevel ("LevelScene");
	}

	public void TutorialZoomDummy(){
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().Zoom_Tutorial();

	}

	public void zoom()
	{
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().changeZoom();
	}

	public void AircraftButton ()
	{
		if(!canFireAircraft){
			return;
		}

		canFireAircraft = false;
		reloadTimeAircraft = 0.0f;
		reloadBar.fillAmount = 0.0f; 

		foreach (GameObject playerTank in GameObject.FindGameObjectsWithTag("PlayerTank")) {
			playerTank.GetComponent<TankController> ().fireAircraft ();
		}
		OnAirStrike ();
	}

}
