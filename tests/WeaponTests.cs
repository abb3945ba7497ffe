/*
 * Tests that load a battle scene, act on it through its buttons, keys and public methods, then
 * step the engine a fixed number of frames before checking health, the reload bar, the camera,
 * events and kill-shot state. Every test starts from Game.Battle, and the frame counts passed to
 * EngineHost.Step are what the assertions depend on. Static flags and events such as
 * ZoomTutorial.isZoom and tempEvent.OnAirStrike outlive a single test, so tests reset them or
 * unsubscribe in finally blocks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests {
	/// <summary>
	/// Steps one frame after Load so the scene has run once before a test presses anything.
	/// </summary>
	static Battle Loaded () {
		Battle b = Game.Battle();
		b.Load();
		EngineHost.Step();
		return b;
	}

	/// <summary>
	/// GameObject.Find returns null for a missing name, so a renamed button fails here with a null
	/// reference.
	/// </summary>
	static tempEvent Button (string name) {
		return GameObject.Find(name).GetComponent<tempEvent>();
	}

	static HealthController Health (Component c) {
		return c.GetComponent<HealthController>();
	}

	// Kills the given enemies the game's way and waits for their death to be counted.
	static void Kill (Battle b, params int[] which) {
		// Each enemy starts at 30 health, so 30 damage takes it to exactly 0.
		foreach (int i in which)
			Health(b.enemies[i]).getHitWithDamage(30);
		EngineHost.Step(40);
	}

	[Fact]
	public void FireButtonRocketTakesTheTankDamageFromTheEnemyAhead () {
		Battle b = Loaded();
		Transform cam = b.cameraRig.GetComponentInChildren<Camera>().transform;
		Vector3 camAt = cam.localPosition;
		Button("fireBTN").fireButton();
		Assert.Equal(0f, b.reloadBar.fillAmount);
		Assert.NotEqual(camAt, cam.localPosition);
		Assert.True(Object.FindObjectOfType<Tank3DSoundManager>().sources[(int)Tank3DSoundManager.Sound.TankFire].isPlaying);
		EngineHost.Step(40);
		// The rocket takes 10, so 30 becomes 20, while the second enemy keeps its 30 because only
		// the enemy ahead is hit.
		Assert.Equal(20f, Health(b.enemies[0]).health);
		Assert.Equal(30f, Health(b.enemies[1]).health);
		// The camera shake has settled back to its starting offset within the 40 frames.
		Assert.Equal(camAt, cam.localPosition);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SpaceKeyAndFireButtonClickFireTheMainGun (bool key) {
		Battle b = Loaded();
		if (key) {
			// The key is held for exactly one frame, so it counts as a single press.
			EngineHost.HoldKey(KeyCode.Space, true);
			EngineHost.Step();
			EngineHost.HoldKey(KeyCode.Space, false);
		} else
			GameObject.Find("fireBTN").SendMessage("OnClick");
		EngineHost.Step(40);
		Assert.Equal(20f, Health(b.enemies[0]).health);
	}

	[Fact]
	public void FireButtonDuringReloadFiresNothingUntilTheBarRefillsAfterRateOfFire () {
		Battle b = Loaded();
		tempEvent fire = Button("fireBTN");
		Transform launcher = b.player.rocketControllers[0].transform;
		fire.fireButton();
		// After 75 frames the bar is half full, so the full refill takes about 150 frames.
		EngineHost.Step(75);
		Assert.Equal(0.5f, b.reloadBar.fillAmount, 2);
		fire.fireButton();
		// Rockets are spawned as children of the launcher, so a count of 1 shows that the press
		// during reload launched nothing.
		Assert.Equal(1, launcher.childCount);
		EngineHost.Step(76);
		Assert.Equal(1f, b.reloadBar.fillAmount);
		fire.fireButton();
		Assert.Equal(2, launcher.childCount);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ContinuesFiringButtonLaunchesTheGunSalvoAtTheHelicopter (bool enemyTanks) {
		Battle b = Game.Battle();
		// With the enemies untagged, the salvo must still pick the helicopter.
		if (!enemyTanks)
			foreach (TankController e in b.enemies)
				e.tag = "Untagged";
		GameObject heli = b.Obj("Helicopter", null, new Vector3(0, 20, 60), "heli");
		heli.AddComponent<BoxCollider>().size = new Vector3(6, 3, 6);
		b.Obj("CopterDetails", heli.transform, heli.transform.position).AddComponent<MeshRenderer>();
		HealthController health = heli.AddComponent<HealthController>();
		// The helicopter is added before Load so that it becomes part of the loaded battle.
		b.Load();
		EngineHost.Step();
		Button("fireBTN").ContinuesFiringButton();
		// Four rockets of 5 damage each take 20, which leaves the helicopter at 80.
		Assert.Equal(4, Object.FindObjectsOfType<GuidedRocket>().Count(r => r.target == heli && r.damage == 5));
		EngineHost.Step(60);
		Assert.Equal(80f, health.health);
	}

	[Fact]
	public void AircraftButtonSendsJetsThatTakeFortyFromEachEnemy () {
		Battle b = Loaded();
		int raised = 0;
		System.Action count = () => raised++;
		tempEvent.OnAirStrike += count;
		try {
			GameObject.Find("AircraftBTN").SendMessage("OnClick");
		} finally {
			tempEvent.OnAirStrike -= count;
		}
		Assert.Equal(1, raised);
		// One jet per enemy, in the same order as b.enemies.
		Assert.Equal(b.enemies.Select(e => e.gameObject), Object.FindObjectsOfType<AirStrikeJet>().Select(j => j.targetShip));
		EngineHost.Step(200);
		// 30 health minus the jets' 40 leaves -10, and the body is hidden once the enemy dies.
		Assert.All(b.enemies, e => Assert.Equal(-10f, Health(e).health));
		Assert.All(b.enemies, e => Assert.False(e.transform.Find("Body").gameObject.activeSelf));
	}

	[Fact]
	public void AircraftButtonDuringCooldownLaunchesNoJets () {
		Loaded();
		tempEvent button = Button("AircraftBTN");
		int raised = 0;
		System.Action count = () => raised++;
		tempEvent.OnAirStrike += count;
		try {
			button.AircraftButton();
			EngineHost.Step(50);
			button.AircraftButton();
			// Three jets, one per enemy, show that the second press during cooldown added none.
			Assert.Equal(3, Object.FindObjectsOfType<AirStrikeJet>().Length);
			// At 990 frames after the first press the cooldown still holds, and by 1000 it has
			// ended.
			EngineHost.Step(940);
			button.AircraftButton();
			Assert.Equal(1, raised);
			EngineHost.Step(10);
			button.AircraftButton();
			Assert.Equal(2, raised);
		} finally {
			tempEvent.OnAirStrike -= count;
		}
	}

	[Fact]
	public void ZoomButtonTogglesFieldOfViewAndRaisesOnZoomChanged () {
		Battle b = Loaded();
		Camera cam = b.cameraRig.GetComponentInChildren<Camera>();
		var raised = new System.Collections.Generic.List<bool>();
		System.Action<bool> log = raised.Add;
		CameraEffects.OnZoomChanged += log;
		try {
			GameObject.Find("ZoomButton").SendMessage("OnClick");
			// Zooming narrows the view to 25 from the default of 60.
			Assert.Equal(25f, cam.fieldOfView);
			Assert.True(b.cameraEffects.isZoomed && ZoomTutorial.zoomed);
			Button("ZoomButton").zoom();
		} finally {
			CameraEffects.OnZoomChanged -= log;
		}
		Assert.Equal(60f, cam.fieldOfView);
		Assert.False(b.cameraEffects.isZoomed || ZoomTutorial.zoomed);
		Assert.Equal(new[] { true, false }, raised);
	}

	[Fact]
	public void TutorialZoomDummyZoomsAndMarksTheTutorialZoom () {
		Battle b = Loaded();
		// isZoom is static, so it is cleared first to prove that TutorialZoomDummy sets it.
		ZoomTutorial.isZoom = false;
		Button("ZoomButton").TutorialZoomDummy();
		Assert.Equal(25f, b.cameraRig.GetComponentInChildren<Camera>().fieldOfView);
		Assert.True(ZoomTutorial.zoomed && ZoomTutorial.isZoom);
	}

	[Fact]
	public void FireButtonOnTheLastEnemyInOneHitLaunchesTheKillShot () {
		Battle b = Loaded();
		Kill(b, 1, 2);
		// The player's unfocused damage is 5, so 5 health is a one-hit kill, which the theory
		// below contrasts with 6.
		Health(b.enemies[0]).health = 5;
		// The turret needs a frame to register that it is aiming at the last enemy.
		EngineHost.Step();
		Assert.True(TurretAimScript.directlyAimingOnEnemy);
		Button("fireBTN").fireButton();
		Assert.True(b.killShotRocket.activeSelf);
		Assert.False(b.reloadBar.transform.parent.gameObject.activeSelf);
		// The kill shot replaces the normal rocket, so no rocket is spawned on the launcher.
		Assert.Equal(0, b.player.rocketControllers[0].transform.childCount);
		NavMeshAgent agent = b.enemies[0].GetComponent<NavMeshAgent>();
		Assert.True(agent.isStopped);
		Vector3 at = b.enemies[0].transform.position;
		EngineHost.Step(30);
		Assert.True(Constants.KillShotActive);
		// Time slows to between 0.05 and 0.2 during the kill shot and returns to 1 afterwards.
		Assert.InRange(Time.timeScale, 0.05f, 0.2f);
		EngineHost.Step(200);
		Assert.Equal(1f, Time.timeScale);
		// The stopped agent keeps the enemy in place throughout the kill shot.
		Assert.Equal(at, b.enemies[0].transform.position);
		Assert.True(Health(b.enemies[0]).health <= 0);
		Assert.True(b.winPanel.activeInHierarchy);
	}

	[Theory]
	[InlineData(1, 5f, false, true)]
	[InlineData(1, 6f, false, false)]
	[InlineData(3, 5f, false, false)]
	[InlineData(1, 5f, true, false)]
	public void CalculateKillShotOnlyForOneLethalHitOnTheLastEnemy (int left, float health, bool anyEnemyCall, bool expected) {
		Battle b = Loaded();
		if (left == 1)
			Kill(b, 1, 2);
		Health(b.enemies[0]).health = health;
		KillShotSetting setting = Object.FindObjectOfType<KillShotSetting>();
		setting.isAnyEnemyCall = anyEnemyCall;
		Assert.Equal(expected, setting.calculateKillShot());
	}

	[Fact]
	public void AirCraftExplosionDamagesOnlyOnce () {
		Battle b = Loaded();
		HealthController health = Health(b.enemies[0]);
		health.health = 50;
		AirCraftExplosion strike = b.enemies[0].GetComponentInChildren<AirCraftExplosion>();
		strike.activateExplosion(health, 40);
		// The repeated call is ignored, so 50 - 40 leaves 10 and the body stays active.
		strike.activateExplosion(health, 40);
		EngineHost.Step(60);
		Assert.Equal(10f, health.health);
		Assert.True(strike.explosionPrefab.activeSelf);
		Assert.True(b.enemies[0].transform.Find("Body").gameObject.activeSelf);
	}

	[Fact]
	public void PlayerDamageIsHalvedUntilTheAimFocusTightens () {
		Battle b = Loaded();
		HealthController player = Health(b.player);
		Assert.Equal(5f, player.damage);
		EngineHost.Step(110);
		// After 110 frames the aim focus shrinks to 0.009 and the damage doubles to 10, and
		// holding D for 40 frames drops it back to 5.
		Assert.Equal(0.009f, b.aimFocus.transform.localScale.x);
		Assert.Equal(10f, player.damage);
		EngineHost.HoldKey(KeyCode.D, true);
		EngineHost.Step(40);
		Assert.Equal(5f, player.damage);
	}
}
