/*
 * Plays the example host as a player would, one xUnit test per job, and checks printed lines and
 * object states. Run points Console output at a fresh writer, so each call returns only what its
 * own commands printed. Play goes from Program.Start through splash, menus and loading until the
 * GamePlay scene is built, then runs its commands before that scene's first frame. Engine's lists,
 * Time.timeScale, Preferences.Instance and the PlayerPrefs file carry over from test to test, so
 * each test starts with Program.Start, which destroys all but kept objects, and the tests run one
 * at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game run as a player runs it: the example host's scenes and commands.
/// </summary>
public class Jobs
{
	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	static string Run(params string[] commands)
	{
		var output = new StringWriter();
		// Every print, including those inside script methods, now goes to this writer until the
		// next Run replaces it.
		Console.SetOut(output);
		foreach (var c in commands)
			Program.Command(c);
		return output.ToString();
	}

	/// <summary>
	/// From the splash screen through the menus to the GamePlay scene of that level, before its first frame.
	/// </summary>
	static string Play(int level, params string[] commands)
	{
		Program.Start();
		// One second and a bit passes the splash, BtnPlay opens level selection and PressLevel
		// loads the Loading scene.
		Run("wait 1.1", "send Canvas BtnPlay", "send LevelSelection PressLevel " + level);
		// Polls one 0.02 s frame at a time, for at most 200 frames (4 s), and stops on the frame
		// that loads GamePlay, so no Start there has run yet.
		for (var i = 0; i < 200 && !Run("wait 0.02").Contains("[scene] GamePlay"); i++) { }
		return Run(commands);
	}

	/// <summary>
	/// Matches inactive objects too, across every scene; throws when none has the name.
	/// </summary>
	static GameObject Object(string name) => Engine.Objects.First(o => o.name == name);

	static bool Shown(string name) => Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);

	/// <summary>
	/// The current level's entry, as Level counts from 1.
	/// </summary>
	static float LeftTime => GameManager.instance.m_leftTime[Preferences.Instance.Level - 1];

	[InspectorButton("Play"), Separator("jobs"), Header("Editor attributes")]
	public int attributes;

	[Fact]
	public void SplashLoadsTheMainMenuAfterOneSecondAndKeepsTheAdManager()
	{
		Program.Start();
		// 0.9 s is 45 frames, short of the splash's second; 0.2 s more passes it.
		Assert.DoesNotContain("[scene] MainMenu", Run("wait 0.9"));
		Assert.Contains("[scene] MainMenu", Run("wait 0.2"));
		Assert.Same(AdManager.Instance.gameObject, Object("AdManager"));
		Program.Start();
		Run("wait 0.1");
		// The second start builds another AdManager, yet after 0.1 s only one exists beside the
		// kept one.
		Assert.Single(Engine.Objects, o => o.name == "AdManager");
	}

	[Fact]
	public void MainMenuButtons()
	{
		Program.Start();
		Run("wait 1.1");
		Assert.Contains("[sound] button", Run("send Canvas BtnPlay"));
		Assert.True(!Shown("MainMenu") && Shown("LevelSelection"));
		Run("send Canvas BtnMainMenu");
		Assert.True(Shown("MainMenu") && !Shown("LevelSelection"));
		Object("Exit").SetActive(true);
		Run("send Canvas BtnExitNo");
		Assert.True(Shown("MainMenu") && !Shown("Exit"));
		// Three button sounds expected: splitting on the line gives one more piece than it occurs.
		Assert.Equal(3, Run("send Canvas RateNow", "send Canvas MoreGames", "send Canvas BtnSound").Split("[sound] button").Length - 1);
		Assert.Contains("[android] exit", Run("send Canvas BtnExit"));
		// BtnExitYes quits, so Main never reads the BtnSound line and the output ends with the
		// quit.
		Console.SetIn(new StringReader("wait 1.1\nsend Canvas BtnExitYes\nsend Canvas BtnSound\n"));
		var output = new StringWriter();
		Console.SetOut(output);
		Program.Main();
		// Reset so later tests' waits run frames again.
		Engine.quit = false;
		Assert.EndsWith("[sound] button\n[quit]\n", output.ToString());
	}

	[Fact]
	public void LevelSelectionFollowsSavedProgress()
	{
		foreach (var unlocked in new[] { 2, 10 })
		{
			Preferences.Instance.UnlockLevel = unlocked;
			Program.Start();
			Run("wait 1.1", "send Canvas BtnPlay", "wait 0.02");
			for (var i = 1; i <= 10; i++)
			{
				// Levels up to one past the unlocked count are open; with 10 unlocked every button
				// is.
				var open = i <= unlocked + 1;
				var button = Object("Level" + i).transform;
				Assert.Equal(open, button.GetComponent<Button>().interactable);
				Assert.Equal(!open, button.Find("_lock").gameObject.activeSelf);
				Assert.Equal(open, button.Find("Image").gameObject.activeSelf);
				// Only the next level to play, unlocked + 1, shows the disabletrophy sprite, so
				// with 10 unlocked none does.
				Assert.Equal(open && i == unlocked + 1, button.Find("Image").GetComponent<Image>().sprite?.name == "disabletrophy");
			}
		}
		Assert.Contains("[scene] Loading", Run("send LevelSelection PressLevel 3"));
		Assert.Equal(3, Preferences.Instance.Level);
	}

	[Fact]
	public void PlayerSelectionShowsLoading()
	{
		Program.Start();
		Run("wait 1.1");
		Object("PlayerSelection").SetActive(true);
		Run("send Canvas PressPlayer 1");
		Assert.True(!Shown("PlayerSelection") && Shown("LoadingPanel"));
	}

	[Fact]
	public void LoadingBarFillsThenLoadsGamePlay()
	{
		Program.Start();
		Run("wait 1.1", "send Canvas BtnPlay", "send LevelSelection PressLevel 1");
		var fill = Object("Fill").GetComponent<Image>();
		// Not loaded by 1.5 s of frames, but loaded by 2.7 s.
		Assert.DoesNotContain("[scene] GamePlay", Run("wait 1.5"));
		Assert.Contains("[scene] GamePlay", Run("wait 1.2"));
		Assert.Equal(1, fill.fillAmount);
	}

	[Fact]
	public void GamePlayStartsWithTheLevelAndItsBriefing()
	{
		// 1.9 s in, the Wait panel and briefing still show; at 2.1 s Wait is gone, at 3.1 s the
		// briefing too.
		Play(1, "wait 1.9");
		Assert.True(Shown("Wait") && Shown("MsnPanel"));
		Assert.Equal(GameManager.instance.MSg[0], Object("Msg").GetComponent<Text>().text);
		Assert.Equal(new[] { "Level1" }, Object("LevelManager").GetComponent<LevelManager>().Levels.Where(l => l.activeSelf).Select(l => l.name));
		Run("wait 0.2");
		Assert.True(!Shown("Wait") && Shown("MsnPanel"));
		Run("wait 1");
		Assert.False(Shown("MsnPanel"));
		// Five traffic clones, AIContoller's default maxVehicles.
		Assert.Equal(5, Engine.Objects.Count(o => o.name.EndsWith("(Clone)")));
		Play(3, "wait 0.02");
		Assert.True(Shown("Patient"));
	}

	[Fact]
	public void TestModeAndMissionTraffic()
	{
		// The fields are set before the scene's first frame, so test mode picks level 4 there.
		Play(1, "set LevelManager LevelManager isTesting true", "set LevelManager LevelManager TestLevel 4", "wait 0.02");
		Assert.Equal(4, Preferences.Instance.Level);
		Assert.True(Shown("Level4") && !Shown("Level1"));
		Play(7, "wait 0.1");
		Assert.Equal(new[] { "Van(Clone)" }, Engine.Objects.Where(o => o.name.EndsWith("(Clone)")).Select(o => o.name));
	}

	[Fact]
	public void CountdownShowsTimeLeftAndEndsTheGame()
	{
		Play(1, "wait 0.02");
		// 125.72 s shows as 2:05, the seconds cut down to whole ones.
		GameManager.instance.m_leftTime[0] = 125.72f;
		Run("wait 0.02");
		Assert.Equal("2:05", Object("Timer").GetComponent<Text>().text);
		// 0.01 s runs out within one 0.02 s frame.
		GameManager.instance.m_leftTime[0] = 0.01f;
		Assert.Contains("Game Over", Run("wait 0.02"));
		Assert.True(Shown("GameOver"));
		// Once the goal is touched and the level complete, the time left no longer falls.
		Play(1, "wait 0.02", "touch Player Point");
		var left = LeftTime;
		Run("wait 0.5");
		Assert.Equal(left, LeftTime);
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestoresIt()
	{
		var output = Play(1, "wait 0.02", "send GameManager BtnPause");
		var left = LeftTime;
		Run("wait 0.5");
		// A time scale of 0 makes deltaTime 0, so the countdown holds.
		Assert.True(Time.timeScale == 0 && left == LeftTime && Shown("Pause") && !Shown("GamePlay"));
		Assert.Contains("[android] ShowAD", output);
		Run("send GameManager BtnResume", "wait 0.1");
		Assert.True(Time.timeScale == 1 && left > LeftTime && !Shown("Pause") && Shown("GamePlay"));
	}

	[Fact]
	public void SettingsSlowTheGameUntilAChoice()
	{
		Play(1, "wait 0.02");
		foreach (var choice in new[] { "Steering", "Arrows", "Accelrometer" })
		{
			Run("send GameManager SettingBtn");
			// Settings slow the game to a tenth until one control is chosen.
			Assert.True(Shown("Setting") && Time.timeScale == 0.1f);
			Run("send GameManager " + choice);
			Assert.True(!Shown("Setting") && Time.timeScale == 1);
		}
	}

	[Fact]
	public void DamageEndsTheGameAtOneAndAHitPersonIsTold()
	{
		// 0.6 damage alone leaves the game on; 0.4 more reaches 1 and ends it.
		Play(1, "wait 0.02", "send GameManager DamagingCar 0.6");
		Assert.False(Shown("GameOver"));
		Run("send GameManager KilledPerson");
		Assert.Equal("Oh no.. You hit a person", Object("Msg").GetComponent<Text>().text);
		Run("send GameManager DamagingCar 0.4");
		Assert.True(Shown("GameOver"));
	}

	[Fact]
	public void LevelCompletesAtTheGoalAVehicleOrTheFinish()
	{
		foreach (var (level, other) in new[] { (3, "Point"), (5, "Vehicle"), (5, "Finish") })
		{
			Preferences.Instance.UnlockLevel = 4;
			var output = Play(level, "wait 0.02", "touch Player " + other, "wait 0.02");
			Assert.True(Shown("LevelComplete") && Shown("Next") && !Shown("GamePlay"));
			// With 4 unlocked, completing level 3 leaves 4 and level 5 raises it to 5.
			Assert.Equal(Math.Max(4, level), Preferences.Instance.UnlockLevel);
			Assert.Contains("[android] ShowAD", output);
		}
		// Checked after the Finish round: its Animator and MeshRenderer are both off.
		Assert.False(Object("Finish").GetComponent<Animator>().enabled || Object("Finish").GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void UnlockingStopsAtTheLastLevelWhichHasNoNext()
	{
		Preferences.Instance.UnlockLevel = 10;
		// Level 10 is the last, so the unlock count stays 10 and no Next button shows.
		Play(10, "wait 0.02", "touch Player Vehicle");
		Assert.Equal(10, Preferences.Instance.UnlockLevel);
		Assert.True(Shown("LevelComplete") && !Shown("Next"));
	}

	[Fact]
	public void GoalNeedsTheCompanionWithinTenUnits()
	{
		// The Player never moves from the origin, so the Girl at x 12 is 12 units away and at x 9
		// within ten.
		Play(4, "wait 0.02", "touch Player GirlPoint", "move Girl 12 0 0", "touch Player Point");
		Assert.False(Shown("LevelComplete"));
		Assert.Equal(Object("Player").GetComponent<PlayerCollision>().MsgForCompanionDistance, Object("Msg").GetComponent<Text>().text);
		Run("move Girl 9 0 0", "touch Player Point");
		Assert.True(Shown("LevelComplete"));
	}

	[Fact]
	public void PickUpsShowTheGoalAndTheCompanion()
	{
		foreach (var (pickUp, goal, companion) in new[] { ("MedicPoint", "Point2", "Medic"), ("CatPoint", "Point3", "Cat"), ("GirlPoint", "Point4", "Girl"), ("BoyPoint", "Point5", "Boy"), ("DrPoint", "Point6", "Doctor") })
		{
			Play(4, "wait 0.02");
			var parent = Object(pickUp).transform.parent;
			Run("touch Player " + pickUp);
			Assert.True(Shown(goal) && Shown(companion) && !Shown(pickUp));
			// A pick-up with no parent is destroyed; one under a stop object stays but its parent
			// is hidden.
			Assert.Equal(parent == null, !Engine.Objects.Any(o => o.name == pickUp));
			Assert.True(parent == null || !parent.gameObject.activeSelf);
		}
	}

	[Fact]
	public void FlyingCompletesNothing()
	{
		Play(1, "wait 0.02", "set Player FlyBehaviour fly true", "touch Player Point");
		Assert.Equal("Flying... Land First", Object("Msg").GetComponent<Text>().text);
		Assert.False(Shown("LevelComplete"));
	}

	[Fact]
	public void WaterEndsTheGameForListedTagsOnly()
	{
		Play(1, "wait 0.02", "touch Vehicle Water");
		Assert.False(Shown("GameOver"));
		var output = Run("touch Player Water", "wait 0.02");
		Assert.True(Shown("GameOver") && Shown("Wait"));
		Assert.Contains("[android] ShowAD", output);
	}

	[Fact]
	public void AfterALevelNextReplayAndMainMenu()
	{
		Play(2, "wait 0.02");
		Assert.Contains("[scene] GamePlay", Run("send GameManager BtnReplay"));
		Assert.Contains("[scene] Loading", Run("wait 0.02", "touch Player Point", "send GameManager NextBtn"));
		Assert.Equal(3, Preferences.Instance.Level);
		Assert.Contains("[scene] MainMenu", Run("wait 3", "send GameManager BtnMainMenu"));
	}

	[Fact]
	public void PreferencesSurviveARestartUntilReset()
	{
		Preferences.Instance.Level = 5;
		Preferences.Instance.UnlockLevel = 4;
		Preferences.Instance.Sound = 1;
		Preferences.Instance.Score = 7;
		// A second instance made through the non-public constructor stands for a restart and must
		// read back what the first stored.
		var restarted = (Preferences)Activator.CreateInstance(typeof(Preferences), true);
		Assert.Equal((5, 4, 1, 7), (restarted.Level, restarted.UnlockLevel, restarted.Sound, restarted.Score));
		Preferences.Instance.Reset();
		restarted = (Preferences)Activator.CreateInstance(typeof(Preferences), true);
		// Reset gives Level 1, UnlockLevel 0, Sound 1 and Score 0.
		Assert.Equal((1, 0, 1, 0), (restarted.Level, restarted.UnlockLevel, restarted.Sound, restarted.Score));
		Assert.Equal(1, Preferences.Instance.Level);
	}

	[Fact]
	public void HornAndSirenSound()
	{
		var output = Play(1, "wait 0.02", "send GameManager HornPlay", "send GameManager SirenPlay");
		Assert.Contains("[sound] horn\n[sound] siren", output);
	}

	[Fact]
	public void BotWandersFromPointToPoint()
	{
		Play(1, "wait 0.02");
		var agent = Object("Bot").GetComponent<NavMeshAgent>();
		var first = agent.destination;
		Assert.True(agent.hasPath && Vector3.Distance(first, default) <= 50);
		Run("set Bot NavMeshAgent speed 10000", "wait 0.04");
		// At speed 10000 a 0.02 s frame covers 200 units, more than the 50-unit range, so the bot
		// reaches its point in a frame and picks the next.
		Assert.True(Vector3.Distance(first, agent.destination) is > 0 and <= 50);
		Assert.Equal(0, Vector3.Distance(agent.destination, agent.transform.position), 3);
	}

	[Fact]
	public void WorldSpaceDrawsItsRect()
	{
		var output = Play(1, "send WorldSpace OnDrawGizmosSelected");
		// The WorldSpace rect at (1, 0, 2) is drawn filled and wired in white at alpha 0.75.
		Assert.Contains("[gizmo] cube (1.00, 0.00, 2.00) (4.00, 2.00, 3.00) RGBA(1.000, 1.000, 1.000, 0.750)\n[gizmo] wire cube (1.00, 0.00, 2.00) (4.00, 2.00, 3.00) RGBA(1.000, 1.000, 1.000, 0.750)", output);
	}

	[Fact]
	public void DelayedCallRunsNowOrAfterItsDelay()
	{
		Play(1, "wait 0.02");
		var calls = 0;
		// A zero delay calls at once; 0.5 s has not passed at 0.4 s but has at 0.6 s.
		GameManager.instance.DelayedCall(() => calls++, 0);
		Assert.Equal(1, calls);
		GameManager.instance.DelayedCall(() => calls++, 0.5f);
		Run("wait 0.4");
		Assert.Equal(1, calls);
		Run("wait 0.2");
		Assert.Equal(2, calls);
	}

	[Fact]
	public void MissionDoneIsToldForTheFirstTwoMissions()
	{
		Assert.Contains("Mission 1 Done", Play(1, "wait 0.02", "send Level1 MissionDone"));
		// Level 3 prints no Done line when told its mission is done.
		Assert.DoesNotContain("Done", Play(3, "wait 0.02", "send Level3 MissionDone"));
	}
}
