/*
 * Tests drive the game only through Race.Run, as a typed session would, and check both the printed
 * output and the built scene. Output swaps Console.Out around a call, so every Debug.Log line the
 * game and the SDK stubs print can be asserted on. Each "play N" reloads scene 2, so Engine.Clear
 * empties the object list and Race.Build makes a fresh GameManager that Game then returns. Prefs,
 * time scale, pause flags and GameManager's static counters live in static fields, so the
 * constructor resets them before each test. The assembly attribute runs the tests one at a time,
 * because they share this state and the console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One short test a job of shared/jobs.md, driven through the start's commands and scene, then the
/// rules the jobs rest on. The engine's state is static, so each test starts from empty prefs and
/// running time.
/// </summary>
public class JobTests
{
	/// <summary>
	/// DeleteAll empties only the in-memory dictionary, which also drops any values that
	/// PlayerPrefs read from a file left by an earlier run of Main. The file itself is never
	/// rewritten, because no test calls Save.
	/// </summary>
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.LinuxPlayer;
		(Time.timeScale, AudioListener.pause, AppPaused.IsShown) = (1, false, false);
		(GameManager.AirTimeScore, GameManager.Barrels, GameManager.wins) = (0, 0, 0);
	}

	/// <summary>
	/// Read again on every use: after a play or a restart, Race.game is a new manager, and an old
	/// reference compares equal to null.
	/// </summary>
	static GameManager Game => Race.game;
	static GameObject Car => Race.game.Player;
	static Rigidbody Body => Car.GetComponent<Rigidbody>();
	/// <summary>
	/// Only active objects tagged "text" are listed, so a popup that is hidden or destroyed drops
	/// out. The prefab in Build is not in the scene list, so it is never counted.
	/// </summary>
	static string[] Popups => GameObject.FindGameObjectsWithTag("text").Select(p => p.GetComponent<Text>().text).ToArray();

	/// <summary>
	/// Console.Out is restored in finally, so a failing action does not leave later tests writing
	/// into a dead StringWriter.
	/// </summary>
	static string Output(Action action)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>
	/// Race.Run catches each command's exception and prints it with a "?" prefix, so a mistyped
	/// command shows up in the returned text rather than failing the test.
	/// </summary>
	static string Run(params string[] commands) => Output(() => Array.ForEach(commands, Race.Run));

	[Fact]
	public void StartingARaceSetsUpItsLevel()
	{
		Assert.Contains("analytics: progression Start Level NO: 0", Run("play 0"));
		Assert.Equal(("Complete the Track", "Coming First"), (Game.te1.text, Game.te2.text));
		Assert.True(Car.activeSelf && Game.Cam.activeSelf && Game.Paths[0].activeSelf && Game.Enemies.All(e => e.activeSelf));
		Assert.Same(Car.transform, Game.Cam.GetComponent<RCC_Camera>().playerCar);
		Assert.All(Game.Enemies, e => Assert.Same(Game.waypointsContainer[0], e.GetComponent<RCC_AICarController>().waypointsContainer));
		// Vector3 has no == here, so Assert.Equal uses the struct's field-by-field Equals; the
		// spawn positions must match exactly.
		Assert.Equal(Game.PlayerPos[0].transform.position, Car.transform.position);
		Assert.Equal(Game.EnemiesPos[2].transform.position, Game.Enemies[2].transform.position);
	}

	[Fact]
	public void CheckpointsCountForThePlayerOnly()
	{
		// The rival's trigger leaves CheckPoint1 in place. GameObject.Find sees only active
		// objects, so CheckPoint2 still reads as null.
		Run("play 0", "enter CheckPoint1 rival");
		Assert.True(GameObject.Find("CheckPoint1") != null && GameObject.Find("CheckPoint2") == null);
		Run("enter CheckPoint1");
		Assert.True(GameObject.Find("CheckPoint1") == null && GameObject.Find("CheckPoint2") != null);
		Run("enter CheckPoint2 rival", "enter CheckPoint2", "enter CheckPoint3");
		Assert.True(Game.WinDailog.activeSelf);
		Assert.False(Game.LoseDailog.activeSelf);
	}

	[Fact]
	public void WinningSavesStarsAndUnlocksTheNextLevel()
	{
		// OpenLevels 1 means only level 0 is open. Winning it should raise the value to 2 and
		// store the stars under Level1Star, which is level + 1.
		PlayerPrefs.SetInt("OpenLevels", 1);
		Assert.Contains("ad: interstitial 5", Run("play 0", "click Win"));
		Assert.True(Game.WinDailog.activeSelf && Game.GPSounds.mute && Game.Stars.All(s => s.activeSelf));
		Assert.False(Game.GameIndicators.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal((3, 2), (PlayerPrefs.GetInt("Level1Star"), PlayerPrefs.GetInt("OpenLevels")));
	}

	[Fact]
	public void ARivalAtTheLastCheckpointLosesTheRace()
	{
		Assert.Contains("ad: interstitial 4", Run("play 0", "enter CheckPoint1", "enter CheckPoint2", "enter CheckPoint3 rival"));
		Assert.True(Game.LoseDailog.activeSelf && Game.GPSounds.mute);
		Assert.False(Game.WinDailog.activeSelf || Game.GameIndicators.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void PauseFreezesTheRaceAndHidesPopupsUntilResume()
	{
		Assert.Contains("ad: interstitial 3", Run("play 0", "click Pause"));
		Assert.True(Game.PauseDialog.activeSelf && AudioListener.pause && Body.isKinematic);
		Assert.Equal(0, Time.timeScale);
		// After resuming, a spin of 2 frames leaves exactly one popup, and pausing again must hide
		// it.
		Run("click Resume", "spin", "frames 2");
		Assert.Single(Popups);
		Run("click Pause");
		Assert.Empty(Popups);
		Run("click Resume");
		Assert.False(Game.PauseDialog.activeSelf || AudioListener.pause || Body.isKinematic);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LeavingOrReplayingRestoresTimeAndLoadsTheScene()
	{
		// "next" from the pause dialog moves the held level from 0 to 1 and returns to the menu
		// scene.
		Run("play 0", "click Pause", "click next");
		Assert.Equal((1, 1f, false, 1), (Application.loadedLevel, Time.timeScale, AudioListener.pause, LevelManager.Instance.currentLevel.LevelNumber));
		Run("play 3");
		var before = Game;
		Run("click Restart");
		// The old manager was destroyed by the reload, so != is true only because Game is a new
		// object. For level 3, the level object must be active again after the restart.
		Assert.True(Game != before && Game.Level4.activeSelf);
		Assert.Equal(2, Application.loadedLevel);
		Run("click Home");
		Assert.Equal(1, Application.loadedLevel);
		Run("play 0", "click Pause");
		Assert.Contains("ad: interstitial 3", Run("click HomePause"));
		Assert.DoesNotContain("interstitial", Run("play 0", "click RestartPause"));
	}

	[Fact]
	public void FeedbackPromptsLeadToRatingOrMail()
	{
		Run("play 0");
		// The dialog is switched on directly, so this test does not depend on the third-win rule.
		Game.EnjoyingGame.SetActive(true);
		Run("click EnjoyingYEs");
		Assert.True(Game.RateUs.activeSelf && !Game.EnjoyingGame.activeSelf);
		Assert.Contains("open https://play.google.com/store/apps/details", Run("click RateUsYEs"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
		Game.EnjoyingGame.SetActive(true);
		Run("click EnjoyingNo");
		Assert.True(Game.Mail.activeSelf);
		var mail = Run("click MailYEs");
		Assert.Contains("open mailto:feedback@studio.example?subject=FEEDBACK%2FSUGGESTION%2FJet%20Cars", mail);
		// Spaces in the subject must come out as %20, as in the expected address above, and never
		// as "+".
		Assert.DoesNotContain("+", mail);
		Assert.False(Game.Mail.activeSelf);
	}

	[Fact]
	public void LandingAfterAirTimeAndEndingASpinShowScores()
	{
		// The stub has no physics solver, so the car never falls on its own: "fly" lifts it to 20
		// above the road, and "fly 5" later sets it lower again to stand for landing. The 40
		// frames in between are the airtime, whereas 30 frames in TooLittleAirTimeScoresNothing
		// score nothing.
		Run("play 0", "fly 20", "frames 40", "fly 5", "frames 1");
		Assert.Equal(new[] { "Air Time :20" }, Popups);
		Assert.Equal(20, GameManager.AirTimeScore);
		// The popup must be gone after 70 more frames.
		Run("frames 70");
		Assert.Empty(Popups);
		Run("spin", "frames 60", "fly 1", "frames 2");
		Assert.Equal(new[] { "Tail Spins :03 Secs" }, Popups);
	}

	[Fact]
	public void SurfacesSwitchTheCarModeAndCarryTheCar()
	{
		Run("play 0", "frames 1");
		Assert.True(Car.GetComponent<RCC_CarControllerV3>().enabled && GameObject.Find("CarControls") != null);
		Assert.False(Car.GetComponent<ShipController>().enabled || Body.freezeRotation || GameObject.Find("SubmarineControls") != null);
		// Build gave the car a mass of 1000, so 1350 shows that the road's car mode changed it.
		Assert.Equal(1350, Body.mass);
		// The shard sits at x 2000, y 0 with height 1, so the car is placed at (2000, 10.5, 0).
		// After one frame it must be parented under Platform.
		Run("fly 10 Shard", "frames 1");
		Assert.True(Body.isKinematic);
		Assert.Same(GameObject.Find("Platform").transform, Car.transform.root);
		var z = Car.transform.position.z;
		// Mover moves the platform 0.1 along z in each FixedUpdate, and a child keeps its offset,
		// so 10 frames carry the car about 1 further.
		Run("frames 10");
		Assert.True(Car.transform.position.z > z);
		Run("spin", "frames 60", "fly 1", "frames 2");
		Assert.Equal(new[] { "Tail Spins :03 Secs" }, Popups);
	}

	[Fact]
	public void GravityZonesFloatTheCarAndSwitchPointsForceGravity()
	{
		Run("play 0", "enter GravityZone");
		var gravity = Car.GetComponent<gravitySwitch>();
		Assert.True(Body.isKinematic);
		Assert.False(Body.useGravity || gravity.enabled);
		Run("frames 2");
		Assert.False(Body.isKinematic);
		Run("exit GravityZone");
		Assert.True(Body.useGravity && gravity.enabled);
		(gravity.enabled, Body.useGravity) = (false, false);
		Run("enter GravitySwitch", "frames 1");
		Assert.True(gravity.enabled && Body.useGravity);
	}

	[Fact]
	public void TheBouncePadLaunchesTheCar()
	{
		Run("play 0", "enter BouncePad");
		// Velocity is still zero until a frame runs the launch.
		Assert.Equal(0, Body.velocity.magnitude);
		Run("frames 1");
		Assert.True(Body.velocity.z > 0 && Body.velocity.y > 0);
		Assert.Equal(50, Body.angularDrag);
		// 181 more frames at 1/60 s each is just over 3 seconds of game time, after which the
		// angular drag must be back to 0.
		Run("frames 181");
		Assert.Equal(0, Body.angularDrag);
	}

	[Fact]
	public void GlassBreaksBySpeedOrImpulseAndSlowsTheCar()
	{
		// Build sets BreakVelocity to 30, so a hit at 40 exceeds it. The pane must break exactly
		// once, and the car is left at 20, half its speed.
		Assert.Single(Run("play 0", "hit Glass 40").Split('\n'), line => line == "Glass breaks");
		Assert.Equal(20, Body.velocity.z);
		// 20 is below the velocity threshold of 30, so this break must come from the impulse
		// setting. At 10, neither setting breaks the pane.
		Assert.Contains("Glass breaks", Run("play 0", "hit Glass 20"));
		Assert.DoesNotContain("breaks", Run("play 0", "hit Glass 10"));
		Assert.True(GameObject.Find("Glass") != null);
	}

	[Fact]
	public void PausingTheAppShowsALabelAndResumingReloadsOnlyWhenShown()
	{
		// One frame first runs Start on the new scene's behaviours before the application-pause
		// message arrives.
		Assert.Contains("label: Game paused", Run("play 0", "frames 1", "app pause"));
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
		Run("app resume");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Contains("label: Game paused", Run("app blur"));
		Assert.DoesNotContain("label", Run("app focus"));
		// IsShown is forced true, so this resume is the one that leaves for the menu, scene 1.
		AppPaused.IsShown = true;
		Run("app resume");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ThePrivacyButtonOpensThePolicy() => Assert.Contains("open https://studio.example/privacy", Run("play 0", "click PrivacyStatusChange"));

	[Fact]
	public void StoragePermissionsAreAskedOnceOnAndroidOnly()
	{
		// On LinuxPlayer nothing is asked. On Android, two calls in a row must produce one request
		// line.
		Assert.DoesNotContain("asks for", Output(AndroidPermissionsUsage.Instance.InitiatePermissionsUsage));
		Application.platform = RuntimePlatform.Android;
		var asked = Output(() => { AndroidPermissionsUsage.Instance.InitiatePermissionsUsage(); AndroidPermissionsUsage.Instance.InitiatePermissionsUsage(); });
		Assert.Single(asked.Split('\n'), line => line == "asks for android.permission.WRITE_EXTERNAL_STORAGE, android.permission.READ_EXTERNAL_STORAGE");
	}

	[Fact]
	public void BuyingRemoveAdsStopsEveryInterstitial()
	{
		// The receiver sits on a bare object outside any race; the next play clears it with the
		// rest of the scene.
		var store = new GameObject("Store").AddComponent<IAPSuccessReceiver>();
		store.OnSuccess("Remove Ads", "android.test.purchased", 1);
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		// The test product's flag is cleared, so only the real product id can set RemoveAds before
		// the run below.
		PlayerPrefs.DeleteAll();
		store.OnSuccess("Remove Ads", "com.jtc.removeads", 1);
		Assert.DoesNotContain("interstitial", Run("play 0", "click Pause", "click HomePause", "play 0", "click Pause", "click RestartPause", "click Win", "click Lose"));
	}

	[Fact]
	public void PanelEventsReportDesignEvents()
	{
		Assert.Contains("analytics: design UI-Win Panel-Shown", Run("play 0", "click Win"));
		Assert.Contains("analytics: design UI-Win Panel-Shown", Run("click InvokeEventsManually"));
		Assert.Contains("analytics: design UI-Win Panel-Hidden", Output(() => Game.WinDailog.SetActive(false)));
		// With invokeOnEnable off, enabling the panel again must not report Shown.
		Game.WinDailog.GetComponent<InvokeEventsOnEnable>().invokeOnEnable = false;
		Assert.DoesNotContain("Shown", Output(() => Game.WinDailog.SetActive(true)));
	}

	[Fact]
	public void TheRaceHidesTheBanner() => Assert.Contains("ad: banner hidden", Run("play 0", "frames 1"));

	[Fact]
	public void RaceSetUpDependsOnTheLevel()
	{
		Run("play 1");
		Assert.Same(Game.P2, Car);
		Assert.Same(Game.P2.transform, Game.Cam.GetComponent<RCC_Camera>().playerCar);
		Run("play 2");
		Assert.True(Game.Paths[1].activeSelf && !Game.Paths[0].activeSelf && Game.waypointsContainer[1].gameObject.activeSelf);
		Assert.Same(Game.waypointsContainer[1], Game.Enemies[0].GetComponent<RCC_AICarController>().waypointsContainer);
		Assert.Equal(Game.PlayerPos[1].transform.position, Car.transform.position);
		Assert.Equal(Game.EnemiesPos[3].transform.position, Game.Enemies[0].transform.position);
		Run("play 5");
		Assert.Equal("Drive Over 3 Planes", Game.te2.text);
		Assert.True(Game.level43.activeSelf);
		Assert.False(Game.level42.activeSelf || Game.level44.activeSelf || Car.activeSelf || Game.Paths[0].activeSelf || Game.Enemies[0].activeSelf);
	}

	[Fact]
	public void LevelsOneAndTwoAreGradedByAirTimeAndBarrels()
	{
		// The static scores are set after the race is built and just before Win. The stars are
		// read back from prefs and from the active Star objects, which must agree.
		int Stars(int level, float airTime, float barrels)
		{
			Run("play " + level);
			(GameManager.AirTimeScore, GameManager.Barrels) = (airTime, barrels);
			Run("click Win");
			var saved = PlayerPrefs.GetInt("Level" + (level + 1) + "Star");
			Assert.Equal(saved, Game.Stars.Count(s => s.activeSelf));
			return saved;
		}
		Assert.Equal(new[] { 3, 2, 1 }, new[] { Stars(1, 36, 0), Stars(1, 35, 0), Stars(1, 15, 0) });
		Assert.Equal(new[] { 3, 2, 1 }, new[] { Stars(2, 36, 6), Stars(2, 36, 5), Stars(2, 15, 6) });
	}

	[Fact]
	public void OnlyTheNewestOpenLevelUnlocksTheNextUpToEleven()
	{
		// OpenLevels 5 means levels 0 to 4 are open, so only a win on level 4, the newest, raises
		// it, to 6. A win on level 11 at OpenLevels 12 leaves it at 12.
		PlayerPrefs.SetInt("OpenLevels", 5);
		Run("play 2", "click Win");
		Assert.Equal(5, PlayerPrefs.GetInt("OpenLevels"));
		Run("play 4", "click Win");
		Assert.Equal(6, PlayerPrefs.GetInt("OpenLevels"));
		PlayerPrefs.SetInt("OpenLevels", 12);
		Run("play 11", "click Win");
		Assert.Equal(12, PlayerPrefs.GetInt("OpenLevels"));
	}

	[Fact]
	public void TheRatingPromptComesOnTheThirdWinUntilRated()
	{
		// The wins counter is reset in the constructor, so this is the first, second and then
		// third win.
		Run("play 0", "click Win", "play 0", "click Win");
		Assert.False(Game.EnjoyingGame.activeSelf);
		Run("play 0", "click Win");
		Assert.True(Game.EnjoyingGame.activeSelf);
		PlayerPrefs.SetInt("Rate", 1);
		Run("play 0", "click Win", "play 0", "click Win");
		Assert.False(Game.EnjoyingGame.activeSelf);
	}

	[Fact]
	public void NextStopsAtTheLastLevel()
	{
		// "next" moves 9 to 10, but from 11, the last level, the number stays at 11.
		Run("play 9", "click next");
		Assert.Equal(10, LevelManager.Instance.currentLevel.LevelNumber);
		Run("play 11", "click next");
		Assert.Equal(11, LevelManager.Instance.currentLevel.LevelNumber);
	}

	[Fact]
	public void TooLittleAirTimeScoresNothing()
	{
		Run("play 0", "fly 20", "frames 30", "fly 5", "frames 1");
		Assert.Empty(Popups);
		Assert.Equal(0, GameManager.AirTimeScore);
	}

	[Fact]
	public void TheHoldZoneCapturesOnlyTheFirstBody()
	{
		Run("play 0");
		// Rivals are built without a Rigidbody, so one is added here for the zone to act on.
		var rival = Game.Enemies[0].AddComponent<Rigidbody>();
		Run("enter GravityZone", "frames 2", "enter GravityZone rival");
		Assert.False(rival.isKinematic);
		Assert.True(rival.useGravity);
	}
}
