/*
 * Moves a platform sideways at moveSpeed, right while direction is true and left while it is false,
 * and turns it when it enters LeftCollider or RightCollider. The direction is drawn when the
 * platform awakes; SetSprite shows one of its sprites.
 */
using UnityEngine;

public class PlatformMoverController : MonoBehaviour {

	public float moveSpeed;
	public bool direction;
	public Sprite[] sprites;
	
	void Awake()
	{
		direction=Random.Range(0,2)==1;
	}
	
	void Update()
	{
		float step=moveSpeed*Time.deltaTime;
		
		if(!direction)
		{
			step=-step;
		}
		transform.position=new Vector3(transform.position.x+step,transform.position.y,transform.position.z);
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.name=="LeftCollider" || coll.gameObject.name=="RightCollider")
		{
			direction=!direction;
		}
	}
	
	public void SetSprite(int nr)
	{
		GetComponent<SpriteRenderer>().sprite=sprites[nr];
	}
}
