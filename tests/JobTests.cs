/*
 * Each test drives the game through the same typed commands as the console. It then checks the
 * printed log, the objects' own active flags, and component fields. The constructor tears down
 * every object, clears the stored settings, the time scale and the log, and loads the menu, so
 * each test starts from a fresh menu scene. Because the engine, the player prefs and the
 * singletons are static, parallel runs are turned off for the assembly. Frames pass only through
 * Run: a check right after a "send" sees one frame after it, and "wait s" adds s × 60 more frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of ../shared/JOBS.md, each run from the start: its scenes, its frames and its typed commands.
/// </summary>
public class JobTests
{
	public JobTests()
	{
		// Destroy ignores DontDestroyOnLoad, so the Game_Controller object goes too. Singleton's
		// null check is then true for the destroyed instance, and the next access to Game makes a
		// fresh one, with selected_Level back at 1.
		foreach (var root in Engine.Roots.ToArray()) Object.Destroy(root);
		PlayerPrefs.DeleteAll();
		// A test that pauses may leave the time scale at 0, which would freeze the timers and
		// movement of the next test.
		Time.timeScale = 1;
		Engine.Log.Clear();
		// The load runs frames, so the menu objects have had Awake, Start and one Update before
		// the test body begins.
		Run("load Main_MenuS");
	}

	static void Run(params string[] commands) { foreach (var command in commands) Program.Command(command); }
	/// <summary>
	/// This reads the object's own flag rather than its hierarchy state, and it finds inactive
	/// objects too.
	/// </summary>
	static bool Active(string path) => Program.Find(path).activeSelf;
	/// <summary>
	/// This matches a whole log line exactly, not a part of one.
	/// </summary>
	static bool Said(string line) => Engine.Log.Contains(line);
	static T Get<T>(string path) => Program.Find(path).GetComponent<T>();
	/// <summary>
	/// Reading Game creates a controller if none exists yet.
	/// </summary>
	static Game_Controller Game => Singleton<Game_Controller>.Instance;
	/// <summary>
	/// These are the lines that RobotControll's setters print for the hologram object named
	/// robot_01.
	/// </summary>
	static string[] Hologram => Engine.Log.Where(l => l.StartsWith("robot_01 hologram")).ToArray();

	[Fact]
	public void MenuOpens()
	{
		// The ad stub reports no support, so the menu must not call Initialize and must print the
		// notice. Music defaults to on, so the menu sound plays.
		Assert.True(!Said("Advertisement.Initialize YOUR_UNITY_ADS_GAME_ID") && Said("Platform not supported") && Said("play mainMenuSound"));
		Assert.Equal(0, PlayerPrefs.GetInt("removeAds"));
		Assert.True(Active("MenuCanvas/Main_Menu/RemoveAdsButton"));
		Assert.False(Active("MenuCanvas/Main_Menu/SettingDialouge") || Active("MenuCanvas/Main_Menu/ExitDialouge") || Active("MenuCanvas/Main_Menu/Video_Dialouge"));
		// MainMenuUI registers itself on the shared controller.
		Assert.Same(Get<MainMenuUI>("MenuCanvas/Main_Menu"), Game.ref_MainMenuUI);
		Assert.True(Active("MenuCanvas/TopBar/SettingButton") && !Active("MenuCanvas/TopBar/BackButton"));
	}

	[Fact]
	public void MenuKeepsStoredSettings()
	{
		// The settings are stored before the reload, and the log is cleared so only the reload's
		// lines are checked.
		PlayerPrefs.SetInt("removeAds", 1);
		PlayerPrefs.SetInt("Music", 0);
		Engine.Log.Clear();
		Run("load Main_MenuS");
		Assert.False(Active("MenuCanvas/Main_Menu/RemoveAdsButton"));
		Assert.DoesNotContain("play mainMenuSound", Engine.Log);
	}

	[Fact]
	public void MenuButtonsActATenthOfASecondLater()
	{
		// Checked one frame after the click, the dialog is still hidden. The wait that follows
		// lets the delayed action come due.
		Run("send Main_Menu ButtonClicked Setting");
		Assert.False(Active("MenuCanvas/Main_Menu/SettingDialouge"));
		Run("wait 0.1", "send Main_Menu ButtonClicked FreeCoins", "send Main_Menu ButtonClicked Daily_Reward", "send Main_Menu ButtonClicked Game_Featured",
			"send Main_Menu ButtonClicked RateUs", "send Main_Menu ButtonClicked Exit", "wait 0.1");
		Assert.True(Active("MenuCanvas/Main_Menu/SettingDialouge") && Active("MenuCanvas/Main_Menu/Video_Dialouge") && Active("MenuCanvas/Main_Menu/Daily_Panel"));
		Assert.Contains(Engine.Log, l => l.StartsWith("open https://play.google.com/store/apps/details?id="));
		Assert.True(Said("Android currentActivity.exitGame()"));
		// This counts exact lines across the whole log since the menu loaded, which covers six
		// clicks.
		Assert.Equal(5, Engine.Log.Count(l => l == "sound ButtonSound"));
		Run("send Main_Menu ButtonClicked Play", "wait 0.1");
		// Play switches screens in GameScreen order and swaps both top bar buttons.
		Assert.True(Active("MenuCanvas/Character_Selection") && !Active("MenuCanvas/Main_Menu"));
		Assert.True(Active("MenuCanvas/TopBar/BackButton") && !Active("MenuCanvas/TopBar/SettingButton"));
	}

	[Fact]
	public void MenuShownAgainChangesTheTopBarBack()
	{
		// setUIScreen is static; Call still finds it, and it parses "MAIN_MENU_SCREEN" into the
		// GameScreen enum.
		Run("send Main_Menu ButtonClicked Play", "wait 0.2", "send MenuCanvas setUIScreen MAIN_MENU_SCREEN");
		Assert.True(Active("MenuCanvas/Main_Menu") && !Active("MenuCanvas/Character_Selection"));
		Assert.True(Active("MenuCanvas/TopBar/SettingButton") && !Active("MenuCanvas/TopBar/BackButton"));
	}

	[Fact]
	public void PlayerHit()
	{
		// 30 damage on full health leaves 70. The hit sound prints at the player's position, the
		// origin.
		Run("load CustomScene", "send PlayerCollider ApplyDamage 30");
		Assert.Equal(70, Get<DamageManager>("PlayerCollider").HP);
		Assert.Contains(Engine.Log, l => l.StartsWith("sound HitSound") && l.EndsWith(" at (0.0, 0.0, 0.0)"));
		Assert.True(Active("Canvas/BloodSplash"));
		// At 70 HP there is no smoke yet, but there is at 50 HP.
		Assert.False(Active("PlayerCollider/PlayerColliderSmoke"));
		// The HUD slider follows HP, which works because this stub's Slider is not clamped to 0 to
		// 1.
		Assert.Equal(70, Get<Slider>("Canvas/HUD/HealthSlider").value);
		Run("send PlayerCollider ApplyDamage 20");
		Assert.True(Active("PlayerCollider/PlayerColliderSmoke"));
	}

	[Fact]
	public void PlayerDies()
	{
		Run("load CustomScene");
		var buttons = Get<ButtonsClickHandler>("PopupParents");
		// The fire button is set held, to check that death releases it.
		buttons.firePressed = true;
		Run("send PlayerCollider ApplyDamage 100");
		Assert.True(Said("PlayerDeath(Clone) at (0.0, 0.0, 0.0)") && Said("sound gameFailed"));
		Assert.False(buttons.firePressed || Active("Canvas/CrossHairs") || Active("Canvas/Joystick") || Active("Canvas/Buttons") || Active("Canvas/HUD"));
		Assert.True(Active("Canvas/CamFOV") && Game.ref_scene_organiser.isEvent_Active);
		// The Defeated popup must not show before 6.9 s after death, and must show by 7.1 s. A
		// second lethal hit then leaves HP at 0, not below it.
		Run("wait 6.9");
		Assert.False(Active("PopupParents/Defeated"));
		Run("wait 0.2", "send PlayerCollider ApplyDamage 100");
		Assert.True(Active("PopupParents/Defeated"));
		Assert.Equal(0, Get<DamageManager>("PlayerCollider").HP);
	}

	[Fact]
	public void RobotKilled()
	{
		// The blast is spawned at the robot's position, (0, 0, 20), and the first death voice clip
		// plays. The robot is no longer found as an active object.
		Run("load CustomScene", "send Robot ApplyDamage 100");
		Assert.True(Said("RobotBlast(Clone) at (0.0, 0.0, 20.0)") && Said("sound DeathVoiceOvers0"));
		Assert.Null(GameObject.Find("Robot"));
	}

	[Fact]
	public void HelicopterKilled()
	{
		// 40 damage gives no smoke, but 50 in all does. At 100, the mover and the weapons are
		// removed, a Rigidbody is added, and the helicopter counter drops to zero. The whole
		// object is gone within 2 s.
		Run("load CustomScene", "send Helicopter ApplyDamage 40");
		Assert.False(Active("Helicopter/HelicopterSmoke"));
		Run("send Helicopter ApplyDamage 10");
		Assert.True(Active("Helicopter/HelicopterSmoke"));
		Run("send Helicopter ApplyDamage 50");
		var heli = GameObject.Find("Helicopter");
		Assert.Null(heli.GetComponent<hoMove>());
		Assert.Null(heli.GetComponent<WeaponController>());
		Assert.NotNull(heli.GetComponent<Rigidbody>());
		Assert.Equal(0, Game.ref_scene_organiser.heliCount);
		Run("wait 2");
		Assert.Null(GameObject.Find("Helicopter"));
	}

	[Fact]
	public void TankKilled()
	{
		// The whole Tank root is checked, so the tank group must last past 1.4 s and be gone by
		// 1.6 s.
		Run("load CustomScene", "send EnemyTank ApplyDamage 100");
		Assert.Equal(0, Game.ref_scene_organiser.tankCount);
		Assert.True(Active("Tank/EnemyTank/EnemyTankSmoke"));
		Run("wait 1.4");
		Assert.NotNull(GameObject.Find("Tank"));
		Run("wait 0.2");
		Assert.Null(GameObject.Find("Tank"));
	}

	[Fact]
	public void JetKilled()
	{
		Run("load CustomScene");
		// guns is the transform whose forward is the aim, and gun is the fighter's only launcher.
		// After death, StartFiring must neither turn the guns toward the moved target nor fire a
		// shot.
		var guns = Program.Find("FighterJet/Jet/EnemyJet").transform;
		var gun = Get<WeaponController>("FighterJet").WeaponLists[0];
		Run("send EnemyJet ApplyDamage 100");
		var jet = GameObject.Find("FighterJet");
		Assert.Equal(0, Game.ref_scene_organiser.jetCount);
		Assert.Null(jet.GetComponent<hoMove>());
		Assert.NotNull(jet.GetComponent<Rigidbody>());
		Assert.True(Active("FighterJet/Jet/EnemyJet/EnemyJetSmoke"));
		var aim = guns.forward;
		GameObject.Find("RotationTarget").transform.position = new Vector3(50, 0, 0);
		Run("send FighterJet StartFiring", "wait 0.5");
		Assert.Equal(aim, guns.forward);
		Assert.Equal(0, gun.shots);
		Run("wait 0.5");
		Assert.Null(GameObject.Find("FighterJet"));
	}

	[Fact]
	public void BarrelKilledLaunchesTheAlarmMissile()
	{
		// At 20 units per second, the enabled missile should have moved about 20 units after one
		// second.
		Run("load CustomScene", "send Barrel ApplyDamage 100");
		var missile = Get<MoverMissile>("Barrels/BarrelObj");
		Assert.True(missile.enabled);
		var start = missile.transform.position;
		Run("wait 1");
		Assert.NotEqual(start, missile.transform.position);
	}

	[Fact]
	public void LastEnemyKilledClearsTheLevel()
	{
		// The jet is still alive, so no victory yet. The barrel is tagged Obstacle, which
		// CheckLevelCleared never counts, so killing it neither blocks nor is needed for a clear.
		Run("load CustomScene", "send Robot ApplyDamage 100", "send Helicopter ApplyDamage 100", "send EnemyTank ApplyDamage 100", "send Barrel ApplyDamage 100");
		Assert.False(Active("PopupParents/Victory"));
		Get<ButtonsClickHandler>("PopupParents").firePressed = true;
		Run("send EnemyJet ApplyDamage 100");
		Assert.True(Active("PopupParents/Victory"));
		Assert.False(Get<ButtonsClickHandler>("PopupParents").firePressed || Active("Canvas/CrossHairs") || Active("Canvas/Joystick") || Active("Canvas/Buttons"));
	}

	[Fact]
	public void NoLevelClearedOnceTheGameIsOver()
	{
		// The player dies first and sets isEvent_Active, so killing every enemy afterwards shows
		// no Victory.
		Run("load CustomScene", "send PlayerCollider ApplyDamage 100", "send Robot ApplyDamage 100", "send Helicopter ApplyDamage 100",
			"send EnemyTank ApplyDamage 100", "send EnemyJet ApplyDamage 100");
		Assert.False(Active("PopupParents/Victory"));
	}

	[Fact]
	public void RobotWalksAimsFiresAndMovesOn()
	{
		// The agent is disabled by 0.6 s, and two hologram states are printed by 0.8 s.
		Run("load CustomScene");
		var agent = Get<NavMeshAgent>("Robot");
		Run("wait 0.6");
		Assert.False(agent.enabled);
		Run("wait 0.2");
		Assert.Equal(2, Hologram.Length);
		Run("wait 3.6");
		// Substring(19) strips the "robot_01 hologram: " prefix, leaving only each state.
		Assert.Equal(new[] { "Idle", "Run", "Idle", "Start Fire", "Stop Fire", "Run" }, Hologram.Select(l => l.Substring(19)));
		// With a 0.5 s reload, four shots mean the robot fired for at least 1.5 s.
		Assert.True(Get<WeaponController>("Robot").WeaponLists[0].shots >= 4);
		// After one firing round the robot heads for the other firing position, and 4 s later it
		// heads back again.
		Assert.Equal(Program.Find("FiringPosition1").transform.position, agent.destination);
		Run("wait 4");
		Assert.Equal(Program.Find("FiringPosition0").transform.position, agent.destination);
	}

	[Fact]
	public void JetSwapsPathsAimsAndFiresForASecond()
	{
		Run("load CustomScene");
		var mover = Get<hoMove>("FighterJet");
		Assert.Equal("JetPath_1", mover.pathContainer.name);
		Run("send FighterJet initializeJet");
		Assert.Equal("JetPath_2", mover.pathContainer.name);
		// The path order flips with the argument: true gives JetPath_1 then JetPath_2, and false
		// gives JetPath_4 then JetPath_3.
		Run("send FighterJet defineFlyingPath false", "send FighterJet initializeJet");
		Assert.Equal("JetPath_4", mover.pathContainer.name);
		Run("send FighterJet initializeJet");
		Assert.Equal("JetPath_3", mover.pathContainer.name);

		var target = GameObject.Find("RotationTarget").transform;
		var guns = Program.Find("FighterJet/Jet/EnemyJet").transform;
		target.position = new Vector3(30, 0, -10);
		Run("send FighterJet StartFiring", "wait 2");
		var toTarget = target.position - guns.position;
		// After 2 s, the guns' forward must equal the unit direction to the moved target, to
		// within 0.001.
		Assert.True((guns.forward - toTarget * (1 / toTarget.magnitude)).magnitude < 0.001f);
		// A one-second burst at a 0.5 s reload fires two or three times, depending on how the
		// frames fall.
		Assert.InRange(Get<WeaponController>("FighterJet").WeaponLists[0].shots, 2, 3);
	}

	[Fact]
	public void PauseFreezesTimeAndResumeRunsIt()
	{
		// Wait still runs frames during the pause, but with time frozen, nothing timed moves on.
		Run("load CustomScene", "send PopupParents Game_Pause", "wait 2");
		Assert.True(Active("PopupParents/Pause") && Said("Android currentActivity.showPauseAD()"));
		Assert.False(Active("Canvas/Joystick") || Active("Canvas/Buttons") || Active("Canvas/CrossHairs"));
		Assert.False(Get<NavMeshAgent>("Robot").enabled);
		Run("send PopupParents Game_Resume", "wait 1");
		Assert.False(Active("PopupParents/Pause"));
		Assert.True(Active("Canvas/Joystick") && Active("Canvas/Buttons") && Active("Canvas/CrossHairs"));
		Assert.True(Get<NavMeshAgent>("Robot").enabled);
	}

	[Fact]
	public void SceneButtonsLoadScenesWithTimeRunning()
	{
		Run("load CustomScene", "send PopupParents Game_Pause");
		Engine.Log.Clear();
		Run("send PopupParents MainMenu");
		// The order matters: the Loading popup shows and the menu music plays before the scene
		// load at the end of the frame.
		Assert.Equal(new[] { "shown Loading", "play mainMenuSound", "scene Main_MenuS loaded" }, Engine.Log.Take(3));
		Assert.Equal(1, Time.timeScale);
		Run("load CustomScene", "send PopupParents Game_Pause", "send PopupParents RestartLevel");
		Assert.True(Said("scene CustomScene loaded") && Time.timeScale == 1 && !Active("PopupParents/Pause"));
		Game.selected_Level = 3;
		// NextLevel raises the level until it reaches totalLevels, 5. Further presses keep it at
		// 5, and the gameplay scene stays loaded.
		Run("send PopupParents NextLevel");
		Assert.Equal(4, Game.selected_Level);
		Run("send PopupParents NextLevel", "send PopupParents NextLevel");
		Assert.Equal(5, Game.selected_Level);
		Assert.Equal("CustomScene", Application.loadedLevelName);
	}

	[Fact]
	public void SensitivityStored()
	{
		// The slider is written directly, then stored by Set_Sensitivity. The stored float 0.8f
		// compares equal exactly.
		Run("load CustomScene", "slider PopupParents/Pause/Slider 0.8", "send PopupParents Set_Sensitivity");
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("Sensitivity"));
	}

	[Fact]
	public void OneSoundControllerPlaysInTurn()
	{
		var sound = Game.ref_soundController;
		Run("load CustomScene", "load Main_MenuS");
		// The controller registered by the constructor's menu load is still the same object after
		// a trip to gameplay and back, and only one is active.
		Assert.Same(sound, Game.ref_soundController);
		Assert.Single(Object.FindObjectsOfType<Sound_Controller>());
		Engine.Log.Clear();
		Run("send SoundController playVoiceOvers", "send SoundController playVoiceOvers", "send SoundController playVoiceOvers", "send SoundController playDeathVoice",
			"send SoundController playGameComplete", "send SoundController ref_bomb_Planted", "send SoundController ref_bomb_Difused", "send SoundController ref_terrorist_Wins",
			"send SoundController Play_gamePlayMusic");
		// Repeated voice-overs alternate through the two VoiceOvers clips: 0, 1, then 0 again.
		Assert.Equal(new[] { "sound VoiceOvers0", "sound VoiceOvers1", "sound VoiceOvers0", "sound DeathVoiceOvers0", "sound gameComplete",
			"sound ref_bombPlanted", "sound ref_bombDefused", "sound ref_terrorsitWin", "play gamePlaySound" }, Engine.Log);
	}

	[Fact]
	public void SoundAndMusicOffStaySilent()
	{
		PlayerPrefs.SetInt("Sound", 0);
		PlayerPrefs.SetInt("Music", 0);
		Engine.Log.Clear();
		Run("send Main_Menu ButtonClicked Setting", "wait 0.2", "send SoundController playVoiceOvers", "send SoundController playDeathVoice",
			"send SoundController playGameComplete", "send SoundController ref_bomb_Planted", "send SoundController ref_bomb_Difused",
			"send SoundController ref_terrorist_Wins", "send SoundController Play_gamePlayMusic", "load CustomScene", "send PlayerCollider ApplyDamage 100", "send PopupParents MainMenu");
		Assert.True(Said("shown SettingDialouge"));
		// With Sound and Music off, no music or sound line may appear, except the player's hit
		// sound.
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("play ") || l.StartsWith("sound ") && !l.StartsWith("sound HitSound"));
	}
}
