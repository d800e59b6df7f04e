/*
 * Shrinks while held and, only if released without the pointer leaving, plays the parent
 * Animator's unpause state; sounds play only when the Sound preference is 1.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour {
	
	bool pressed;
	
	void OnMouseDown()
	{
		pressed=true;
		
		transform.localScale= new Vector2(0.9f,0.9f);
		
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
			transform.parent.gameObject.GetComponent<Animator>().Play("UnpauseGame");
			
			if(PlayerPrefs.GetInt("Sound")==1)
			{
				SoundManager.pausePopup.Play();
			}
			
		}
	}
}
