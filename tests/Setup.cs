using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

// The game keeps shared static state, as the engine's scripts do, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game {
	/// <summary>
	/// A new scene with the saved preferences, the analytics log and the game's shared state as at first start.
	/// </summary>
	public static void Reset () {
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		GameAnalytics.designEvents.Clear();
		Constants.shotsInterval = Constants.tutorialIncremental = Constants.currentCash = Constants.currentCoin = 0;
		Constants.Selected_Level = Constants.shotsEnemyengaged = 0;
		Constants.KillShotActive = Constants.istouch = Constants.retryWithPromoTank = Constants.joystickTouched = Constants.isTankAnimPlayed = false;
		Constants.IsTopDownAllowd = true;
		Constants.discountedWeaponInfo = null;
		TurretAimScript.directlyAimingOnEnemy = false;
		Tank3DGamePlayTutorial.HaltMovement = Tank3DGamePlayTutorial.HaltRotation = false;
		Tank3DGamePlayTutorial.HaltLeftRotation = Tank3DGamePlayTutorial.HaltRightRotation = false;
		Random.InitState(1);
	}

	/// <summary>
	/// The example's battle scene, built on a fresh start and not yet loaded.
	/// </summary>
	public static Battle Battle () {
		Reset();
		return new Battle();
	}
}
