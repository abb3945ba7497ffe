/*
 * Main builds and loads the battle, steps one frame, then reads lines until quit or the end of
 * input; each line is split on spaces and handed to Run, whose reply is printed. Run drives the
 * engine host: a key command holds the key for some frames, releases it and steps one more frame,
 * click sends a message to a named object, and state builds its report through State and F.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the battle scene and steps its frames on the engine stand-in, taking one command a line from
/// standard input.
/// </summary>
public static class Program {
	const string Help = "commands: hold KEY N | press KEY | click BUTTON [METHOD] | run N | state | quit  (KEY: UpArrow DownArrow LeftArrow RightArrow A D Space)";

	public static void Main () {
		var battle = new Battle();
		battle.Load();
		EngineHost.Step();
		Console.WriteLine("battle loaded; " + Help);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0)
				continue;
			if (word[0] == "quit")
				return;
			Console.WriteLine(Run(battle, word));
		}
	}

	static string Run (Battle battle, string[] word) {
		KeyCode key;
		int frames;
		switch (word[0]) {
		case "hold":
		case "press":
			if (word.Length < 2 || !Enum.TryParse(word[1], out key))
				return "unknown key: " + (word.Length < 2 ? "" : word[1]);
			// The frame count defaults to 1 when missing or not a number, and one more frame runs
			// after the release: "press Space" advances 2 frames, "hold UpArrow 30" advances 31.
			frames = word.Length > 2 && int.TryParse(word[2], out frames) ? frames : 1;
			EngineHost.HoldKey(key, true);
			EngineHost.Step(frames);
			EngineHost.HoldKey(key, false);
			EngineHost.Step();
			return "held " + key + " for " + frames + " frames";
		case "click":
			GameObject button = word.Length > 1 ? GameObject.Find(word[1]) : null;
			if (button == null)
				return "no button named " + (word.Length > 1 ? word[1] : "");
			// Without a method name the message is OnClick, so "click fireBTN" sends OnClick to
			// the object named fireBTN.
			button.SendMessage(word.Length > 2 ? word[2] : "OnClick");
			EngineHost.Step();
			return "clicked " + string.Join(" ", word.Skip(1));
		case "run":
			if (word.Length < 2 || !int.TryParse(word[1], out frames))
				return "run needs a number of frames";
			EngineHost.Step(frames);
			return "ran " + frames + " frames";
		case "state":
			return State(battle);
		}
		return "unknown command: " + string.Join(" ", word) + "; " + Help;
	}

	static string State (Battle battle) {
		TankController p = battle.player;
		// The e in the condition uses the engine object's truth test, which is false for a
		// destroyed tank, so the report reads "destroyed" instead of a health.
		string enemies = string.Join(", ", battle.enemies.Select(e => e.name + " " + (e ? F(e.GetComponent<HealthController>().health) : "destroyed")));
		// The win panel takes precedence over the fail panel.
		string result = battle.winPanel.activeInHierarchy ? "level complete" : battle.failPanel.activeInHierarchy ? "game over" : "playing";
		return "time " + F(Time.time) + "s, time scale " + F(Time.timeScale) + "\n"
			+ "player position (" + F(p.transform.position.x) + ", " + F(p.transform.position.y) + ", " + F(p.transform.position.z) + ")"
			+ ", heading " + F(p.transform.eulerAngles.y) + "\n"
			+ "player health " + F(p.GetComponent<HealthController>().health) + ", wheel torque left " + F(p.leftMiddle.motorTorque)
			+ " right " + F(p.rightMiddle.motorTorque) + ", turret yaw " + F(p.TankTurret.transform.eulerAngles.y) + "\n"
			+ "enemies: " + enemies + "; left " + battle.level.RemainingEnemies() + " of " + battle.level.TotalEnemies + "\n"
			+ "cash " + Constants.currentCash + ", coins " + Constants.currentCoin + "\n"
			+ "zoom " + (battle.cameraEffects.isZoomed ? "on" : "off") + " (field of view " + F(battle.cameraRig.GetComponentInChildren<Camera>().fieldOfView) + ")"
			+ ", reload bar " + F(battle.reloadBar.fillAmount) + "\n"
			+ "level: " + result;
	}

	/// <summary>
	/// At most two decimals, in invariant culture: 3.14159 gives "3.14" and 2.0 gives "2".
	/// </summary>
	static string F (float value) {
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
