/*
 * Trigger that ends the run when the Player enters it. It writes the score and the best score as
 * days and hours to two menu text meshes and updates the stored HighScore. It then stops ambient
 * sounds, moves a particle effect to the player and destroys the player. The game-over popup plays
 * half a second later. Two flags keep the ad action and the fall count to once per instance.
 */
using UnityEngine;
using System.Collections;

public class DeathCollider : MonoBehaviour {

	GameObject retryButton;
	GameObject gameOverPopup;
	TextMesh score,highScore;
	bool fallsSet,interstitialFired;
	
	void Awake()
	{
		score=GameObject.Find("ScoreMenu").GetComponent<TextMesh>();
		highScore=GameObject.Find("HighscoreMenu").GetComponent<TextMesh>();
		gameOverPopup=GameObject.Find("GameOverPopupAnimationHolder");
		fallsSet=false;
		interstitialFired=false;	
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.tag=="Player")
		{
			GlobalVariables.dead=true;
			
			GlobalVariables.gameStarted=false;
				
			// Score counts hours, so 50 becomes Days: 2 Hours: 2.
			score.text="Days: "+(GlobalVariables.score/24)+" Hours: "+(GlobalVariables.score%24);
			
			if(GlobalVariables.score>PlayerPrefs.GetInt("HighScore"))
			{
				highScore.text="Days: "+(GlobalVariables.score/24)+" Hours: "+(GlobalVariables.score%24);
				PlayerPrefs.SetInt("HighScore",GlobalVariables.score);
			}
			else
			{
				highScore.text="Days: "+(PlayerPrefs.GetInt("HighScore")/24)+" Hours: "+(PlayerPrefs.GetInt("HighScore")%24);
				
			}
			
			
			if(PlayerPrefs.GetInt("Sound")==1)
			{
				SoundManager.gameOver.Play();
			}
			StartCoroutine(WaitAndShowGameOverPopup(0.5f));
			
			if(PlayerPrefs.GetInt("Sound")==1)
			{
				SoundManager.tooLongStandingSound.Stop();
				SoundManager.dayToNightChange.Stop();
				SoundManager.nightToDayChange.Stop();
			}
			// Raised far above the 7000 set in GlobalVariables.Awake.
			GlobalVariables.platformDestroyTime=9999999;
			
			
			GameObject particleEffectDeath=GameObject.Find("ChangeCharacterParticle");
			
			particleEffectDeath.transform.position=coll.transform.position;
			
			particleEffectDeath.particleSystem.Play();
			
			Destroy(coll.gameObject);
			
			// Guarded so that repeated Player entries raise gamesInSession and start the gameover
			// action only once.
			if(!interstitialFired)
			{
				interstitialFired=true;
				
				GlobalVariables.gamesInSession++;
				
				ZenvirixCMS.Instance.StartCMSAction("gameover");
			}
			
			
			if(!fallsSet)
			{
				PlayerPrefs.SetInt("TottalFalls",PlayerPrefs.GetInt("TottalFalls")+1);
				
				fallsSet=true;
			}
		}
	}
	
	/// <summary>
	/// Waits the given seconds before playing the popup's legacy Animation component.
	/// </summary>
	IEnumerator WaitAndShowGameOverPopup(float seconds){
		
		yield return new WaitForSeconds(seconds);
		
		gameOverPopup.animation.Play();
		
		
	}
	
	IEnumerator WaitAndDestroyObject(int seconds,Collider coll){
		
		yield return new WaitForSeconds(seconds);
		GameObject particleEffectDeath=GameObject.Find("ChangeCharacterParticle");
		particleEffectDeath.particleSystem.Play();
		Destroy(coll.gameObject);
	}
}
