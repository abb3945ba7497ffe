/*
 * Runs the tank control tests against the stub engine. Each test builds a battle with Game.Battle
 * and wires in any extra components. It then calls Load and advances frames with EngineHost.Step
 * while holding keys or placing fingers. Finally it asserts the wheel torques, turret yaw, pose or
 * loaded settings that result. All wiring happens before Load, and most tests step once before
 * giving any input. SingleStick, DoubleStick and Scene build the joystick and loadout rigs that
 * several tests share.
 */
using UnityEngine;
using Xunit;

public class DrivingTests {
	/// <summary>
	/// On the stub's 1280-wide screen these points sit left and right of the 640 midline. Right
	/// falls inside the turret stick's touch zone set in DoubleStick.
	/// </summary>
	static readonly Vector2 Left = new Vector2(300, 300), Right = new Vector2(900, 300);

	/// <summary>
	/// Checks the three wheels of each side against one expected torque, to two decimal places.
	/// </summary>
	static void AssertTracks (TankController t, float left, float right) {
		foreach (WheelCollider w in new[] { t.leftFront, t.leftMiddle, t.leftBack })
			Assert.Equal(left, w.motorTorque, 2);
		foreach (WheelCollider w in new[] { t.rightFront, t.rightMiddle, t.rightBack })
			Assert.Equal(right, w.motorTorque, 2);
	}

	/// <summary>
	/// DeltaAngle turns the 0–360 local angle into a signed one, so a turn of -0.9 degrees reads
	/// -0.9 rather than 359.1.
	/// </summary>
	static float Yaw (TankController t) {
		return Mathf.DeltaAngle(0, t.TankTurret.transform.localEulerAngles.y);
	}

	/// <summary>
	/// Places the given fingers and then runs the frames. Calling it with no positions is how the
	/// tests lift every finger.
	/// </summary>
	static void Touch (int frames, params Vector2[] fingers) {
		EngineHost.SetTouches(fingers);
		EngineHost.Step(frames);
	}

	[Fact]
	public void TankOnItsRoofWithNoWheelGroundedForFiveSecondsIsLiftedAndLevelled () {
		Battle b = Game.Battle();
		// Passing true also reaches wheels on inactive children, so no wheel reports ground
		// contact.
		foreach (WheelCollider w in b.player.GetComponentsInChildren<WheelCollider>(true))
			w.isGrounded = false;
		// The tank starts upside down (roll 180) facing 30 degrees. The asserts expect it lifted
		// to height 1, upright within 0.01 degrees, and still facing 30.
		b.player.transform.rotation = Quaternion.Euler(0, 30, 180);
		b.Load();
		EngineHost.Step(252);
		Assert.Equal(new Vector3(0, 1, 0), b.player.transform.position);
		Assert.InRange(Vector3.Angle(Vector3.up, b.player.transform.up), 0, 0.01f);
		Assert.Equal(30, b.player.transform.eulerAngles.y, 2);
	}

	[Theory]
	[InlineData(KeyCode.UpArrow, 50f, 50f)]
	[InlineData(KeyCode.DownArrow, -33.33f, -33.33f)]
	[InlineData(KeyCode.LeftArrow, -60f, 69.3f)]
	[InlineData(KeyCode.RightArrow, 63f, -60f)]
	public void KeyboardArrowsPutTheCodedTorqueOnAllSixWheelsAndReleaseIdles (KeyCode key, float left, float right) {
		Battle b = Game.Battle();
		b.Load();
		EngineHost.Step();
		EngineHost.HoldKey(key, true);
		EngineHost.Step(2);
		AssertTracks(b.player, left, right);
		EngineHost.HoldKey(key, false);
		EngineHost.Step(2);
		AssertTracks(b.player, 0, 0);
	}

