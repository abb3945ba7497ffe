/*
 * Tests scene scripts outside the battle: the step-by-step first-level tutorial, other tutorials
 * and when they are skipped, approach triggers, text wrapping, the opening cutscene, weather, the
 * follow camera, the debug panel, small helpers, the NPC and the reload HUD. Most tests call
 * Game.Reset and then build only the objects a script reads, using Go and Box. Fill gives every
 * still-null GameObject, Transform, TextMesh or Camera public field a new object, so scripts run
 * without a full scene. Halt flags are static members of Tank3DGamePlayTutorial, read through the
 * using static directive.
 */
using System;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;
using static Tank3DGamePlayTutorial;
using Object = UnityEngine.Object;

public class SceneTests : IDisposable {
	/// <summary>
	/// xUnit calls Dispose after each test. Static values outlive the test instance, so the camera
	/// settings and flags that tests change are put back here to keep them from leaking into the
	/// next test.
	/// </summary>
	public void Dispose () {
		(SmoothFollow.distance, SmoothFollow.localHeight) = (12, 4);
		ZoomTutorial.zoomed = WeatherScript.NightLights = false;
	}

	static void Step (int frames) { EngineHost.Step(frames); }
	static Vector3 V (float x, float y, float z) { return new Vector3(x, y, z); }
	static bool On (Component c) { return c.gameObject.activeSelf; }

