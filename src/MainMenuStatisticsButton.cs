/*
 * Main-menu button that opens a panel with saved play statistics. Pressing it shrinks the button
 * to 0.9 and plays a click if Sound is 1. Moving off the button restores its size and cancels the
 * press. Releasing it while pressed and while nothing is paused sets gamePaused, fills in the
 * jumps, time and falls text from PlayerPrefs, plays the panel animation and sound, and hides the
 * sound and music buttons.
 */
using UnityEngine;

public class MainMenuStatisticsButton : MonoBehaviour {
	
	private bool pressed;
	
	public GameObject MainMenuScoreHolder;
	public TextMesh MainMenuStatisticsJumps;
	public TextMesh MainMenuStatisticsTime;
	public TextMesh MainMenuStatisticsFalls;
	
	public GameObject soundButton;
	public GameObject musicButton;

	private void Awake() {
		
	}

	void OnMouseDown(){
		if(PlayerPrefs.GetInt("Sound") == 1){
			SoundManager.buttonSound.Play();	
		}
		transform.localScale = new Vector2(0.9f,0.9f);
		pressed=true;
	}
	
	void OnMouseExit(){
		transform.localScale = new Vector2(1f,1f);
		pressed=false;
	}
	
	void OnMouseUp(){
		transform.localScale = new Vector2(1f,1f);
		// Setting gamePaused here stops a second release from reopening the panel while it is
		// showing.
		if(pressed && !GlobalVariables.gamePaused){
			pressed = false;
			GlobalVariables.gamePaused = true;			
			MainMenuStatisticsJumps.text="Total jumps: "+PlayerPrefs.GetInt("TotalJumps");//update total jumps
			// The stored float is split with Floor(/60) and Round(%60); for example, 125.6 becomes
			// "2 ' 6 \"".
			MainMenuStatisticsTime.text="Total time: "+Mathf.Floor(PlayerPrefs.GetFloat("TotalTime") / 60).ToString()+" ' "+ Mathf.Round(PlayerPrefs.GetFloat("TotalTime") %60).ToString() + " \"" ;//update time played
			MainMenuScoreHolder.animation.Play("MainMenuStatisticsHolderAnimation");
			MainMenuStatisticsFalls.text="Falls: "+PlayerPrefs.GetInt("TottalFalls");//update falls
			if(PlayerPrefs.GetInt("Sound") == 1){
				SoundManager.pausePopup.Play();
			}
			soundButton.SetActive(false);
			musicButton.SetActive(false);
		}
	}
	
}
