/*
 * Tracks hit points for tanks, SAM sites, helicopters and soldiers, and runs their death sequence.
 * Start fixes the maximum health. Update keeps enemy bars over their object and picks full or half
 * damage for the player. getHitWithDamage subtracts damage, refreshes bars, sounds and effects,
 * then chooses a death path by name and tag. Most deaths end in DelayedDestroy, which pays
 * rewards, disables controllers, blackens renderers, throws off parts and calls destory to remove
 * the object after a delay.
 */
using System;
using UnityEngine;

public class HealthController: MonoBehaviour {
	
	private Camera MainCameraObject;
    
    public AudioClip ac;
	public GameObject HealthBarSlider;
	public GameObject explosionParticle;
	public GameObject hitParticleSystem;
	public float sliderHeight = 40.0f;
	
	// Default damage, if destructive object doesn't mention it.
	public float damage = 10.0f;
	public float health = 100.0f;
	public AudioSource iamhit;
	public AudioSource enemyDown;
	public GameObject focusAim;


	private float totalHealth;
	public GameObject[] parts;
	public FillerBar healthBar;

	/// <summary>
	/// Starts as an empty delegate, so onDeath() can be invoked without a null check.
	/// </summary>
	public System.Action onDeath = delegate {};

	public int killCashValue = 700;
	public int killGoldValue;
	public GameObject body;
    private GameObject _player;
	private float TimeToReclaim = 2.0f;
	/// <summary>
	/// Holds the configured damage, so Update can switch between full and half without halving an
	/// already halved value.
	/// </summary>
	private float actualDamage=0;
	private Vector3 particle_pos;
	public float TotalHealth {
		get {
			return this.totalHealth;
		}
	}
	
	void Start () {
		actualDamage=damage;
		_player=GameObject.FindGameObjectWithTag("PlayerTank");
		MainCameraObject = 	GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();	
		focusAim = GameObject.FindGameObjectWithTag ("AimFocus");
		
		// totalHealth is the divisor for the bar ratio and the state effects. The name checks
		// below override both the maximum and the current health, for example PlayerTank2 starts
		// at 300 of 300.
		totalHealth = health;

		if (gameObject.name == "PlayerTank1") {
			totalHealth = 200.0f;
			health = 200.0f;
		}

		if (gameObject.name == "PlayerTank3") {
			totalHealth = 250.0f;
			health = 250.0f;
		}

		if (gameObject.name == "PlayerTank4") {
			totalHealth = 270.0f;
			health = 270.0f;
		}
		if (gameObject.name == "PlayerTank2") {
			totalHealth = 300.0f;
			health = 300.0f;
		}
    }
	
	void Update ()
	{

		if (gameObject.CompareTag("EnemyTank")||gameObject.CompareTag("SAM")) {
			Vector3 screenPos = MainCameraObject.WorldToScreenPoint(gameObject.transform.position);
			if (HealthBarSlider != null) {
				// The bar is placed in screen pixels, 20 px left of the object and raised by
				// Screen.height / sliderHeight, for example 1080 / 40 = 27 px.
				HealthBarSlider.transform.localPosition = new Vector3(screenPos.x-20, screenPos.y + Screen.height / sliderHeight, 0);
			}
		}
        if (gameObject.CompareTag("PlayerTank"))
        {
        	// Damage is halved only when both the x and the y scale of the aim focus differ from
        	// exactly 0.009. If either one equals 0.009, full damage applies.
        	if(focusAim.transform.localScale.x!=0.009f)
        	{
        		if(focusAim.transform.localScale.y!=0.009f)
        		{
        			damage=actualDamage/2;
        		}else
        		{
        			damage=actualDamage;
        		}
        	}else
        	{
        		damage=actualDamage;
        	}
            
        }
	}


