/*
 * Pause control for gameplay. Awake pins the pause button near the top-right of the ButtonsCamera
 * view and the score holder at its top-left corner. Clicking it, or releasing Escape, pauses the
 * game only once play has started and nothing is already paused. The Escape path also requires
 * that the player is not dead. Pausing freezes time, shows the saved high score as days and hours,
 * plays the pause popup, and disables the player's controls.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
	
	public GameObject player;	
	
	public TextMesh pauseHighscore;
	
	public Animator anim;
	
	
		
	private void Awake () {		
	
		pauseHighscore = GameObject.Find("PauseHighscoreText").GetComponent<TextMesh>();	
	
		anim = GameObject.Find("PauseMenuPopupAnimationHolder").GetComponent<Animator>();
		
		Camera buttonsCamera = GameObject.Find("ButtonsCamera").GetComponent<Camera>();//place pause button in the top right corner
		// Viewport coordinates go from 0 to 1, so x at 87% and y at 93% of the camera view put the
		// button near the top-right corner.
		transform.position = new Vector2(buttonsCamera.ViewportToWorldPoint(new Vector2(0.87f,0)).x ,buttonsCamera.ViewportToWorldPoint(new Vector2(0,0.93f)).y);
		
		player = GameObject.FindGameObjectWithTag("Player");
		
		// Viewport point (0,1) is the top-left corner of the buttons camera.
		GameObject.Find("ScoreHolder").transform.position = new Vector2(buttonsCamera.ViewportToWorldPoint(new Vector2(0,0)).x ,buttonsCamera.ViewportToWorldPoint(new Vector2(0,1)).y);
	}
	
	//takes button touch input
	void OnMouseDown () {
		if(GlobalVariables.gameStarted && !GlobalVariables.gamePaused){
			if(PlayerPrefs.GetInt("Sound") == 1){
				SoundManager.buttonSound.Play();	
			}
			PauseGame();
		}
	}
	
	//pause game method
	private void PauseGame(){
		
		GlobalVariables.gamePaused = true;
		// A time scale of 0 stops time-scaled movement and animation. Whatever resumes the game
		// has to set it back and re-enable the player controls.
		Time.timeScale = 0.0f;//pause timer
		pauseHighscore.text="Days: "+(PlayerPrefs.GetInt("HighScore")/24).ToString()+" Hours: "+(PlayerPrefs.GetInt("HighScore")%24).ToString();//update highscore display
		anim.Play("PauseGame");
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			SoundManager.pausePopup.Play();
		}
		
		// Disabling the controller stops player input from acting while the popup is shown.
		player.GetComponent<PlayerControllsRabbit>().enabled=false;
	}
	
		void Update(){
		// In Unity, KeyCode.Escape also reports the Android back key; the dead check keeps it from
		// pausing after the player has died.
		if(Input.GetKeyUp(KeyCode.Escape) && !GlobalVariables.dead && GlobalVariables.gameStarted && !GlobalVariables.gamePaused){
			PauseGame();
		}
		
	}
	
}
