/*
 * Flips the persisted Sound key between 1 and 0 on a completed press and shows the matching
 * sprite; the click sound plays before the flip, so it follows the old setting.
 */
using UnityEngine;

public class SoundButtonPause : MonoBehaviour {
	public Sprite soundOn;
	public Sprite soundOff;
	private bool pressed;
	
	void Awake () {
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
		if(pressed == true) {
			pressed = false;
			// Values other than 0 and 1 are left as they are, so the click then changes nothing.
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
