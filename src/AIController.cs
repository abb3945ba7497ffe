using System.Collections;
using UnityEngine;

/// <summary>
/// Drives one enemy: chases the player through a NavMeshAgent while the player is inside this
/// trigger, turns the turret and fires when a forward raycast hits the player tank.
/// </summary>
public class AIController : MonoBehaviour {
	public GameObject tankObject;
	public TankController tankController;
	public GameObject turret;
	public AudioSource fireSound;
	public bool canTriggerOnHit = false;
	public bool canCallForHelp = false;
	public int minHealthForHelp = 0;
	public bool canGoForHelp = false;
	public int batchId = 0;
	public int batchIdForHelp = 1;
	public bool helperIsDifferentBatch = false;
	public bool callHelpAfterDeath = false;
	private NavMeshAgent agent;
	private Vector3 defaultLocation;

	public bool IsTank = true;
	public float reloadTime = 5f;

	private float lastTime;
	public bool IsBoss=false;
	public HelicopterRocketController[] BossRocketControllers;
	private float[] LastTime;

	private Collider other;
	private bool IsTriggerStay;
	private bool exit;
	void Start() {
		agent = tankObject.GetComponent<NavMeshAgent>();
		defaultLocation = tankObject.transform.position;
		// Starting at reloadTime minus TimeFromReload lets a unit fire sooner than a full reload;
		// with 0 it still waits until the timer passes reloadTime.
		lastTime = reloadTime-TimeFromReload;
		LastTime=new float[BossRocketControllers.Length];
		for (int i=0; i < BossRocketControllers.Length; i++) 
		{
			// Staggers boss launchers by 4 seconds each, so with reloadTime 5 the timers start at
			// 5, 1, -3 and launchers come ready at different times.
			LastTime[i]=reloadTime-i*4;
		}
	}

	//this function asuume that tank observer is attached to basic enemy and
	// tankObject to child of basic enemy
	void SetTarget(GameObject target) {
		// Only starts a chase when the agent has no path, and stops the chase still running, so
		// repeated calls from the trigger loop do not stack chase coroutines.
		if (agent && agent.enabled && !agent.hasPath&&target!=null) {
			if (chase != null)
				StopCoroutine(chase);
			chase = StartCoroutine(MoveToTarget(target));
			//start co-routine
		}
	}

	Coroutine chase;

	GameObject player;
	public float TimeFromReload=0;
	IEnumerator MoveToTarget(GameObject target) {
		player = target;
		if (!agent.hasPath&&target!=null) {
			// Re-targets once per second until the player leaves the trigger, is destroyed or is
			// deactivated; the loop ends by itself then.
			while (IsTriggerStay && player != null && player.activeSelf) {
				if (agent && agent.enabled)
					agent.SetDestination(player.transform.position);
				//waits for 1sec
				yield return new WaitForSeconds(1);
			}
		}
	}
	
	void MoveToDefaultLocation() {
		if (agent)
			agent.SetDestination(defaultLocation);
	}

	void OnTriggerExit(Collider other) {
		//Do Something when character escape the field of view
		if (other.gameObject.CompareTag("PlayerTank")) {			
			IsTriggerStay=false;
			MoveToDefaultLocation();
		}
	}

