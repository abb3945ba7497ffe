/*
 * Fires one rocket per enable. The rocket climbs straight up to ShootHeight, then turns toward the
 * player while a warning disc is shown under the player, then flies on until it is destroyed or
 * falls below y = -10. After TimeBetweenFire the cannon enables every other cannon under the same
 * parent and disables itself, so sibling cannons take turns. IsFiring covers the span from launch
 * to impact, and Deactivate waits for it to clear before switching the object off.
 */
using UnityEngine;
using System.Collections;

public class Tank3DSAMCannon : MonoBehaviour {

	public GameObject BulletPrefab;
	public float ShootHeight;
	public float TimeBetweenFire;
	public float LaunchSpeed;
	public float StrikeSpeed;
	public GameObject FireEffect;

	private Transform Player;
	public Transform WarningDisc;
	private Transform Target;
	
	public GameObject Barrel;

    public bool IsFiring;

    public GameObject temp;
    void Start () {
        temp = GameObject.FindGameObjectWithTag("PlayerTank");
        if (temp != null)
        {
            Player = temp.transform;
        }

	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable()
    {
		StartCoroutine ("FireRoutine");
	}
	
	void OnDisable() {

	}

    IEnumerator FireRoutine()
    {
		float Recoil = 1;
		float RecoilTime = .25f;
        IsFiring = true;
        // Barrel recoil: the barrel drops 1 unit over 0.125 s, then tweens back up by 1 from
        // wherever it is at that moment.
        LeanTween.moveLocalY(Barrel, Barrel.transform.localPosition.y - Recoil, RecoilTime/2).setOnComplete(()=>{LeanTween.moveLocalY(Barrel, Barrel.transform.localPosition.y + Recoil, RecoilTime/2);});
        // Euler(-90, 0, 0) points the rocket's forward axis straight up, so the climb loop moves
        // it vertically.
        GameObject rocket = Instantiate(BulletPrefab, transform.position, Quaternion.Euler(Vector3.left * 90)) as GameObject;
        GameObject fireEffect = Instantiate(FireEffect, transform.position, Quaternion.Euler(Vector3.right*90)) as GameObject;

		Vector3 targetHeightVector = rocket.transform.position + Vector3.up * ShootHeight;
		float targetAttainedThreshold = 2;

        // HelicpoterRocketScript stays off during the climb.
        rocket.GetComponent<HelicpoterRocketScript>().enabled = false;
        // The climb ends once the rocket is within 2 units of the point ShootHeight above its
        // spawn.
        while(Vector3.Distance(rocket.transform.position,targetHeightVector) > targetAttainedThreshold)
        {
						rocket.transform.Translate (rocket.transform.forward * LaunchSpeed * Time.deltaTime, Space.World);
						yield return new WaitForEndOfFrame ();
		}

		rocket.transform.LookAt (Player);
		if(Player!=null)
		{
			WarningDisc.gameObject.SetActive(true);
			WarningDisc.GetComponent<Renderer>().enabled = true;
			WarningDisc.position = new Vector3(Player.transform.position.x,
					WarningDisc.position.y,
					Player.transform.position.z);
		}
        rocket.GetComponent<HelicpoterRocketScript>().enabled = true;
		// The loop also exits when the rocket has been destroyed, so the null check has to come
		// first.
		while (rocket != null && rocket.transform.position.y > -10) {
						rocket.transform.Translate (rocket.transform.forward * StrikeSpeed * Time.deltaTime, Space.World);
						yield return new WaitForEndOfFrame ();
				}
		WarningDisc.gameObject.SetActive(false);
        IsFiring = false;
		yield return new WaitForSeconds(TimeBetweenFire);
        // Each enabled sibling starts its own FireRoutine through OnEnable.
        EnableSiblingCannon();
	}

    private void EnableSiblingCannon()
    {
        Tank3DSAMCannon[] cannons = transform.parent.GetComponentsInChildren<Tank3DSAMCannon>();
        foreach(Tank3DSAMCannon cannon in cannons)
        {
            if(cannon != this) {
                cannon.enabled = true;
            }
        }
        this.enabled = false;
    }

    public void Deactivate() {
        StartCoroutine(DeactivateAfterFire());
    }

    private IEnumerator DeactivateAfterFire() {
        while(IsFiring) {
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }
}
