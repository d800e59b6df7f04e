/*
 * Static game state shared across scenes and reset on every Awake, with one instance kept across
 * scene loads; missing PlayerPrefs counters are created at zero.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour {

	public static bool gamePaused;
	public static bool gameStarted=false;
	public static int score;
	public static bool dead;
	public static float lastPlatformSpeed;
	public static float platformDestroyTime;
	public static int gamesInSession;
	public static GlobalVariables globalVariables;
	public static bool bannerShown;
	public static bool startInterstitialShown;
	
	void OnLevelWasLoaded(int level)
	{
	}

	void Awake()
	{
		// The first instance survives scene loads and later copies destroy themselves, though the
		// static resets below still run for them.
		if(globalVariables==null)
		{
			DontDestroyOnLoad(gameObject);
			
			globalVariables=this;
		}
		else if(globalVariables!=this)
		{
			Destroy(gameObject);
		}
		
	
		platformDestroyTime=7000;
		gameStarted=false;
		gamePaused=false;
		dead=false;
		lastPlatformSpeed=0;
		score=0;
		bannerShown=false;
		// These guards only add keys that are missing, so stored progress is kept.
		if(!PlayerPrefs.HasKey("HighScore"))
		{
			PlayerPrefs.SetInt("HighScore",0);
		}
		
		if(!PlayerPrefs.HasKey("MinjaIndex"))
		{
			PlayerPrefs.SetInt("MinjaIndex",0);
		}
		
		if(!PlayerPrefs.HasKey("TotalJumps"))
		{
			PlayerPrefs.SetInt("TotalJumps",0);
		}
		
		if(!PlayerPrefs.HasKey("TotalTime"))
		{
			PlayerPrefs.SetFloat("TotalTime",0);
		}
		if(!PlayerPrefs.HasKey("CheckPoint"))
		{
			PlayerPrefs.SetInt("CheckPoint",0);
		}
		
		if(!PlayerPrefs.HasKey("TotalFalls"))
		{
			PlayerPrefs.SetInt("TotalFalls",0);
		}
		// Score starts from the stored checkpoint in days, so CheckPoint 3 gives 72 hours.
		score=PlayerPrefs.GetInt("CheckPoint")*24;
		
		startInterstitialShown=false;
	}
	

}
