/*
 * Makes a soldier turn toward a player tank inside its trigger and fire its rocket controllers.
 * OnTriggerEnter starts a coroutine that ticks every 0.5 s while the tank stays inside. On each
 * tick the soldier faces the tank, and it fires once check is set, tankHealth is at or below zero
 * and the accumulated time has reached reloadTime. fireRocket fires every controller and, when one
 * enemy remains, logs whether a raycast hit would finish an EnemyTank or SAM.
 */
using UnityEngine;
using System.Collections;

public class soldiertutorial : MonoBehaviour
{

    public HealthController tankHealth;
    public Animator anim;
    Collider collision;
    bool isTriggerStay;
    public Transform target;
    public HelicopterRocketController[] rocketControllers;
    public float reloadTime = 0.3f;
    public float time;
    public GameObject motor;
    float deltatime = 0;
    AudioSource asource;
    /// <summary>
    /// Cleared just before firing and set back to true at the end of fireRocket.
    /// </summary>
    bool check = true;

    // Use this for initialization
    void Start()
    {
        asource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Only colliders tagged PlayerTank start the firing loop. Each such enter restarts the loop,
    /// and leaving ends it.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "PlayerTank")
        {
            collision = col;
            isTriggerStay = true;
            // The string form of StopCoroutine only stops coroutines that were started by the same
            // name, so both calls must use the same string for a re-entry to replace the running
            // loop.
            StopCoroutine("OnTriggerStayDelay");
            StartCoroutine("OnTriggerStayDelay");
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "PlayerTank")
            isTriggerStay = false;
    }
    IEnumerator OnTriggerStayDelay()
    {
        while (isTriggerStay)
        {
            if (collision.gameObject.tag == "PlayerTank")
            {
                target = collision.gameObject.transform;
                // Each pass adds the 0.5 s it waits.
                deltatime += 0.5f;
                // With the default reloadTime of 0.3, the first tick already reaches 0.5, so
                // firing happens on the first tick where the health test holds; deltatime then
                // restarts from 0.
                if (check && tankHealth != null && tankHealth.health <= 0 && deltatime >= reloadTime)
                {

                    check = false;
                    deltatime = 0f;
                    fireRocket();
                    asource.Play();
                    anim.SetInteger("Anim", 2);
                }
            }
            transform.LookAt(target);
            yield return new WaitForSeconds(0.5f);
        }
        yield return null;
    }

    public void fireRocket()
    {
        if(name == "SoldierPrefab")
        {
            target = null;
        }
        if (gameObject.CompareTag("PlayerTank"))
        {

            FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
        }
        foreach (HelicopterRocketController rocketController in rocketControllers)
        {
            RaycastHit hit;
            Vector3 fwd = new Vector3(0, 0, 100);
            fwd = rocketController.transform.TransformDirection(fwd);
            Debug.DrawLine(rocketController.transform.position, fwd * 1000);

            // The Tank3DLevelController is looked up anew for every controller, and the raycast
            // runs only when exactly one enemy remains.
            if ((FindObjectOfType<Tank3DLevelController>().RemainingEnemies() == 1) && (Physics.Raycast(rocketController.transform.position, fwd, out hit)))
            {
                if (hit.collider.CompareTag("EnemyTank") || hit.collider.CompareTag("SAM"))
                {
                    // Predicts a kill from current health minus this rocket's damage: health 30
                    // and damage 40 gives -10, which logs.
                    if (hit.collider.GetComponentInChildren<HealthController>().health - rocketController.damage <= 0)
                    {
                        print(hit.collider.name);
                        Debug.Log("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
                        
                    }
                }
            }
            rocketController.fire();
        }
        check = true;
    }
}
