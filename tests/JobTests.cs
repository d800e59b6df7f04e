/*
 * Plays the game through Host commands and checks the results in engine state, prefs and the
 * scripts' static fields. Each test starts a new Host, which restarts the static Engine and clears
 * prefs. The helpers MainMenu and Level build on Start by waiting out the loading screen and
 * clicking play. ZenvirixCMS actions and UnityAnalytics.appId outlive a start, so tests compare
 * with counts taken first or reset the value themselves. All tests share one static engine, so
 * they depend on running one at a time, which xUnit does for tests of one class.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

// One test a job of the game, through the host's own scenes and commands, then the rules they rest on.
public class JobTests {
	/// <summary>
	/// A null prefs file keeps prefs in memory only, so nothing one test writes is read by the
	/// next.
	/// </summary>
	static Host Start() => new Host(null);

	/// <summary>
	/// Six seconds is 360 frames, enough for the loading screen to hand over to scene 1.
	/// </summary>
	static Host MainMenu() {
		var host = Start();
		host.Run("wait 6");
		return host;
	}

	/// <summary>
	/// The click loads scene 2 at the end of its own frame. The six frames of wait 0.1 then let the
	/// new scene's scripts start and place the platforms.
	/// </summary>
	static Host Level() {
		var host = MainMenu();
		host.Run("click PlayButton");
		host.Run("wait 0.1");
		return host;
	}

	/// <summary>
	/// Find returns null for a missing or inactive object, so on those this throws
	/// NullReferenceException; absence is checked with Assert.Null(GameObject.Find(...)).
	/// </summary>
	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	static string Text(string name) => Get<TextMesh>(name).text;
	static string Sprite(string name) => Get<SpriteRenderer>(name).sprite.name;
	static float Scale(string name) => GameObject.Find(name).transform.localScale.x;
	static PlatformMoverController[] Platforms() => Engine.objects.Select(o => o.GetComponent<PlatformMoverController>()).Where(p => p != null).ToArray();

	/// <summary>
	/// Sets the run's score and the stored best, then sends the death trigger with the player's
	/// Collider as its argument.
	/// </summary>
	static void Die(Host host, int score, int highScore) {
		GlobalVariables.score = score;
		PlayerPrefs.SetInt("HighScore", highScore);
		host.Run("send DeathCollider OnTriggerEnter Player");
	}

	/// <summary>
	/// Find sees no inactive object, so bar and panel start hidden. The panel shows by 3.1 s, the
	/// bar then fills by at least 0.1 in a second, and scene 1 loads between 4.1 and 6.1 s.
	/// </summary>
	[Fact]
	public void LoadingScreenShowsTheBarAfterTheDelayThenLoadsTheMainMenu() {
		var host = Start();
		Assert.Null(GameObject.Find("LoadingBar"));
		Assert.Null(GameObject.Find("LoadingPanel"));
		host.Run("wait 3.1");
		Assert.NotNull(GameObject.Find("LoadingPanel"));
		var fill = Get<UnityEngine.UI.Image>("LoadingBar").fillAmount;
		host.Run("wait 1");
		Assert.InRange(Get<UnityEngine.UI.Image>("LoadingBar").fillAmount, fill + 0.1f, 1);
		Assert.Equal(0, Application.loadedLevel);
		host.Run("wait 2");
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// Re-sending Awake, which Engine.Wake never runs twice, shows that stored prefs are kept and
	/// the score is rebuilt from the checkpoint: CheckPoint 2 gives 2 × 24 = 48.
	/// </summary>
	[Fact]
	public void GlobalVariablesCreateMissingPrefsKeepStoredOnesAndSurviveLoads() {
		var host = Start();
		foreach (var key in new[] { "HighScore", "MinjaIndex", "TotalJumps", "TotalTime", "CheckPoint", "TotalFalls" })
			Assert.True(PlayerPrefs.HasKey(key), key);
		PlayerPrefs.SetInt("HighScore", 50);
		PlayerPrefs.SetInt("CheckPoint", 2);
		host.Run("send GlobalVariables Awake");
		Assert.Equal(50, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(48, GlobalVariables.score);
		host.Run("wait 6");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Single(Engine.objects, o => o.GetComponent<GlobalVariables>() != null);
	}

	[Fact]
	public void SoundManagerFindsItsSourcesFollowsMusicAndMovesPerLevel() {
		var host = Start();
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.True(SoundManager.backgroundMusic.isPlaying);
		Assert.Same(Get<AudioSource>("LongStandingOnPlatform"), SoundManager.tooLongStandingSound);
		PlayerPrefs.SetInt("Music", 0);
		host.Run("send SoundManager Awake");
		Assert.False(SoundManager.backgroundMusic.isPlaying);
		host.Run("wait 6");
		Assert.Equal(-1.5f, GameObject.Find("SoundManager").transform.position.y);
		host.Run("click PlayButton");
		Assert.Equal(-35.16f, GameObject.Find("SoundManager").transform.position.x);
		Assert.NotNull(GameObject.Find("JumpSound"));
	}

	[Fact]
	public void SoundButtonTogglesSoundAndItsSprite() {
		var host = MainMenu();
		host.Run("click SoundButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("soundOff", Sprite("SoundButton"));
		host.Run("click SoundButton");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("soundOn", Sprite("SoundButton"));
	}

	[Fact]
	public void MusicButtonTogglesTheMusic() {
		var host = MainMenu();
		host.Run("click MusicButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal("soundOff", Sprite("MusicButton"));
		Assert.False(SoundManager.backgroundMusic.isPlaying);
		host.Run("click MusicButton");
		Assert.Equal("soundOn", Sprite("MusicButton"));
		Assert.True(SoundManager.backgroundMusic.isPlaying);
	}

	/// <summary>
	/// TotalTime 75 s reads 1 ' 15 " (60 + 15). The second click, made with the panel already open,
	/// leaves the jumps at 7 though the pref now holds 9.
	/// </summary>
	[Fact]
	public void StatisticsButtonShowsTheStoredStatisticsOnce() {
		var host = MainMenu();
		PlayerPrefs.SetInt("TotalJumps", 7);
		PlayerPrefs.SetFloat("TotalTime", 75);
		PlayerPrefs.SetInt("TottalFalls", 2);
		host.Run("click StatisticsButton");
		Assert.Equal("Total jumps: 7", Text("StatisticsJumps"));
		Assert.Equal("Total time: 1 ' 15 \"", Text("StatisticsTime"));
		Assert.Equal("Falls: 2", Text("StatisticsFalls"));
		Assert.Equal("MainMenuStatisticsHolderAnimation", Get<Animation>("MainMenuScoreHolder").lastPlayed);
		Assert.Null(GameObject.Find("SoundButton"));
		Assert.Null(GameObject.Find("MusicButton"));
		Assert.True(GlobalVariables.gamePaused);
		PlayerPrefs.SetInt("TotalJumps", 9);
		host.Run("click StatisticsButton");
		Assert.Equal("Total jumps: 7", Text("StatisticsJumps"));
	}

	[Fact]
	public void ScorePlayButtonClosesTheStatistics() {
		var host = MainMenu();
		host.Run("click StatisticsButton");
		host.Run("click ScorePlayButton");
		Assert.Equal("MainMenuScoreHolderFadeout", Get<Animation>("MainMenuScoreHolder").lastPlayed);
		Assert.False(GlobalVariables.gamePaused);
		Assert.NotNull(GameObject.Find("SoundButton"));
		Assert.NotNull(GameObject.Find("MusicButton"));
	}

	/// <summary>
	/// The engine raises no animation events, so the test sends the event method as a message.
	/// </summary>
	[Fact]
	public void MainMenuAnimationEventsPlayTheLoops() {
		var host = MainMenu();
		host.Run("send MainMenuRabbit TriggerAnimation2");
		host.Run("send MainMenuTitle TriggerAnimation2");
		Assert.Equal("MainMenuRabbitFloatAnimation", Get<Animation>("MainMenuRabbit").lastPlayed);
		Assert.Equal("MainMenuTittleScaleLoop", Get<Animation>("MainMenuTitle").lastPlayed);
	}

	[Fact]
	public void AnalyticsStartsWithTheAppId() {
		UnityAnalytics.appId = null;
		Start();
		Assert.Equal("YOUR_UNITY_ANALYTICS_APP_ID", UnityAnalytics.appId);
	}

	[Fact]
	public void PlayButtonStartsTheLevelFromScoreZero() {
		var host = MainMenu();
		GlobalVariables.score = 30;
		host.Run("click PlayButton");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(0, GlobalVariables.score);
		Assert.True(GlobalVariables.gameStarted);
	}

	/// <summary>
	/// CheckPoint 2 starts the run at 48 hours, shown as Days: 2 Hours: 0, with the next checkpoint
	/// on day 4. The stopped music must play again, and the two clones must move opposite ways
	/// though each draws its own direction.
	/// </summary>
	[Fact]
	public void LevelSetsUpCollidersPlatformsMusicAndScoreFromTheCheckpoint() {
		var host = MainMenu();
		PlayerPrefs.SetInt("CheckPoint", 2);
		SoundManager.backgroundMusic.Stop();
		host.Run("click PlayButton");
		host.Run("wait 0.1");
		Assert.Equal(6.7f, GameObject.Find("RightCollider").transform.localPosition.x);
		Assert.Equal(-6.7f, GameObject.Find("LeftCollider").transform.localPosition.x);
		Assert.True(SoundManager.backgroundMusic.isPlaying);
		var platforms = Platforms();
		Assert.Equal(new[] { -1f, 6f }, platforms.Select(p => p.transform.position.y));
		Assert.All(platforms, p => Assert.InRange(p.moveSpeed, 2.4f, 5.6f));
		Assert.All(platforms, p => Assert.NotNull(p.GetComponent<SpriteRenderer>().sprite));
		Assert.NotEqual(platforms[0].direction, platforms[1].direction);
		Assert.Equal("Days: 2 Hours: 0", Text("ScoreText"));
		Assert.Equal("next Checkpoint on day 4", Text("NextCheckpoint"));
	}

	/// <summary>
	/// Direction and speed are set by hand so the random draw does not matter: 60 frames of 1/60 s
	/// at speed 3 move 3 units, checked to two decimals because of float sums.
	/// </summary>
	[Fact]
	public void PlatformsMoveTurnAtTheSideCollidersAndShowTheirSprite() {
		var host = Level();
		var platform = GameObject.Find("Platform(Clone)").GetComponent<PlatformMoverController>();
		platform.direction = true;
		platform.moveSpeed = 3;
		var x = platform.transform.position.x;
		host.Run("wait 1");
		Assert.Equal(x + 3, platform.transform.position.x, 2);
		host.Run("send Platform(Clone) OnTriggerEnter RightCollider");
		Assert.False(platform.direction);
		x = platform.transform.position.x;
		host.Run("wait 1");
		Assert.Equal(x - 3, platform.transform.position.x, 2);
		platform.SetSprite(5);
		Assert.Equal("platform5", platform.GetComponent<SpriteRenderer>().sprite.name);
	}

	/// <summary>
	/// The jump counts 1 in TotalJumps, and the landing adds one hour, so Days: 0 Hours: 1. Once
	/// paused, the controls are disabled, Engine skips a disabled script's Update, and the tap
	/// counts nothing.
	/// </summary>
	[Fact]
	public void TapJumpsAndLandingCountsAnHourButNotWhilePaused() {
		var host = Level();
		host.Run("tap");
		Assert.True(Get<Rigidbody>("Player").velocity.y > 0);
		Assert.True(SoundManager.jump.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalJumps"));
		host.Run("send Player OnCollisionEnter Platform(Clone)");
		Assert.True(SoundManager.land.isPlaying);
		Assert.Equal(1, GlobalVariables.score);
		Assert.Equal("Days: 0 Hours: 1", Text("ScoreText"));
		host.Run("click PauseButton");
		host.Run("tap");
		Assert.Equal(1, PlayerPrefs.GetInt("TotalJumps"));
	}

	/// <summary>
	/// Score 23 plus one landing is 24 hours, day 1: CheckPoint 1 is stored, the next is day 2, and
	/// night starts.
	/// </summary>
	[Fact]
	public void ADayOfLandingsStoresACheckpoint() {
		var host = Level();
		GlobalVariables.score = 23;
		host.Run("send Player OnCollisionEnter Platform(Clone)");
		Assert.Equal(1, PlayerPrefs.GetInt("CheckPoint"));
		Assert.Equal("Days: 1 Hours: 0", Text("ScoreText"));
		Assert.Equal("next Checkpoint on day 2", Text("NextCheckpoint"));
		Assert.Equal("DayToNight", Get<Animation>("BackgroundAnimationHolder").lastPlayed);
	}

	/// <summary>
	/// The first change runs DayToNight forwards from its start (speed 1, time 0), the second
	/// backwards from its end (speed -1, time 1).
	/// </summary>
	[Fact]
	public void BackgroundRunsDayToNightForwardsThenBackwards() {
		var host = Level();
		var animation = Get<Animation>("BackgroundAnimationHolder");
		host.Run("send BackgroundAnimationHolder ChangeBackground");
		Assert.Equal((1f, 0f), (animation["DayToNight"].speed, animation["DayToNight"].normalizedTime));
		Assert.True(SoundManager.dayToNightChange.isPlaying);
		Assert.Equal(new Color(1, 1, 1), Get<TextMesh>("NextCheckpoint").color);
		host.Run("send BackgroundAnimationHolder ChangeBackground");
		Assert.Equal((-1f, 1f), (animation["DayToNight"].speed, animation["DayToNight"].normalizedTime));
		Assert.True(SoundManager.nightToDayChange.isPlaying);
		Assert.Equal(new Color(.84f, .28f, .17f), Get<TextMesh>("NextCheckpoint").color);
	}

	/// <summary>
	/// Score 1535 plus one landing is 1536 = 64 × 24 hours, day 64. The player is removed, all
	/// three particle systems play and EndGame runs; its click returns to scene 1.
	/// </summary>
	[Fact]
	public void ReachingDay64WinsAndTheClickGoesHome() {
		var host = Level();
		GlobalVariables.score = 1535;
		host.Run("send Player OnCollisionEnter Platform(Clone)");
		Assert.Null(GameObject.Find("Player"));
		Assert.All(new[] { "ChangeCharacterParticle", "Fireworks", "Fireworks2" }, name => Assert.True(Get<ParticleSystem>(name).isPlaying));
		Assert.Equal("EndGame", Get<Animation>("EndGameAnimationHolder").lastPlayed);
		host.Run("click EndGameDaysClick");
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// 30 hours beats the stored 20, so both texts read Days: 1 Hours: 6 (24 + 6). The popup is
	/// still at scale 0 after the death frame and reaches 1 within 0.5 s.
	/// </summary>
	[Fact]
	public void FallingEndsTheRunAndShowsTheGameOverPopup() {
		var host = Level();
		var games = GlobalVariables.gamesInSession;
		var ads = ZenvirixCMS.Instance.actions.Count;
		SoundManager.tooLongStandingSound.Play();
		Die(host, 30, 20);
		Assert.Equal("Days: 1 Hours: 6", Text("ScoreMenu"));
		Assert.Equal("Days: 1 Hours: 6", Text("HighscoreMenu"));
		Assert.Equal(30, PlayerPrefs.GetInt("HighScore"));
		Assert.True(SoundManager.gameOver.isPlaying);
		Assert.False(SoundManager.tooLongStandingSound.isPlaying);
		Assert.Null(GameObject.Find("Player"));
		Assert.True(GlobalVariables.dead);
		Assert.Equal(0, Scale("GameOverPopupAnimationHolder"));
		host.Run("wait 0.5");
		Assert.Equal(1, Scale("GameOverPopupAnimationHolder"));
		Assert.Equal(games + 1, GlobalVariables.gamesInSession);
		Assert.Equal(ads + 1, ZenvirixCMS.Instance.actions.Count);
		Assert.Equal("gameover", ZenvirixCMS.Instance.actions.Last());
		Assert.Equal(1, PlayerPrefs.GetInt("TottalFalls"));
	}

	/// <summary>
	/// HighScore 50 reads Days: 2 Hours: 2 (48 + 2) on the pause popup.
	/// </summary>
	[Fact]
	public void PauseButtonStopsTimeAndTheControls() {
		var host = MainMenu();
		host.Run("click StatisticsButton"); // the open panel's pause flag must not reach the level
		host.Run("click PlayButton");
		PlayerPrefs.SetInt("HighScore", 50);
		host.Run("click PauseButton");
		Assert.Equal(0, Time.timeScale);
		Assert.True(GlobalVariables.gamePaused);
		Assert.Equal("Days: 2 Hours: 2", Text("PauseHighscoreText"));
		Assert.Equal("PauseGame", Get<Animator>("PauseMenuPopupAnimationHolder").state);
		Assert.False(Get<PlayerControllsRabbit>("Player").enabled);
	}

	/// <summary>
	/// Escape pauses too, and the PauseGame effect sets scale 1.2 by the end of the key command.
	/// Continue plays UnpauseGame, whose effect message must bring back time scale 1 and the
	/// controls.
	/// </summary>
	[Fact]
	public void ContinueButtonUnpausesThroughThePopupsClipEvent() {
		var host = Level();
		host.Run("key Escape");
		Assert.Equal(1.2f, Scale("PauseMenuPopupAnimationHolder"));
		host.Run("click ContinueButton");
		Assert.Equal("UnpauseGame", Get<Animator>("PauseMenuPopupAnimationHolder").state);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GlobalVariables.gamePaused);
		Assert.True(Get<PlayerControllsRabbit>("Player").enabled);
	}

	/// <summary>
	/// Runs once with the button and once with a second Escape. Level time is about 1.1 s (0.1 + 1
	/// + one unpaused key frame), and paused frames add nothing, so TotalTime lands between 1 and
	/// 1.2.
	/// </summary>
	[Fact]
	public void HomeFromPauseAddsTheLevelTimeAndLoadsTheMainMenu() {
		foreach (var home in new[] { "click HomeButtonPause", "key Escape" }) {
			var host = Level();
			host.Run("wait 1");
			host.Run("key Escape");
			host.Run(home);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(1, Time.timeScale);
			Assert.False(GlobalVariables.gamePaused);
			Assert.InRange(PlayerPrefs.GetFloat("TotalTime"), 1, 1.2f);
		}
	}

	[Fact]
	public void SoundButtonWhilePausedTogglesSound() {
		var host = Level();
		host.Run("click PauseButton");
		host.Run("click SoundButtonPause");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("soundOff", Sprite("SoundButtonPause"));
	}

	/// <summary>
	/// Dying does not stop time, so wait 1 adds a full second before going home.
	/// </summary>
	[Fact]
	public void HomeFromGameOverAddsTheLevelTimeAndLoadsTheMainMenu() {
		foreach (var home in new[] { "click HomeButton", "key Escape" }) {
			var host = Level();
			Die(host, 0, 0);
			host.Run("wait 1");
			host.Run(home);
			Assert.Equal(1, Application.loadedLevel);
			Assert.InRange(PlayerPrefs.GetFloat("TotalTime"), 1, 1.2f);
		}
	}

	/// <summary>
	/// Re-sending the level manager's Awake after changing Camera.main's aspect places the side
	/// colliders again, symmetric about the camera.
	/// </summary>
	[Fact]
	public void SideCollidersFollowTheScreenRatio() {
		var host = Level();
		foreach (var (aspect, x) in new[] { (0.5f, 6.2f), (0.65f, 6.7f), (0.8f, 8f) }) {
			Camera.main.aspect = aspect;
			host.Run("send LevelManager Awake");
			Assert.Equal(-x, GameObject.Find("LeftCollider").transform.localPosition.x);
			Assert.Equal(x, GameObject.Find("RightCollider").transform.localPosition.x);
		}
	}

	/// <summary>
	/// 11 becoming 12 brings night, while 12 becoming 13 plays nothing. Each day × 24 − 1 becomes
	/// day × 24 and stores that day, e.g. 95 gives day 4. SetCheckPoints shows the next doubling:
	/// 768 (day 32) gives 64.
	/// </summary>
	[Fact]
	public void CheckpointsAreStoredAtEachDoublingAndNightFallsEveryTwelveHours() {
		var host = Level();
		var manager = Get<LevelManagerRabbit>("LevelManager");
		var animation = Get<Animation>("BackgroundAnimationHolder");
		GlobalVariables.score = 12;
		manager.ChangeScore();
		Assert.Null(animation.lastPlayed);
		GlobalVariables.score = 11;
		manager.ChangeScore();
		Assert.Equal("DayToNight", animation.lastPlayed);
		foreach (var day in new[] { 1, 2, 4, 8, 16, 32 }) {
			GlobalVariables.score = day * 24 - 1;
			manager.ChangeScore();
			Assert.Equal(day, PlayerPrefs.GetInt("CheckPoint"));
		}
		foreach (var (score, next) in new[] { (0, 1), (24, 2), (48, 4), (96, 8), (192, 16), (384, 32), (768, 64) }) {
			GlobalVariables.score = score;
			manager.SetCheckPoints();
			Assert.Equal("next Checkpoint on day " + next, Text("NextCheckpoint"));
		}
	}

	/// <summary>
	/// The unbeaten best of 50 shows as Days: 2 Hours: 2. A second Player-tagged object triggers
	/// the collider again, yet the fall and the ad are counted once.
	/// </summary>
	[Fact]
	public void DeathKeepsAnUnbeatenBestAndCountsASecondEntryOnce() {
		var host = Level();
		var ads = ZenvirixCMS.Instance.actions.Count;
		Die(host, 30, 50);
		Assert.Equal("Days: 2 Hours: 2", Text("HighscoreMenu"));
		Assert.Equal(50, PlayerPrefs.GetInt("HighScore"));
		var second = new GameObject("SecondPlayer") { tag = "Player" };
		second.AddComponent<Collider>();
		host.Run("send DeathCollider OnTriggerEnter SecondPlayer");
		Assert.Equal(1, PlayerPrefs.GetInt("TottalFalls"));
		Assert.Equal(ads + 1, ZenvirixCMS.Instance.actions.Count);
	}

	/// <summary>
	/// Each message runs in its own frame. Neither the Sound pref nor the level changes, so a
	/// release after leaving the button does nothing.
	/// </summary>
	[Fact]
	public void APressDraggedOffAButtonDoesNothingOnRelease() {
		var host = MainMenu();
		foreach (var button in new[] { "SoundButton", "PlayButton" })
			foreach (var message in new[] { "OnMouseDown", "OnMouseExit", "OnMouseUp" })
				host.Run($"send {button} {message}");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// With gameStarted false, both pause routes do nothing. After death, Escape neither pauses nor
	/// goes home.
	/// </summary>
	[Fact]
	public void PauseAndHomeKeysDoNothingBeforeStartOrOnceDead() {
		var host = Level();
		GlobalVariables.gameStarted = false;
		host.Run("click PauseButton");
		host.Run("key Escape");
		Assert.False(GlobalVariables.gamePaused);
		Die(host, 0, 0);
		host.Run("key Escape");
		Assert.False(GlobalVariables.gamePaused);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(2, Application.loadedLevel);
	}
}
