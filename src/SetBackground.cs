/*
 * Toggles day and night by running one DayToNight clip forwards or backwards with a matching sound
 * and text colour; startBackground is 0 before the forward run and 1 after it.
 */
using UnityEngine;

public class SetBackground : MonoBehaviour {
	private int startBackground;
	
	private TextMesh nextCheckPointText;
	
	void Awake () {
		startBackground = 0;
		nextCheckPointText = GameObject.Find ("NextCheckpoint").GetComponent<TextMesh>();
	}
	
	public void ChangeBackground () {
		if(startBackground == 0) {
			animation["DayToNight"].speed = 1;
			animation["DayToNight"].normalizedTime = 0;
			animation.Play ();
			
			if(PlayerPrefs.GetInt("Sound") == 1) {
				SoundManager.dayToNightChange.Play();
			}
			
			nextCheckPointText.color = new Color (1f, 1f, 1f);
			startBackground = 1;
		} else {
			// Speed -1 from normalized time 1 plays the same clip backwards, end to start.
			animation["DayToNight"].speed = -1;
			animation["DayToNight"].normalizedTime = 1;
			animation.Play ();
			
			if(PlayerPrefs.GetInt("Sound") == 1) {
				SoundManager.nightToDayChange.Play();
			}
			
			nextCheckPointText.color = new Color (.84f, .28f, .17f);
			startBackground = 0;
		}
	}
}
