using UnityEngine;

public class PlayerSword : MonoBehaviour
{
	private PlayerController player;
	private Vector3 defaultScale;

	void Start ()
	{
		// This requires an object tagged "Player" that has a PlayerController, and it must exist
		// when Start runs.
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		defaultScale = transform.localScale;
	}
	
	#region OverloadChangeCollider
	
	public void ChangeCollider (bool enabled)
	{
		//the collider is enabled				
		collider.enabled = enabled;
		transform.localScale = defaultScale;
		// The default scale is overwritten straight away, so this overload always leaves the scale
		// at (2, 1, 0.8).
		transform.localScale = new Vector3 (2, 1, 0.8f);
	}
	
	public void ChangeCollider (bool enabled, AudioClip clip, bool biggerScale)
	{
		//the collider is enabled				
		collider.enabled = enabled;
		if (clip != null) {
			audio.PlayOneShot (clip);
		}		
		transform.localScale = new Vector3 (2, 1, 0.8f);
	}
	
	#endregion		
	#region OnCollisionEnter/OnTriggerExit
	
	void OnCollisionEnter (Collision collision)
	{
		//if it is not a enemy, we don't need this information
		if (collision.gameObject.GetComponent<BaseEnemy> () == null) {
			return;
		}		
		player.SwordHit = collision;
	}
	
	//the player left the zone
	void OnTriggerExit (Collider other)
	{			
		// Any trigger exit clears the hit, whatever object caused it.
		player.SwordHit = null;
	}
	#endregion
}
