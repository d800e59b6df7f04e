/*
 * The player's controls: a tap makes the rabbit jump and counts it in TotalJumps, and each landing
 * on a platform counts one hour through the level manager. PauseButton disables this script while
 * the game is paused, so taps do nothing then.
 */
using UnityEngine;

public class PlayerControllsRabbit : MonoBehaviour {

	public float jumpSpeed=10f;
	
	LevelManagerRabbit levelManager;
	
	void Awake()
	{
		levelManager=GameObject.Find("LevelManager").GetComponent<LevelManagerRabbit>();
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			GetComponent<Rigidbody>().velocity=new Vector3(0,jumpSpeed,0);
			
			if(PlayerPrefs.GetInt("Sound")==1)
			{
				SoundManager.jump.Play();
			}
			PlayerPrefs.SetInt("TotalJumps",PlayerPrefs.GetInt("TotalJumps")+1);
		}
	}
	
	void OnCollisionEnter(Collision coll)
	{
		if(coll.gameObject.GetComponent<PlatformMoverController>()!=null)
		{
			if(PlayerPrefs.GetInt("Sound")==1)
			{
				SoundManager.land.Play();
			}
			levelManager.ChangeScore();
		}
	}
}
