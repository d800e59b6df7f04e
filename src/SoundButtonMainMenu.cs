/*
 * Toggles the shared Sound preference between 1 and 0 and swaps the sprite to match; the sound
 * calls in these scripts check this key before playing.
 */
using UnityEngine;

public class SoundButtonMainMenu : MonoBehaviour {
	public Sprite soundOn;
	public Sprite soundOff;
	private bool pressed;
	
	void Awake () {
		// A stored value other than 0 or 1 matches neither branch and keeps the current sprite.
		if(PlayerPrefs.GetInt("Sound") == 1) {
			GetComponent<SpriteRenderer>().sprite = soundOn;
		} else if(PlayerPrefs.GetInt("Sound") == 0) {
			GetComponent<SpriteRenderer>().sprite = soundOff;
		}
	}
	
	void OnMouseDown () {
		if(PlayerPrefs.GetInt("Sound") == 1) {
			SoundManager.buttonSound.Play ();
		}
		transform.localScale = new Vector2 (.9f, .9f);
		pressed = true;
	}
	
	void OnMouseExit () {
		transform.localScale = new Vector2 (1f, 1f);
		pressed = false;
	}
	
	void OnMouseUp () {
		transform.localScale = new Vector2 (1f, 1f);
		// Only a release that follows a press without leaving the collider toggles.
		if(pressed == true) {
			pressed = false;
			if(PlayerPrefs.GetInt("Sound") == 1) {
				PlayerPrefs.SetInt ("Sound", 0);
				GetComponent<SpriteRenderer>().sprite = soundOff;
			} else if(PlayerPrefs.GetInt("Sound") == 0) {
				PlayerPrefs.SetInt ("Sound", 1);
				GetComponent<SpriteRenderer>().sprite = soundOn;
			}
		}
	}
}
