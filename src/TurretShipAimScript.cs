/*
 * Each late frame casts a 150-unit ray along the object's forward axis. A hit on an object tagged
 * EnemyTank or SAM becomes the static target shared by all instances, and it counts as targeted
 * unless it is named boy. A timer drops the targeted state 0.2 s after the last such hit, parking
 * the aim sprite and clearing the static target that getTargettedShip returns. Before the ray,
 * Aim2 places a second aim sprite over the first visible helicopter within a squared-distance
 * band, or parks it.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class TurretShipAimScript : MonoBehaviour
{
    /// <summary>
    /// Seconds since the ray last hit a tagged object; the timer resets to 0 on every such hit.
    /// </summary>
    private float targetRetireTime = 0;
    private Camera MainCameraObject;
    public GameObject AimSprite;
    public bool isTargeted = false;
    private float resetTime = 0.2f;
    ArrayList HelicoptersList;
    /// <summary>
    /// Compared against squared distance, so 27750 means about 166.6 units.
    /// </summary>
    public float MAXdistance = 27750;
    float MINdistance;
    float MINdistance_HELICOPTER;
    private Vector3 screenPos;
    public GameObject touchcontrol;
    GameObject AirAimSprite;
    public GameObject tutorial2;
    /// <summary>
    /// Static, so with several instances the last one to write wins.
    /// </summary>
    private static GameObject targetShip;
    public GameObject toFollow;
    public GameObject arrow;
    bool isDone = false;
    // Use this for initialization
    void Start()
    {
        targetRetireTime = 0;
        isTargeted = false;
        MainCameraObject = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        HelicoptersList = new ArrayList();
        AirAimSprite = GameObject.FindGameObjectWithTag("Aim2");
        UpdateList();
    }


    void LateUpdate()
    {
        Aim2();
        targetRetireTime += Time.deltaTime;
        RaycastHit hit;
        // Raycast ignores the length of the direction, so the factor of 150 only sets how long the
        // debug ray is drawn.
        Vector3 forward = gameObject.transform.TransformDirection(Vector3.forward) * 150;
        Debug.DrawRay(gameObject.transform.position, forward);

        if (Physics.Raycast(gameObject.transform.position, forward, out hit, 150))
        {
            if (hit.collider.gameObject.CompareTag("EnemyTank") || hit.collider.gameObject.CompareTag("SAM"))
            {
                screenPos = MainCameraObject.WorldToScreenPoint(hit.collider.gameObject.transform.position);
                targetRetireTime = 0;
                // A hit on boy still sets targetShip, but unless targeting was already on, the
                // else branch below clears it again in the same frame.
                if (hit.collider.gameObject.name != "boy")
                {
                    isTargeted = true;
                }
                targetShip = hit.collider.gameObject;
            }
        }
        if (targetRetireTime > resetTime)
        {
            targetRetireTime = 0;
            isTargeted = false;
        }
        if (isTargeted)
        {
            // The tutorial hand-off runs only when arrow is unassigned and both tutorial2 and
            // touchcontrol are set.
            if (arrow != null)
            {
            }
            else if (tutorial2 != null && touchcontrol != null)
            {
                toFollow.GetComponent<JoyStickNew.CameraFollowExample>().enabled = false;
                touchcontrol.SetActive(false);
            }
        }
        else
        {
            // Local (-200, 0, 0) is the resting spot used whenever nothing is aimed at.
            AimSprite.transform.localPosition = new Vector3(-200, 0, 0);
            targetShip = null;
        }
    }

    public void UpdateList()
    {

    }
    public void Aim2()
    {

        // Stops at the first match, so list order decides which helicopter is marked.
        if (HelicoptersList.Count > 0)
        {
            foreach (GameObject go in HelicoptersList)
            {
                if (IsVisible(go))
                {
                    float distanceSqr;
                    Vector3 offset;

                    offset = go.transform.position - transform.position;
                    distanceSqr = offset.sqrMagnitude;

                    // Comparing squared distances skips a square root; MINdistance_HELICOPTER
                    // stays at its default 0 here.
                    if (distanceSqr < MAXdistance && distanceSqr > MINdistance_HELICOPTER)
                    {
                        SetAim(go);
                        return;
                    }
                }
            }
        }

        SetAim(null);
    }
    bool IsVisible(GameObject go)
    {
        // Each listed object needs a Renderer on itself or a child.
        return go.GetComponentInChildren<Renderer>().isVisible;
    }
    /// <summary>
    /// If the sprite is missing, this retries the tag lookup instead of placing it, so a later
    /// frame can use it.
    /// </summary>
    public void SetAim(GameObject go)
    {
        if (go && AirAimSprite != null)
        {

            Vector3 Aim2Pos = MainCameraObject.WorldToScreenPoint(go.transform.position);
            // The screen depth is dropped; only the pixel x and y are used.
            AirAimSprite.transform.localPosition = new Vector2(Aim2Pos.x, Aim2Pos.y);
        }
        else if (AirAimSprite != null)
        {
            AirAimSprite.transform.localPosition = new Vector3(-200, 0, 0);
        }
        else
        {
            AirAimSprite = GameObject.FindGameObjectWithTag("Aim2");
        }
    }
    public static GameObject getTargettedShip()
    {
        return targetShip;
    }

}
