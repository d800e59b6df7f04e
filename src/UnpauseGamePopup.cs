/*
 * Resumes play by restoring normal time scale, clearing the paused flag and re-enabling the
 * player's controller.
 */
using UnityEngine;

public class UnpauseGamePopup : MonoBehaviour {
	
	private GameObject player;
	
	void Awake () {
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	public void UnpauseGame () {
		Time.timeScale = 1;
		
		GlobalVariables.gamePaused = false;
		
		player.GetComponent<PlayerControllsRabbit>().enabled = true;
	}
}
