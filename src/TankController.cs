/*
 * Drives a six-wheeled tank. The movement methods only store a torque for each side. FixedUpdate
 * applies that torque to the three WheelColliders per side, halves it near top speed, scrolls the
 * track textures and spins the tire meshes from the middle wheels' rpm, and decides whether the
 * tank is reversing. Update rights the player tank after it has been airborne too long, and
 * fireAircraft sends up to three jets at the nearest enemy tanks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/*    TankControleur
 * Gestion des déplacements du tank
 * /!\ Les valeurs appliquées aux chenilles ne sont pas les mêmes que pour les roues du tank
 */
public class TankController : MonoBehaviour
{

    /// <summary>
    /// Torque applied to each wheel when driving forward; the turning and reverse values are
    /// derived from it.
    /// </summary>
    public float forwardTorque= 50f;
    /// <summary>
    /// Replaced in Start by two-thirds of forwardTorque, so 50 gives 33.3.
    /// </summary>
    private float backwardTorque = 40f;
    // Valeurs de puissance des moteurs des roues, varie en fonction de la progression du joueur

    private const float steerTorque = 1.2f; // Coefficient appliqué au grip des roues
    /// <summary>
    /// In a turn, the side driven forward gets steerBiasHigh and the other side gets steerBiasLow,
    /// so the forward side pushes 5% harder.
    /// </summary>
    private const float steerBiasHigh = 1.05f; // Bias de 5% entre les 2 tracks
    private const float steerBiasLow = 1.0f; // Pas de bias (inconnue)
    private const float tireDispTorque = 10.0f; // Vitesse de rotation des roues (pas des chenilles)
    private const float turretTorque = 0.2f; // Vitesse de rotation de la tourelle qu'on applique a chque FixedUpdate
    private const float speedMax = 70.0f; // Vitesse max du tank


    /// <summary>
    /// Used both as the seconds spent airborne before the player tank is righted and as the degrees
    /// of heading error that followTurret tolerates.
    /// </summary>
    private const float NO_WHEEL_LIMIT = 5.0f;

    private float currentOffsetYRight = 0f;
    private float currentOffsetYLeft = 0f;
    private float speedLeft = 0.0f; // vitesse actuelle des roues de gauche
    private float speedRight = 0.0f; // vitesse actuelle des roues de droite
    /// <summary>
    /// Rewritten every FixedUpdate from the middle wheels' rpm, and read by moveLeft and moveRight
    /// to mirror the steering when reversing.
    /// </summary>
    private bool backward = false; // Le tank avance t il sur sa marche arriere
    public WheelCollider leftFront;
    public WheelCollider  leftMiddle;
	public WheelCollider  leftBack;
	public WheelCollider  rightFront;
	public WheelCollider  rightMiddle;
	public WheelCollider  rightBack;
    public GameObject  rightChain;
    public GameObject leftChain;
    public GameObject[] rightTires;
    public GameObject[] leftTires;
    public GameObject TankTurret;
    public HelicopterRocketController[] rocketControllers;
    public float chainBias = 0.1f;

    public PlayerTurret gunController;

    private Vector3 locPosOld;
    private float oldSpeed;
	private GameObject[] nightLights;

    private float timer = 1.0f;

    private float no_Wheel_Time = 0f;
    Transform Body;
    Vector2 rot = Vector2.one;

    //For Aircraft Strike
    GameObject[] Tanks;
    SmoothFollow CameraObject;
    void Start()
    {
        CameraObject = FindObjectOfType<SmoothFollow>();
        locPosOld = transform.localPosition;
        backwardTorque = forwardTorque * 2.0f / 3.0f;
        speedLeft = 0.0f;
        speedRight = 0.0f;
        backward = false;
        currentOffsetYRight = 0f;
        currentOffsetYLeft = 0f;
        foreach (var rocketController in rocketControllers)
        {
            // Rocket controllers that do not override damage take the damage value from this
            // tank's HealthController, so Start needs that component on this object.
            if (rocketController.OverrideDamage == false)
            {
                rocketController.damage = gameObject.GetComponent<HealthController>().damage;
            }
        }
        Body = transform.FindChild("Body");

        // Night time only
        nightLights = GameObject.FindGameObjectsWithTag("NightLights");
		if (WeatherScript.NightLights)
		{
	        foreach (GameObject l in nightLights)
            {
                l.SetActive(true);
            }
		}
	}



