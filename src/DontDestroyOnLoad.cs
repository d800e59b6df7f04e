/*
 * Loading screen: the bar and panel appear after delay seconds, and MainMenu loads after a second
 * delay, so about twice delay in all.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class DontDestroyOnLoad : MonoBehaviour
{
	public GameObject loadingBar;
	
	private float fillAmount;
	
	public GameObject loadingPanel;
	
	public float delay=3.0f;
	
	void Awake()
	{
		loadingBar.SetActive(false);
		
		loadingPanel.SetActive(false);
	}
	IEnumerator Start()
	{
		yield return new WaitForSeconds(delay);
		
		loadingBar.SetActive(true);
		
		loadingPanel.SetActive(true);
		
		fillAmount=1;
		
		StartCoroutine(LoadingFilling());
	}
	
	IEnumerator LoadingFilling()
	{
		yield return new WaitForSeconds(delay);
		
		
		Application.LoadLevel("MainMenu");
		
		
	}
	
	void Update()
	{
		// Closes 3% of the remaining gap each frame, so the bar approaches full without exactly
		// reaching it.
		loadingBar.GetComponent<Image>().fillAmount=Mathf.Lerp(loadingBar.GetComponent<Image>().fillAmount,fillAmount,0.03f);
	}
	
}
