// The start: a console host doing the engine's part. It builds the two scenes in code (just the objects,
// names, tags and fields that the scripts look up), runs frames and takes typed commands standing in for
// taps and hits.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// The static constructor hands Build to the engine before Main or any other member of Program
	/// runs, including calls made from the tests. A scene load that comes due at the end of a frame
	/// then has something to build.
	/// </summary>
	static Program() => Engine.Build = Build;

	static void Main()
	{
		// The menu scene is loaded first. After that, each input line is one command, until input
		// ends.
		Command("load Main_MenuS");
		for (string line; (line = Console.ReadLine()) != null;) Command(line);
	}

	/// <summary>Carries out one typed command, then runs one frame.</summary>
	public static void Command(string line)
	{
		// Empty entries are dropped, so extra spaces don't shift the arguments. An empty line
		// gives no parts, takes the null case, and still runs a frame.
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Any failure is printed with the line that caused it, and the frame after the switch
		// still runs. That covers an unknown command, a missing argument (an index out of range),
		// a number that won't parse, or an object not found.
		try
		{
			switch (a.FirstOrDefault())
			{
				case null: break;
				// Only the two scene names are accepted; any other name falls through to the
				// unknown-command case. LoadScene only marks the scene as pending, so this extra
				// Step does the load. The new objects therefore get their Start and first Update
				// in the frame at the end of Command.
				case "load" when a[1] is "Main_MenuS" or "CustomScene": SceneManager.LoadScene(a[1]); Engine.Step(); break;
				case "send":
					// Unlike Program.Find, GameObject.Find sees only active objects. The optional
					// fourth word is passed as text, and Behaviour.Call converts it to the
					// receiver's parameter type.
					var target = GameObject.Find(a[1]) ?? throw new ArgumentException("no active object " + a[1]);
					target.SendMessage(a[2], a.Length > 3 ? a[3] : null);
					break;
				// The value is the last word and every word between holds the path, so a path may
				// contain spaces. For example, "slider PopupParents/Pause/Slider 0.8" writes 0.8
				// to that object's Slider. The invariant culture makes "0.8" parse the same under
				// any locale.
				case "slider": Find(string.Join(" ", a[1..^1])).GetComponent<Slider>().value = float.Parse(a[^1], CultureInfo.InvariantCulture); break;
				// Seconds are turned into 1/60 s frames and truncated, so "wait 2" runs 120
				// frames, plus the frame at the end of Command.
				case "wait": for (int i = (int)(float.Parse(a[1], CultureInfo.InvariantCulture) * 60); i > 0; i--) Engine.Step(); break;
				case "show":
					// The form is "show TypeName path". The component is matched by its exact
					// class name, and the first match on the object is used.
					var c = Find(string.Join(" ", a[2..])).components.FirstOrDefault(x => x.GetType().Name == a[1]) ?? throw new ArgumentException("no " + a[1] + " there");
					var type = c.GetType();
					// Public fields are listed before public properties. Collections print as
					// comma-joined items; strings are kept whole, even though a string is itself
					// enumerable.
					foreach (var (name, v) in type.GetFields().Select(f => (f.Name, f.GetValue(c))).Concat(type.GetProperties().Select(p => (p.Name, p.GetValue(c)))))
						Engine.Print(name + " = " + (v is IEnumerable e && !(v is string) ? string.Join(", ", e.Cast<object>()) : v));
					break;
				default: throw new ArgumentException("unknown command");
			}
		}
		catch (Exception e) { Engine.Print(line + ": " + e.Message); }
		// Every command ends by advancing exactly one frame, even one that failed.
		Engine.Step();
	}

	/// <summary>An object by its path from the scene's root, inactive ones too.</summary>
	public static GameObject Find(string path)
	{
		// The path is split only at its first slash. "Canvas/HUD/HealthSlider" gives root
		// "Canvas", and "HUD/HealthSlider" is handed to Transform.Find, which walks children
		// whether they are active or not.
		var names = path.Split('/', 2);
		var root = Engine.Roots.FirstOrDefault(g => g.name == names[0]);
		return (names.Length == 1 ? root : root?.transform.Find(names[1])?.gameObject) ?? throw new ArgumentException("no object " + path);
	}

	/// <summary>
	/// This runs only inside Build, while Engine.loading is set. SetActive then just stores the
	/// flag, without printing or waking anything, and added components wait to be woken after Build
	/// returns. The position is a world position.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, Vector3 at = default)
	{
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.position = at;
		g.SetActive(active);
		return g;
	}

	/// <summary>Blank clips, named after the fields that hold them (two for an array).</summary>
	static void Clips(MonoBehaviour script)
	{
		// Every public AudioClip field gets a blank clip named after the field. An AudioClip[]
		// field gets two clips suffixed 0 and 1: a field VoiceOvers holds "VoiceOvers0" and
		// "VoiceOvers1". These are the names that the printed "sound …" lines carry.
		foreach (var f in script.GetType().GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
			else if (f.FieldType == typeof(AudioClip[])) f.SetValue(script, new[] { new AudioClip { name = f.Name + "0" }, new AudioClip { name = f.Name + "1" } });
	}

	/// <summary>
	/// The smoke child starts hidden and is named after the unit, so the tests can reach it as, for
	/// example, "Helicopter/HelicopterSmoke".
	/// </summary>
	static DamageManager Unit(string name, GameObject parent, string tag, Vector3 at)
	{
		var g = Obj(name, parent, at: at);
		g.tag = tag;
		var unit = g.AddComponent<DamageManager>();
		Clips(unit);
		unit.smokeParticals = Obj(name + "Smoke", g, false);
		return unit;
	}

	/// <summary>
	/// The controller goes on the unit's own object, and its single launcher goes on a child named
	/// after the unit plus "Gun".
	/// </summary>
	static WeaponController Weapons(Component unit)
	{
		var weapons = unit.gameObject.AddComponent<WeaponController>();
		weapons.WeaponLists = new[] { Obj(unit.name + "Gun", unit.gameObject).AddComponent<WeaponLauncher>() };
		return weapons;
	}

	/// <summary>
	/// Engine.Step calls this with Engine.loading set, after the old scene's objects are gone. The
	/// menu scene returns early; everything after that block is the gameplay scene.
	/// </summary>
	static void Build(string scene)
	{
		if (scene == "Main_MenuS")
		{
			var sound = Obj("SoundController");
			sound.AddComponent<AudioSource>();
			var soundController = sound.AddComponent<Sound_Controller>();
			Clips(soundController);
			soundController.ref_audioSource_voiceOvers = Obj("VoiceOvers", sound).AddComponent<AudioSource>();

			var canvas = Obj("MenuCanvas");
			var menu = Obj("Main_Menu", canvas);
			var menuUI = menu.AddComponent<MainMenuUI>();
			menuUI.SettingDialouge = Obj("SettingDialouge", menu);
			menuUI.ExitDialouge = Obj("ExitDialouge", menu);
			menuUI.Video_Dialouge = Obj("Video_Dialouge", menu);
			menuUI.Daily_Panel = Obj("Daily_Panel", menu, false);
			menuUI.removeAdsButton = Obj("RemoveAdsButton", menu);
			// The order matches GameScreen: Main_Menu is index 0 and Character_Selection is index
			// 1.
			canvas.AddComponent<ActionHandler>().screens = new[] { menu, Obj("Character_Selection", canvas, false) };
			var topBar = Obj("TopBar", canvas);
			// Exactly one of the two starts active, so each ChangeButton call swaps which one
			// shows.
			topBar.AddComponent<TopBarUI>().buttons = new[] { Obj("SettingButton", topBar), Obj("BackButton", topBar, false) };
			return;
		}

		var hudCanvas = Obj("Canvas");
		var hud = Obj("HUD", hudCanvas);
		var healthSlider = Obj("HealthSlider", hud);
		healthSlider.AddComponent<Slider>().value = 100;
		// The Fill sits two levels below the slider, because HealthBarValue reads the Slider of
		// its parent's parent.
		Obj("Fill", Obj("Fill Area", healthSlider)).AddComponent<HealthBarValue>();

		var popups = Obj("PopupParents");
		var ui = popups.AddComponent<GameplayUiHandler>();
		// The order is Defeated, Victory, Pause, Loading, so popUps[2] is the Pause popup that
		// gets the sensitivity Slider.
		ui.popUps = new[] { Obj("Defeated", popups, false), Obj("Victory", popups, false), Obj("Pause", popups, false), Obj("Loading", popups, false) };
		Obj("Slider", ui.popUps[2]).AddComponent<Slider>().value = 0.5f;
		ui.joyStick = Obj("Joystick", hudCanvas);
		ui.buttonsParent = Obj("Buttons", hudCanvas);
		ui.ref_UIObj = new[] { hud };
		ui.camFOV = Obj("CamFOV", hudCanvas, false);
		ui.buttonClickHandler = popups.AddComponent<ButtonsClickHandler>();
		ui.buttonClickHandler.crossHairs = Obj("CrossHairs", hudCanvas);

		var organiser = Obj("SceneOrganiser").AddComponent<Scene_Organiser>();
		organiser.destructionEffect = Obj("RobotBlast", active: false);
		// There is one helicopter, one tank and one jet, and each counter starts at 1.
		organiser.heliCount = organiser.tankCount = organiser.jetCount = 1;
		Obj("RotationTarget", at: new Vector3(0, 1, 0));

		// The player stands at the origin, so its hit sound prints at (0.0, 0.0, 0.0).
		var player = Unit("PlayerCollider", null, "Player", default);
		player.Effect = Obj("PlayerDeath", active: false);
		player.ref_damgeSplash = Obj("BloodSplash", hudCanvas, false);

		var robot = Unit("Robot", null, "Soldier", new Vector3(0, 0, 20));
		robot.gameObject.AddComponent<EnemyAI>().firingPositions = new[] { Obj("FiringPosition0", at: new Vector3(1, 0, 20)).transform, Obj("FiringPosition1", at: new Vector3(-1, 0, 20)).transform };
		// The agent is added disabled, so the robot does not walk until something enables the
		// agent.
		robot.gameObject.AddComponent<NavMeshAgent>().enabled = false;
		Weapons(robot);
		var hologram = Obj("robot_01", robot.gameObject);
		hologram.AddComponent<Animation>();
		hologram.AddComponent<RobotControll>();

		var heli = Unit("Helicopter", null, "Heli", new Vector3(20, 15, 30));
		heli.gameObject.AddComponent<HeliHandler>().smoke = heli.smokeParticals;
		heli.gameObject.AddComponent<hoMove>();
		Weapons(heli);

		// The tank unit sits under a "Tank" root, so its path is "Tank/EnemyTank".
		var tank = Unit("EnemyTank", Obj("Tank"), "Untagged", new Vector3(-20, 0, 30));
		tank.gameObject.AddComponent<VehicleHandler>().smoke = tank.smokeParticals;
		tank.gameObject.AddComponent<hoMove>();
		Weapons(tank);

		// Odd paths run from x = -100 to 100, and even paths run the other way, each at height 40
		// and z = 20 × i. For example, JetPath_2 runs from (100, 40, 40) to (-100, 40, 40).
		for (int i = 1; i <= 4; i++)
		{
			var path = Obj("JetPath_" + i);
			path.AddComponent<PathManager>();
			Obj("Start", path, at: new Vector3(i % 2 == 0 ? 100 : -100, 40, 20 * i));
			Obj("End", path, at: new Vector3(i % 2 == 0 ? -100 : 100, 40, 20 * i));
		}
		// The fighter starts on JetPath_1's Start point.
		var fighter = Obj("FighterJet", at: new Vector3(-100, 40, 20));
		fighter.AddComponent<hoMove>();
		var jet = fighter.AddComponent<FighterJetHandler>();
		jet.jetObj = Obj("Jet", fighter);
		// The damageable part is the EnemyJet child under Jet, while the weapon controller sits on
		// FighterJet itself.
		var enemyJet = Unit("EnemyJet", jet.jetObj, "Untagged", fighter.transform.position);
		enemyJet.gameObject.AddComponent<BoxCollider>();
		jet.smoke = enemyJet.smokeParticals;
		jet.weaponController = Weapons(fighter.transform);
		// This is called during the build, before any component of the scene has been woken.
		jet.defineFlyingPath(true);

		var barrels = Obj("Barrels");
		Unit("Barrel", barrels, "Obstacle", new Vector3(5, 0, 10));
		// The BarrelObj's missile mover starts disabled, so it stays put until something enables
		// it.
		Obj("BarrelObj", barrels, at: new Vector3(5, 0, 10)).AddComponent<MoverMissile>().enabled = false;
	}
}