	/// <summary>
	/// Rows give body yaw, turret yaw and the expected left and right torques. The 358 to 2 row
	/// wraps to a 4-degree gap, which is inside five degrees, so the tank drives at 50/50. The 0 to
	/// 6 row exceeds five degrees and pivots at 63/-60.
	/// </summary>
	[Theory]
	[InlineData(350f, 10f, 63f, -60f)]
	[InlineData(10f, 350f, -60f, 63f)]
	[InlineData(0f, 4f, 50f, 50f)]
	[InlineData(358f, 2f, 50f, 50f)]
	[InlineData(0f, 6f, 63f, -60f)]
	public void FollowTurretWrapsTheHeadingGapPivotsOutsideFiveDegreesAndDrivesInside (float body, float turret, float left, float right) {
		Battle b = Game.Battle();
		b.player.transform.rotation = Quaternion.Euler(0, body, 0);
		b.player.TankTurret.transform.rotation = Quaternion.Euler(0, turret, 0);
		b.Load();
		EngineHost.Step();
		b.player.followTurret();
		EngineHost.Step();
		AssertTracks(b.player, left, right);
	}

	[Fact]
	public void DrivingPastSeventyRpmOnTheMiddleWheelsHalvesTheTorque () {
		Battle b = Game.Battle();
		b.Load();
		EngineHost.Step();
		EngineHost.HoldKey(KeyCode.UpArrow, true);
		EngineHost.Step(2);
		// The loop is capped at 50 frames. Each frame at or below 70 rpm must still show 50, and
		// the frame after rpm passes 70 must show half, 25.
		for (int i = 0; i < 50 && b.player.leftMiddle.rpm <= 70; i++) {
			AssertTracks(b.player, 50, 50);
			EngineHost.Step();
		}
		EngineHost.Step();
		AssertTracks(b.player, 25, 25);
	}

	/// <summary>
	/// After three frames of the first key, the second key's torques show whether the steering
	/// flipped. Down then Left gives the mirror of a forward Left turn. Right then Left keeps the
	/// forward split because the wheels never rolled back.
	/// </summary>
	[Theory]
	[InlineData(KeyCode.DownArrow, KeyCode.LeftArrow, 60f, -69.3f)]
	[InlineData(KeyCode.DownArrow, KeyCode.RightArrow, -63f, 60f)]
	[InlineData(KeyCode.RightArrow, KeyCode.LeftArrow, -60f, 69.3f)]
	public void SteeringReversesOnlyOnceBothMiddleWheelsRollBack (KeyCode first, KeyCode then, float left, float right) {
		Battle b = Game.Battle();
		b.Load();
		EngineHost.Step();
		EngineHost.HoldKey(first, true);
		EngineHost.Step(3);
		EngineHost.HoldKey(first, false);
		EngineHost.HoldKey(then, true);
		EngineHost.Step(2);
		AssertTracks(b.player, left, right);
	}

	/// <summary>
	/// The single touch at Left on the final frame starts the finger, so the later drags in each
	/// test count from that point.
	/// </summary>
	static Battle SingleStick () {
		Battle b = Game.Battle();
		CNJoystick stick = b.Obj("SingleJoystick", null, Vector3.zero).AddComponent<CNJoystick>();
		SingleJoyStickController c = b.player.gameObject.AddComponent<SingleJoyStickController>();
		c.joystick = stick;
		c.Tank = b.player;
		c.TankBody = b.player.gameObject;
		b.Load();
		Touch(1, Left);
		return b;
	}

	[Fact]
	public void SingleJoystickDragUpFollowsTurretDownReversesSidewaysTurnsTurretAndLiftIdles () {
		Battle b = SingleStick();
		Touch(2, Left + new Vector2(0, 80));
		AssertTracks(b.player, 50, 50);
		Touch(2, Left + new Vector2(0, -80));
		AssertTracks(b.player, -33.33f, -33.33f);
		Touch(10, Left + new Vector2(50, 0));
		Assert.Equal(10 * 0.5f * 18 * 0.02f, Yaw(b.player), 3);
		Touch(2);
		AssertTracks(b.player, 0, 0);
		Assert.Equal(1.8f, Yaw(b.player), 3);
	}

