/*
 * Keeps one persistent object that finds the audio sources by object name, exposes them as statics
 * for the other scripts, defaults Sound and Music to 1 and starts or stops the music.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager soundManager;
	
	public static AudioSource jump;
	public static AudioSource land;
	public static AudioSource gameOver;
	public static AudioSource dayToNightChange;
	public static AudioSource nightToDayChange;
	public static AudioSource pausePopup;
	public static AudioSource buttonSound;
	public static AudioSource tooLongStandingSound;
	public static AudioSource backgroundMusic;
	
	void OnLevelWasLoaded () {
		// Moves this object to a fixed spot for scene index 1 or 2; other indices leave it in
		// place.
		if(Application.loadedLevel == 1) {
			transform.position = new Vector3 (0, -1.5f, -10);
		} else if(Application.loadedLevel == 2) {
			transform.position = new Vector3 (-35.16f, 0, -10);
		} 
	}
	
	void Awake () {
		// The first instance survives scene loads; later copies are destroyed and leave the
		// statics and the music to it.
		if(soundManager == null) {
			DontDestroyOnLoad(gameObject);
			soundManager = this;
		} else if (soundManager != this) {
			Destroy(gameObject);
			return;
		}
		
		jump = GameObject.Find("JumpSound").GetComponent<AudioSource>();
		land = GameObject.Find("LandOnPlatformSound").GetComponent<AudioSource>();
		gameOver = GameObject.Find("GameOverSound").GetComponent<AudioSource>();
		dayToNightChange = GameObject.Find ("DayNightChangeSound").GetComponent<AudioSource>();
		nightToDayChange = GameObject.Find ("NightDayChangeSound").GetComponent<AudioSource>();
		pausePopup = GameObject.Find ("PausePopupSound").GetComponent<AudioSource>();
		buttonSound = GameObject.Find ("ButtonSound").GetComponent<AudioSource>();
		tooLongStandingSound = GameObject.Find ("LongStandingOnPlatform").GetComponent<AudioSource>();
		backgroundMusic = GameObject.Find ("BackgroundAudio").GetComponent<AudioSource>();
		
		// Without this default, GetInt would read 0 and sound would start off.
		if(!PlayerPrefs.HasKey("Sound")) {
			PlayerPrefs.SetInt("Sound", 1);
		}
		
		if(!PlayerPrefs.HasKey("Music")) {
			PlayerPrefs.SetInt("Music", 1);
		}
		
		if(PlayerPrefs.GetInt("Music") == 1) {
			backgroundMusic.Play ();
		} else {
			backgroundMusic.Stop ();
		}
	}
}
