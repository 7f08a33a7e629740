/*
 * A projectile that moves along x at 3.5 units per second toward Direction. It deals 1 damage to
 * the player on contact and removes itself, or is destroyed after 7 s, about 24.5 units of travel.
 */
using UnityEngine;

public class ZombieAcidBall : MonoBehaviour
{
	public DirectionEnum Direction;
	private float timer;
	
	// Update is called once per frame
	void Update ()
	{
		timer+= Time.deltaTime;
		
		if(timer > 7)
			Destroy(gameObject);
		
		Vector3 position = transform.position;
		switch(Direction){
		case DirectionEnum.Left:
			position.x-= 3.5f* Time.deltaTime;
			break;
		case DirectionEnum.Right:
			position.x+= 3.5f * Time.deltaTime;
			break;
		}
		transform.position = position;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Collisions with anything lacking a PlayerController leave the ball flying.
		if(collision.gameObject.GetComponent<PlayerController>() == null)
			return;
		
		PlayerController player = collision.gameObject.GetComponent<PlayerController>();
		player.ReceiveDamage(1);
		Destroy(gameObject);
	}

}