    #region MOVEMENT METHODS
    public void setIdle()
    {
		speedLeft = 0.0f;
		speedRight = 0.0f;
    }
    public void followTurret()
    {
        // Both yaws are wrapped to 0–360 before subtracting, and the turret value is then reduced
        // to 0. The tests below therefore compare the wrapped hull-minus-turret difference with 0.
        float localRotation = (transform.rotation.eulerAngles.y + 360) % 360;
        float turretRotation = (TankTurret.transform.rotation.eulerAngles.y + 360) % 360;
        localRotation = localRotation - turretRotation;
        turretRotation = turretRotation - turretRotation;
        // Wraps the difference into -180..180 so the tank turns the short way. For example, hull
        // 350° and turret 10° gives 340, which wraps to -20 and takes the right-turn branch.
        if (localRotation < -180)
            localRotation = localRotation + 360;
        if (localRotation > 180)
            localRotation = localRotation - 360;
        // Within 5° of the turret the tank drives straight; otherwise it spins in place with
        // opposite torques on each side.
        if (turretRotation + NO_WHEEL_LIMIT > Mathf.Abs(localRotation))
        {
            moveForward();
        }
        else if (localRotation > turretRotation)
        {
            // With forwardTorque 50 this gives -60 on the left and +63 on the right, turning left
            // and lowering the hull yaw toward the turret's.
            speedLeft = -forwardTorque * steerTorque * steerBiasLow;
            speedRight = forwardTorque * steerTorque * steerBiasHigh;
        }
        else if (localRotation < turretRotation)
        {
            speedLeft = forwardTorque * steerTorque * steerBiasHigh;
            speedRight = -forwardTorque * steerTorque * steerBiasLow;
        }
        
    }

    public void moveForward()
    {
		speedLeft = forwardTorque;
		speedRight = forwardTorque;
    }

    public void moveBackward()
    {
        speedLeft = -backwardTorque;
		speedRight = -backwardTorque;
    }

    /// <summary>
    /// A forward left turn with forwardTorque 50 gives -60 on the left and 50 × 1.2 × 1.05 × 1.1 ≈
    /// 69.3 on the right. In reverse both signs flip.
    /// </summary>
    public void moveLeft()
    {
        if (!backward)
        {
            // Avance
            speedLeft = (-forwardTorque * steerTorque * steerBiasLow);
            speedRight = (forwardTorque * steerTorque * steerBiasHigh*1.1f);
        }
        else // Recule
        {
            // Marche arriere gauche
            speedLeft = (forwardTorque * steerTorque * steerBiasLow);
            speedRight = (-forwardTorque * steerTorque * steerBiasHigh*1.1f);
        }
    }

    /// <summary>
    /// Unlike moveLeft there is no extra 1.1 factor: a forward right turn gives +63 on the left and
    /// -60 on the right, with the signs flipped in reverse.
    /// </summary>
    public void moveRight()
    {
        if (!backward)
        {
            // Avance
            speedLeft = (forwardTorque * steerTorque * steerBiasHigh);
            speedRight = (-forwardTorque * steerTorque * steerBiasLow);
        }
        else // Recule
        {
            // Marche arriere droite
            speedLeft = (-forwardTorque * steerTorque * steerBiasHigh);
            speedRight = (forwardTorque * steerTorque * steerBiasLow);
        }

	}

    /// <summary>
    /// Turns the turret 0.2° per call, so the turn rate depends on how often the caller invokes it.
    /// </summary>
    public void turnTurretLeft()
    {
        TankTurret.transform.Rotate(new Vector3(0f, -turretTorque, 0f));
    }

    public void turnTurretRight()
    {
        TankTurret.transform.Rotate(new Vector3(0f, turretTorque, 0f));
    }

