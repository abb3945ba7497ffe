/*
 * Drives the player tank from one CNJoystick. OnMove stores each drag vector, and Update consumes
 * it once per frame and then zeroes it, so the stick acts only on frames that received a move
 * event. Tutorial and level flags mask axes first. The y axis then drives forward or backward,
 * while the x axis turns the turret by accumulating a world yaw in turretY. Turret turns are also
 * broadcast through static actions, and the engine, idle and turret sounds follow the stick.
 */
using UnityEngine;

public class SingleJoyStickController : MonoBehaviour {
    private const float touchForce = 0.1f;
    private const float touchX = 60.0f;
    private const float touchY = 50.0f;

    private const float turretTorque = 18.0f;
    public CNJoystick joystick;
    /// <summary>
    /// Static, so subscribers hear turret turns from any instance. Each one receives that frame's
    /// yaw change, negative for left.
    /// </summary>
    public static System.Action<float> OnTurnTurretLeft = null;
    public static System.Action<float> OnTurnTurretRight;
    public AudioSource turretRotate;
    bool isTurretRotate;

    public TankController Tank;

    public GameObject TankBody;

    private GameObject turret;
    /// <summary>
    /// World yaw of the turret, seeded in Start. Rebuilding the turret angles from it keeps the
    /// turret facing the same way while the hull turns.
    /// </summary>
    private float turretY;

    public bool IsLeftRightMoveAlowed = true;

	[Range(0,1f)]
	public float angularThreshold;

    void OnFingerLifted() {
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means a disabled controller
        // receives no drags.
        joystick.JoystickMovedEvent += OnMove;
        joystick.FingerLiftedEvent += OnFingerLifted;
    }

    void OnDisable()
    {
        joystick.JoystickMovedEvent -= OnMove;
        joystick.FingerLiftedEvent -= OnFingerLifted;
    }

    void OnMove(Vector3 dragVector)
    {
        DragVector = dragVector;
    }

    public AudioSource aSourceIdle;
    Vector3 DragVector;
    private float PreviousY = 0;
    private float PreviousX = 0;
    private float DirectionX;
    private float DirectionY;


    private void Start() {
        turret = Tank.TankTurret;
        turretY = turret.transform.rotation.eulerAngles.y;
        soundManager = FindObjectOfType<Tank3DSoundManager>();
    }

    Tank3DSoundManager soundManager;


    float lastDragY;

    float lastDragX;

    /// <summary>
    /// Static, so all instances share and overwrite one flag.
    /// </summary>
    static bool isMoving = false;
	private Vector3 prevRotation;
    private void Update() {
        
        if (Tank3DGamePlayTutorial.HaltMovement) DragVector = new Vector3(DragVector.x, 0, DragVector.z);
        // Sideways input is blocked only while IsLeftRightMoveAlowed is false and
        // getClearedLevel() returns less than 1.
        if (!IsLeftRightMoveAlowed && PreferenceManager.getClearedLevel() < 1) DragVector = new Vector3(0, DragVector.y, DragVector.z);
        if (Tank3DGamePlayTutorial.HaltRotation) DragVector = new Vector3(0, DragVector.y, DragVector.z);
        if (Tank3DGamePlayTutorial.HaltLeftRotation && DragVector.x < 0) DragVector = new Vector3(0, DragVector.y, DragVector.z);
        if (Tank3DGamePlayTutorial.HaltRightRotation && DragVector.x > 0) DragVector = new Vector3(0, DragVector.y, DragVector.z);


        #region temp


        // The engine sound fades toward silence only when the y drag is unchanged from last frame
        // and within ±0.1. Otherwise TankMove plays and fades toward full volume at a rate of
        // Time.deltaTime.
        if(lastDragY == DragVector.y && lastDragY < touchForce && lastDragY > -touchForce) {
            soundManager.TankMove.volume = Mathf.Lerp(soundManager.TankMove.volume, 0.0f,Time.deltaTime);
        } else {
            soundManager.Play(Tank3DSoundManager.Sound.TankMove);
            soundManager.TankMove.volume = Mathf.Lerp(soundManager.TankMove.volume, 1, Time.deltaTime);
        }

        lastDragY = DragVector.y;


        #endregion


        if(DragVector.magnitude < touchForce) {
            if(turretRotate!=null && turretRotate.isPlaying) {
                turretRotate.Stop();
            }
			if (aSourceIdle != null && !aSourceIdle.isPlaying)
			{
				aSourceIdle.Play();
			}

			isMoving = false;
			Tank.setIdle();
            // The turret takes the hull's current pitch and roll with its own stored yaw, so it
            // tilts with the ground without turning with the hull.
            turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
            turret.transform.localEulerAngles = new Vector3(turret.transform.localRotation.eulerAngles.x, turret.transform.localRotation.eulerAngles.y, turret.transform.localRotation.eulerAngles.z);

        } else {

			if (aSourceIdle != null && aSourceIdle.isPlaying)
			{
				aSourceIdle.Stop();
			}

			// Forward needs y above 0.3 and backward needs y below -0.3. Between these and the 0.1
			// idle threshold the hull neither idles nor moves, though the turret can still turn.
			// Forward uses followTurret rather than moveForward.
			if (DragVector.y > 0.3) {
				Tank.followTurret();
				turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
				turret.transform.localEulerAngles = new Vector3(turret.transform.localRotation.eulerAngles.x, turret.transform.localRotation.eulerAngles.y, turret.transform.localRotation.eulerAngles.z);
				isMoving = true;
			}

			if (DragVector.y < -0.3) {
				Tank.moveBackward();
				turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
				turret.transform.localEulerAngles = new Vector3(turret.transform.localRotation.eulerAngles.x, turret.transform.localRotation.eulerAngles.y, turret.transform.localRotation.eulerAngles.z);

				isMoving = true;
			}



			lastDragX = DragVector.x;

            if(DragVector.x > 0) {
                // The yaw step is x × 18 × frame time, so a drag x of 1 at 60 fps adds about 0.3°,
                // roughly 18° per second.
                turretY = turretY + DragVector.x * turretTorque * Time.deltaTime;
                if(OnTurnTurretRight!=null)OnTurnTurretRight(DragVector.x * turretTorque * Time.deltaTime);
                if(turretRotate != null && !turretRotate.isPlaying) {
                    turretRotate.Play();
                }

                turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
                turret.transform.localEulerAngles = new Vector3(turret.transform.localRotation.eulerAngles.x, turret.transform.localRotation.eulerAngles.y, turret.transform.localRotation.eulerAngles.z);


            }

            if(DragVector.x < 0) {
                turretY = turretY + DragVector.x * turretTorque * Time.deltaTime;
                if(OnTurnTurretLeft!=null)OnTurnTurretLeft(DragVector.x * turretTorque * Time.deltaTime);
                if(turretRotate != null && !turretRotate.isPlaying) {
                    turretRotate.Play();
                }

                turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x, turretY, TankBody.transform.rotation.eulerAngles.z);
                turret.transform.localEulerAngles = new Vector3(turret.transform.localRotation.eulerAngles.x, turret.transform.localRotation.eulerAngles.y, turret.transform.localRotation.eulerAngles.z);

            }

		}

        // prevRotation is refreshed only once the turret yaw has moved more than angularThreshold
        // from it.
        if(Mathf.Abs(prevRotation.y - turret.transform.eulerAngles.y) > angularThreshold) {
            prevRotation = turret.transform.eulerAngles;
        }

        // Clearing the drag means the stick counts as no input on any frame in which OnMove has
        // not run again.
        DragVector = Vector3.zero;
	}

}