	/// <summary>
	/// An object created inactive does not run its scripts until it is activated, which lets tests
	/// set fields and call Fill before the script starts.
	/// </summary>
	static GameObject Go (string name, Vector3 at = default, string tag = "Untagged", bool active = true) {
		var g = new GameObject(name) { tag = tag };
		g.transform.position = at;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Returns the GameObject rather than the collider, so calls can be chained with Go and
	/// AddComponent.
	/// </summary>
	static GameObject Box (GameObject g, Vector3 size, bool trigger = false) {
		var b = g.AddComponent<BoxCollider>();
		(b.size, b.isTrigger) = (size, trigger);
		return g;
	}

	// Unset object fields get new objects, as in the scene.
	static T Fill<T> (T c) where T : Component {
		// GetFields returns only public fields, and only fields whose type is exactly GameObject,
		// Transform, TextMesh or Camera are filled. Other null fields, such as Image or UILabel,
		// stay null. Each new object is named after its field.
		foreach (var f in c.GetType().GetFields().Where(f => f.GetValue(c) == null)) {
			Type t = f.FieldType;
			if (t == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
			else if (t == typeof(Transform)) f.SetValue(c, new GameObject(f.Name).transform);
			else if (t == typeof(TextMesh) || t == typeof(Camera)) f.SetValue(c, new GameObject(f.Name).AddComponent(t));
		}
		return c;
	}

	/// <summary>
	/// Set by each Tutorial call and read by the tests that move the player or turn the barrel
	/// afterwards.
	/// </summary>
	static GameObject player, barrel;

	// Player at z -20, barrel facing +x; Tank1 at z 30; encounter 0 at z 10.
	static Tank3DGamePlayTutorial Tutorial () {
		Game.Reset();
		Go("MainCamera", tag: "MainCamera").AddComponent<Camera>();
		player = Box(Go("PlayerTank", V(0, 0, -20), "PlayerTank"), V(4, 2, 6));
		barrel = Go("Barrel", V(0, 0.5f, -20));
		barrel.transform.parent = player.transform;
		barrel.transform.rotation = Quaternion.Euler(0, 90, 0);
		barrel.AddComponent<TurretAimScript>().AimSprite = Go("Aim");
		var t = Go("Tutorial").AddComponent<Tank3DGamePlayTutorial>();
		var tanks = new[] { V(0, 0, 30), V(40, 0, 30), V(-40, 0, 30) }.Select((p, i) => Box(Go("Tank" + i, p), V(4, 2, 6)).AddComponent<HealthController>().transform).ToArray();
		(t.Tank1, t.Tank2, t.Tank3) = (tanks[0], tanks[1], tanks[2]);
		// Tank3 starts inactive; the first test expects the left-turn step to show it.
		t.Tank3.gameObject.SetActive(false);
		t.TankEncounter0 = Box(Go("Encounter0", V(0, 0, 10)), Vector3.one * 4, true).transform;
		t.TankEncounter0.gameObject.AddComponent<Tank3DEncounter>();
		t.TurretMonitor = Go("Monitor", active: false).AddComponent<Tank3DTurretRotationMonitor>();
		// TutorialText is placed under a TextPanel, so the zoom test can check that the panel is
		// hidden at the end.
		Fill(t).TutorialText.transform.parent = Go("TextPanel").transform;
		// The first test checks that y 50 is unchanged while the movement step runs.
		t.TutorialPanel.localPosition = V(0, 50, 0);
		return t;
	}

	[Fact]
	public void FirstLevelTutorialTypesItsStepsAndLogsTheFirstKill () {
		var t = Tutorial();
		Step(200);
		Assert.Equal("Use Joystick to maneuvre tank\nalong the arrow trail", t.TutorialText.text);
		Assert.True(HaltRotation && On(t.JoystickPressArrow));
		Assert.False(On(t.ButtonFire) || On(t.ButtonZoom) || On(t.ZoomButton) || t.TutorialPanel.localPosition.y != 50);
		player.transform.position = V(0, 0, 10);
		Step(60);
		Assert.Equal("Move the joystick leftwards to\nrotate turret to its left", t.TutorialText.text);
		Assert.True(HaltMovement && HaltRightRotation && On(t.Left) && On(t.TurretMonitor) && On(t.Tank3) && On(t.TankEncounter1));
		Assert.False(HaltRotation || On(t.TankEncounter0) || On(t.JoystickPressArrow));
		barrel.transform.rotation = Quaternion.identity;
		Step(60);
		Assert.Equal("Aim and hit fire button to\neliminate enemy", t.TutorialText.text);
		Assert.True(HaltMovement && HaltRotation && On(t.FireButton) && On(t.ButtonFire));
		Assert.False(On(t.Left) || On(t.TurretMonitor));
		t.Tank1.GetComponent<HealthController>().health = 0;
		Step(150);
		Assert.Equal(new[] { "Welcome:Play:Battle:Joystick:FireTank1", "Welcome:Play:Battle:Joystick" }, GameAnalytics.designEvents);
		Assert.Equal("Move the joystick rightwards\nto rotate turret to its right", t.TutorialText.text);
		Assert.True(HaltLeftRotation && On(t.Right) && On(t.TankEncounter2));
		Assert.False(HaltRightRotation || On(t.FireButton));
	}

	[Fact]
	public void ZoomingInAndOutRunsTheTank2AndTank3Steps () {
		var t = Tutorial();
		GameObject.FindWithTag("MainCamera").AddComponent<CameraEffects>();
		var zoom = Go("ZoomButton").AddComponent<tempEvent>();
		Step(1);
		zoom.SendMessage("OnClick");
		Assert.Equal("Welcome:Play:Battle:Joystick:FireTank1:Zoom", GameAnalytics.designEvents.Single());
		Assert.True(HaltMovement && HaltLeftRotation && On(t.Right));
		zoom.SendMessage("OnClick");
		Assert.True(On(t.ButtonFire));
		zoom.SendMessage("OnClick");
		zoom.SendMessage("OnClick");
		t.Tank3.GetComponent<HealthController>().health = 0;
		Step(110);
		Assert.False(HaltMovement || HaltRotation || On(t.TankEncounter3) || !On(t.Tank3) || t.TutorialText.transform.parent.gameObject.activeSelf);
		Assert.Equal("Welcome:Play:Battle:Joystick:FireTank1:Zoom:FireTank2:FireTank3:Result", GameAnalytics.designEvents.Last());
		Assert.Single(GameAnalytics.designEvents, e => e.EndsWith(":Result"));
	}

	[Fact]
	public void DisablingTheTutorialClearsEveryHaltFlag () {
		var t = Tutorial();
		Step(1);
		player.transform.position = V(0, 0, 10);
		Step(1);
		Assert.True(HaltMovement && HaltRightRotation);
		t.gameObject.SetActive(false);
		Assert.False(HaltMovement || HaltRotation || HaltLeftRotation || HaltRightRotation);
	}

	[Fact]
	public void Tutorial01HidesFireThenShowsTheTurnHintAtTheFirstTrigger () {
		Game.Reset();
		var tut = Go("tutorial01", active: false).AddComponent<tutorial01>();
		Fill(tut).textmesh.text = "Move forward";
		tut.gameObject.SetActive(true);
		Box(Go("Step0", V(0, 0, 20), "Step0"), Vector3.one * 4, true).AddComponent<IncrementalApproach>();
		var tank = Box(Go("PlayerTank", tag: "PlayerTank"), Vector3.one * 2);
		Step(30);
		Assert.False(Constants.IsTopDownAllowd || tut.fireButton.activeSelf || !tut.joystickForward.activeSelf);
		Assert.Equal("Move forward", tut.textmesh.text);
		tank.transform.position = V(0, 0, 19);
		Step(2);
		Assert.Equal(("Turn Joystick Left to turn Tank", true, false), (tut.tutText.text, tut.joystickRight.activeSelf, tut.joystickForward.activeSelf));
	}

	[Theory]
	[InlineData("Step0", "T", "PlayerTank", 1)]
	[InlineData("T", "ForwardAgain", "PlayerTank", 2)]
	[InlineData("Step1", "T", "PlayerTank", 3)]
	[InlineData("T", "SecondTrigger", "PlayerTank", 6)]
	[InlineData("Step0", "SecondTrigger", "PlayerTank", 1)]
	[InlineData("Step0", "T", "EnemyTank", 0)]
	public void IncrementalApproachTriggerSetsItsStep (string tag, string name, string enterer, int step) {
		Game.Reset();
		Box(Go(name, tag: tag), Vector3.one * 4, true).AddComponent<IncrementalApproach>();
		Box(Go("Tank", V(0, 0, 2), enterer), Vector3.one * 2);
		Step(1);
		Assert.Equal(step, Constants.tutorialIncremental);
	}

	[Theory]
	[InlineData("Aim and hit fire button to eliminate enemy", 0, "Aim and hit fire button to\neliminate enemy")]
	[InlineData("abc de", 6, "abc de")]
	[InlineData("abc def", 6, "abc\ndef")]
	[InlineData("a enormousword b", 5, "a\nenormousword\nb")]
	public void ResolveTextSizeBreaksAtSpacesIntoShortLines (string text, int lineLength, string lines) {
		Assert.Equal(lines, lineLength == 0 ? Constants.ResolveTextSize(text) : Constants.ResolveTextSize(text, lineLength));
	}

	[Theory]
	[InlineData(typeof(ZoomTutorial), 1, false)]
	[InlineData(typeof(ZoomTutorial), 2, true)]
	[InlineData(typeof(AirAndMinesTutorial), 2, false)]
	[InlineData(typeof(AirAndMinesTutorial), 3, true)]
	[InlineData(typeof(tutorial01), 1, false)]
	[InlineData(typeof(tutorial01), 2, true)]
	public void TutorialIsSkippedFromItsClearedLevel (Type type, int cleared, bool skipped) {
		Game.Reset();
		PlayerPrefs.SetInt("ClearedLevel", cleared);
		GameObject g = Go("Tutorial", active: false);
		Component c = Fill(g.AddComponent(type));
		// AirAndMinesTutorial names its field touchControls; the other two name it touchControl.
		var touch = (GameObject)type.GetField(c is AirAndMinesTutorial ? "touchControls" : "touchControl").GetValue(c);
		touch.SetActive(!skipped);
		if (c is ZoomTutorial z) z.firstTank = null;
		if (c is AirAndMinesTutorial a) foreach (var tank in new[] { a.tank1, a.tank2, a.tank3 }) tank.AddComponent<NavMeshAgent>();
		g.SetActive(true);
		Step(2);
		Assert.Equal((skipped, !skipped), (touch.activeSelf, g.activeSelf));
	}

	[Fact]
	public void AirStrikeTutorialCallsBackupPansToThemAndIntroducesTheButton () {
		Game.Reset();
		PlayerPrefs.SetInt("ClearedLevel", 2);
		Go("PlayerTank", tag: "PlayerTank");
		var air = Fill(Go("Tutorial", active: false).AddComponent<AirAndMinesTutorial>());
		air.aircraftTutorial = true;
		foreach (var hidden in new[] { air.TutorialPanel.gameObject, air.airStrikButton, air.ButtonFire.gameObject }) hidden.SetActive(false);
		foreach (var tank in new[] { air.tank1, air.tank2, air.tank3 }) tank.AddComponent<NavMeshAgent>().transform.position = V(0, 0, 100);
		air.KillShotActive.AddComponent<KillShotSetting>();
		(air.camTarget.transform.position, air.CamResetPos.transform.position) = (V(10, 20, 30), V(0, 5, -10));
		air.gameObject.SetActive(true);
		Step(60);
		Object.Destroy(air.firstTank);
		Step(2);
		var agent = air.tank1.GetComponent<NavMeshAgent>();
		Assert.Equal((Vector3.zero, 30f), (agent.destination, agent.stoppingDistance));
		Step(115);
		Assert.Equal(V(10, 20, 30), air.cam.transform.position);
		Assert.Equal("You have been surrounded\nby Enemies. Use\nAirstrike Button to\nattack Enemies from air \n", air.TutorialText.text);
		Assert.False(air.Fire.activeSelf || air.Zoom.activeSelf || air.Gun.activeSelf || air.pauseButton.activeSelf || !On(air.TutorialPanel));
		Step(210);
		Assert.Equal(V(0, 5, -10), air.cam.transform.position);
		Assert.True(air.airStrikButton.activeSelf && air.ButtonFire.gameObject.activeSelf);
	}

	[Fact]
	public void CutsceneJetsStrikeTheNearestTanksThenGameplayStartsAt18s () {
		var b = Game.Battle();
		b.Load();
		var far = b.Enemy("EnemyTank4", V(0, 0, 200), b.Obj("Bar4", b.hud.transform, Vector3.zero)).gameObject;
		far.SetActive(true);
		var tanks = b.enemies.Select(e => e.gameObject).Append(far).ToArray();
		foreach (var tank in tanks) tank.GetComponent<DestroyTankCinematics>().SmokeEffect = b.fx;
		var cut = Go("Cinematics", V(0, 0, -10)).AddComponent<Cinematics>();
		(cut.instantiatePoint, cut.CinematicsObject, cut.Tanks) = (cut.gameObject, cut.gameObject, tanks);
		(cut.TankCamera, cut.Radar, cut.tutorial01) = (Go("TankCamera"), Go("Radar"), Go("tutorial01", active: false));
		Camera cam = cut.TankCamera.AddComponent<Camera>();
		Radar radar = cut.Radar.AddComponent<Radar>();
		cam.enabled = radar.enabled = false;
		cut.mudSpurt = Enumerable.Range(0, 4).Select(i => Go("Mud", active: false)).ToArray();
		Step(5);
		Assert.Equal(tanks.Take(3), Object.FindObjectsOfType<AirStrikeJet>().Select(j => j.targetShip).OrderBy(t => t.transform.position.z));
		Step(180);
		Assert.All(tanks, t => Assert.True(t.GetComponent<NavMeshAgent>() == null && t.transform.Find("AIController") == null));
		Assert.All(tanks.Take(3), t => Assert.Equal((-10f, false), (t.GetComponent<HealthController>().health, t.transform.Find("Body").gameObject.activeSelf)));
		Step(225);
		Assert.All(cut.mudSpurt, m => Assert.True(m.activeSelf));
		Step(480);
		Assert.False(cam.enabled);
		Step(15);
		// Gameplay must start only in the last 15 steps: the tank camera, radar and tutorial01
		// turn on and the cutscene object turns off.
		Assert.True(cam.enabled && cut.tutorial01.activeSelf && radar.enabled && !cut.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(4, 2, "scene", 0.1f, true, true)]
	[InlineData(5, 1, "sunny", 1f, false, false)]
	[InlineData(5, 5, "night", 0.1f, true, false)]
	public void WeatherPicksSkyLightAndRainByLevelAndRoll (int level, int seed, string sky, float intensity, bool night, bool rain) {
		Game.Reset();
		UnityEngine.Random.InitState(seed);
		Constants.Selected_Level = level;
		Material[] skies = new[] { "scene", "sunny", "night", "overcast" }.Select(n => new Material { name = n }).ToArray();
		RenderSettings.skybox = skies[0];
		var light = Go("Sun", tag: "directionalLight").AddComponent<Light>();
		var w = Go("Weather").AddComponent<WeatherScript>();
		(w.sunny, w.night, w.overcast, w.Rain) = (skies[1], skies[2], skies[3], Go("Rain"));
		Step(1);
		Assert.Equal((sky, intensity, night, rain), (RenderSettings.skybox.name, light.intensity, WeatherScript.NightLights, w.Rain.activeSelf));
	}

	[Fact]
	public void CameraFollowsAtTheTunedDistanceAndHeightAndTheIntroPlaysOnce () {
		Game.Reset();
		var tank = Go("Tank", V(5, 0, 5));
		tank.transform.rotation = Quaternion.Euler(0, 90, 0);
		var rig = Go("MainCamera", tag: "MainCamera");
		rig.AddComponent<SmoothFollow>().target = tank.transform;
		foreach (string button in new[] { "incD", "incD", "decH" })
			Go(button).AddComponent<TempCamEventList>().SendMessage("OnClick");
		var labels = Fill(Go("Labels").AddComponent<tmpCamControl>());
		UILabel height = labels.heightLabel.AddComponent<UILabel>(), distance = labels.distanceLabel.AddComponent<UILabel>();
		GameObject[] intro = { Go("IntroA"), Go("IntroB") };
		var spot = Go("Spot", V(0, 3, 9));
		foreach (var g in intro)
			(g.AddComponent<cameraAnimationOnStart>().go, g.GetComponent<cameraAnimationOnStart>().gameobject) = (g, spot);
		Step(1);
		Assert.Equal(V(5 - 12.2f, 3.9f, 5), rig.transform.position);
		Assert.Equal(Quaternion.LookRotation(V(12.2f, -3.9f, 0)), rig.transform.rotation);
		Assert.Equal(("height: 3.9", "dist: 12.2"), (height.text, distance.text));
		Step(160);
		Assert.Equal((spot.transform.position, Vector3.zero), (intro[0].transform.position, intro[1].transform.position));
		Assert.True(Constants.isTankAnimPlayed);
	}

	[Fact]
	public void DebugPanelGrantsXpGoldAndSilverAndTheMenuShowsThem () {
		Game.Reset();
		var menu = Go("Menu").AddComponent<MainMenu>();
		(menu.cashLabel, menu.goldLabel) = (menu.gameObject.AddComponent<UILabel>(), Go("Gold").AddComponent<UILabel>());
		var panel = Go("TestPanel").AddComponent<TestPanel>();
		Go("Fps").AddComponent<PrintFps>();
		foreach (string grant in new[] { "AddXP", "AddGold", "AddSilver" })
			panel.SendMessage(grant);
		Assert.Equal((100, 1000, 10000), (ServerPreference.GetXP(), ServerPreference.GetGold(), ServerPreference.GetCash()));
		Assert.Equal(("10000", "1000"), (menu.cashLabel.text, menu.goldLabel.text));
		Step(1);
		Assert.Contains("50", EngineHost.GuiLabels);
	}

	[Fact]
	public void SceneHelpersTimeOutSpinMovePoolAndReloadTheLevelAsCommented () {
		Game.Reset();
		var gone = Go("Gone");
		gone.AddComponent<DestroyScript>();
		var later = Go("Later").AddComponent<destroy>();
		var spin = Go("Rocket").AddComponent<RocketRotationEffect>();
		var mesh = Go("Mesh").AddComponent<MeshRenderer>();
		mesh.enabled = false;
		var first = mesh.gameObject.AddComponent<invisibleBefore1stKill>().firstTank = Go("FirstTank");
		var mover = Go("Mover").AddComponent<MoveTowardsTarget>();
		var agent = mover.gameObject.AddComponent<NavMeshAgent>();
		(mover.Target, mover.audios) = (Go("Target", V(10, 0, 0)), mover.gameObject.AddComponent<AudioSource>());
		Step(10);
		Assert.Equal(60, spin.transform.localEulerAngles.z, 3);
		Assert.Equal((V(10, 0, 0), Vector3.right), (agent.destination, mover.transform.forward));
		Assert.False(mesh.enabled || mover.audios.isPlaying);
		Object.Destroy(first);
		Step(45);
		Assert.True(mesh.enabled && mover.audios.isPlaying && gone == null);
		Step(440);
		Assert.True(later != null);
		Step(10);
		Assert.True(later == null);
		var pooled = Go("Pooled");
		var (particles, sound) = (pooled.AddComponent<ParticleSystem>(), pooled.AddComponent<AudioSource>());
		pooled.PlayEffect(7);
		pooled.PlaySound();
		pooled.DestroyAPS();
		Assert.True(particles.emitted == 7 && sound.isPlaying && !pooled.activeSelf);
		var reset = Go("ResetButton").AddComponent<tempEvent>();
		// OnClick on ResetButton must not request a level; only calling reset requests LevelScene.
		reset.SendMessage("OnClick");
		Assert.Equal(0, EngineHost.LevelRequested);
		reset.reset();
		Assert.Equal("LevelScene", EngineHost.LevelRequested);
	}

	[Fact]
	public void NpcWalksToTheClickedPointWithin300Units () {
		Game.Reset();
		Go("MainCamera", tag: "MainCamera").AddComponent<Camera>();
		var wall = Box(Go("Wall", V(0, 0, 50)), V(100, 100, 2));
		Box(Go("FarWall", V(0, 0, 400)), V(100, 100, 2));
		var agent = Go("Npc", V(0, 0, -5)).AddComponent<NavMeshAgent>();
		agent.gameObject.AddComponent<MyNPCScript>();
		EngineHost.MousePosition = V(640, 360, 0);
		foreach (bool held in new[] { true, false, true }) {
			EngineHost.HoldKey(KeyCode.Mouse0, held);
			Step(1);
			Object.Destroy(wall);
			Assert.Equal(V(0, 0, 49), agent.destination);
		}
	}

	[Fact]
	public void ReloadEffectLightsDotsInTurnAndTheFillerDrainsToRed () {
		Game.Reset();
		var red = Go("RedBG").AddComponent<reloadEffect>();
		var fx = Go("Reload").AddComponent<reloadEffect>();
		red.greenDots = new[] { Go("R0"), Go("R1") };
		fx.greenDots = new[] { Go("G0"), Go("G1") };
		(fx.redBG, fx.parent, fx.Hide, fx.Show) = (red.gameObject, Go("Parent").AddComponent<tk2dSprite>(), Color.clear, Color.white);
		(fx.FireFiller, fx.FireFillerParent, fx.white, fx.red) = (Go("Fill").AddComponent<UnityEngine.UI.Image>(), Go("Back").AddComponent<UnityEngine.UI.Image>(), Color.white, Color.red);
		fx.StartCoroutine(fx.reload());
		fx.StartCoroutine(fx.StartAimFillerCoroutine(2));
		Step(3);
		Assert.True(fx.greenDots[0].activeSelf && !fx.greenDots[1].activeSelf && !red.greenDots[0].activeSelf);
		Step(12);
		Assert.False(fx.greenDots[0].activeSelf || fx.greenDots[1].activeSelf || red.gameObject.activeSelf || !red.greenDots[0].activeSelf);
		Assert.Equal((Color.white, Color.white), (fx.parent.color, fx.FireFillerParent.color));
		Step(100);
		Assert.Equal(Color.red, fx.FireFillerParent.color);
	}
}
