/*
 * Moves a rocket or bullet forward each frame, steering it toward the player tank. On collision it
 * spawns an explosion, destroys itself and applies damage according to what it struck. The player
 * tank also gets camera shake and a random push. Enemy units take damage and, where they have a
 * navigation agent, are sent toward the player's position; SAM sites only take damage.
 */
using System;
using UnityEngine;

public class HelicpoterRocketScript : MonoBehaviour
{

    public GameObject explosionParticle;
    public float damage = 3;
    public float acceleration;
    public float timeOut = 5.0f;
    public float thrust = 4;
    public float lerpFactor;
    public GameObject target;
    public GameObject target2;
    public bool IsBullet;
    public bool isGuided;

    // Use this for initialization
    void Start()
    {
        acceleration = 0.7f;
        // Every instance homes on the player tank, whoever fires it.
        target = GameObject.FindGameObjectWithTag("PlayerTank");
    }

    /// <summary>
    /// Inside this method, the parameter named target hides the target field.
    /// </summary>
    void OnCollisionEnter(Collision target)
    {
        // Hits on anything under a root named Helicopter_01, and on other rockets, are ignored, so
        // the rocket flies on.
        if (target.transform.root.name == "Helicopter_01") return;

        if (target.gameObject.CompareTag("Rocket"))
        {
            return;
        }

        if (gameObject.transform != null)
        {

            // Only the first contact is used, and the explosion is turned so its up axis follows
            // the surface normal.
            ContactPoint point = target.contacts[0];

            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, point.normal);

           

            if (!IsBullet)
                Instantiate(explosionParticle, point.point, rotation);



            // Destroy takes effect at the end of the frame, so the damage code below still runs.
            KillObject();



            if (target.gameObject.CompareTag("PlayerTank"))
            {
                if (!IsBullet)
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().hitShakeCamera();

                target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
                // Random.Range(0,10) with ints gives 0 to 9, so each axis gets +0.7 or -0.7 with
                // even odds. Multiplied by 5,000,000, that is 3.5 million per axis.
                target.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(0, 10) % 2 == 0 ? 0.7f : -0.7f, 0, UnityEngine.Random.Range(0, 10) % 2 == 0 ? 0.7f : -0.7f) * 5000000, ForceMode.Impulse);
            }
            else if (target.gameObject.CompareTag("EnemyTank") || target.gameObject.CompareTag("enemy") || target.gameObject.CompareTag("heli"))
            {

                if (target.transform.root.gameObject.name == "Helicopter_01")
                {
                    target.gameObject.GetComponent<HealthController>().getHitWithDamage(60);
                    if (target.gameObject.GetComponent<HealthController>().health <= 0)
                    {
                        target.gameObject.GetComponent<EnemyCopterScript>().playDeathAnimation();
                    }
                }
                target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
                print(damage);
                print(target.gameObject.GetComponent<HealthController>().health);

                GameObject obj = GameObject.FindGameObjectWithTag("PlayerTank");
                if (obj != null)
                {
                    Vector3 enemyPosition = obj.transform.position;
                    try
                    {
                        // If no NavMeshAgent is found, agent is null and reading enabled throws;
                        // the empty catch lets the hit finish.
                        NavMeshAgent agent = target.gameObject.GetComponentInParent<NavMeshAgent>();
                        if (agent.enabled)
                            agent.SetDestination(enemyPosition);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else if (target.transform.root.gameObject.CompareTag("EnemyTank"))
            {
                // Covers untagged child parts of an enemy tank by damaging the HealthController on
                // its root.
                target.transform.root.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);

                GameObject obj = GameObject.FindGameObjectWithTag("PlayerTank");

                if (obj != null)
                {
                    Vector3 enemyPosition = obj.transform.position;
                    try
                    {
                        NavMeshAgent agent = target.gameObject.GetComponentInParent<NavMeshAgent>();
                        if (agent.enabled)
                            agent.SetDestination(enemyPosition);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else if (target.gameObject.CompareTag("SAM"))
            {
                target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
            }
        }
    }

    void KillObject()
    {
        // The legacy particle trail stops emitting and is set to destroy itself once its particles
        // die. DetachChildren keeps it alive after the rocket is destroyed.
        ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
        if (emitter != null) emitter.emit = false;

        ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
        if (animator != null) animator.autodestruct = true;

        gameObject.transform.DetachChildren();
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is thrust times 20 units per second, so a thrust of 4 gives 80.
        transform.Translate(Vector3.forward * thrust * Time.deltaTime * 20);
        if (target != null)
        {
           
            Vector3 targetAngle = Quaternion.LookRotation(target.transform.position - transform.position).eulerAngles;

            // lerpFactor is a fixed fraction per frame: 0 never turns, 1 snaps straight to the
            // target, and values in between turn faster at higher frame rates.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(targetAngle), lerpFactor);
        }
    }

   
}
