/*
 * Sets up a level with moving platforms and a score counted in hours. Awake resets the dead flag,
 * finds the player and the two side colliders, moves the colliders according to the camera aspect,
 * and starts background music if the Music preference is 1. Start spawns two platforms 7 units
 * apart, each with a random x position, width, speed and sprite, with the second one moving the
 * opposite way. It then rebuilds the score from the saved checkpoint. Each ChangeScore call adds
 * one hour, refreshes the text, saves checkpoints, swaps the background and ends the game at 1536
 * hours.
 */
using UnityEngine;

public class LevelManagerRabbit : MonoBehaviour {

	/// <summary>
	/// Prefab that is cloned for each platform; it must carry a PlatformMoverController, because
	/// Start configures the clones through it.
	/// </summary>
	public GameObject platform;
	public float platformPositionY;//blocks falling positions
	/// <summary>
	/// Needs a TextMesh component, which receives the "Days: … Hours: …" text.
	/// </summary>
	public GameObject score;
	public GameObject checkPointText;
	private GameObject background;
	private GameObject leftCollider;
	private GameObject rightCollider;		
	private GameObject changeParticle;
	public GameObject player;	
	float lastPlatformSpeed;//holds last platform speed
//========================================================================================

	private void Awake(){
		// Cleared on every level load, so the Escape check in PauseButton can pause again.
		GlobalVariables.dead = false;
		player = GameObject.FindGameObjectWithTag("Player");
		leftCollider = GameObject.Find("LeftCollider");
		rightCollider = GameObject.Find("RightCollider");

		// Aspect below 0.6 puts the colliders at ±6.2, 0.6 up to 0.71 puts them at ±6.7, and 0.71
		// or more puts them at ±8. In every case y is kept and z is set to 10. An aspect of 0 or
		// less leaves both colliders where they are.
		if(Camera.main.aspect > 0 && Camera.main.aspect < 0.6f){//adapt colider to dif. screen ratios
			leftCollider.transform.localPosition = new Vector3(-6.2f,leftCollider.transform.localPosition.y,10); 
			rightCollider.transform.localPosition = new Vector3(6.2f,rightCollider.transform.localPosition.y,10);
		}else if(Camera.main.aspect >=  0.6f && Camera.main.aspect < 0.71){
			leftCollider.transform.localPosition = new Vector3(-6.7f,leftCollider.transform.localPosition.y,10); 
			rightCollider.transform.localPosition = new Vector3(6.7f,rightCollider.transform.localPosition.y,10);
		}else if(Camera.main.aspect >= 0.71){
			leftCollider.transform.localPosition = new Vector3(-8,leftCollider.transform.localPosition.y,10); 
			rightCollider.transform.localPosition = new Vector3(8,rightCollider.transform.localPosition.y,10);
		}

		background = GameObject.Find("BackgroundAnimationHolder");
		if(PlayerPrefs.GetInt ("Music")==1){
			//play music
			if(!SoundManager.backgroundMusic.isPlaying){
				SoundManager.backgroundMusic.Play();
			}	
		}
	}
//-========================================================================================
	// Use this for initialization
	void Start () {
		
		// The y value climbs by 7 for each platform spawned: -1 for the first, 6 for the second,
		// and 13 once Start finishes.
		platformPositionY =-1f;//set starting block position
		
		int nr;
		
		GameObject platformNumber1;
		GameObject platformNumber2;
					
		// The int overload excludes the upper bound, so the first sprite index is 0–7 and the
		// second is 0–4.
		nr = Random.Range(0,8);//set random platform
		platformNumber1 =  Instantiate(platform, new Vector3(Random.Range(-4f,4f), platformPositionY ,0), platform.transform.rotation ) as GameObject;//instantiate platform
		platformNumber1.transform.localScale = new Vector3(Random.Range(2f,4f), 1 ,1);//set random platform platform size
		platformNumber1.GetComponent<PlatformMoverController>().moveSpeed = Random.Range(3f,5f);//set random platform move speed
		
		platformNumber1.GetComponent<PlatformMoverController>().SetSprite(nr);
		lastPlatformSpeed = platformNumber1.GetComponent<PlatformMoverController>().moveSpeed;//set last platform speed
		
		platformPositionY+=7;
		
		nr = Random.Range(0,5);//set random platform
		platformNumber2 = Instantiate(platform, new Vector3(Random.Range(-4f,4f), platformPositionY,0), platform.transform.rotation ) as GameObject;//instantiate platform
		platformNumber2.transform.localScale = new Vector3(Random.Range(2.2f,3.8f), 1 ,1);//set random platform platform size
		platformNumber2.GetComponent<PlatformMoverController>().moveSpeed = Random.Range(3f,5f);//set random platform move speed
		
		platformNumber2.GetComponent<PlatformMoverController>().SetSprite(nr);
		lastPlatformSpeed = platformNumber2.GetComponent<PlatformMoverController>().moveSpeed;//set last platform speed
		// The second platform copies the first one's direction and inverts it, so the two start
		// out moving opposite ways.
		platformNumber2.GetComponent<PlatformMoverController>().direction = !platformNumber1.GetComponent<PlatformMoverController>().direction;//set platform's reversed direction
		platformPositionY+=7;
		
		// The comparison is against GlobalVariables.lastPlatformSpeed, not the local field. For
		// example, if it holds 4.0 and the new speed is 4.5, the gap of 0.5 raises the speed to
		// 5.1, and 5.1 is stored back. A gap of exactly 0, or 1 or more either way, leaves both
		// values unchanged.
		if(platformNumber2.GetComponent<PlatformMoverController>().moveSpeed - GlobalVariables.lastPlatformSpeed < 1 && platformNumber2.GetComponent<PlatformMoverController>().moveSpeed - GlobalVariables.lastPlatformSpeed > 0){//if random generated speed is + 1 form last platform speed make it more bigger
			platformNumber2.GetComponent<PlatformMoverController>().moveSpeed+=0.6f;
			GlobalVariables.lastPlatformSpeed = platformNumber2.GetComponent<PlatformMoverController>().moveSpeed;
		} else if( platformNumber2.GetComponent<PlatformMoverController>().moveSpeed - GlobalVariables.lastPlatformSpeed > -1 && platformNumber2.GetComponent<PlatformMoverController>().moveSpeed - GlobalVariables.lastPlatformSpeed < 0){//if random generated is -1 form last platforn speed make it more smaller
			platformNumber2.GetComponent<PlatformMoverController>().moveSpeed-=0.6f;	
			GlobalVariables.lastPlatformSpeed = platformNumber2.GetComponent<PlatformMoverController>().moveSpeed;
		}
		
		// The score counts hours, and the saved checkpoint counts days. For example, checkpoint 4
		// gives a score of 96, which shows as "Days: 4 Hours: 0".
		GlobalVariables.score = 24 * PlayerPrefs.GetInt("CheckPoint");//starting score
		score.GetComponent<TextMesh>().text = "Days: " + (GlobalVariables.score / 24).ToString () + " Hours: " + (GlobalVariables.score % 24).ToString () ;//set GUI score text
	
		// Called after the score is restored, so the checkpoint text matches the starting day.
		SetCheckPoints();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
		
	//==========================================================
	public void ChangeScore(){		
		
		// One call adds one hour; the text below splits it into days (score / 24) and leftover
		// hours (score % 24).
		GlobalVariables.score++;
		score.GetComponent<TextMesh>().text = "Days: " + (GlobalVariables.score / 24).ToString () + " Hours: " + (GlobalVariables.score % 24).ToString () ;
			
		//set check points at 24,48,96,192...days
		if(GlobalVariables.score == 24){ PlayerPrefs.SetInt("CheckPoint" , 1); }
		// Checkpoints are saved as day numbers on exact hour values; for example, reaching 48
		// hours stores 2.
		if(GlobalVariables.score == 48){ PlayerPrefs.SetInt("CheckPoint" , 2); }
		if(GlobalVariables.score == 96){ PlayerPrefs.SetInt("CheckPoint" , 4); }
		if(GlobalVariables.score == 192){ PlayerPrefs.SetInt("CheckPoint" , 8); }
		if(GlobalVariables.score == 384){ PlayerPrefs.SetInt("CheckPoint" , 16); }
		if(GlobalVariables.score == 768){ PlayerPrefs.SetInt("CheckPoint" , 32); }
		// 1536 hours equals 64 days, which ends the run.
		if(GlobalVariables.score == 1536){ GameOver(); }
		
		// Every 12 hours, for example at 12, 24 and 36, the background is swapped.
		if(GlobalVariables.score % 12 == 0){
			background.GetComponent<SetBackground>().ChangeBackground();
		} 
		
		SetCheckPoints();
	}
	
	//game over
	private void GameOver(){
		// Finds each effect object by name, destroys the player object, and starts the end
		// animation along with three particle systems.
		GameObject.Find("ChangeCharacterParticle").particleSystem.Play();//play celebration particles
		Destroy(player);
		GameObject.Find("EndGameAnimationHolder").animation.Play();
		GameObject.Find("Fireworks").particleSystem.Play();//play celebration particles
		GameObject.Find("Fireworks2").particleSystem.Play();//play celebration particles
	}

	//set check points
	public void SetCheckPoints(){
		int nextCheckPointDay = 0;
		// Once this first test fails, the score is at least 24. From then on the "score > n"
		// halves of the later tests always hold, and only the day test decides. For example, a
		// score of 50 gives 50/24 = 2, which falls through to day 4. Scores of 768 or more end in
		// 64.
		if(GlobalVariables.score/24 <1){
			nextCheckPointDay=1;
		}else if (GlobalVariables.score > 1 && GlobalVariables.score/24 <2){
			nextCheckPointDay=2;
		}else if (GlobalVariables.score > 2 && GlobalVariables.score/24 <4){
			nextCheckPointDay=4;
		}else if (GlobalVariables.score > 4 && GlobalVariables.score/24 <8){
			nextCheckPointDay=8;
		}else if (GlobalVariables.score > 8 && GlobalVariables.score/24 <16){
			nextCheckPointDay=16;
		}else if (GlobalVariables.score > 16 && GlobalVariables.score/24 <32){
			nextCheckPointDay=32;
		}else{nextCheckPointDay = 64;}
		
		checkPointText.GetComponent<TextMesh>().text = "next Checkpoint on day "+nextCheckPointDay.ToString();		
	}

}
