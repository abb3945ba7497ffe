/*
 * Drives an enemy that chases the player on the nav mesh every frame and fires all its rocket
 * controllers when fireRocket is called. Objects named SoldierPrefab turn to face the player, and
 * others spin their motor part. A coroutine started in Start counts time; once check is set and
 * reloadTime has passed, it clears check and pauses for a second. fireRocket sets check again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelicopterFireTutorial : MonoBehaviour
{
    public HelicopterRocketController[] rocketControllers;
    public GameObject player;
    public Transform target;
    public float time;
    public GameObject motor;
    private NavMeshAgent agent;
    private Transform defaultPosition;
    private float deltatime;
    private bool check = true;
    public float reloadTime = 0.3f;
    private Collider collision;
    private bool isTriggerStay;
	


    // Use this for initialization
    void Start()
    {
		// Requires an object tagged PlayerTank at start; it is used here only to set the initial
		// facing.
		this.transform.LookAt (GameObject.FindGameObjectWithTag ("PlayerTank").transform.position);
        agent = GetComponent<NavMeshAgent>();
        // Stores a reference to this object's own transform, not a copy of its position, so
        // setDeafult points target at wherever this object is at that moment.
        defaultPosition = transform;
        isTriggerStay = true;
        StartCoroutine(OnTriggerStayDelay());
        deltatime = reloadTime;


    }

    // Update is called once per frame
    void Update()
    {
        if (this.name != "SoldierPrefab")
        {
			
            // Spins 1000 degrees per second about the local up axis.
            motor.transform.Rotate(Vector3.up * Time.deltaTime * 1000);
        }
        else
        {
            transform.LookAt(player.transform.position);
        }
		// The destination is refreshed every frame to the player's current position.
		agent.SetDestination (player.transform.position);
    }

    void setDeafult()
    {
        target = defaultPosition;
    }

    void OnTriggerEnter(Collider col)
    {

    }

    IEnumerator OnTriggerStayDelay()
    {
        while (isTriggerStay)
        {
            deltatime += Time.deltaTime;
            // With reloadTime 0.3: after check is set, the first frame that brings deltatime to
            // 0.3 or more clears check, resets the timer and waits one second.
            if (check && deltatime >= reloadTime)
            {
                check = false;
                deltatime = 0;
                yield return new WaitForSeconds(1);
            }
            yield return null;
        }
        yield return null;
    }

    void OnTriggerExit(Collider collision)
    {

    }

    public void fireRocket()
    {
        if (this.name == "SoldierPrefab")
        {
            target = null;
        }

        if (this.gameObject.CompareTag("PlayerTank"))
        {
            FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
        }

        foreach (HelicopterRocketController rocket in rocketControllers)
        {
            /////////////////////////////////////////////////////////////////////////////
            ///Logic For kill shot
            RaycastHit hit;

            Vector3 fwd = new Vector3(0, 0, 100);
            fwd = rocket.transform.TransformDirection(fwd);
            Debug.DrawLine(rocket.transform.position, fwd * 1000);
            // The kill-shot check runs only when the level controller reports exactly one enemy
            // left.
            if (FindObjectOfType<Tank3DLevelController>().RemainingEnemies() == 1)
            { 
                if(Physics.Raycast (rocket.transform.position, fwd, out hit))
                {

                    if (hit.collider.CompareTag("EnemyTank") || hit.collider.CompareTag("SAM"))
                    {
                        // A hit counts as a kill shot when the rocket's damage would bring health
                        // to zero or below, e.g. health 3 and damage 3. It is only logged and does
                        // not change the firing.
                        if(hit.collider.GetComponentInChildren<HealthController>().health - rocket.damage <= 0)
                        {
                            print(hit.collider.name);
                            Debug.Log("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
                        }
                    }
                    
                    
                }
                
            }

            /////////////////////////////////////////////////////////////////////////////

            rocket.fire();
        }
        check = true;

    }

}
