/*
 * Home button for the game-over screen. A press and release on it, or Escape while the game-over
 * popup is at scale 1, adds this level's time to TotalTime and loads MainMenu.
 */
using UnityEngine;

public class HomeButton : MonoBehaviour {

	bool pressed;
	
		
	void OnMouseDown()
	{
		transform.localScale= new Vector2(0.9f,0.9f);
		pressed=true;
		
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			SoundManager.buttonSound.Play();
		}  
		

	}
	
	void OnMouseExit()
	{
		pressed=false;
		transform.localScale= new Vector2(1,1);
		
	}
	
	void OnMouseUp()
	{
		transform.localScale= new Vector2(1,1);
		
		if(pressed)
		{	
				GlobalVariables.gameStarted=true;
				// Adds the seconds since this scene loaded to the stored running total.
				PlayerPrefs.SetFloat("TotalTime",Time.timeSinceLevelLoad+PlayerPrefs.GetFloat("TotalTime"));

				Application.LoadLevel("MainMenu");
		}
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GameObject.Find("GameOverPopupAnimationHolder").transform.localScale.x==1)
			{
				GlobalVariables.gameStarted=true;
				// The Escape path also adds the stored CurrentTime value.
				PlayerPrefs.SetFloat("TotalTime",Time.timeSinceLevelLoad+PlayerPrefs.GetFloat("CurrentTime")+PlayerPrefs.GetFloat("TotalTime"));
				Application.LoadLevel("MainMenu");
			}
		}
	}
}
