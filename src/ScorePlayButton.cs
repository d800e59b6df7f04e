/*
 * Closes the main-menu score panel: releasing a press on this button fades the panel out, clears
 * the paused flag and shows the sound and music buttons.
 */
using UnityEngine;

public class ScorePlayButton : MonoBehaviour {
	private bool pressed;
	public GameObject MainMenuScoreHolder;
	public GameObject soundButton;
	public GameObject musicButton;
	
	void OnMouseDown () {
		pressed = true;
		// The pressed size of 1.3 against a resting 1.4 gives the press feedback.
		transform.localScale = new Vector2 (1.3f, 1.3f);
		
		if(PlayerPrefs.GetInt("Sound") == 1) {
			SoundManager.buttonSound.Play ();
		}
	}
	
	void OnMouseExit () {
		pressed = false;
		transform.localScale = new Vector2 (1.4f, 1.4f);
	}
	
	void OnMouseUp () {
		transform.localScale = new Vector2 (1.4f, 1.4f);
		if(pressed == true) {
			MainMenuScoreHolder.animation.Play("MainMenuScoreHolderFadeout");
			
			if(PlayerPrefs.GetInt("Sound") == 1) {
				SoundManager.pausePopup.Play ();
			}
			
			GlobalVariables.gamePaused = false;
			pressed = false;
			soundButton.SetActive (true);
			musicButton.SetActive (true);
		}
	}
}
