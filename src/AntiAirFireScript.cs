/*
 * Each LateUpdate rebuilds the list of objects tagged "heli" and locks onto the first one that is
 * visible and in range, moving an aim sprite over it on screen. When none qualifies, target is
 * cleared and the sprite is parked far off screen. Start finds the aim sprite under an enemy
 * tank's health bar and the camera used for screen conversion. If there is no tagged enemy tank,
 * both stay unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class AntiAirFireScript : MonoBehaviour
{

    /// <summary>
    /// Read-only view of target, which AimAir and SetAim rewrite every frame.
    /// </summary>
    public GameObject _Target
    {
        get
        {
            return target;
        }
    }

    private float targetRetireTime;

    private List<GameObject> helicopters;

    private Camera MainCameraObject;
    private Vector3 screenPos;

    public GameObject AimSprite;
    public GameObject cTarget;
    public bool isTargeted;
    bool isLocked;
    public GameObject target;
    float resetTime = 0.2f;
    HelicopterRocketController _RocketCont;
    /// <summary>
    /// Compared with a squared distance, so 320000 means a range of about 566 units (sqrt 320000 ≈
    /// 565.7).
    /// </summary>
    float MAXdistance = 320000;
    float MINdistance;
    float MINdistance_HELICOPTER;
    // Use this for initialization
    void Start()
    {

        GameObject enemyTank = GameObject.FindGameObjectWithTag("EnemyTank");

        if (enemyTank == null)
            return;

        HealthController enemyHealth = enemyTank.GetComponentInChildren<HealthController>();

        if (enemyHealth == null)
            enemyHealth = enemyTank.GetComponent<HealthController>();


        if (enemyHealth != null)
            AimSprite = enemyHealth.HealthBarSlider.transform.parent.FindChild("Aim2").gameObject;

        targetRetireTime = 0;
        isTargeted = false;


        Camera[] cameras = GameObject.FindGameObjectWithTag("MainCamera").GetComponentsInChildren<Camera>();

        // If several child cameras are tagged cam, the last one found is kept.
        foreach (var c in cameras)
        {
            if (c.tag == "cam")
                MainCameraObject = c;
        }
        _RocketCont = GetComponentInChildren<HelicopterRocketController>();
        screenPos = new Vector3(-600, 0, 0);
    }
    void LateUpdate()
    {

        targetRetireTime += Time.deltaTime;

        // UpdateList must run first, because it creates the helicopters list that AimAir reads.
        UpdateList();
        AimAir();
    }

    public void SetAim(GameObject go)
    {
        if (go)
        {
            // Without an enemy tank at start there is no camera or sprite to place; the target
            // is still locked.
            if (MainCameraObject != null && AimSprite != null)
            {
                Vector3 mPos = MainCameraObject.WorldToScreenPoint(go.transform.position);
                // Screen pixel coordinates are written as the sprite's local position, shifted 2
                // pixels right.
                AimSprite.transform.localPosition = new Vector3(mPos.x + 2, mPos.y, 0);
            }
            target = go;
            isLocked = true;

        }
        else
        {
            if (AimSprite == null)
                return;
            // Moves the sprite far outside the view instead of disabling it.
            AimSprite.transform.localPosition = new Vector3(-60000, -10000, 0);
            isLocked = false;
        }




    }

    public void AimAir()
    {
        if (helicopters.Count > 0)
        {


            // Takes the first qualifying helicopter in the order the tag search returned, not the
            // nearest one.
            foreach (GameObject go in helicopters)
            {

                if (IsVisible(go))
                {

                    float currentDistance = (go.transform.position - transform.position).sqrMagnitude;

                    if (currentDistance < MAXdistance && currentDistance > MINdistance_HELICOPTER)
                    {
                        SetAim(go);
                        return;
                    }
                }
            }
        }

        target = null;
        SetAim(null);
    }

    private bool IsVisible(GameObject go)
    {
        // Works on the hierarchy root, so any tagged child resolves to its whole helicopter.
        GameObject actualSoldier = go.transform.root.gameObject;


        if (actualSoldier.name == "SoldierPrefabBlockyTank")
            return false;

        // Requires the root to have a CopterDetails child with a Renderer. Renderer.isVisible is
        // true when any camera renders it.
        if (actualSoldier.transform.FindChild("CopterDetails").gameObject.GetComponentInChildren<Renderer>().isVisible)
            return true;
        else
            return false;
    }

    public void UpdateList()
    {


        bool isVisible = false;
        helicopters = new List<GameObject>();


        GameObject[] soldiers = new GameObject[0];

        if (soldiers.Length != 0)
        {
            foreach (var go in soldiers)
            {
                if (IsVisible(go))
                {
                    isVisible = true;
                }
            }
        }

        // The list is rebuilt every frame, so destroyed or newly spawned helicopters are picked up
        // at once.
        GameObject[] tArray = GameObject.FindGameObjectsWithTag("heli");

        helicopters.Clear();
        helicopters.AddRange(tArray);
    }
}
