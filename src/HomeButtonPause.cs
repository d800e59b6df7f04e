/*
 * Home button on the pause popup. Releasing after a press, or pressing Escape while paused, alive
 * and with the pause popup at scale 1.2, unpauses through UnpauseGamePopup. It then adds this
 * level's time to TotalTime and loads MainMenu.
 */
using UnityEngine;

public class HomeButtonPause : MonoBehaviour {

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
				GameObject.Find("PauseMenuPopupAnimationHolder").GetComponent<UnpauseGamePopup>().UnpauseGame();
				PlayerPrefs.SetFloat("TotalTime",Time.timeSinceLevelLoad+PlayerPrefs.GetFloat("TotalTime"));
				Application.LoadLevel("MainMenu");
		}
	}
	
	void Update()
	{
		// Ignored once dead is set, which DeathCollider does when the player enters it.
		if(Input.GetKeyUp(KeyCode.Escape) && GlobalVariables.gamePaused &&!GlobalVariables.dead)
		{
			if(GameObject.Find("PauseMenuPopupAnimationHolder").transform.localScale.x==1.2f)
			{
				GameObject.Find("PauseMenuPopupAnimationHolder").GetComponent<UnpauseGamePopup>().UnpauseGame();
				// The Escape path adds CurrentTime too, unlike the button path.
				PlayerPrefs.SetFloat("TotalTime",Time.timeSinceLevelLoad+PlayerPrefs.GetFloat("CurrentTime")+PlayerPrefs.GetFloat("TotalTime"));
				GlobalVariables.gameStarted=true;
				Application.LoadLevel("MainMenu");
			}
		}

	}
	
	
}
