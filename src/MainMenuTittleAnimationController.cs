/*
 * Plays the looping title scale animation on request.
 */
using UnityEngine;

public class MainMenuTittleAnimationController : MonoBehaviour {

	public void TriggerAnimation2 () {
		gameObject.animation.Play("MainMenuTittleScaleLoop");
	}

}