	public void getHitWithDamage(float damage) {
		if (gameObject.tag != "PlayerTank") {
			Constants.shotsInterval++;
			if(Constants.shotsInterval == 20)
			{
				Constants.shotsInterval =0;
			}		
		}

		// Objects already at or below zero ignore further hits, so the death handling below starts
		// at most once per object.
		if (health <= 0)
			return;
		health -= damage;

		// A SoldierPrefab dies by setting the animator State to 3 and returns before the bar,
		// sound and effect code below.
		if (gameObject.name == "SoldierPrefab") {
			
			if (health <= 0) {
				GetComponentInChildren<Animator>().SetInteger("State",3);
				onDeath();
				Destroy(HealthBarSlider);
				return;
			}
			
		}
		
		if(GetComponentInChildren<TankStateEffects>()!=null)
		{
			GetComponentInChildren<TankStateEffects>().UpdateStateOnDamage(health, totalHealth);
		}
		
		if (HealthBarSlider != null) {
			HealthBarSlider.GetComponent<UISlider>().value = health/totalHealth;
		}
		
		if(gameObject.CompareTag("PlayerTank"))
		{
			FindObjectOfType<Tank3DSoundManager>().Stop(Tank3DSoundManager.Sound.TankFire);
		}

		FindObjectOfType<Tank3DSoundManager> ().Play (Tank3DSoundManager.Sound.HitExplosion);
		
		// Helicopter_01 is handled entirely here and returns. It therefore skips the hit
		// particles, the healthBar update and the SendMessage hooks, and its death pays its reward
		// and calls destory directly.
		if (gameObject.name == "Helicopter_01") {
			if (health <= 0) {
			
				if(HealthBarSlider!=null)
				Destroy(HealthBarSlider);
				Constants.currentCash =Constants.currentCash+ killCashValue;
				Constants.currentCoin =Constants.currentCoin+ killGoldValue;
				destory();
				onDeath();
			}
			return;
		} else {
			Vector3 position=this.transform.position;
			if (gameObject.CompareTag("EnemyTank")) {
				Instantiate(hitParticleSystem, position, Quaternion.Euler(new Vector3(0, -170.0833f, 0f)));
				if (health <= 0) {

					if(this.name!= "SoldierPrefabBlockyTank" && this.name!="SoldierPrefab" && this.GetComponentInChildren<AIController>().canCallForHelp)
					{
						callHelpingNPC();
					}

					// The position is saved so that Delay, invoked 0.6 s later, spawns the
					// explosion where the tank died.
					particle_pos=position;
					Invoke("Delay",0.6f);

					if(FindObjectOfType<ZoomTutorial>()!=null)
					{
						FindObjectOfType<ZoomTutorial>().IsTankDestroyed=true;
					}
					
					FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.enemydown);

				}else if(Constants.shotsEnemyengaged == 0
					&& 30 < health && health < 70)
				{
					// Reached only on a non-lethal hit that leaves health strictly between 30 and
					// 70, while Constants.shotsEnemyengaged is 0.
					FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.enemyengaged);
				}

				// This check is separate from the death call above. A lethal hit with
				// canCallForHelp and minHealthForHelp at or above the new health calls
				// callHelpingNPC a second time.
				if (health <= this.GetComponentInChildren<AIController>().minHealthForHelp && this.GetComponentInChildren<AIController>().canCallForHelp) {
					callHelpingNPC();
				}
				
			} else if (gameObject.CompareTag("PlayerTank")) {

				// The hit voice waits 0.3 s. For the player and for SAM sites, the explosion and
				// DelayedDestroy run at once, unlike the 0.6 s enemy-tank path.
				Invoke("startIMHITSoundAfterDelay",0.3f);
				Instantiate(hitParticleSystem, position, Quaternion.Euler(new Vector3(0, -170.0833f, 0f)));
				if (health <= 0) {
					Instantiate(explosionParticle, position, Quaternion.Euler(new Vector3(-90, 0f, 0f)));
					DelayedDestroy();
				}
				
			}else if (gameObject.CompareTag("SAM")) {
				
				if (health <= 0) {
					Instantiate(explosionParticle, position, Quaternion.Euler(new Vector3(-90, 0f, 0f)));
					DelayedDestroy();
				}
				
			}
			
		}
				
		if (healthBar != null) {
			healthBar.updateBar(health);
		}
		
		if (health <= 0) {
			SendMessage("HealthControllerDeathHook", SendMessageOptions.DontRequireReceiver);
		} else {
			SendMessage("HealthControllerHitHook", SendMessageOptions.DontRequireReceiver);
		}
	}


	private void startIMHITSoundAfterDelay()
	{
		FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.imhit); 
	}

	private void Delay()
	{
		Instantiate(explosionParticle, particle_pos, Quaternion.Euler(new Vector3(-90, 0f, 0f)));
		DelayedDestroy();
	}


	/// <summary>
	/// Sends each EnemyTank-tagged object that has canGoForHelp and a matching batchId toward the
	/// player's current position. The batch compared is this tank's batchId, or its batchIdForHelp
	/// when helperIsDifferentBatch is set.
	/// </summary>
	private void callHelpingNPC() {

		GameObject[] AllEnemy = GameObject.FindGameObjectsWithTag("EnemyTank");
		foreach (GameObject enemy in AllEnemy) 
		{
			int batchIdToBeChecked = this.GetComponentInChildren<AIController>().batchId;
			if (this.GetComponentInChildren<AIController>().helperIsDifferentBatch) {
				batchIdToBeChecked = this.GetComponentInChildren<AIController>().batchIdForHelp;
			}

			if (enemy != null
				&& enemy.name != "Helicopter_01" && enemy.name!= "SoldierPrefabBlockyTank"
				&& enemy.GetComponentInChildren<AIController>().canGoForHelp
				&& enemy.GetComponentInChildren<AIController>().batchId == batchIdToBeChecked) 
			{	
				Vector3 pos=GameObject.FindGameObjectWithTag("PlayerTank").transform.position;
				enemy.GetComponent<NavMeshAgent>().SetDestination(pos);
			}
		}
	}

	private void DelayedDestroy() 
	{
		// Player deaths pay nothing, and every other object adds its killCashValue and
		// killGoldValue to the totals.
		if(!this.CompareTag("PlayerTank"))
		{
			Constants.currentCash =Constants.currentCash+ killCashValue;
			Constants.currentCoin =Constants.currentCoin+ killGoldValue;
		}
		onDeath();
        if (HealthBarSlider != null)
        {
			Destroy(HealthBarSlider);
        }

		if (gameObject.name != "SoldierPrefabBlockyTank" && gameObject.name != "SoldierPrefab")
        {
        	if (gameObject.CompareTag("EnemyTank")) {
				Destroy (transform.FindChild ("AIController").gameObject);
				NavMeshAgent agent=GetComponent<NavMeshAgent>();
				Destroy (agent);

				KillShotSetting.startKillShot--;
			}
			
			if (toBlackenOnDeath != null && toBlackenOnDeath.Length > 0) {
				for (var i = 0; i < toBlackenOnDeath.Length; i++) {
					if (toBlackenOnDeath != null && toBlackenOnDeath[i].materials != null) {
						for (var j = 0; j < toBlackenOnDeath[i].materials.Length; j++) {
							toBlackenOnDeath[i].materials[j].color = deadColor;
						}
					}
				}
			}
			
			// Clearing the tag drops the wreck from tag lookups such as
			// FindGameObjectsWithTag("EnemyTank") and from the tag checks in Update and
			// getHitWithDamage.
			tag = string.Empty;
		}
		TankController c = GetComponent<TankController>();
		if (c != null) {
			rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			if (c.TankTurret != null) {
				GetComponent<TankController>().TankTurret.collider.enabled = false;
			}
			
			ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
			foreach (var p in particleSystems) {
				p.gameObject.SetActive(false);
			}
			
			HelicopterRocketController[] rockets = GetComponentsInChildren<HelicopterRocketController>();
			foreach (var r in rockets) {
				r.gameObject.SetActive(false);
			}
		} else {
			
			Tank3DSAMController[] samController=GetComponentsInChildren<Tank3DSAMController>();
			foreach (var r in samController) {
				r.enabled = false;
				r.collider.enabled = false;
			}
			
			Tank3DSAMCannon[] SAMCannon=GetComponentsInChildren<Tank3DSAMCannon>();
			foreach (var r in SAMCannon) {
				r.Deactivate();
			}
		}
		
		// Gun and turret get an impulse whose x and z are random integers from -10 to 9, since the
		// int Random.Range excludes its upper bound. The y comes from the configured vector, 1600
		// by default. The Rigidbody check stops a second call from adding components twice.
		int xLow = -10;
		int xHigh = 10;
		int zLow = -10;
		int zHigh = 10;
		
		if (gun != null && gun.GetComponent<Rigidbody>() == null) {
			gun.AddComponent<Rigidbody>();
			gun.AddComponent<BoxCollider>();
			forceVectorGun.Set(UnityEngine.Random.Range(xLow, xHigh), forceVectorGun.y, UnityEngine.Random.Range(zLow, zHigh));
			gun.rigidbody.AddForce(forceVectorGun, ForceMode.Impulse);
		}
		
		if (turret != null && turret.GetComponent<Rigidbody>() == null) {
			turret.AddComponent<Rigidbody>();
			turret.AddComponent<BoxCollider>();
			forceVectorTurret.Set(UnityEngine.Random.Range(xLow, xHigh), forceVectorTurret.y, UnityEngine.Random.Range(zLow, zHigh));
			turret.rigidbody.AddForce(forceVectorTurret, ForceMode.Impulse);
		}
		
		destory();
	}
	
	public GameObject[] ObjectsToDisable;
	public GameObject gun = null;
	public GameObject turret = null;
	public Vector3 forceVectorGun = new Vector3(0.0f, 1600.0f, 0.0f);
	public Vector3 forceVectorTurret = new Vector3(0.0f, 1600.0f, 0.0f);
	
	
	public void DestroyAfterTime() {
		Destroy(gameObject);
	}
	/// <summary>
	/// Each listed part without a Rigidbody gets a gravity-driven Rigidbody and a BoxCollider so it
	/// falls loose. The object is then removed after 2 s on level 3, or after 5 s otherwise.
	/// </summary>
	public void destory() {
		
		foreach (GameObject x in parts) {
			
			if (x != null && x.GetComponent<Rigidbody>() == null) 
            {
				x.AddComponent<Rigidbody>();
				x.AddComponent<BoxCollider>();
				x.GetComponent<Rigidbody>().useGravity = true;
			}
      
		}

		FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.tankexplosion);

		if(Constants.Selected_Level == 3)
		{
			Invoke("DestroyAfterTime", 2);
		}else
		{
			Invoke("DestroyAfterTime", 5);
		}
	}
	
	public Color deadColor;
	public Renderer[] toBlackenOnDeath;
}
