/*
 * Restarts play: releasing a press on this button resets the score, marks the game started and
 * loads LevelRabbit.
 */
using UnityEngine;

public class RetryButton : MonoBehaviour {
	private bool pressed;
	
	void OnMouseDown () {
		transform.localScale = new Vector2 (.9f, .9f);
		pressed = true;
		
		if(PlayerPrefs.GetInt("Sound") == 1) {
			SoundManager.buttonSound.Play ();
		}
	}
	
	void OnMouseExit () {
		// Leaving the collider cancels the press, so the release then does nothing.
		pressed = false;
		transform.localScale = new Vector2 (1f, 1f);
	}
	
	void OnMouseUp () {
		transform.localScale = new Vector2 (1f, 1f);
		if(pressed == true) {
			GlobalVariables.gameStarted = true;
			GlobalVariables.gamePaused = false;
			GlobalVariables.score = 0;
			Application.LoadLevel ("LevelRabbit");
		}
	}
}
