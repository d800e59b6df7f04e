/*
 * Clicking this object's collider loads the MainMenu scene at once.
 */
using UnityEngine;

public class EndGameDaysClick : MonoBehaviour {

	void OnMouseDown()
	{
		Application.LoadLevel("MainMenu");
		
	}
}
