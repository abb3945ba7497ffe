/*
 * Tracks what the turret points at and places an on-screen aim sprite over it. Each LateUpdate
 * casts a ray from sourcePointPos along this object's local -X. Hitting an enemy tank makes it the
 * target and sets the shared directlyAimingOnEnemy flag; hitting anything else drops the target
 * after 0.2 s. Tutorial steps advance while a target is held. TargetTank runs a separate per-frame
 * search for one tutorial tank and falls back to helicopter aiming through UpdateList, AimAir and
 * SetAim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TurretAimScript : MonoBehaviour
{

    /// <summary>
    /// Static, so all instances share it; a ray that hits nothing leaves it as it was.
    /// </summary>
    public static bool directlyAimingOnEnemy;
	/// <summary>
	/// Seconds since the last enemy hit; it is reset on every hit and whenever the target is
	/// dropped.
	/// </summary>
	float targetRetireTime;
	
	Camera MainCameraObject;

	Vector3 screenPos;
	float resetTime = .2f;

    List<GameObject> helicopters;

	public GameObject AimSprite;     // aim sprite game object.
	public bool isTargeted;

	private bool isLocked;
	/// <summary>
	/// Compared with squared distance, so the range is about 148 units (148² ≈ 22000).
	/// </summary>
	private float MAXdistance = 22000;
	private float MINdistance;
	private float MINdistance_HELICOPTER;

	public GameObject target;       // target of the turret.
	public GameObject touchControl;
	public GameObject follow2;
	public GameObject sourcePointPos;

	void Start()
	{
		targetRetireTime = 0f;
		isTargeted = false;
		MainCameraObject = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();

	}

	void LateUpdate()
	{
		if (sourcePointPos == null)
		{
			return;
		}
		Vector3 rayStart = sourcePointPos.transform.position;
		//************ Raycast code to raycast the enemy hit on sight
		RaycastHit hit;

		Vector3 fwd = transform.TransformDirection(Vector3.left);

		if (Physics.Raycast(rayStart, fwd, out hit))
		{

			if (hit.collider.gameObject.CompareTag("EnemyTank"))
			{
			    directlyAimingOnEnemy = true;
			}
			else
			{
			    directlyAimingOnEnemy = false;
			}
		}
		//*********** Raycast code to raycast the enemy hit on sight ends


		        targetRetireTime += Time.deltaTime;

            // ... And if the ray hits any object, then do something
				    RaycastHit hit2;
				    Vector3 fwd2 = transform.TransformDirection(Vector3.left);

				    // Only a hit on a non-enemy drops the target, and only when more than 0.2 s
				    // have passed since the last enemy hit. A ray that hits nothing keeps the
				    // current target.
				    if (Physics.Raycast(rayStart, fwd2, out hit2))
				    {

						if (hit2.collider.gameObject.CompareTag("EnemyTank"))
						{
                            // Position of tank on  screen
                            screenPos = MainCameraObject.WorldToScreenPoint(hit2.collider.gameObject.transform.position);
							targetRetireTime = 0f;
							isTargeted = true;
							target = hit2.collider.gameObject;
				        }
						else
						{
						    if(targetRetireTime > resetTime){
                                targetRetireTime = 0f;
                                isTargeted = false;
						        target = null;
						    }
						}
	        }


			// screenPos changes only on enemy hits, so the sprite stays at the last position where
			// the enemy was seen.
			if (isTargeted)
			{
                // Set target sprite at the position
                AimSprite.transform.localPosition = new Vector3(screenPos.x, screenPos.y, 0f);

				// disable Camera controls while aiming in mission1
				if(target!=null)
				{
					// Matches only an object named exactly SoldierPrefab. On a match, camera
					// following and touch input are switched off and the tutorial3 object sets up
					// the soldier kill.
					if(target.name == "SoldierPrefab"){
						follow2.GetComponent<JoyStickNew.CameraFollowExample>().enabled = false;
						touchControl.GetComponent<JoyStickNew.CNThrowableTouchpad>().SpeedDecay = 0.0f;
						touchControl.SetActive(false);
						GameObject.Find("tutorial3").GetComponent<ZoomTutorial>().settoKillSoldier();
					}
				}
				

				// Advances the shared tutorial step once per stage, from 3 to 4 or from 6 to 7;
				// other values are left alone.
				if(Constants.tutorialIncremental==3){
					Constants.tutorialIncremental = 4;
				}
				else if(Constants.tutorialIncremental == 6){
					Constants.tutorialIncremental = 7;

				}
			}


	}

    public void TargetTank(Transform tank) {
        StartCoroutine(TargetTankRoutine(tank));
    }
    /// <summary>
    /// Runs each frame until the tank is destroyed or hit by a ray from this object's position
    /// along its local +Z. A hit notifies the tutorial manager, points the child rocket controller
    /// at the tank and ends the loop.
    /// </summary>
    IEnumerator TargetTankRoutine(Transform tank) {
        Tank3DGamePlayTutorial tutorialManager = FindObjectOfType<Tank3DGamePlayTutorial>();
        bool breakLoop = false;
        while (tank != null && breakLoop == false) {
            targetRetireTime += Time.deltaTime;

            // ... And if the ray hits any object, then do something
            Vector3 fwd = gameObject.transform.TransformDirection(Vector3.forward);
            RaycastHit hit;
            if (Physics.Raycast(gameObject.transform.position, fwd, out hit))
			{
                    if (hit.collider.gameObject == tank.transform.gameObject)
                    {
                        // Position of tank on  screen
                        screenPos = MainCameraObject.WorldToScreenPoint(hit.collider.gameObject.transform.position);
                        targetRetireTime = 0f;
                        isTargeted = true;
                        tutorialManager.OnTargetAchieved(tank);
                        GetComponentInChildren<HelicopterRocketController>().transform.LookAt(tank);
                        breakLoop = true;
                    }
                    else
                    {
                        // Misses clear isTargeted after 0.2 s, and LateUpdate sees this because
                        // both use the same field. While nothing is targeted, helicopters are
                        // searched every frame.
                        if (targetRetireTime > resetTime)
                        {
                            targetRetireTime = 0f;
                            isTargeted = false;
                        }
                    }
            }

            if (isTargeted)
            {
                // Set target sprite at the position
                AimSprite.transform.localPosition = new Vector3(screenPos.x, screenPos.y, 0f);
            }
			else
			{
                UpdateList();
                AimAir();
			}
				

			yield return new WaitForEndOfFrame ();
        }
    }

	
	public void SetAim(GameObject go)	// for locking onto other aircraft
	{
		if (go)
		{
			// A local copy, so the screenPos field used for tank targeting is left unchanged.
			Vector3 screenPos = this.MainCameraObject.WorldToScreenPoint(go.transform.position);
            AimSprite.transform.localPosition = new Vector3(screenPos.x + 2, screenPos.y, 0f);
			target = go;
			isLocked = true;
		}
		else
		{
			AimSprite.transform.localPosition = new Vector3(-60000f, -10000f, 0f);
			isLocked = false;
		}
	}

	/// <summary>
	/// Takes the first helicopter in list order that is visible and in range, not the nearest one.
	/// UpdateList must have run first to fill the list.
	/// </summary>
	public void AimAir()
	{
        if (helicopters.Count > 0)
        {
            foreach (GameObject helicopter in helicopters)
            {
                //continue into next iteration if this helicopter isn't visible 
                if (!IsVisible(helicopter))
                    continue;

                float distance = (helicopter.transform.position - transform.position).sqrMagnitude;

                //if this helicopter is too far away, don't aim
                if (distance >= MAXdistance)
                    continue;
                if (distance <= MINdistance_HELICOPTER)
                    continue;

                //aim!
                SetAim(helicopter);
                return;
            }
        }

		target = null;
		SetAim(null);
	}

    bool IsVisible(GameObject go)
    {
        GameObject heli = go.transform.root.gameObject;
        // Uses the first Renderer under the root's child named Copter_01, which counts as visible
        // when any camera renders it.
        Renderer renderer = heli.transform.FindChild("Copter_01").gameObject.GetComponentInChildren<Renderer>();
        if (renderer.isVisible == true){
            return true;
        }
        return false;
    }

    public void UpdateList() //For Air Support var
    {
        // Rebuilds the list from all objects tagged heli on each call.
        helicopters = new List<GameObject>();

        GameObject[] airs = GameObject.FindGameObjectsWithTag("heli");

        helicopters.Clear();
        helicopters.AddRange(airs);

	}
}
