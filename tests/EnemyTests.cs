/*
 * Tests enemy behaviour in a simulated battle: tanks that chase and fire, a boss, calls for help,
 * helicopters, SAM sites, soldiers, damage, rewards, and how a level ends. Each test gets a fresh
 * Battle from Game.Battle and adjusts components before calling Load. It then advances the engine
 * with EngineHost.Step and checks positions, health, cash, HUD text and analytics events. Quiet,
 * Launcher and Sam are shared builders; Quiet shifts every battle tank 500 units along x before
 * Load, so in tests that use it only the object being tested damages the player.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class EnemyTests {
	static Battle Quiet () {
		Battle b = Game.Battle();
		foreach (TankController e in b.enemies)
			e.transform.position += Vector3.right * 500;
		return b;
	}

	/// <summary>
	/// Builds a HelicopterRocketController under parent at a world position. It reuses the battle's
	/// fx as smoke and the rocket prefab's ConstantForce, and sets ignoreCollision to the root
	/// object of parent, so every launcher is tied to the vehicle that carries it.
	/// </summary>
	static HelicopterRocketController Launcher (Battle b, Transform parent, Vector3 at, float damage) {
		var l = b.Obj("Launcher", parent, at).AddComponent<HelicopterRocketController>();
		l.smoke = b.fx;
		l.rocketConstant = b.rocket.GetComponent<ConstantForce>();
		l.ignoreCollision = parent.root.gameObject;
		l.damage = damage;
		return l;
	}

	static float PlayerHealth (Battle b) { return b.player.GetComponent<HealthController>().health; }

	[Fact]
	public void EnemyChasesPlayerInItsTriggerTurnsTurretAndItsRocketHits () {
		Battle b = Game.Battle();
		b.player.transform.position = new Vector3(6, 0, 0);
		b.Load();
		EngineHost.Step(40);
		TankController e = b.enemies[0];
		Assert.Equal(new Vector3(6, 0, 0), e.GetComponent<NavMeshAgent>().destination);
		Assert.True(e.transform.position.z < 30);
		Transform turret = e.TankTurret.transform;
		Assert.True(Vector3.Angle(turret.forward, b.player.transform.position - turret.position) < 3);
		Assert.True(turret.forward.y < -0.01f);
		Assert.Equal(90, PlayerHealth(b));
		// Moving the player 200 units away must send the agent back to (0,0,30) within 100 steps.
		b.player.transform.position = new Vector3(200, 0, 0);
		EngineHost.Step(100);
		Assert.Equal(new Vector3(0, 0, 30), e.GetComponent<NavMeshAgent>().destination);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EnemyFiresAgainOnlyAfterReloadTimeHasAccumulated (bool playerLeavesAndComesBack) {
		Battle b = Game.Battle();
		// Passing true lets GetComponentInChildren find the AIController even if its object is
		// inactive, since it is edited before Load.
		b.enemies[0].GetComponentInChildren<AIController>(true).reloadTime = 1;
		b.Load();
		Transform launcher = b.enemies[0].rocketControllers[0].transform;
		EngineHost.Step(5);
		if (playerLeavesAndComesBack) {
			b.player.transform.position += Vector3.right * 200;
			EngineHost.Step();
			b.player.transform.position -= Vector3.right * 200;
		}
		EngineHost.Step(50);
		Assert.Equal(1, launcher.childCount);
		EngineHost.Step(15);
		Assert.Equal(2, launcher.childCount);
	}

	[Fact]
	public void BossFiresFromEveryLauncherWhenOneIsReloaded () {
		Battle b = Game.Battle();
		TankController e = b.enemies[0];
		AIController ai = e.GetComponentInChildren<AIController>(true);
		// Adds a second launcher with damage 10 on the turret, one unit to the right of the first,
		// so the boss has two launchers to fire from.
		HelicopterRocketController second = Launcher(b, e.TankTurret.transform, e.rocketControllers[0].transform.position + Vector3.right, 10);
		ai.IsBoss = true;
		ai.BossRocketControllers = new[] { e.rocketControllers[0], second };
		b.Load();
		EngineHost.Step(5);
		// Five steps after Load, each launcher must hold exactly one rocket, so a single reload
		// fires both at once.
		Assert.Equal(1, e.rocketControllers[0].transform.childCount);
		Assert.Equal(1, second.transform.childCount);
	}

	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 2)]
	public void HurtEnemySendsHelpersOfItsBatchToThePlayer (bool helperIsDifferentBatch, int helper) {
		Battle b = Game.Battle();
		AIController[] ai = b.enemies.Select(e => e.GetComponentInChildren<AIController>(true)).ToArray();
		ai[0].canCallForHelp = true;
		ai[0].minHealthForHelp = 20;
		ai[0].helperIsDifferentBatch = helperIsDifferentBatch;
		ai[1].canGoForHelp = ai[2].canGoForHelp = true;
		ai[2].batchId = 1;
		b.Load();
		// One step lets the loaded enemies start before they are hit.
		EngineHost.Step();
		HealthController h = b.enemies[0].GetComponent<HealthController>();
		NavMeshAgent[] agents = b.enemies.Select(e => e.GetComponent<NavMeshAgent>()).ToArray();
		// 9 damage must leave health above minHealthForHelp 20, so neither candidate moves yet.
		h.getHitWithDamage(9);
		Assert.False(agents[1].hasPath || agents[2].hasPath);
		// The extra 1 damage must reach the threshold and send only the matching helper to the
		// player's position.
		h.getHitWithDamage(1);
		Assert.False(agents[3 - helper].hasPath);
		Assert.True(agents[helper].hasPath);
		Assert.Equal(b.player.transform.position, agents[helper].destination);
	}

	[Fact]
	public void HelicopterClosesInAndItsRocketHitsThePlayer () {
		// The helicopter starts at z 300 with moveSpeed 50 and must stop in the band z 199 to 200
		// after 150 steps. The rocket fired from its launcher (damage 15) must take the player
		// from 100 to 85, and no HelicpoterRocketScript may remain after the hit.
		Battle b = Quiet();
		GameObject heli = b.Obj("Helicopter_01", null, new Vector3(0, 1, 300));
		var moving = heli.AddComponent<HelicpoterMoving>();
		moving.moveSpeed = 50;
		moving.rocketControllers = new[] { Launcher(b, heli.transform, heli.transform.position, 15) };
		b.Load();
		EngineHost.Step(150);
		Assert.InRange(heli.transform.position.z, 199, 200);
		// The rocket is launched as the game's animation event does: a message to the helicopter.
		heli.SendMessage("fireRocket");
		EngineHost.Step(145);
		Assert.Equal(85, PlayerHealth(b));
		Assert.Empty(Object.FindObjectsOfType<HelicpoterRocketScript>());
	}

	[Fact]
	public void RocketOnHelicopterAddsSixtyDamagePaysOnceAndItsPartsFall () {
		Battle b = Quiet();
		GameObject heli = b.Obj("Helicopter_01", null, new Vector3(0, 20, 100), "heli");
		heli.AddComponent<BoxCollider>().size = new Vector3(4, 2, 6);
		GameObject[] parts = { b.Obj("Body", heli.transform, heli.transform.position), b.Obj("Rotor", heli.transform, heli.transform.position) };
		var copter = heli.AddComponent<CopterDestroyed>();
		copter.parts = parts;
		copter.explosionParticle = b.fx;
		heli.AddComponent<EnemyCopterScript>();
		HealthController h = heli.AddComponent<HealthController>();
		h.health = 50;
		b.Load();
		EngineHost.Step();
		Object.Instantiate(b.bullet, heli.transform.position, Quaternion.identity);
		EngineHost.Step(3);
		Assert.Equal(-10, h.health);
		Assert.Equal(700, Constants.currentCash);
		Assert.All(parts, p => Assert.True(p.GetComponent<Rigidbody>().useGravity));
	}

	/// <summary>
	/// Builds a SAM site with 20 health and a hidden blinking warning disc. It adds two cannons
	/// that share the disc and rocket prefab; only the first is enabled, so tests can watch the
	/// handover to the second. Both use shoot height 20, speeds 50 and 0.5 between shots. The
	/// site's HealthController is returned through site.
	/// </summary>
	static Tank3DSAMCannon[] Sam (Battle b, out HealthController site) {
		GameObject root = b.Obj("SAM", null, new Vector3(0, 0, 40), "SAM");
		site = root.AddComponent<HealthController>();
		site.health = 20;
		site.explosionParticle = b.fx;
		GameObject disc = b.Obj("Disc", root.transform, new Vector3(0, 5, 40));
		disc.AddComponent<MeshRenderer>();
		disc.AddComponent<BlinkScript>().BlinkTime = 1;
		disc.SetActive(false);
		var cannons = new Tank3DSAMCannon[2];
		for (int i = 0; i < 2; i++) {
			GameObject c = b.Obj("Cannon", root.transform, new Vector3(i * 2, 0, 40));
			cannons[i] = c.AddComponent<Tank3DSAMCannon>();
			cannons[i].enabled = i == 0;
			cannons[i].Barrel = b.Obj("Barrel", c.transform, c.transform.position);
			cannons[i].BulletPrefab = b.rocket;
			cannons[i].FireEffect = b.fx;
			cannons[i].WarningDisc = disc.transform;
			cannons[i].ShootHeight = 20;
			cannons[i].LaunchSpeed = cannons[i].StrikeSpeed = 50;
			cannons[i].TimeBetweenFire = 0.5f;
		}
		return cannons;
	}

	[Fact]
	public void SamRocketClimbsShowsWarningDiscDivesOnPlayerThenSiblingFires () {
		Battle b = Quiet();
		HealthController site;
		Tank3DSAMCannon[] cannons = Sam(b, out site);
		b.player.transform.position = new Vector3(3, 0, 1);
		b.Load();
		EngineHost.Step(25);
		Transform disc = cannons[0].WarningDisc;
		Assert.True(disc.gameObject.activeSelf);
		Assert.Equal(new Vector3(3, BlinkScript.WarningDiscHeight, 1), disc.position);
		Assert.Equal(100, PlayerHealth(b));
		EngineHost.Step(40);
		Assert.Equal(97, PlayerHealth(b));
		Assert.False(disc.gameObject.activeSelf);
		EngineHost.Step(25);
		Assert.False(cannons[0].enabled);
		Assert.True(cannons[1].enabled && cannons[1].IsFiring);
	}

	[Fact]
	public void DeadSamSiteEndsItsCannonsAfterTheShotInFlight () {
		Battle b = Quiet();
		HealthController site;
		Tank3DSAMCannon[] cannons = Sam(b, out site);
		b.Load();
		EngineHost.Step(25);
		site.getHitWithDamage(20);
		EngineHost.Step();
		Assert.True(cannons[0].gameObject.activeSelf);
		Assert.False(cannons[1].gameObject.activeSelf);
		EngineHost.Step(64);
		Assert.Equal(97, PlayerHealth(b));
		Assert.False(cannons[0].gameObject.activeSelf);
		Assert.False(cannons[1].IsFiring);
	}

	[Fact]
	public void SoldierFiresOnceItsTankIsDeadAndIsRemovedThreeSecondsAfterDying () {
		Battle b = Quiet();
		GameObject soldier = b.Obj("SoldierPrefab", null, new Vector3(0, 0, 20));
		soldier.transform.rotation = Quaternion.Euler(0, 180, 0);
		var box = soldier.AddComponent<BoxCollider>();
		box.size = Vector3.one * 40;
		box.isTrigger = true;
		soldier.AddComponent<AudioSource>();
		Animator anim = b.Obj("Model", soldier.transform, soldier.transform.position).AddComponent<Animator>();
		HealthController h = soldier.AddComponent<HealthController>();
		soldier.AddComponent<SoldierDestroy>();
		var ai = soldier.AddComponent<soldiertutorial>();
		ai.anim = anim;
		ai.reloadTime = 1;
		ai.tankHealth = b.enemies[0].GetComponent<HealthController>();
		ai.rocketControllers = new[] { Launcher(b, soldier.transform, new Vector3(0, 1, 18), 20) };
		b.Load();
		EngineHost.Step(80);
		Assert.Equal(100, PlayerHealth(b));
		ai.tankHealth.getHitWithDamage(30);
		EngineHost.Step(40);
		Assert.Equal(80, PlayerHealth(b));
		Assert.Equal(2, anim.GetInteger("Anim"));
		EngineHost.Step(80);
		Assert.Equal(60, PlayerHealth(b));
		h.getHitWithDamage(30);
		Assert.Equal(70, h.health);
		Assert.Equal(0, anim.GetInteger("State"));
		h.getHitWithDamage(100);
		Assert.Equal(3, anim.GetInteger("State"));
		h.getHitWithDamage(10);
		Assert.Equal(-30, h.health);
		// Unity's overloaded == makes a destroyed object compare equal to null, so the soldier
		// must survive 145 steps and be gone by 155.
		EngineHost.Step(145);
		Assert.True(soldier != null);
		EngineHost.Step(10);
		Assert.True(soldier == null);
	}

	[Fact]
	public void HitLowersEnemyHealthAndBarAndDeathPaysRewardAndWrecksTank () {
		Battle b = Game.Battle();
		b.Load();
		EngineHost.Step(2);
		TankController e = b.enemies[1];
		HealthController h = e.GetComponent<HealthController>();
		h.getHitWithDamage(12);
		Assert.Equal(18, h.health);
		Assert.Equal(0.6f, h.HealthBarSlider.GetComponent<UISlider>().value, 4);
		Assert.True(e.GetComponent<TankParticleEffectsController>()._ParticleSystem.isPlaying);
		h.getHitWithDamage(18);
		EngineHost.Step(31);
		Assert.Equal(700, Constants.currentCash);
		Assert.Equal(5, Constants.currentCoin);
		Assert.Equal(Color.black, e.transform.Find("Body").GetComponent<MeshRenderer>().material.color);
		Assert.NotNull(e.TankTurret.GetComponent<Rigidbody>());
		Assert.Null(e.transform.Find("AIController"));
		Assert.Equal("1/3", b.hudScript.enemyCountLabel.text);
		Assert.Equal(new[] { "Mission0:TankDestroyed1" }, GameAnalytics.designEvents);
	}

	[Fact]
	public void DeadEnemyIgnoresFurtherHitsAndPaysItsRewardOnce () {
		Battle b = Game.Battle();
		b.Load();
		EngineHost.Step(2);
		HealthController h = b.enemies[1].GetComponent<HealthController>();
		h.getHitWithDamage(30);
		h.getHitWithDamage(10);
		EngineHost.Step(31);
		h.getHitWithDamage(10);
		EngineHost.Step(31);
		Assert.Equal(0, h.health);
		Assert.Equal(700, Constants.currentCash);
		Assert.Equal(5, Constants.currentCoin);
		Assert.Equal("1/3", b.hudScript.enemyCountLabel.text);
	}

	[Fact]
	public void LastEnemyDeathCompletesLevelAndAnimatesWinTitle () {
		Battle b = Game.Battle();
		b.Load();
		EngineHost.Step(2);
		foreach (TankController e in b.enemies)
			e.GetComponent<HealthController>().getHitWithDamage(30);
		EngineHost.Step(31);
		Assert.Equal(new[] { "Mission0:TankDestroyed1", "Mission0:TankDestroyed2", "Mission0:Success", "Mission0:TankDestroyed3" }, GameAnalytics.designEvents);
		Assert.Equal("3/3", b.hudScript.enemyCountLabel.text);
		Assert.True(b.winPanel.activeSelf);
		Assert.False(b.failPanel.activeSelf);
		EngineHost.Step(85);
		GameObject title = b.winPanel.transform.Find("WinTitle").gameObject;
		Assert.True(title.activeSelf);
		Assert.Equal(Vector3.one, title.transform.localScale);
		Assert.Equal(1, title.GetComponent<AudioSource>().oneShots);
	}

	[Fact]
	public void PlayerDeathFailsLevelAndAnimatesFailTitle () {
		Battle b = Game.Battle();
		b.Load();
		EngineHost.Step(2);
		b.player.GetComponent<HealthController>().getHitWithDamage(100);
		EngineHost.Step();
		Assert.Equal(0, b.hudScript.healthBar.value);
		Assert.Equal(new[] { "Mission0:Fail" }, GameAnalytics.designEvents);
		Assert.True(b.failPanel.activeSelf);
		Assert.False(b.winPanel.activeSelf);
		EngineHost.Step(180);
		GameObject title = b.failPanel.transform.Find("FailTitle").gameObject;
		Assert.True(title.activeSelf);
		Assert.Equal(Vector3.one, title.transform.localScale);
	}

	[Fact]
	public void DamageEffectShowsOnceHealthFallsToHalf () {
		Battle b = Game.Battle();
		TankController e = b.enemies[1];
		GameObject smoke = b.Obj("Damaged", e.transform, e.transform.position);
		smoke.SetActive(false);
		b.Obj("State", e.transform, e.transform.position).AddComponent<TankStateEffects>().damageEffect = smoke;
		b.Load();
		EngineHost.Step(2);
		HealthController h = e.GetComponent<HealthController>();
		h.getHitWithDamage(14);
		Assert.False(smoke.activeSelf);
		h.getHitWithDamage(1);
		Assert.True(smoke.activeSelf);
	}

	[Fact]
	public void RocketEnteringHouseExplodesOnceDropsItsPartsAndTurnsOffItsTrigger () {
		Battle b = Quiet();
		GameObject house = b.Obj("House", null, new Vector3(0, 0, -40));
		BoxCollider box = house.AddComponent<BoxCollider>();
		box.size = Vector3.one * 10;
		box.isTrigger = true;
		GameObject wall = b.Obj("Wall", house.transform, house.transform.position);
		HouseDestroyed h = house.AddComponent<HouseDestroyed>();
		h.parts = new[] { wall };
		h.explosionParticle = b.fx;
		b.Load();
		EngineHost.Step();
		Object.Instantiate(b.rocket, house.transform.position, Quaternion.identity);
		EngineHost.Step(2);
		Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Effect");
		Assert.Equal(10, wall.GetComponent<Rigidbody>().mass);
		Assert.NotNull(wall.GetComponent<BoxCollider>());
		Assert.False(box.enabled);
	}
}