    /// <summary>
    /// Plays the fire sound only for the player tank, then fires every rocket controller. When
    /// exactly one enemy remains, each controller first raycasts along its forward axis and logs
    /// any enemy tank or SAM whose health this rocket's damage would bring to 0 or below.
    /// </summary>
    public void fireRocket()
    {
        if (gameObject.CompareTag("PlayerTank"))
        {
            FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
        }
        foreach (var rocketController in rocketControllers)
        {
            #region KILLSHOT TRACK
            //KILLSHOT
        	RaycastHit hitKillShot = new RaycastHit();
			Vector3 directionKillShot = new Vector3(0, 0, 100);

        	// Turns the local forward vector into world space. The raycast has no distance limit,
        	// so only the direction matters.
        	directionKillShot = rocketController.transform.TransformDirection(directionKillShot); //local direction
         	Debug.DrawLine(rocketController.transform.position, directionKillShot * 1000);

                if (FindObjectOfType<Tank3DLevelController>().RemainingEnemies() == 1)
                { 
					if(Physics.Raycast(rocketController.transform.position, directionKillShot, out hitKillShot))
                    {
						if (hitKillShot.collider.CompareTag("EnemyTank") || hitKillShot.collider.CompareTag("SAM"))
                        {
                            if(((hitKillShot.collider.GetComponentInChildren<HealthController>().health - rocketController.damage) <= 0))
                            {
							    print(hitKillShot.collider.name);
								Debug.Log("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
							}
						}
					}      	
				}
            //KILLSHOT END
#endregion

            rocketController.fire();
        }
    }
    /// <summary>
    /// Uses the same sound rule as fireRocket; only a debug line is drawn along the gun's forward
    /// axis before the gun controller fires.
    /// </summary>
    public void fireGunBullets()
    {
        if (gameObject.CompareTag("PlayerTank"))
        {
            FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.GunFire);
        }
        #region KILLSHOT TRACK
        //KILLSHOT
        RaycastHit hitKillShot = new RaycastHit();
        Vector3 directionKillShot = new Vector3(0, 0, 100);

        directionKillShot = gunController.transform.TransformDirection(directionKillShot); //local direction
        Debug.DrawLine(gunController.transform.position, directionKillShot * 1000);
        #endregion


       
        gunController.fire();
    }
    IEnumerator KillShot(){
        return null;
	}

    public void FireRocket(HelicopterRocketController controller, Transform player)
    {
        controller.fire(player);
    }

    public void FireCannon()
    {
        foreach (var rocketController in rocketControllers)
        {
            rocketController.fireBullets();
        }
    }

    #endregion

    void Update()
    {

        // Only the player tank is righted. Any grounded wheel resets the timer. After 5 continuous
        // seconds with all six wheels in the air, the tank is lifted 1 unit and its pitch and roll
        // are cleared, keeping its yaw.
        if (CompareTag("PlayerTank"))
        {
            if (leftFront.isGrounded || leftMiddle.isGrounded || leftBack.isGrounded || rightFront.isGrounded || rightMiddle.isGrounded || rightBack.isGrounded)
            {
                no_Wheel_Time = 0.0f;
            }
            else
            {
                no_Wheel_Time += Time.deltaTime;
                if (no_Wheel_Time >= NO_WHEEL_LIMIT)
                {
                    transform.Translate(0f, 1f, 0f, Space.World);
                    transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
                    no_Wheel_Time = 0.0f;
                }
            }
        }
    }

