/*
 * Moves a projectile straight ahead every frame and, when it has a target, turns it almost fully
 * toward that target each frame. On its first collision with something other than another rocket
 * or the player tank, it spawns an explosion unless it is a bullet and destroys itself. It then
 * applies damage to the struck object according to its tag, and struck enemies are sent toward the
 * player. locateTarget and findnearestTarget pick the nearest enemy root in a cone ahead, and
 * isTransformer replaces a transformer enemy with whichever part is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuidedRocket : MonoBehaviour {

	// Use this for initialization

	public GameObject explosionParticle;
	public float damage = 3f;
	public float timeOut = 5f;
	public float thrust = 4f;
	public float acceleration;
	public float lerpFactor;
	public GameObject target;
	public GameObject target2;
	public bool IsBullet, isGuided;

	/// <summary>
	/// Overrides the inspector values of acceleration and lerpFactor; a target assigned beforehand
	/// is passed through isTransformer.
	/// </summary>
	void Start () { 
		acceleration = 0.7f; 
		if (target == null) {
		} else {
			target = isTransformer(target);
		}
		lerpFactor = 0.99f;
	}  

	void OnCollisionEnter(Collision target) { 
		// Rockets pass through one another, and nothing whose hierarchy root is tagged PlayerTank
		// is hit.
		if (target.gameObject.CompareTag("Rocket"))
		{
			return;
		}
		if (target.transform.root.gameObject.CompareTag("PlayerTank")) {
			return;
		}
		if (gameObject) {

			ContactPoint contact = target.contacts[0];
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
			if (!IsBullet) {
				Instantiate(explosionParticle, contact.point, rot);
			}
			// Destroy is deferred to the end of the frame, so the damage code below still runs.
			KillObject ();

			if (target.gameObject.CompareTag ("PlayerTank")) {
				if (!IsBullet) {
					GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraEffects> ().hitShakeCamera ();
				}
				target.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);
				// Each axis gets +0.7 or -0.7 depending on whether Random.Range(0,10) is even or
				// odd, and the result is scaled by 5,000,000 as an impulse, e.g. (0.7, 0, -0.7) ×
				// 5e6.
				target.rigidbody.AddForce (new Vector3 (UnityEngine.Random.Range (0, 10) % 2 == 0 ? 0.7f : -0.7f, 0, UnityEngine.Random.Range (0, 10) % 2 == 0 ? 0.7f : -0.7f) * 5000000f, ForceMode.Impulse);
			} else if (target.gameObject.CompareTag ("EnemyTank") || target.gameObject.CompareTag ("enemy") || target.gameObject.CompareTag ("heli")) {
				// A helicopter first takes 60 extra damage and plays its death animation if that
				// drops its health to zero; it then also takes the normal damage below.
				if (target.gameObject.transform.root.gameObject.name == "Helicopter_01") {
					target.gameObject.GetComponent<HealthController> ().getHitWithDamage (60);
					if(target.gameObject.GetComponent<HealthController> ().health <=0){
						target.gameObject.GetComponent<EnemyCopterScript>().playDeathAnimation();
					}
				}
				target.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);

				GameObject playerTank = GameObject.FindGameObjectWithTag ("PlayerTank");
				if (playerTank != null) {
					Vector3 playerPosition = playerTank.transform.position;
					try {
					// The agent is looked up on the object or a parent. The try block swallows the
					// exception raised when there is no agent, and damage has already been applied
					// by then.
					if (target.gameObject.GetComponentInParent<NavMeshAgent> ().enabled) {
							target.gameObject.GetComponentInParent<NavMeshAgent> ().SetDestination (playerPosition);

					   }
					} catch (Exception) {
					}
				}
			} else if (target.gameObject.transform.root.gameObject.CompareTag ("EnemyTank")) {
				// A child collider of an enemy tank sends damage to the HealthController on the
				// root.
				target.gameObject.transform.root.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);

				GameObject playerTank = GameObject.FindGameObjectWithTag ("PlayerTank");
				if (playerTank != null) {
					Vector3 playerPosition = playerTank.transform.position;
					try {
					if (target.gameObject.GetComponentInParent<NavMeshAgent> ().enabled)
						target.gameObject.GetComponentInParent<NavMeshAgent> ().SetDestination (playerPosition);
					} catch (Exception) {
					}
				}
			} else if (target.gameObject.CompareTag ("SAM")) {
				target.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);
			}
		}
	}

	void KillObject()
	{ 
		ParticleEmitter m_emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		if(m_emitter!=null)
			m_emitter.emit = false;
		ParticleAnimator m_animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		if(m_animator!=null)		
			m_animator.autodestruct = true;
		// Detaching children before Destroy keeps attached smoke and trails alive; an autodestruct
		// particle animator then removes itself once its particles finish.
		transform.DetachChildren();
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
		// Speed is thrust × 20 units per second, so the default thrust of 4 gives 80.
		transform.Translate(Vector3.forward * thrust * Time.deltaTime*20); 
		if (target != null) {

			Vector3 rot = (Quaternion.LookRotation(target.transform.position - transform.position)).eulerAngles;
			// With lerpFactor 0.99, each frame covers 99% of the remaining turn, so the rocket
			// points at the target almost instantly.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rot), lerpFactor);
		}
	}

	GameObject locateTarget() {
		// The sphere has radius 100 and is centred 20 units ahead, so it reaches 120 units forward
		// and 80 units behind.
		Collider[] enemies = Physics.OverlapSphere(transform.position+transform.forward*20, 100);
		GameObject[] targets = new GameObject[enemies.Length];
		for(int i =0 ; i<targets.Length ; i++){
			targets[i] = enemies[i].gameObject;
		}
		return findnearestTarget (targets);
	}

	GameObject findnearestTarget(GameObject[] candidates) {
		List<GameObject> suitableTargets = new List<GameObject>();  
		foreach (GameObject go in candidates) {  
			Debug.LogError ("Current1 :" + go.transform.root.gameObject);
			float angle = Vector3.Angle (transform.forward, go.transform.position - transform.position);
			// Only colliders within 30 degrees of the heading count, and only if their root is
			// named Transformer, EnemyTank or EnemyBot-1. The root is what gets stored, so one
			// enemy can appear more than once.
			if (angle < 30) {
				if (go.transform.root.gameObject.name == "Transformer" || go.transform.root.gameObject.name == "EnemyTank" || go.transform.root.gameObject.name == "EnemyBot-1") {
					suitableTargets.Add (go.transform.root.gameObject);
					Debug.LogError ("Current :" + go.transform.root.gameObject);
				}
			}
		}

		if (suitableTargets.Count > 0) {
			GameObject nearestTarget = suitableTargets [0];
			foreach (GameObject go in suitableTargets) {
				// The strict less-than keeps the earlier entry when two distances tie.
				if (Mathf.Abs ((go.transform.position - transform.position).magnitude) < Mathf.Abs ((nearestTarget.transform.position - transform.position).magnitude)) {
					nearestTarget = go;
				}
				Debug.LogError (nearestTarget);
			}
			return isTransformer (nearestTarget);
		} else {
			return null;
		}
	}

	GameObject isTransformer(GameObject suitableTarget) {

if (suitableTarget != null && suitableTarget.name == "Transformer" ){
			// If HIPS is active, the root stays the target. Otherwise, if FlyingBot is active, its
			// follow child is aimed at instead. If neither is active, the root is returned.
			if (suitableTarget.gameObject.transform.Find ("HIPS").gameObject.activeSelf) {
				return suitableTarget;
			} 
			if (suitableTarget.gameObject.transform.Find ("FlyingBot").gameObject.activeSelf) {
				suitableTarget = suitableTarget.gameObject.transform.Find ("FlyingBot").gameObject;
				return suitableTarget.gameObject.transform.Find ("follow").gameObject;
			}
		}

		return suitableTarget;
	}
}
