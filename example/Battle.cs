/*
 * The constructor builds the whole scene in one pass, and the order matters. The prefabs come
 * first because Tank copies fx and the rocket's ConstantForce into each launcher. The HUD exists
 * before Panel parents the win and fail panels to it, and the player's turret exists before the
 * gun, aim and kill shot hang from it. Obj puts every parentless object in roots, and Load
 * switches exactly those on. Tank builds the parts every tank shares, and Enemy adds the AI
 * trigger, navigation, health bar and air strike parts on top.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One battle scene built from the game's classes, set up as the game's scenes set them: the player tank, three enemy
/// tanks, the camera rig that follows the player with the main camera in it, the sound manager, the level controller
/// and HUD, the HUD buttons, the aim, the kill shot on the player's turret and the Jet prefab. Art (meshes, particles,
/// sounds) is a blank placeholder. Everything is built inactive; Load activates it, as the engine does when the scene
/// is loaded.
/// </summary>
public class Battle {
	public TankController player;
	public List<TankController> enemies = new List<TankController>();
	public GameObject cameraRig, hud, winPanel, failPanel, aimFocus, aim, killShotRocket;
	public CameraEffects cameraEffects;
	public Tank3DLevelController level;
	public HudScript hudScript;
	public UISprite reloadBar;
	public PlayerTurret gun;
	public TurretAimScript turretAim;
	public GameObject fx, rocket, bullet, jet;
	/// <summary>
	/// Every object Obj created without a parent, in creation order; only these are switched on by
	/// Load.
	/// </summary>
	readonly List<GameObject> roots = new List<GameObject>();

	public Battle () {
		EngineHost.Reset();
		fx = EngineHost.Prefab("Effect");
		rocket = EngineHost.Prefab("Rocket");
		rocket.tag = "Rocket";
		Box(rocket, Vector3.zero, Vector3.one * 0.5f);
		rocket.AddComponent<Rigidbody>();
		rocket.AddComponent<ConstantForce>();
		HelicpoterRocketScript rs = rocket.AddComponent<HelicpoterRocketScript>();
		rs.explosionParticle = fx;
		bullet = EngineHost.Prefab("Bullet");
		bullet.tag = "Rocket";
		Box(bullet, Vector3.zero, Vector3.one * 0.3f);
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<GuidedRocket>().explosionParticle = fx;
		jet = EngineHost.Prefab("Jet");
		jet.AddComponent<AudioSource>();
		jet.AddComponent<AirStrikeJet>();
		EngineHost.Register("Prefabs/Jet", jet);

		aimFocus = Obj("AimFocus", null, Vector3.zero, "AimFocus");
		aimFocus.transform.localScale = new Vector3(0.035f, 0.035f, 1);
		aim = Obj("Aim", null, Vector3.zero);

		GameObject sound = Obj("SoundManager", null, Vector3.zero);
		// The array is indexed by casting a Tank3DSoundManager.Sound value, as the TankMove line
		// does, so every value used that way must be below 10.
		var sources = new AudioSource[10];
		for (int i = 0; i < sources.Length; i++)
			sources[i] = sound.AddComponent<AudioSource>();
		// Only the TankMove source is set to loop; the other nine keep loop false.
		sources[(int)Tank3DSoundManager.Sound.TankMove].loop = true;
		sound.AddComponent<Tank3DSoundManager>().sources = sources;

		hud = Obj("HUD", null, Vector3.zero);
		// EnemyBars, under the HUD, holds Aim2 and later the Bar1 to Bar3 health bars of the three
		// enemies.
		GameObject bars = Obj("EnemyBars", hud.transform, Vector3.zero);
		Obj("Aim2", bars.transform, Vector3.zero);
		player = Tank("PlayerTank", "PlayerTank", Vector3.zero, 0);
		player.gameObject.AddComponent<KeyBoardController>().Tank = player;
		Transform turret = player.TankTurret.transform;
		turret.gameObject.AddComponent<AimFocus>();
		GameObject barrel = Obj("Barrel", turret, Vector3.zero);
		// The barrel is turned 90 degrees about y from the turret; the tank's single launcher is
		// then moved under it and used as the aim script's source point.
		barrel.transform.localRotation = Quaternion.Euler(0, 90, 0);
		turretAim = barrel.AddComponent<TurretAimScript>();
		player.rocketControllers[0].transform.parent = barrel.transform;
		turretAim.sourcePointPos = player.rocketControllers[0].gameObject;
		turretAim.AimSprite = aim;
		Obj("AntiAir", turret, Vector3.zero).AddComponent<AntiAirFireScript>();
		// Obj sets the position after the parent, so this is a world point 4 units ahead of the
		// turret, the same point where Tank put the launcher.
		gun = Obj("Gun", turret, turret.TransformPoint(Vector3.forward * 4)).AddComponent<PlayerTurret>();
		gun.smoke = fx;
		gun.RocketInstance = bullet.GetComponent<GuidedRocket>();
		gun.ignoreCollision = player.gameObject;
		gun.RocketPods = new[] { Obj("Pod", gun.transform, gun.transform.position), Obj("Pod", gun.transform, gun.transform.position) };
		gun.Rounds = 2;
		gun.damage = 5;
		player.gunController = gun;

		// The enemies stand ahead of the player along +z; i = 0 gives EnemyTank1 at (0, 0, 30)
		// with health bar Bar1 under EnemyBars.
		Vector3[] at = { new Vector3(0, 0, 30), new Vector3(-20, 0, 60), new Vector3(20, 0, 70) };
		for (int i = 0; i < at.Length; i++)
			enemies.Add(Enemy("EnemyTank" + (i + 1), at[i], Obj("Bar" + (i + 1), bars.transform, Vector3.zero)));

		// Starts 4 up and 12 behind the player at the origin, and SmoothFollow keeps the player as
		// its target.
		cameraRig = Obj("CameraRig", null, new Vector3(0, 4, -12));
		cameraRig.AddComponent<SmoothFollow>().target = player.transform;
		GameObject mainCamera = Obj("MainCamera", cameraRig.transform, cameraRig.transform.position, "MainCamera");
		// The rig has no Camera of its own, so GetComponentInChildren<Camera> on the rig or on
		// MainCamera, as used by CameraEffects and Program's state report, finds this camera
		// before the child tagged "cam".
		mainCamera.AddComponent<Camera>();
		cameraEffects = mainCamera.AddComponent<CameraEffects>();
		Obj("Camera", mainCamera.transform, mainCamera.transform.position, "cam").AddComponent<Camera>();

		hudScript = hud.AddComponent<HudScript>();
		hudScript.enemyCountLabel = hud.AddComponent<UILabel>();
		hudScript.enemyBar = hud.AddComponent<UISprite>();
		hudScript.healthBar = hud.AddComponent<UISlider>();
		// Both panels start inactive; HudScript's lvlComplete and gameOver switch them on, and
		// Program reads them to report the result.
		winPanel = Panel("WinPanel", true);
		failPanel = Panel("FailPanel", false);
		hudScript.winPanel = winPanel;
		hudScript.failPanel = failPanel;
		level = Obj("LevelController", null, Vector3.zero).AddComponent<Tank3DLevelController>();
		EngineHost.SetField(level, "hudscript", hudScript);

		GameObject hudCamera = Obj("HUDCamera", null, Vector3.zero);
		reloadBar = Obj("ReloadBar", hudCamera.transform, Vector3.zero).AddComponent<UISprite>();
		// The HUD camera and the three buttons each get a tempEvent, all sharing one reload bar.
		foreach (GameObject button in new[] { hudCamera, Obj("fireBTN", hudCamera.transform, Vector3.zero),
				Obj("ZoomButton", hudCamera.transform, Vector3.zero), Obj("AircraftBTN", hudCamera.transform, Vector3.zero) })
			EngineHost.SetField(button.AddComponent<tempEvent>(), "reloadBar", reloadBar);

		// The kill shot hangs under the player's turret, starting at the turret's position.
		GameObject killShot = Obj("KillShotSetting", turret, turret.position);
		KillShotSetting setting = killShot.AddComponent<KillShotSetting>();
		setting.MaxHitLastTankTake = 1;
		setting.turretBlastParticle = Obj("TurretBlast", killShot.transform, Vector3.zero);
		setting.turretBlastParticle.SetActive(false);
		killShotRocket = Obj("KillShotRocket", killShot.transform, turret.TransformPoint(Vector3.forward * 4));
		Box(killShotRocket, Vector3.zero, Vector3.one * 0.5f);
		killShotRocket.AddComponent<Rigidbody>();
		HelicpoterRocketScript lethal = killShotRocket.AddComponent<HelicpoterRocketScript>();
		lethal.explosionParticle = fx;
		// Damage 1000 is far above the health of 30 that Enemy gives each enemy.
		lethal.damage = 1000;
		lethal.thrust = 0;
		killShotRocket.AddComponent<KillShot>().HudItems = hudCamera;
		// It is not a root, so Load never switches it on.
		killShotRocket.SetActive(false);
		setting.RocketBullet = killShotRocket;
	}

	public void Load () {
		// Children switched off below a root stay off when the root comes on: the panels, the
		// Flash objects, the turret blast, the spare titles and the kill shot rocket.
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	/// <summary>
	/// A new object; a root starts inactive until Load, so its fields are set before its Awake.
	/// </summary>
	public GameObject Obj (string name, Transform parent, Vector3 position, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		// Only parentless objects are switched off; a child of such a root is already inactive in
		// the hierarchy, so its Awake also waits for Load.
		if (parent == null) {
			g.SetActive(false);
			roots.Add(g);
		}
		// Parent first, then rotation and position: the rotation becomes the parent's own and the
		// given position is in world space, so a child created at its parent's position ends at
		// local zero.
		g.transform.parent = parent;
		g.transform.localRotation = Quaternion.identity;
		g.transform.position = position;
		return g;
	}

	static BoxCollider Box (GameObject g, Vector3 center, Vector3 size) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		return box;
	}

	/// <summary>
	/// A tank: hull box, body, turret with a rocket launcher in front, six grounded wheels (three a side, front to back),
	/// health and controller.
	/// </summary>
	public TankController Tank (string name, string tag, Vector3 position, float yaw) {
		// The root is placed at position, then turned to yaw about y; the children below are
		// placed along its turned axes.
		GameObject root = Obj(name, null, position, tag);
		root.transform.rotation = Quaternion.Euler(0, yaw, 0);
		root.AddComponent<Rigidbody>();
		// The hull box is 4 wide, 2 tall and 6 long, with its centre 1 unit up so its bottom sits
		// at the root.
		Box(root, new Vector3(0, 1, 0), new Vector3(4, 2, 6));
		GameObject body = Obj("Body", root.transform, position);
		body.AddComponent<MeshRenderer>();
		// The turret sits 1 unit above the root, and its launcher 4 units ahead of the turret.
		GameObject turret = Obj("Turret", root.transform, root.transform.TransformPoint(Vector3.up));
		Box(turret, Vector3.zero, Vector3.one * 0.5f);
		HelicopterRocketController launcher = Obj("Launcher", turret.transform, turret.transform.TransformPoint(Vector3.forward * 4)).AddComponent<HelicopterRocketController>();
		launcher.smoke = fx;
		launcher.rocketConstant = rocket.GetComponent<ConstantForce>();
		launcher.ignoreCollision = root;
		HealthController health = root.AddComponent<HealthController>();
		health.explosionParticle = fx;
		health.hitParticleSystem = fx;
		health.turret = turret;
		health.toBlackenOnDeath = new Renderer[] { body.GetComponent<MeshRenderer>() };
		health.deadColor = Color.black;
		TankController tank = root.AddComponent<TankController>();
		var wheels = new WheelCollider[6];
		for (int i = 0; i < wheels.Length; i++) {
			// Local x is -2 (left) for i 0 to 2 and +2 (right) for 3 to 5, and z = 2 - 2 * (i % 3)
			// runs 2, 0, -2 from front to back; i = 4 gives (2, 0, 0), the right middle wheel.
			wheels[i] = Obj("Wheel", root.transform, root.transform.TransformPoint(new Vector3(i < 3 ? -2 : 2, 0, 2 - 2 * (i % 3)))).AddComponent<WheelCollider>();
			// Set by hand: the rolling in Rigidbody only counts wheels that are enabled and
			// grounded.
			wheels[i].isGrounded = true;
		}
		tank.leftFront = wheels[0];
		tank.leftMiddle = wheels[1];
		tank.leftBack = wheels[2];
		tank.rightFront = wheels[3];
		tank.rightMiddle = wheels[4];
		tank.rightBack = wheels[5];
		tank.TankTurret = turret;
		tank.rocketControllers = new[] { launcher };
		return tank;
	}

	/// <summary>
	/// An enemy tank facing the player: its "AIController" trigger child, NavMeshAgent, health bar and the air strike's
	/// explosion part.
	/// </summary>
	public TankController Enemy (string name, Vector3 position, GameObject healthBar) {
		// Yaw 180 turns the tank to face -z, back toward the player at the origin.
		TankController tank = Tank(name, "EnemyTank", position, 180);
		GameObject root = tank.gameObject;
		// The agent stops once within 15 units of its destination.
		root.AddComponent<NavMeshAgent>().stoppingDistance = 15;
		healthBar.AddComponent<UISlider>();
		HealthController health = root.GetComponent<HealthController>();
		health.HealthBarSlider = healthBar;
		// Each enemy starts with 30 health and a kill gold value of 5.
		health.health = 30;
		health.killGoldValue = 5;
		GameObject smoke = Obj("Smoke", root.transform, position);
		root.AddComponent<TankParticleEffectsController>()._ParticleSystem = smoke.AddComponent<ParticleSystem>();
		GameObject trigger = Obj("AIController", root.transform, position);
		// Layer 2 is the engine's built-in Ignore Raycast layer.
		trigger.layer = 2;
		// The trigger reaches 35 units to either side and 5 up and down around the tank: from
		// EnemyTank1 at z 30 it reaches back to z -5, over the player's hull at the origin, while
		// EnemyTank2's reaches only to z 25.
		Box(trigger, Vector3.zero, new Vector3(70, 10, 70)).isTrigger = true;
		AIController ai = trigger.AddComponent<AIController>();
		ai.tankObject = root;
		ai.tankController = tank;
		ai.turret = tank.TankTurret;
		DestroyTankCinematics cinematics = root.AddComponent<DestroyTankCinematics>();
		cinematics.body = root.transform.Find("Body").gameObject;
		cinematics.cannon = tank.TankTurret;
		GameObject explosion = Obj("Explosion", root.transform, position);
		AirCraftExplosion strike = explosion.AddComponent<AirCraftExplosion>();
		// The Flash object starts off and serves as this tank's air strike explosion prefab.
		strike.explosionPrefab = Obj("Flash", explosion.transform, position);
		strike.explosionPrefab.SetActive(false);
		strike.objDestroyTankCinematics = cinematics;
		return tank;
	}

	/// <summary>
	/// The win or fail panel: hidden until the level ends, with its title that VictorySparkAnim animates.
	/// </summary>
	GameObject Panel (string name, bool win) {
		GameObject panel = Obj(name, hud.transform, Vector3.zero);
		// The panel's own title is named for its kind and gets a sound source and a CameraShake
		// that stays off until enabled.
		GameObject title = Obj(win ? "WinTitle" : "FailTitle", panel.transform, Vector3.zero);
		title.AddComponent<AudioSource>();
		title.AddComponent<CameraShake>().enabled = false;
		// A second, inactive title fills the other slot so VictorySparkAnim has both; for the fail
		// panel, WinTitle is this hidden object and FailTitle is the FailTitle object.
		GameObject other = Obj("Title", panel.transform, Vector3.zero);
		other.SetActive(false);
		VictorySparkAnim spark = Obj("Spark", panel.transform, Vector3.zero).AddComponent<VictorySparkAnim>();
		spark.WinTitle = win ? title : other;
		spark.FailTitle = win ? other : title;
		// Switched off only after its children are built.
		panel.SetActive(false);
		return panel;
	}
}