    void FixedUpdate()
    {

        

        // Above 70 rpm the stored side speeds are halved, and they stay halved until a movement
        // method sets them again. Each further step above the limit halves them once more: 50, 25,
        // 12.5.
        if ((Mathf.Abs(rightMiddle.rpm) > speedMax) || (Mathf.Abs(leftMiddle.rpm) > speedMax))
        {
            speedLeft = speedLeft / 2;
            speedRight = speedRight / 2;
        }

        // All three wheels on a side get the same torque; steering comes only from the difference
        // between the two sides.
        leftFront.motorTorque = speedLeft;
        leftMiddle.motorTorque = speedLeft;
        leftBack.motorTorque = speedLeft;
        rightFront.motorTorque = speedRight;
        rightMiddle.motorTorque = speedRight;
        rightBack.motorTorque = speedRight;

        #region TANKTRACKS
        // Scrolls the track texture against the wheel rotation. At 60 rpm, a 0.02 s step and
        // chainBias 0.1, the offset moves by -0.12.
        currentOffsetYLeft += -leftMiddle.rpm * Time.deltaTime * chainBias;
        if (leftChain != null)
            leftChain.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(currentOffsetYLeft, 0f);
		currentOffsetYRight += -rightMiddle.rpm * Time.deltaTime * chainBias;
        if (rightChain != null)
            rightChain.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(currentOffsetYRight, 0f);
		foreach (GameObject t in rightTires)
        {
            // The tire meshes turn only for show, by rpm × 10 × deltaTime degrees about their
            // local z axis.
            t.transform.Rotate(0f, 0f, rightMiddle.rpm * tireDispTorque * Time.deltaTime);
        }
        foreach (GameObject t in leftTires)
        {
            t.transform.Rotate(0f, 0f, leftMiddle.rpm * tireDispTorque * Time.deltaTime);
        }
        backward = false;
        // The tank counts as reversing only while both middle wheels turn slower than -2 rpm.
        if ((rightMiddle.rpm < -2) && (leftMiddle.rpm < -2))
		{
		   	backward = true;
		}
        #endregion

			// Extra downward force scaled by the step time: 100 × 0.02 = 2 per step at a 0.02 s
			// step.
			GetComponent<Rigidbody>().AddForce(transform.up * -100 * Time.deltaTime);
	}
    /// <summary>
    /// Sorts all enemy tanks by distance from this tank and sends one Jet prefab at each of the
    /// nearest three. Fewer than three enemies means fewer jets, and none means no jets.
    /// </summary>
    public void fireAircraft()
    {
        Tanks = GameObject.FindGameObjectsWithTag("EnemyTank");

        GameObject instance;
        GameObject instance2;
        GameObject instance3;

        //Air Strike Height
        float height = 40.0f;

        //Sort the targets based on distance, and instantiate three aircraft to counter the three closest targets;
        

        List<GameObject> targets = new List<GameObject>(Tanks);
        targets.Sort(delegate(GameObject p1, GameObject p2) {

            return Vector3.Distance(p1.transform.position, transform.position)
                .CompareTo(Vector3.Distance(p2.transform.position, transform.position));

        });

        if (targets.Count > 0)
        {
            // Jets spawn 100 units behind the camera's facing and 40 units above the tank, with
            // the tank's parent. The second and third jets get extra random offsets, and every jet
            // deals a fixed 40 damage.
            instance = Instantiate(Resources.Load("Prefabs/Jet"), transform.position + CameraObject.transform.forward * -100 + Vector3.up * height, transform.rotation) as GameObject;
            instance.GetComponent<AirStrikeJet>().targetShip = targets[0];
            instance.GetComponent<AirStrikeJet>().Damage = 40.0f;
            instance.transform.parent = gameObject.transform.parent;
        }

        if (targets.Count > 1)
        {
            instance2 = Instantiate(Resources.Load("Prefabs/Jet"), transform.position + CameraObject.transform.forward * (-100 + Random.Range(-10, -20)) + Vector3.up * (height + Random.Range(10, 20)) + Vector3.right * Random.Range(10, 20), transform.rotation) as GameObject;
            instance2.GetComponent<AirStrikeJet>().targetShip = targets[1];
            instance2.GetComponent<AirStrikeJet>().Damage = 40.0f;
            instance2.transform.parent = gameObject.transform.parent;
        }

        if (targets.Count > 2)
        {
            instance3 = Instantiate(Resources.Load("Prefabs/Jet"), transform.position + CameraObject.transform.forward * (-100 + Random.Range(-10, -20)) + Vector3.up * (height + Random.Range(-10, -20)) + Vector3.right * Random.Range(-10, -20), transform.rotation) as GameObject;
            instance3.GetComponent<AirStrikeJet>().targetShip = targets[2];
            instance3.GetComponent<AirStrikeJet>().Damage = 40.0f;
            instance3.transform.parent = gameObject.transform.parent;
        }
    }
}
