// One test for each job of the game (../shared/JOBS.md), played through the example's scene and
// commands, then the rules those jobs rest on. The engine stand-in's state is static, so tests run
// one at a time, each from a freshly loaded scene with PlayerPrefs in a file of its own.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so every test gets its own PlayerPrefs file through
/// the constructor and loses it again in Dispose.
/// </summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// The GUID makes the file name unique, so no test reads a best score or mute setting saved by
	/// another.
	/// </summary>
	public JobTests() => PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	/// <summary>
	/// Nothing fails here when a test never saved, because deleting a file that does not exist is
	/// not an error.
	/// </summary>
	public void Dispose() => File.Delete(PlayerPrefs.FilePath);

	static Controller Game => Program.Game;

	/// <summary>Starts the program with the engine's audio unpaused, as a new process has it; returns what it printed.</summary>
	static string Launch()
	{
		var output = new StringWriter();
		var console = Console.Out;
		// Console output is captured so a test can check what the launch printed; finally restores
		// the console even when the launch throws.
		Console.SetOut(output);
		// AudioListener.pause is static and would otherwise carry over from an earlier launch or
		// test.
		AudioListener.pause = false;
		// Setting the path again drops the cached values, so the next read loads the file afresh
		// as a new process would, and only what was saved survives.
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		try { Program.Launch(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	static void Play(params string[] commands)
	{
		// Asserting that each command is accepted makes a mistyped command fail the test instead
		// of quietly printing the usage.
		foreach (var command in commands)
			Assert.True(Program.Do(command));
	}

	/// <summary>
	/// A tap low on the screen, then 1.2 seconds (72 frames) for the start to play out.
	/// </summary>
	static void StartRun() => Play("tap 300 500", "wait 1.2");

	/// <summary>Whether the platform lies further along x than the given place, as read off the screen.</summary>
	static bool Right(Vector3 from, GameObject to) => to.transform.position.x > from.x + 1.5f;

	/// <summary>
	/// x 800 lies right of the screen's centre at 540, x 300 left of it; both taps sit low on the
	/// screen.
	/// </summary>
	static string Tap(bool right) => right ? "tap 800 500" : "tap 300 500";

	/// <summary>
	/// Wraps around the pool: with playerIsOn at 30, one ahead is platform 0.
	/// </summary>
	static GameObject Platform(int ahead) => Game.platform[(Game.playerIsOn + ahead) % Game.platform.Length];

	/// <summary>Taps the side where the next platform lies, or the other side.</summary>
	static void Jump(bool wrongWay = false, string wait = "0.2") =>
		Play(Tap(Right(Game.player.transform.position, Platform(1)) != wrongWay), "wait " + wait);

	/// <summary>
	/// Each jump taps the correct side and waits the default 0.2 seconds.
	/// </summary>
	static void Jumps(int count)
	{
		for (int i = 0; i < count; i++)
			Jump();
	}

	/// <summary>
	/// Only for labels built with Text; a TextMeshProUGUI label would give a null component here.
	/// </summary>
	static string Text(GameObject gameObject) => ((Text)gameObject.GetComponent(typeof(Text))).text;

	static int Count(string name) => Engine.Objects.Count(o => o.name == name);

	/// <summary>
	/// Each axis may be off by 0.05, as values eased or lerped over frames are compared.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 0.05);
		Assert.Equal(expected.y, actual.y, 0.05);
		Assert.Equal(expected.z, actual.z, 0.05);
	}

	[Fact]
	public void FirstLaunchWritesTheDefaultsAndShowsBestZero()
	{
		Assert.Contains("No save found - creating defaults", Launch());
		Assert.Equal("BEST: 0", Game.bestScoreUI.text);
		Assert.False(AudioListener.pause);
		// The second launch reads the file the first one wrote, so the first-launch message must
		// not appear again.
		Assert.DoesNotContain("No save found", Launch());
	}

	[Fact]
	public void ATapBelowFourSixthsStartsTheRun()
	{
		Launch();
		// 1280 is exactly four sixths of 1920, so a tap at 1280 must not start the run while one
		// at 1279 must.
		Play("tap 300 1280", "wait 0.5");
		Assert.False(Game.started);
		Assert.True(Game.logo.active);

		Play("tap 300 1279");
		// Read straight after the tap, before the wait, to catch the first platform still on its
		// way up.
		Assert.True(Game.platform[0].transform.position.y < -4);
		Play("wait 1.5");
		Assert.False(Game.logo.active || Game.tapToPlayText.active);
		Assert.True(Game.scoreUI.gameObject.active && Game.tutorial.active && Game.BGM.isPlaying);
		Assert.Equal(20, Camera.main.orthographicSize, 0.2);
		Near(new Vector3(0, 14, -10), Camera.main.transform.position);
		Assert.Equal(90, Game.player.transform.eulerAngles.y);
		Near(new Vector3(3, 0, 0), Game.platform[0].transform.position);
		Assert.All(Game.platform.Take(7), p => Assert.Equal(0, p.transform.position.y, 0.01));
		Assert.Equal(-100, Game.platform[7].transform.position.y);
	}

	[Fact]
	public void ACorrectJumpLandsScoresAndTheTapDuringAJumpIsQueued()
	{
		Launch();
		StartRun();
		Jump();
		Assert.Equal("1", Game.scoreUI.text);
		Near(Game.platform[0].transform.position + new Vector3(0, 1.25f, 0), Game.player.transform.position);
		Assert.Equal(1, Count("landVFX(Clone)"));
		Assert.True(Game.platform[7].transform.position.y > -6);
		Play("wait 3.3");
		Assert.True(Game.startPlatform.transform.position.y < -16);

		// A large countdown keeps any gem from appearing and changing the jumps.
		Game.collectibleCountdown = 1000;
		for (int i = 0; i < 10; i++)
			Play(Tap(Right(Game.player.transform.position, Platform(1))), Tap(Right(Platform(1).transform.position, Platform(2))), "wait 0.4");
		Assert.Equal(21, Game.score);
		Assert.False(Game.gameOver);
	}

	[Fact]
	public void AWrongJumpEndsTheRunWithTheResultsAfterASecond()
	{
		Launch();
		StartRun();
		Jump(wrongWay: true);
		Assert.True(Game.gameOver);
		Assert.False(Game.BGM.isPlaying);
		Assert.True(Game.failSFX.isPlaying);
		Assert.Equal("Falling", ((Animator)Game.player.GetComponent(typeof(Animator))).state);
		Assert.False(Game.resultsUI.active);
		// The results show up only after a second.
		Play("wait 1");
		Assert.True(Game.resultsUI.active);
		Assert.True(Game.player.transform.position.y < -10);
	}

	[Fact]
	public void StandingTooLongLetsThePlatformFallWithThePlayer()
	{
		Launch();
		StartRun();
		Jumps(2);
		Play("wait 2.5");
		Assert.False(Game.gameOver);
		Play("wait 0.5");
		Assert.True(Game.gameOver);
		Play("wait 1.1");
		Assert.True(Game.resultsUI.active);
		Assert.True(Game.platform[1].transform.position.y < -20);
	}

	[Fact]
	public void JumpingOntoAHazardEndsTheRunWithTheExplosion()
	{
		Launch();
		// Lowered so hazards appear early enough for the second jump to land on one when it goes
		// the wrong way.
		Game.waitForBad = 1;
		StartRun();
		Jump();
		Jump(wrongWay: true);
		Assert.True(((Player)Game.player.GetComponent(typeof(Player))).isDeath);
		Assert.Equal(1, Count("impactVFX(Clone)"));
		Assert.True(Game.player.transform.position.y > 1.5f);
		Play("wait 1.3");
		Assert.True(Game.resultsUI.active);
		Assert.True(Game.player.transform.position.y < -10);
	}

	[Fact]
	public void AGemGivesFifteenAutomaticJumpsWithATrail()
	{
		Launch();
		// With the countdown at 1 a gem appears on platform 1, as its child 1 after the
		// colour-change text.
		Game.collectibleCountdown = 1;
		StartRun();
		var gem = Game.platform[1].transform.GetChild(1).gameObject;
		Near(Game.platform[1].transform.position + new Vector3(0, 1.5f, 0), gem.transform.position);
		Jumps(2);
		Assert.DoesNotContain(gem, Engine.Objects);
		var trail = Engine.Objects.Single(o => o.name == "trail(Clone)");
		Assert.Same(Game.trailSpawn.transform, trail.transform.parent);
		Play("tap 300 500");
		// A tap during the power-up must not be queued as a move.
		Assert.Equal(0, Game.nextMove);

		Play("wait 4");
		// Two jumps by hand plus fifteen automatic ones give 17.
		Assert.Equal(17, Game.score);
		Assert.Null(trail.transform.parent);
		Jump();
		Assert.Equal(18, Game.score);
		Assert.False(Game.gameOver);
	}

	[Fact]
	public void ThirtyPointsBringTheNextPaletteToPlatformsHazardsAndBackground()
	{
		Launch();
		Game.collectibleCountdown = 1000;
		StartRun();
		// After 29 points the platform for the 30th shows its colour-change text before the jump
		// to it.
		Jumps(29);
		Assert.True(Game.platform[29].transform.GetChild(0).gameObject.active);
		Assert.Equal(0, Game.plinthColour);
		Jump();
		Assert.Equal(1, Game.plinthColour);
		var camColour = (CamColour)Camera.main.GetComponent(typeof(CamColour));
		Assert.Equal(camColour.colour[1], Camera.main.backgroundColor);
		foreach (var plinth in Game.platform.Concat(Game.deathPlatform))
		{
			var colour = (PlinthColour)plinth.GetComponent(typeof(PlinthColour));
			var renderer = (Renderer)plinth.GetComponent(typeof(Renderer));
			Assert.Equal(colour.Colours[1], renderer.material.GetColor("_Color"));
			Assert.Equal(colour.ColourArray1[1], renderer.materials[1].GetColor("_ColorTop"));
			Assert.Equal(colour.ColourArray2[1], renderer.materials[1].GetColor("_ColorMid"));
			Assert.Equal(colour.ColourArray3[1], renderer.materials[1].GetColor("_ColorBot"));
		}
		// Two seconds after the 30th point the text has to be hidden again.
		Jump(wait: "2");
		Assert.False(Game.platform[29].transform.GetChild(0).gameObject.active);
	}

	[Fact]
	public void ANewBestIsShownAndSavedAnOtherScoreShowsTheBest()
	{
		Launch();
		StartRun();
		Jumps(2);
		// Waiting 1.2 seconds lets the one-second delay before the results pass.
		Jump(wrongWay: true, wait: "1.2");
		Assert.True(Game.bestUI.active && !Game.notBestUI.active);
		Assert.Equal("2", Text(Game.bestNumberUI));

		// The new launch reads the saved best of 2 back from the file.
		Launch();
		Assert.Equal("BEST: 2", Game.bestScoreUI.text);
		StartRun();
		Jump();
		Jump(wrongWay: true, wait: "1.2");
		Assert.True(Game.notBestUI.active && !Game.bestUI.active);
		Assert.Equal("1", Text(Game.notBestTopUI));
		Assert.Equal("BEST: 2", Text(Game.notBestBottomUI));
		// A lower score must leave the saved best unchanged.
		Launch();
		Assert.Equal("BEST: 2", Game.bestScoreUI.text);
	}

	[Fact]
	public void MuteIsAppliedAndRememberedAtTheNextLaunch()
	{
		Launch();
		Play("mute");
		Assert.True(AudioListener.pause);
		// Launch sets pause to false first, so it can only be true again if the mute setting was
		// saved and restored.
		Launch();
		Assert.True(AudioListener.pause);
		Play("mute");
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void RestartReloadsTheSceneForANewRunKeepingTheBest()
	{
		Launch();
		StartRun();
		Jump();
		Jump(wrongWay: true, wait: "1.2");
		// Kept so the test can show that the controller after the restart is a different object.
		var finished = Game;
		Play("restart");
		Assert.NotSame(finished, Game);
		Assert.False(Game.started || Game.gameOver || Game.resultsUI.active);
		Assert.Equal("BEST: 1", Game.bestScoreUI.text);
		StartRun();
		Jump();
		Assert.Equal(1, Game.score);
	}

	[Fact]
	public void TheLandingEffectRemovesItselfAfterItsWaitTime()
	{
		Launch();
		StartRun();
		// 0.8 plus the later 0.3 seconds runs past the effect's wait time of 1 second, counting
		// from its landing at the start of the jump.
		Jump(wait: "0.8");
		Assert.Equal(1, Count("landVFX(Clone)"));
		Play("wait 0.3");
		Assert.Equal(0, Count("landVFX(Clone)"));
	}

	[Fact]
	public void TheTestScriptMovesRightWhileTheButtonIsHeld()
	{
		GameObject mover = null;
		// A scene of its own as level 1, holding only the Test script, so nothing from the game
		// interferes.
		Engine.Levels[1] = () => (mover = new GameObject("mover")).AddComponent<Test>();
		Application.LoadLevel(1);
		Input.SetMouseButton(true);
		Engine.Run(0.05f);
		Input.SetMouseButton(false);
		Engine.Frame();
		// Three held frames (0.05 seconds) must move it 0.3 in all, and the release frame must add
		// nothing.
		Assert.Equal(0.3f, mover.transform.position.x, 0.001);
	}

	[Fact]
	public void TheCameraKeepsItsOffsetToThePlayerOnceItFollows()
	{
		Launch();
		StartRun();
		var offset = Camera.main.transform.position - Game.player.transform.position;
		Jumps(3);
		Play("wait 1.5");
		Near(offset, Camera.main.transform.position - Game.player.transform.position);
	}

	[Fact]
	public void ALongRunReusesBothPoolsAndWrapsThePaletteAndTheSinkingTimeStopsAtItsFloor()
	{
		Launch();
		Game.collectibleCountdown = 1000;
		// Frequent hazards, a small hazard range and colour 4 let 33 jumps run through both pools
		// and wrap the palette back to colour 0 after 30 points.
		Game.waitForBad = 1;
		Game.badRangeSmall = 1;
		Game.badRangeBig = 2;
		Game.plinthColour = 4;
		StartRun();
		Jumps(33);
		Assert.False(Game.gameOver);
		Assert.Equal(33, Game.score);
		Assert.Equal(0, Game.plinthColour);
		Assert.Equal(((CamColour)Camera.main.GetComponent(typeof(CamColour))).colour[0], Camera.main.backgroundColor);
		// The sinking time has come down to the floor of 1 that the scene sets as minTimeToDie.
		Assert.Equal(1, Game.timeToDie);
		Assert.True(Game.platform[0].transform.position.x + Game.platform[0].transform.position.z > 90);
		Assert.All(Game.deathPlatform, d => Assert.True(d.transform.position.x + d.transform.position.z > 60));
	}

	[Fact]
	public void TouchingACollectibleGivesThePowerUpAndRemovesIt()
	{
		Launch();
		Game.collectibleCountdown = 1000;
		StartRun();
		// A collider of default size 1, tagged Collectible, placed where the player stands after
		// landing on platform 0, so the two overlap and trigger.
		var pickup = new GameObject("pickup") { tag = "Collectible" };
		pickup.AddComponent<Collider>();
		pickup.transform.position = Game.platform[0].transform.position + new Vector3(0, 1.25f, 0);
		Jump();
		Assert.DoesNotContain(pickup, Engine.Objects);
		Assert.True(Game.powerup > 0);
		Play("wait 4");
		// The 1 point of the jump plus fifteen automatic jumps give 16, after which the power-up
		// is back at 0.
		Assert.Equal(16, Game.score);
		Assert.Equal(0, Game.powerup);
	}
}