	float speed = 1f;
	/// <summary>
	/// Polls every 0.2 s while the player stays in the trigger; timers add the 0.2 s of each poll.
	/// </summary>
	IEnumerator TriggerStayDelay(){
		Quaternion rotation;
		while (IsTriggerStay) {
			if(!IsBoss)
			{
				if (other != null && other.CompareTag("PlayerTank")) {
					lastTime+=0.2f;
					SetTarget(other.gameObject);
					
					IsTargetSet=true;
					Vector3 fwd = turret.transform.TransformDirection(Vector3.forward);
					RaycastHit hit;
					if(Physics.Raycast(turret.transform.position,fwd,out hit))
					{
						if(hit.collider.CompareTag("PlayerTank"))
						{
							// Fires only after the timer passes reloadTime and resets it to zero,
							// giving one shot per reload.
							if(lastTime>reloadTime)
							{
								lastTime=0;
								if(IsTank)
								{
									tankController.fireRocket();
									if(fireSound!=null)
									{
										fireSound.Play();
									}
									
									// Shared counter cycling 0..3: the "shots fired" sound plays
									// only on every fourth enemy rocket across all units.
									if(Constants.shotsInterval == 0	){
										FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.ShotsFired);
									}
									
									Constants.shotsInterval++;
									if(Constants.shotsInterval == 4)
									{
										Constants.shotsInterval =0;
									}
								}
								else
								{
									tankController.FireCannon();
								}
							}
						}
					}
					
				}
			}else
			{
				if (other != null && other.CompareTag("PlayerTank")) {
					for(int i=0;i<BossRocketControllers.Length;i++)
					{
						LastTime[i]+=0.2f;
						SetTarget(other.gameObject);
						if(LastTime[i]>reloadTime)
						{
							
							SetTarget(other.gameObject);
						}
						
					}
					IsTargetSet=true;
					
					for(int i=0;i<BossRocketControllers.Length;i++)
					{
						Vector3 fwd = BossRocketControllers[i].transform.TransformDirection(Vector3.forward);
						RaycastHit hit;
						if(Physics.Raycast(BossRocketControllers[i].transform.position,fwd,out hit))
						{
							if(hit.collider.CompareTag("PlayerTank"))
							{
								if(LastTime[i]>reloadTime)
								{
									LastTime[i]=0;
									if(IsTank)
									{
										for(int j=0;j<BossRocketControllers.Length;j++)
										{
											// Any one ready launcher that sees the player fires
											// rockets from every launcher, but only that
											// launcher's timer is reset.
											tankController.FireRocket(BossRocketControllers[j],hit.collider.transform);	
										}
									}
									else
									{
										tankController.FireCannon();
									}
								}
							}else
							{	

								rotation = Quaternion.LookRotation(other.transform.position - BossRocketControllers[i].transform.position);
								// The slerp factor is deltaTime*speed+2, above 1, so the launcher
								// effectively snaps to face the player instead of turning
								// gradually.
								BossRocketControllers[i].transform.rotation = Quaternion.Slerp(BossRocketControllers[i].transform.rotation, rotation, Time.deltaTime * speed+2);
								
							}
						}else
						{
							
							rotation = Quaternion.LookRotation(other.transform.position - BossRocketControllers[i].transform.position);
							BossRocketControllers[i].transform.rotation = Quaternion.Slerp(BossRocketControllers[i].transform.rotation, rotation, Time.deltaTime * speed+2);

						}
					}
					
				}
			}
			yield return new WaitForSeconds(0.2f);
		}
		yield return null;
	}

	void LateUpdate() {
		// if no target, then don't turn.
		if (IsTargetSet && other!=null) {
			MoveTurretTowardPlayer();
		}
	}
	void MoveTurretTowardPlayer() {
		Quaternion rotation;
		if(IsBoss)
		{
		Vector3 targetDir = other.transform.position - turret.transform.position;

		rotation = Quaternion.LookRotation(targetDir);
		turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, rotation, Time.deltaTime * speed);
		}else
		{
			Vector3 targetDir = other.transform.position - turret.transform.position;
			rotation = Quaternion.LookRotation(targetDir);
			turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, rotation, Time.deltaTime * speed);
			
		}
	}


	bool IsTargetSet;
	Quaternion rotation;
	void OnTriggerEnter(Collider col){
		if (col.CompareTag("PlayerTank")) {
			// Remembers the entering collider and restarts the polling coroutine on each entry,
			// so a quick exit and re-entry never leaves two running.
			other=col;
			IsTriggerStay=true;
			StopCoroutine("TriggerStayDelay");
			StartCoroutine("TriggerStayDelay");
		}
	}
}
