/*
 * Drives an enemy that turns toward the player tank and closes in along the z axis while it has a
 * target, and fires its rocket controllers on a counter when it has none. The target is taken from
 * the PlayerTank tag at start and refreshed by trigger contact. Entering the trigger starts a
 * coroutine that reassigns the target every 0.2 seconds until exit clears isTriggerStay.
 */
using UnityEngine;
using System.Collections;


public class HelicpoterMoving : MonoBehaviour
{

    public Transform target;

    public int moveSpeed;
    public int rotationSpeed;
    public int maxdistance;
    private GameObject player;
    public HelicopterRocketController[] rocketControllers;
    public float reloadTime;
    public float deltatime;
    private Transform myTransform;
    Collider collision;
    bool isTriggerStay;

    void Awake()
    {
        // Because the counter starts at 5, the first shot comes as soon as the target is lost if
        // reloadTime is 5 or less.
        deltatime = 5;
        myTransform = gameObject.transform;
    }
    // Use this for initialization
    void Start()
    {
        GameObject tankobj = GameObject.FindGameObjectWithTag("PlayerTank");
        target = tankobj.transform;
        maxdistance = 200;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            transform.LookAt(target.position);

            // Only z distance counts. With the target at z 500 and this object at z 250, the gap
            // of 250 exceeds 200 and it moves forward, whatever the x gap.
            float distance = target.position.z - myTransform.position.z;
            if (Mathf.Abs(distance) > maxdistance)
            {
                myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
                Debug.LogError(myTransform.position);
            }
        }
        else
        {
            if (deltatime >= reloadTime)
            {
                deltatime = 0;
                fireRocket();

            }
        }


        // Grows by Time.timeScale per frame, not by seconds, so reloadTime is a frame count at
        // normal speed: a reloadTime of 60 fires every 60 frames.
        deltatime += Time.timeScale;
    }

    void setDeafult()
    {
    }

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "PlayerTank")
        {
            collision = col;
            isTriggerStay = true;
            // Each entry starts another coroutine, and all of them end once exit clears
            // isTriggerStay.
            StartCoroutine(OnTriggerStayDelay());
        }
    }

    IEnumerator OnTriggerStayDelay()
    {
        while (isTriggerStay)
        {
            if (collision.gameObject.tag == "PlayerTank")
            {
                target = collision.gameObject.transform;

                if (name == "SoldierPrefab")
                {
                    transform.LookAt(GameObject.FindGameObjectWithTag("PlayerTank").transform.position);
                }
                yield return new WaitForSeconds(0.2f);

            }
            // Yields a frame on every pass, so a collider without the tank tag cannot spin the
            // loop within one frame.
            yield return null;
        }

    }

    void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag == "PlayerTank")
        {
            setDeafult();
            isTriggerStay = false;
        }

    }

    public void fireRocket()
    {
        if (name == "SoldierPrefab")
        {
            // Clearing the target moves this object onto Update's firing branch.
            target = null;

        }

        foreach (HelicopterRocketController r in rocketControllers)
        {
            RaycastHit hit;
            Vector3 forward = new Vector3(0, 0, 100);
            forward = r.transform.TransformDirection(forward);
            
            Debug.DrawLine(r.transform.position, forward * 1000);

            // Only logs, and only when one enemy is left and the ray hit would kill it; the rocket
            // fires either way.
            if (FindObjectOfType<Tank3DLevelController>().RemainingEnemies() == 1
                && Physics.Raycast(r.transform.position, forward, out hit))
            {
                if (hit.collider.CompareTag("EnemyTank") || hit.collider.CompareTag("SAM"))
                {
                    if (hit.collider.GetComponentInChildren<HealthController>().health - r.damage <= 0)
                    {
                        print(hit.collider.name);
                        Debug.Log("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
                    }
                }
            }
            r.fire();
        }
    }
}
