/*
 * Runs a scripted in-game tutorial. It listens for encounter-trigger and zoom events, shows hint
 * arrows and buttons animated with LeanTween, and sets static Halt flags that lock tank movement
 * or turret rotation. Start slides the text panel in and begins the joystick hint. Encounter 0
 * switches to the turret-left hint aimed at Tank1, and OnTargetAchieved then enables the fire
 * step. WaitTankKill polls an enemy's health every 2 seconds before the next step runs, and zoom
 * in and zoom out drive the Tank2 and Tank3 steps. SetText keeps a single typewriter text
 * coroutine running at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Tank3DGamePlayTutorial : MonoBehaviour {

	public Transform ButtonFire, ButtonZoom, ButtonPause;
	public Transform Tank1, Tank2, Tank3;
	public Transform TankEncounter1, TankEncounter2, TankEncounter3, TankEncounter0;
	/// <summary>
	/// The four Halt flags are static, so they outlive this component and can be read through the
	/// class name; OnDisable sets all of them back to false so they do not keep the tutorial's last
	/// values.
	/// </summary>
	public static bool HaltRotation;
	public static bool HaltLeftRotation;
	public static bool HaltRightRotation;
	public Transform ArrowAnimator;
	public Tank3DTurretRotationMonitor TurretMonitor;
	public TextMesh TutorialText;
	public Transform FireButton,ZoomButton;
    public Transform Left, Right, JoystickPressArrow,ZoomArrow;
	public Transform TutorialPanel;
	public GameObject firingButtonHud;
	public GameObject firingButtonArrow;
	public static bool HaltMovement = false;
	/// <summary>
	/// Becomes true once the zoom-out branch of OnZoomChanged has run, after which every further
	/// zoom event is ignored.
	/// </summary>
	private bool ZoomDone;
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps exactly one handler per enable cycle,
	/// so an event never runs a step twice.
	/// </summary>
	private void OnEnable() {
		
		Debug.LogError("Tutorial Enable");
		Tank3DEncounter.OnTankEncounter += OnTankEncounter;
		CameraEffects.OnZoomChanged += OnZoomChanged;
	}

	void OnDisable() {
		Tank3DEncounter.OnTankEncounter -= OnTankEncounter;
		CameraEffects.OnZoomChanged -= OnZoomChanged;

		HaltMovement = false;
		HaltRotation = false;
		HaltLeftRotation = false;
		HaltRightRotation = false;

	}

	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so these waits spread the intro over about
	/// 3.5 seconds before the joystick hint appears.
	/// </summary>
	IEnumerator Start() {
		ZoomButton.gameObject.SetActive(false);

		if (firingButtonHud != null)
			firingButtonHud.SetActive(false);
		if (firingButtonArrow != null)
			firingButtonArrow.SetActive(false);


		// Turret rotation stays locked from the start until encounter 0 clears this flag.
		HaltRotation = true;

		TutorialText.text = string.Empty;

		// Raising the panel by 300 and then tweening it down by 300 returns it to its authored
		// local position, so it appears to slide in from above.
		TutorialPanel.localPosition += Vector3.up * 300;
		yield return new WaitForSeconds(1);
		LeanTween.moveLocalY(TutorialPanel.gameObject, TutorialPanel.localPosition.y - 300, 1);
		yield return new WaitForSeconds(1);
		SetText("Use Joystick to maneuvre tank along the arrow trail");
		ButtonFire.gameObject.SetActive(false);
		ButtonZoom.gameObject.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		JoystickPressArrow.gameObject.SetActive(true);
		StartCoroutine(MoveJoystick());

	}

	/// <summary>
	/// Each loop takes 2.5 s: shrink for 0.5 s, move up 90 for 1.5 s, grow back for 0.5 s. The loop
	/// stops after encounter 0 deactivates the arrow.
	/// </summary>
	IEnumerator MoveJoystick() {
		while (JoystickPressArrow.gameObject.activeSelf) {
			LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one*0.7f, 0.5f).setOnComplete(() => {
				LeanTween.moveLocalY(JoystickPressArrow.gameObject, JoystickPressArrow.transform.localPosition.y + 90, 1.5f).setOnComplete(() => {
					LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one, 0.5f);
				});
			});
			yield return new WaitForSeconds(2.5f);
			// Moving back down by 90 undoes the upward tween so every cycle starts from the same
			// spot; without it the arrow would climb 90 units per loop.
			JoystickPressArrow.transform.localPosition = new Vector3(
				JoystickPressArrow.transform.localPosition.x,
				JoystickPressArrow.transform.localPosition.y - 90,
				JoystickPressArrow.transform.localPosition.z);
		}

	}
	/// <summary>
	/// Same pulse-and-slide pattern as MoveJoystick, sideways by 120. The Left loop runs first and
	/// the Right loop only after Left is deactivated; if Left is already inactive when this starts,
	/// only the Right hint plays.
	/// </summary>
	IEnumerator TurnJoystick() {
		while (Left.gameObject.activeSelf) {
			LeanTween.scale(Left.gameObject, Vector2.one*0.7f, 0.5f).setOnComplete(() => {
				LeanTween.moveLocalX(Left.gameObject, Left.transform.localPosition.x - 120, 1.5f).setOnComplete(() => {
					LeanTween.scale(Left.gameObject, Vector2.one, 0.5f);
				});
			});
			yield return new WaitForSeconds(2.5f);
			Left.transform.localPosition = new Vector3(
				Left.transform.localPosition.x + 120,
				Left.transform.localPosition.y,
				Left.transform.localPosition.z);
		}
		while (Right.gameObject.activeSelf) {
			Debug.LogError(FindObjectOfType<TurretAimScript>().target.name);
			// On each Right pass, if the aim script's target sits under a root object named
			// SoldierPrefab, movement and all turret rotation are locked.
			if (FindObjectOfType<TurretAimScript>().target.transform.root.name == "SoldierPrefab")
			{
				HaltMovement = true;
				HaltRightRotation = true;
				HaltRotation = true;
			}

			LeanTween.scale(Right.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() => {
				LeanTween.moveLocalX(Right.gameObject, Right.transform.localPosition.x + 120, 1.5f).setOnComplete(() => {
					LeanTween.scale(Right.gameObject, Vector2.one, 0.5f);
				});
			});
			yield return new WaitForSeconds(2.5f);
			Right.transform.localPosition = new Vector3(
				Right.transform.localPosition.x - 120,
				Right.transform.localPosition.y,
				Right.transform.localPosition.z);
		}
	}
	void Update () {

	}

	/// <summary>
	/// Id 0 starts the turret-left step. Id 1 hides its trigger and, if Tank1 is still alive, skips
	/// the rotation lessons and goes straight to firing. Other ids do nothing.
	/// </summary>
	void OnTankEncounter(int id) {
        Debug.LogError("ID = " + id);
		if (id == 0) {
			HaltMovement = true;
			HaltRotation = false;
			HaltRightRotation = true;

			TankEncounter0.gameObject.SetActive(false);
			TurretMonitor.gameObject.SetActive(true);
			JoystickPressArrow.gameObject.SetActive(false);
			SetText("Move the joystick leftwards to rotate turret to its left");
			Left.gameObject.SetActive(true);
			StartCoroutine(TurnJoystick());
			Tank3.gameObject.SetActive(true);
			TankEncounter1.gameObject.SetActive(true);
			FindObjectOfType<TurretAimScript>().TargetTank(Tank1);
		}
		if (id == 1) {
			TankEncounter1.gameObject.SetActive(false);
			// Unity's bool conversion on Tank1 is false once it is destroyed, so the short-circuit
			// keeps GetComponent from running on a destroyed object.
			if (Tank1 && Tank1.GetComponent<HealthController>().health>0) {
				ByPassLeftRightTurret();
			}
		}
	}
	/// <summary>
	/// Sets up the turret-right step against Tank2: movement and left rotation are locked, right
	/// rotation is freed. It is reached both from OnLeftDone and from a zoom-in.
	/// </summary>
	void OnTank2() {
		ZoomButton.gameObject.SetActive(false);
		ButtonZoom.gameObject.SetActive(false);
		ZoomArrow.gameObject.SetActive(false);
		FindObjectOfType<TurretAimScript>().TargetTank(Tank2);
		HaltMovement = true;
		HaltRotation = false;
		HaltRightRotation = false;
		HaltLeftRotation = true;

		TankEncounter0.gameObject.SetActive(false);
		TurretMonitor.gameObject.SetActive(true);
		JoystickPressArrow.gameObject.SetActive(false);
		SetText("Move the joystick rightwards to rotate turret to its right");
		Right.gameObject.SetActive(true);
		StartCoroutine(TurnJoystick());
		Tank3.gameObject.SetActive(true);
		TankEncounter1.gameObject.SetActive(true);
		FindObjectOfType<TurretAimScript>().TargetTank(Tank2);
	}
	/// <summary>
	/// Called from WaitTankKill(1) after Tank1 dies. It starts a ping-pong nudge on the Right arrow
	/// and then hands over to OnTank2.
	/// </summary>
	void OnLeftDone() {
		HaltMovement = true;
		HaltRotation = false;
		HaltRightRotation = false;
		Right.gameObject.SetActive(true);
		LeanTween.moveLocal(Right.gameObject, Right.localPosition + Vector3.right * 20, 0.5f).setLoopPingPong();
		SetText("Move the joystick rightwards to rotate turret to its right");
		OnTank2();
		GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick");
	}
	/// <summary>
	/// OnRightDone and OnRightDone2 differ only in the tank id passed to WaitTankKill: 1 chains on
	/// to OnLeftDone, 2 only logs.
	/// </summary>
	void OnRightDone() {
		Left.gameObject.SetActive(false);
		Right.gameObject.SetActive(false);
		TurretMonitor.gameObject.SetActive(false);
		if (Tank1) {
			Tank1.gameObject.SetActive(true);

		}

		StartCoroutine(WaitTankKill(1));
		ButtonFire.gameObject.SetActive(true);
		SetText("Aim and hit fire button to eliminate enemy");
		FireButton.gameObject.SetActive(true);
		LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
	}
	void OnRightDone2() {
		Left.gameObject.SetActive(false);
		Right.gameObject.SetActive(false);
		TurretMonitor.gameObject.SetActive(false);
		if (Tank1) {
			Tank1.gameObject.SetActive(true);

		}

		StartCoroutine(WaitTankKill(2));
		ButtonFire.gameObject.SetActive(true);
		SetText("Aim and hit fire button to eliminate enemy");
		FireButton.gameObject.SetActive(true);
		LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
	}
	/// <summary>
	/// Same as OnRightDone except that Tank1 is not re-enabled, because this path is used while
	/// Tank1 is still alive.
	/// </summary>
	void ByPassLeftRightTurret()
    {
		Left.gameObject.SetActive(false);
		Right.gameObject.SetActive(false);
		TurretMonitor.gameObject.SetActive(false);
		StartCoroutine(WaitTankKill(1));
		ButtonFire.gameObject.SetActive(true);
		SetText("Aim and hit fire button to eliminate enemy");
		FireButton.gameObject.SetActive(true);
		LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
	}
	/// <summary>
	/// Polls every 2 s until the tank's health is 0 or below or the tank is destroyed; if it is
	/// already dead, the code after the loop runs at once. Id 1 chains to OnLeftDone, id 2 only
	/// logs, id 3 logs twice and hides the text's parent, which ends the tutorial. Any other id
	/// does nothing.
	/// </summary>
	IEnumerator WaitTankKill(int id) {
		if (id == 1) {
			while (Tank1 && Tank1.GetComponent<HealthController>().health > 0)
				yield return new WaitForSeconds(2);

			FireButton.gameObject.SetActive(false);
			TankEncounter2.gameObject.SetActive(true);
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1);
			OnLeftDone();
		}
		if (id == 2) {
			while (Tank2 && Tank2.GetComponent<HealthController>().health > 0)
				yield return new WaitForSeconds(2);
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom:" + "FireTank" + 2);
			
		}

		if (id == 3) {
			while (Tank3 && Tank3.GetComponent<HealthController>().health > 0)
				yield return new WaitForSeconds(2);
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom:"
				+ "FireTank" + 2 + ":" + "FireTank" + 3);
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom:"
				+ "FireTank" + 2 + ":" + "FireTank" + 3 + ":Result");
			ZoomArrow.gameObject.SetActive(false);
			FireButton.gameObject.SetActive(false);
			TutorialText.transform.parent.gameObject.SetActive(false);
		}
	}
	void ContinuePath() {
		SetText("Good Job! Continue following the arrow trail");
		// Only movement is released; the rotation flags keep whatever values they had.
		HaltMovement = false;
	}
	void IntroduceMachineGun() {
		SetText("Great ! There is a soldier standing. Kill it");
		// Places Left by world position, whereas the hint tweens move it in local space.
		Left.gameObject.transform.position = new Vector3(-56f, 5396.5f, 719.9f);
		Left.gameObject.SetActive(true);
	}
	/// <summary>
	/// Starts waiting on Tank2 and shows the zoom button with a pulsing arrow; the zoom-in itself
	/// arrives through OnZoomChanged.
	/// </summary>
	void IntroduceZoom() {
		StartCoroutine(WaitTankKill(2));
		ZoomButton.gameObject.SetActive(true);
		ZoomArrow.gameObject.SetActive(true);
		LeanTween.scale(ZoomArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
		SetText("Great! Hit Zoom button to target farther enemies");
		FireButton.gameObject.SetActive(false);
		ButtonFire.gameObject.SetActive(true);
		ButtonZoom.gameObject.SetActive(true);
		ZoomButton.gameObject.SetActive(true);
	}
	void IntroduceZoomOut() {
		StartCoroutine(WaitTankKill(3));
		
		ZoomArrow.gameObject.SetActive(true);
		LeanTween.scale(ZoomArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
		SetText("Great! Now Hit Zoom button again to zoom out");
		FireButton.gameObject.SetActive(false);
		ButtonFire.gameObject.SetActive(true);
		ButtonZoom.gameObject.SetActive(true);
		ZoomButton.gameObject.SetActive(true);
	}

	
	void hitSoldier() {
		Left.gameObject.SetActive(true);
	}

	/// <summary>
	/// Zooming in starts the Tank2 step. Zooming out starts the Tank3 step and ends the zoom steps.
	/// </summary>
	void OnZoomChanged(bool isZoomed) {
		if (ZoomDone)
			return;

		if (isZoomed) {
			OnTank2();
			GAManager.LogDesignEvent("Welcome:Play:Battle:Joystick:" + "FireTank" + 1 + ":Zoom");
			ZoomButton.gameObject.SetActive(false);

		}
		// Zoom-out releases movement and rotation, brings in Tank3 and waits for its death, then
		// hides every zoom control and sets ZoomDone.
		if (!isZoomed) {
			FireButton.gameObject.SetActive(false);
			HaltMovement = false;
			HaltRotation = false;
			ButtonFire.gameObject.SetActive(true);
			SetText("Great Soldier! Now Eliminate the incoming tank as well by aiming and hiting Firing Button");
			TankEncounter3.gameObject.SetActive(false);
			Tank3.gameObject.SetActive(true);
			StartCoroutine(WaitTankKill(3));
			ZoomArrow.gameObject.SetActive(false);
			ZoomButton.gameObject.SetActive(false);
			ButtonZoom.gameObject.SetActive(false);
			ZoomDone = true;
		}
	}
	void SHowFiringPanel() {
		if (firingButtonHud != null)
			firingButtonHud.SetActive(true);
		if (firingButtonArrow != null)
		{
			firingButtonArrow.SetActive(true);
			LeanTween.scale(firingButtonArrow.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
		}
			
		// Invoke looks up the method by name, so renaming hideFiringRoow would make the arrow stay
		// visible without any error; the HUD itself is not hidden.
		Invoke("hideFiringRoow", 10);
	}
	void hideFiringRoow() {
		if (firingButtonArrow != null)
			firingButtonArrow.SetActive(false);
	}

	/// <summary>
	/// The tank is matched by reference; any transform other than Tank1 or Tank2 is ignored. Both
	/// branches lock movement and rotation while the fire prompt is shown.
	/// </summary>
	public void OnTargetAchieved(Transform tank) {
		if (tank == Tank1) {
			HaltMovement = true;
			HaltRotation = true;
			HaltLeftRotation = false;
			OnRightDone();
		}
		else if (tank == Tank2) {
			HaltMovement = true;
			HaltRotation = true;
			HaltLeftRotation = false;
			OnRightDone2();
		}
	}

	
	void SetText(string text) {
		// The previous typewriter is stopped first so two messages never write to TutorialText at
		// the same time.
		if (routine != null)
			StopCoroutine(routine);
		routine = AnimateText(Constants.ResolveTextSize(text));
		StartCoroutine(routine);
		
	}
	IEnumerator routine;
	/// <summary>
	/// Shows one more character every 1/speed seconds; at the default 80 that is 12.5 ms each, so a
	/// 40-character message takes about 0.5 s. For an empty string the loop never runs and the old
	/// text stays.
	/// </summary>
	IEnumerator AnimateText(string text, int speed = 80) {
		var length = 1;
		while (length <= text.Length) {
			TutorialText.text = text.Substring(0, length++);
			yield return new WaitForSeconds(1 / (float)speed);
		}
	}
}