	/// <summary>
	/// Rows give the drag as a fraction of 100 pixels, a halt case from 0 to 4, and the expected
	/// torque and yaw.
	/// </summary>
	[Theory]
	[InlineData(0f, 0.05f, 0, 0f, 0f)]
	[InlineData(0f, -0.25f, 0, 50f, 0f)]
	[InlineData(0f, -0.35f, 0, -33.33f, 0f)]
	[InlineData(0f, -0.8f, 1, 0f, 0f)]
	[InlineData(0.5f, 0f, 2, 0f, 0f)]
	[InlineData(-0.5f, 0f, 3, 0f, 0f)]
	[InlineData(0.5f, 0f, 3, 50f, 0.9f)]
	[InlineData(0.5f, 0f, 4, 0f, 0f)]
	[InlineData(-0.5f, 0f, 4, 50f, -0.9f)]
	public void SingleJoystickDeadZonesAndTutorialHaltsShapeTheDrag (float x, float y, int halt, float torque, float yaw) {
		Battle b = SingleStick();
		Touch(2, Left + new Vector2(0, 80));
		// All four static tutorial flags are written on every run. A flag left set by an earlier
		// row therefore cannot carry into the next one.
		Tank3DGamePlayTutorial.HaltMovement = halt == 1;
		Tank3DGamePlayTutorial.HaltRotation = halt == 2;
		Tank3DGamePlayTutorial.HaltLeftRotation = halt == 3;
		Tank3DGamePlayTutorial.HaltRightRotation = halt == 4;
		Touch(5, Left + new Vector2(x, y) * 100);
		AssertTracks(b.player, torque, torque);
		Assert.Equal(yaw, Yaw(b.player), 3);
	}

	/// <summary>
	/// The turret stick's zone is the right half of the 1280 × 720 stub screen. The two starting
	/// fingers at Left and Right therefore land on different sticks.
	/// </summary>
	static Battle DoubleStick () {
		Battle b = Game.Battle();
		UMJDemo_Joystick drive = b.Obj("DriveStick", null, Vector3.zero).AddComponent<UMJDemo_Joystick>();
		UMJDemo_Joystick turret = b.Obj("TurretStick", null, Vector3.zero).AddComponent<UMJDemo_Joystick>();
		turret.touchZone = new Rect(640, 0, 640, 720);
		DoubleJoyStickController c = b.player.gameObject.AddComponent<DoubleJoyStickController>();
		c.TankControlJoyStick = drive;
		c.TurretControlJoyStick = turret;
		c.Tank = b.player;
		b.Load();
		Touch(1, Left, Right);
		return b;
	}

	[Fact]
	public void DoubleJoystickDrivesForwardAndTurnsTheTurretUntilLifted () {
		Battle b = DoubleStick();
		Touch(10, Left + new Vector2(0, 80), Right + new Vector2(60, 0));
		AssertTracks(b.player, 50, 50);
		// Ten frames with the turret stick pushed right should turn 10 × 0.2 = 2 degrees. The yaw
		// must stay at 2 after the fingers lift.
		Assert.Equal(10 * 0.2f, Yaw(b.player), 3);
		Touch(2);
		AssertTracks(b.player, 0, 0);
		Assert.Equal(2f, Yaw(b.player), 3);
	}

	/// <summary>
	/// The same pixel offset goes to both sticks. Each row checks where the drive stick starts to
	/// move or pivot the tank, and where the turret stick starts to turn (1 degree over five
	/// frames).
	/// </summary>
	[Theory]
	[InlineData(0f, 15f, 0f, 0f, 0f)]
	[InlineData(0f, 45f, 50f, 50f, 0f)]
	[InlineData(0f, -55f, -33.33f, -33.33f, 0f)]
	[InlineData(65f, 0f, 63f, -60f, 1f)]
	[InlineData(-65f, 0f, -60f, 69.3f, -1f)]
	[InlineData(25f, 25f, 50f, 50f, 0f)]
	[InlineData(55f, 55f, 50f, 50f, 1f)]
	[InlineData(62f, 62f, 63f, -60f, 1f)]
	public void DoubleJoystickForceAndDirectionThresholds (float x, float y, float left, float right, float yaw) {
		Battle b = DoubleStick();
		Touch(2, Left + new Vector2(0, 80), Right);
		Touch(5, Left + new Vector2(x, y), Right + new Vector2(x, y));
		AssertTracks(b.player, left, right);
		Assert.Equal(yaw, Yaw(b.player), 3);
	}

	class Loadout {
		public TankController[] tanks = new TankController[2];
		public GameObject single, dbl, loader;
		public tempEvent hudCamera;
	}

