/*
 * Starts the rabbit's float animation when called, using the legacy Animation component.
 */
using UnityEngine;

public class MainMenuRabbitAnimationController : MonoBehaviour {

	public void TriggerAnimation2 () {
		gameObject.animation.Play ("MainMenuRabbitFloatAnimation");
	}

}
