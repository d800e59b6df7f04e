/*
 * Starts the game and does the engine's part of it, as Unity would: it builds the three scenes in
 * code, loads scene 0 and runs frames only as the typed commands ask (the README lists them). It
 * holds no game rule: every rule stays in the scripts of src/.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;

/// <summary>
/// Turns each text command into engine frames of FrameSeconds. A new Host restarts the static
/// Engine, destroying an earlier start's objects and clearing its prefs.
/// </summary>
public class Host {
	const float FrameSeconds = 1 / 60f;

	public static void Main(string[] args) {
		// With no argument, the prefs file is null, so PlayerPrefs live only in memory.
		var host = new Host(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null) {
			var output = host.Run(line);
			if (output != null) Console.WriteLine(output);
		}
	}

	// prefsFile, if given, is where PlayerPrefs are kept between starts.
	public Host(string prefsFile) {
		// The clips' end effects; all other clip data is the engine's and is not written.
		Engine.effects["PauseGame"] = go => Scale(go, 1.2f);
		// Besides hiding the popup, the end of UnpauseGame sends an UnpauseGame message to the
		// popup's scripts; the continue test needs it to restore time and controls.
		Engine.effects["UnpauseGame"] = go => {
			Scale(go, 0);
			go.SendMessage("UnpauseGame");
		};
		Engine.effects["GameOverPopup"] = go => Scale(go, 1);
		// Effects go in before Start, which already runs scene 0's first frame. The two arrays are
		// parallel: a builder's index is Application.loadedLevel, and LoadLevel finds it by name.
		Engine.Start(new[] { "Loading", "MainMenu", "LevelRabbit" }, new Action[] { Loading, MainMenu, LevelRabbit }, prefsFile);
	}

	// Runs one command; returns what it has to say, or null.
	public string Run(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return null;
		// Only errors of a badly typed command are caught: a missing word, an unknown or inactive
		// object, a bad key name or an unparsable number. Script exceptions never reach here, as
		// Engine.Call logs them.
		try {
			switch (words[0]) {
			case "click":
				var clicked = Target(words[1]);
				Engine.Frame(FrameSeconds, () => {
					clicked.SendMessage("OnMouseDown");
					clicked.SendMessage("OnMouseUp");
				});
				return null;
			case "send":
				var receiver = Target(words[1]);
				// A fourth word names the other object. OnCollision methods get a Collision
				// wrapping it, others get its Collider, which is null if it has none. So send
				// Player OnCollisionEnter Platform(Clone) hands the player a Collision with the
				// first clone; with three words the value is null.
				var other = words.Length > 3 ? Target(words[3]) : null;
				object value = other == null ? null : words[2].StartsWith("OnCollision") ? new Collision(other) : other.GetComponent<Collider>();
				Engine.Frame(FrameSeconds, () => receiver.SendMessage(words[2], value));
				return null;
			case "key":
				var key = Enum.Parse<KeyCode>(words[1], true);
				// A press takes two frames, down in the first and up in the second, since Frame
				// empties both sets when it ends.
				Engine.keysDown.Add(key);
				Engine.Frame(FrameSeconds);
				Engine.keysUp.Add(key);
				Engine.Frame(FrameSeconds);
				return null;
			case "tap":
				Engine.mouseDown = true;
				Engine.Frame(FrameSeconds);
				return null;
			case "wait":
				// Seconds become a rounded frame count: wait 0.5 runs 30 frames, wait 0.001 runs
				// none. While Time.timeScale is 0, the frames still run but add no game time.
				for (var frames = Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameSeconds); frames > 0; frames--)
					Engine.Frame(FrameSeconds);
				return null;
			case "show":
				return Show();
			}
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
			return $"cannot do \"{line}\": {e.Message}";
		}
		return $"unknown command \"{line}\": use click, send, key, tap, wait or show";
	}

	/// <summary>
	/// Find sees only active objects and picks the first in creation order, so of several clones
	/// the oldest is the target.
	/// </summary>
	static GameObject Target(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object is named " + name);

	static string Show() {
		var s = new StringBuilder();
		s.AppendLine($"level {Application.loadedLevel}, time scale {Time.timeScale}");
		s.AppendLine($"score {GlobalVariables.score}, gameStarted {GlobalVariables.gameStarted}, gamePaused {GlobalVariables.gamePaused}, dead {GlobalVariables.dead}, gamesInSession {GlobalVariables.gamesInSession}");
		s.AppendLine("PlayerPrefs: " + string.Join(", ", Engine.prefs.Select(p => p.Key + "=" + p.Value)));
		foreach (var go in Engine.objects.Where(o => o.activeInHierarchy))
			s.AppendLine($"  {go.name} at {go.transform.position} scale {go.transform.localScale} "
				+ string.Join(", ", go.GetComponents<Component>().Select(c => c.ToString()).Where(t => t != "")));
		s.Append($"analytics app id: {UnityAnalytics.appId}; ad actions: {string.Join(", ", ZenvirixCMS.Instance.actions)}");
		return s.ToString();
	}

	static void Scale(GameObject go, float scale) => go.transform.localScale = new Vector3(scale, scale, scale);

	/// <summary>
	/// The object starts at the origin, and the parent setter keeps world position, so a child
	/// under the camera at z -10 gets local z 10.
	/// </summary>
	static GameObject Make(string name, Transform parent = null) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// While a scene builder runs, Awake is deferred, so every object exists before any script
	/// awakes; elsewhere AddComponent wakes the object at once.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	// A sound or music button with its blank on and off sprites.
	static GameObject Toggle<T>(string name, Transform parent = null) where T : Component, new() {
		var go = Make(name, parent);
		go.AddComponent<SpriteRenderer>();
		// dynamic lets one helper set soundOn and soundOff on whichever button script T is; a T
		// without them fails only at run time.
		dynamic button = go.AddComponent<T>();
		button.soundOn = new Sprite { name = "soundOn" };
		button.soundOff = new Sprite { name = "soundOff" };
		return go;
	}

	static void Loading() {
		Add<GlobalVariables>("GlobalVariables");
		var sounds = Add<SoundManager>("SoundManager").transform;
		foreach (var name in new[] { "JumpSound", "LandOnPlatformSound", "GameOverSound", "DayNightChangeSound", "NightDayChangeSound",
				"PausePopupSound", "ButtonSound", "LongStandingOnPlatform", "BackgroundAudio" })
			Add<AudioSource>(name, sounds);
		var loading = Add<DontDestroyOnLoad>("LoadingScreen");
		loading.loadingBar = Make("LoadingBar");
		loading.loadingBar.AddComponent<Image>().fillAmount = 0;
		loading.loadingPanel = Make("LoadingPanel");
		Add<UnityAnalyticsIntegration>("UnityAnalyticsIntegration");
	}

	/// <summary>
	/// Scene 1. The statistics and ScorePlayButton scripts share the holder and both toggles, so
	/// one can open the panel that the other closes.
	/// </summary>
	static void MainMenu() {
		var soundButton = Toggle<SoundButtonMainMenu>("SoundButton");
		var musicButton = Toggle<MusicButtonMainMenu>("MusicButton");
		var holder = Add<Animation>("MainMenuScoreHolder").gameObject;
		var statistics = Add<MainMenuStatisticsButton>("StatisticsButton");
		statistics.MainMenuScoreHolder = holder;
		statistics.MainMenuStatisticsJumps = Add<TextMesh>("StatisticsJumps", holder.transform);
		statistics.MainMenuStatisticsTime = Add<TextMesh>("StatisticsTime", holder.transform);
		statistics.MainMenuStatisticsFalls = Add<TextMesh>("StatisticsFalls", holder.transform);
		statistics.soundButton = soundButton;
		statistics.musicButton = musicButton;
		var close = Add<ScorePlayButton>("ScorePlayButton", holder.transform);
		Scale(close.gameObject, 1.4f);
		close.MainMenuScoreHolder = holder;
		close.soundButton = soundButton;
		close.musicButton = musicButton;
		Add<RetryButton>("PlayButton");
		Add<Animation>("MainMenuRabbit").gameObject.AddComponent<MainMenuRabbitAnimationController>();
		Add<Animation>("MainMenuTitle").gameObject.AddComponent<MainMenuTittleAnimationController>();
	}

	static void LevelRabbit() {
		var camera = Add<Camera>("MainCamera");
		camera.gameObject.tag = "MainCamera";
		camera.aspect = 0.6f; // a 480x800 screen
		camera.transform.position = new Vector3(0, 0, -10);
		Add<Collider>("LeftCollider", camera.transform);
		Add<Collider>("RightCollider", camera.transform);
		Add<Camera>("ButtonsCamera").aspect = 0.6f;
		var player = Add<Rigidbody>("Player").gameObject;
		player.tag = "Player";
		player.AddComponent<Collider>();
		player.AddComponent<PlayerControllsRabbit>();
		var background = Add<Animation>("BackgroundAnimationHolder");
		background.clip = "DayToNight";
		background.gameObject.AddComponent<SetBackground>();
		// Once removed from the object list, the platform is unseen by Find, Show and scene loads,
		// and serves only as the original of the Platform(Clone) copies.
		var platform = Engine.Asset(Make("Platform"));
		platform.AddComponent<SpriteRenderer>();
		platform.AddComponent<Collider>();
		// SetSprite takes 0 to 7 here. Clones copy components memberwise, so all of them share
		// this one array.
		platform.AddComponent<PlatformMoverController>().sprites = Enumerable.Range(0, 8).Select(i => new Sprite { name = "platform" + i }).ToArray();
		var manager = Add<LevelManagerRabbit>("LevelManager");
		manager.platform = platform;
		manager.checkPointText = Add<TextMesh>("NextCheckpoint").gameObject;
		manager.score = Add<TextMesh>("ScoreText", Make("ScoreHolder").transform).gameObject;
		Add<PauseButton>("PauseButton");
		// The pause popup's Animator keys its effects by state name. It stays at scale 0 until
		// PauseGame sets 1.2.
		var pause = Add<Animator>("PauseMenuPopupAnimationHolder").gameObject;
		pause.AddComponent<UnpauseGamePopup>();
		Scale(pause, 0);
		Add<TextMesh>("PauseHighscoreText", pause.transform);
		Add<ContinueButton>("ContinueButton", pause.transform);
		Add<HomeButtonPause>("HomeButtonPause", pause.transform);
		Toggle<SoundButtonPause>("SoundButtonPause", pause.transform);
		// The default clip's name matches the GameOverPopup effect, so a plain Play() grows the
		// popup at frame end.
		var gameOver = Add<Animation>("GameOverPopupAnimationHolder");
		gameOver.clip = "GameOverPopup";
		Scale(gameOver.gameObject, 0);
		Add<TextMesh>("ScoreMenu", gameOver.transform);
		Add<TextMesh>("HighscoreMenu", gameOver.transform);
		Add<HomeButton>("HomeButton", gameOver.transform);
		Add<RetryButton>("RetryButton", gameOver.transform);
		var death = Add<DeathCollider>("DeathCollider");
		death.gameObject.AddComponent<Collider>();
		death.transform.position = new Vector3(0, -8, 0);
		Add<ParticleSystem>("ChangeCharacterParticle");
		Add<ParticleSystem>("Fireworks");
		Add<ParticleSystem>("Fireworks2");
		var endGame = Add<Animation>("EndGameAnimationHolder");
		endGame.clip = "EndGame";
		Add<EndGameDaysClick>("EndGameDaysClick", endGame.transform);
	}
}