	/// <summary>
	/// Health, damage and rateOfFire start at 1, 1 and 99, so any value read back afterwards must
	/// have come from the loader. The loader is created inactive, so its component is not woken
	/// until a test sets the preferences and activates it. Both tanks are deactivated after Load,
	/// so the loader must switch the chosen one on.
	/// </summary>
	static Loadout Scene () {
		Battle b = Game.Battle();
		var l = new Loadout { single = b.Obj("SingleJoystick", null, Vector3.zero), dbl = b.Obj("DoubleJoystick", null, Vector3.zero) };
		CNJoystick stick = l.single.AddComponent<CNJoystick>();
		UMJDemo_Joystick pad = l.dbl.AddComponent<UMJDemo_Joystick>();
		for (int i = 0; i < 2; i++) {
			TankController t = l.tanks[i] = b.Tank("Tank" + (i + 1), "Untagged", new Vector3(10 * i, 0, -40), 0);
			SingleJoyStickController s = t.gameObject.AddComponent<SingleJoyStickController>();
			s.joystick = stick;
			s.Tank = t;
			s.TankBody = t.gameObject;
			DoubleJoyStickController d = t.gameObject.AddComponent<DoubleJoyStickController>();
			d.TankControlJoyStick = d.TurretControlJoyStick = pad;
			d.Tank = t;
			t.GetComponent<HealthController>().health = 1;
			t.GetComponent<HealthController>().damage = 1;
		}
		l.hudCamera = b.reloadBar.transform.parent.GetComponent<tempEvent>();
		l.hudCamera.rateOfFire = 99;
		l.loader = new GameObject("Loader");
		l.loader.SetActive(false);
		PlayerAttributesLoader p = l.loader.AddComponent<PlayerAttributesLoader>();
		p.tanks = new[] { l.tanks[0].gameObject, l.tanks[1].gameObject };
		p.SingleJoystick = l.single;
		p.DoubleJoystick = l.dbl;
		b.Load();
		foreach (TankController t in l.tanks)
			t.gameObject.SetActive(false);
		return l;
	}

	static void AssertMode (Loadout l, TankController t, bool single) {
		Assert.Equal(single, t.GetComponent<SingleJoyStickController>().enabled);
		Assert.Equal(!single, t.GetComponent<DoubleJoyStickController>().enabled);
		Assert.Equal(single, l.single.activeSelf);
		Assert.Equal(!single, l.dbl.activeSelf);
	}

	[Fact]
	public void LoaderActivatesTheSelectedTankWithItsSavedStatsAndTheJoystickToggleSwapsControllers () {
		Loadout l = Scene();
		// The test selects gun 2, which activates tanks[1], the second tank. Its saved stability
		// shows up as health 150, zoom as rateOfFire 1.5 and damage as 25. The defaults test
		// expects a torque of 50, so a capacity of 20 shows up as 70.
		PlayerPrefs.SetInt("SelectedGun", 2);
		PlayerPrefs.SetFloat("AirGunStability1", 150);
		PlayerPrefs.SetFloat("AirGunZoom1", 1.5f);
		PlayerPrefs.SetFloat("AirGunDamage1", 25);
		PlayerPrefs.SetFloat("AirGunCapacity1", 20);
		TankController t = l.tanks[1];
		var toggle = new GameObject("JoyToggle").AddComponent<TmpJoyControl>();
		toggle.tank = t.gameObject;
		toggle.SingleJoystick = l.single;
		toggle.DoubleJoystick = l.dbl;
		l.loader.SetActive(true);
		EngineHost.Step();
		Assert.True(t.gameObject.activeSelf);
		Assert.False(l.tanks[0].gameObject.activeSelf);
		Assert.Equal(150f, t.GetComponent<HealthController>().health);
		Assert.Equal(1.5f, l.hudCamera.rateOfFire);
		Assert.Equal(25f, t.GetComponent<HealthController>().damage);
		Assert.Equal(70f, t.forwardTorque);
		AssertMode(l, t, true);
		// Each OnClick message swaps between the single and double stick controllers and their
		// joystick objects, so two clicks return to single mode.
		toggle.SendMessage("OnClick");
		AssertMode(l, t, false);
		toggle.SendMessage("OnClick");
		AssertMode(l, t, true);
	}

