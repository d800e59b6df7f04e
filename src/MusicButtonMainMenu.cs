/*
 * Toggles the Music preference between 1 and 0. The sprite and the background music follow the new
 * value.
 */
using UnityEngine;

public class MusicButtonMainMenu : MonoBehaviour {
	
	private bool pressed;
	
	public Sprite soundOn;
	public Sprite soundOff;

	private void Awake () {
		// Values other than 0 or 1 leave the sprite set in the scene unchanged.
		if(PlayerPrefs.GetInt("Music")==1){
			GetComponent<SpriteRenderer>().sprite = soundOn;
		}else if(PlayerPrefs.GetInt("Music")==0){
			GetComponent<SpriteRenderer>().sprite = soundOff;
		}
	}
//=========================================================================
	void OnMouseDown(){
		if(PlayerPrefs.GetInt("Sound") == 1){
			SoundManager.buttonSound.Play();	
		}
		// The button shrinks while held; it gets its size back on exit or release, and only a
		// release after a press inside it toggles.
		transform.localScale = new Vector2(0.9f,0.9f);
		pressed=true;
	}

	void OnMouseExit(){
		transform.localScale = new Vector2(1f,1f);
		pressed=false;
	}
										
	void OnMouseUp(){
		transform.localScale = new Vector2(1f,1f);
		if(pressed){
			pressed = false;			
			// The stored value is read before it is changed, so each release flips it once. Any
			// value other than 0 or 1 makes the release do nothing.
			if(PlayerPrefs.GetInt("Music") == 1){
				PlayerPrefs.SetInt("Music",0);
				GetComponent<SpriteRenderer>().sprite = soundOff;
				//stop music
				SoundManager.backgroundMusic.Stop();
			}else if(PlayerPrefs.GetInt("Music") == 0){
				PlayerPrefs.SetInt("Music",1);
				GetComponent<SpriteRenderer>().sprite = soundOn;
				//play music
				SoundManager.backgroundMusic.Play();	
			}
		}
	}
	
}