	[Fact]
	public void PreferenceDefaultsPickTankOneWithFullHealthThreeSecondReloadDamageTenAndNoExtraTorque () {
		Loadout l = Scene();
		l.loader.SetActive(true);
		EngineHost.Step();
		TankController t = l.tanks[0];
		Assert.True(t.gameObject.activeSelf);
		Assert.False(l.tanks[1].gameObject.activeSelf);
		Assert.Equal(100f, t.GetComponent<HealthController>().health);
		Assert.Equal(3f, l.hudCamera.rateOfFire);
		Assert.Equal(10f, t.GetComponent<HealthController>().damage);
		Assert.Equal(50f, t.forwardTorque);
		Assert.Equal(0, PreferenceManager.getClearedLevel());
		Assert.Equal(0, PreferenceManager.getAirStrikeTutorialPlayed());
		Assert.True(PreferenceManager.getSoundStatus());
	}

	[Fact]
	public void AimOnAnEnemyLocksItPlacesTheAimAndTheReticleTightensThenWidensWhenDTurnsTheTurret () {
		Battle b = Game.Battle();
		// The enemies' AI objects are switched off, so they stay still while the aim is checked.
		foreach (TankController e in b.enemies)
			e.transform.Find("AIController").gameObject.SetActive(false);
		b.Load();
		EngineHost.Step();
		Assert.True(TurretAimScript.directlyAimingOnEnemy);
		Assert.Same(b.enemies[0].gameObject, b.turretAim.target);
		// An aim x of 640 is the middle of the stub screen's 1280 width.
		Assert.Equal(640f, b.aim.transform.localPosition.x, 2);
		EngineHost.Step(110);
		Assert.Equal(0.009f, b.aimFocus.transform.localScale.x, 4);
		EngineHost.HoldKey(KeyCode.D, true);
		EngineHost.Step(30);
		EngineHost.HoldKey(KeyCode.D, false);
		// Thirty frames of D should turn the turret 30 × 0.2 = 6 degrees.
		Assert.Equal(30 * 0.2f, Yaw(b.player), 3);
		// The turn passes 5 degrees on the 26th frame; the 0.5 s widening ends 25 frames later.
		EngineHost.Step(20);
		Assert.Equal(0.035f, b.aimFocus.transform.localScale.x, 4);
	}

	[Fact]
	public void FocusCameraFollowEasesDownToItsTargetsHeight () {
		Battle b = Game.Battle();
		SmoothFollowfocus focus = b.Obj("Focus", null, new Vector3(0, 10, -10)).AddComponent<SmoothFollowfocus>();
		focus.target = b.player.transform;
		b.Load();
		EngineHost.Step(5);
		// The camera starts at height 10. After 5 frames it must still lie between 8 and 10, and
		// after 100 more it must be within 0.5 of the ground.
		Assert.InRange(focus.transform.position.y, 8, 10);
		EngineHost.Step(100);
		Assert.InRange(focus.transform.position.y, 0, 0.5f);
	}

	[Fact]
	public void TouchpadSwipeRightTurnsTheVirtualTurretOfTheCameraFollow () {
		Battle b = Game.Battle();
		GameObject ui = b.Obj("UICamera", null, Vector3.zero);
		ui.AddComponent<Camera>().orthographic = true;
		b.Obj("Touchpad", ui.transform, Vector3.zero, "TouchpadControls").AddComponent<JoyStickNew.CNThrowableTouchpad>();
		GameObject rig = b.Obj("Rig", null, Vector3.zero);
		rig.AddComponent<AudioSource>();
		JoyStickNew.CameraFollowExample follow = b.Obj("Follow", rig.transform, Vector3.zero).AddComponent<JoyStickNew.CameraFollowExample>();
		follow.virtualTurret = b.Obj("VirtualTurret", rig.transform, Vector3.zero).transform;
		follow.virtualGun = b.Obj("VirtualGun", follow.virtualTurret, Vector3.zero).transform;
		b.Load();
		// One frame starts the finger at Right, then ten frames move it 10 pixels right each. The
		// expected turn is 10 × 0.9 × 10 × 0.02 = 1.8 degrees.
		Touch(1, Right);
		for (int i = 1; i <= 10; i++)
			Touch(1, Right + new Vector2(10 * i, 0));
		Assert.Equal(10 * 0.9f * 10 * 0.02f, Mathf.DeltaAngle(0, follow.virtualTurret.eulerAngles.y), 1);
	}
}
