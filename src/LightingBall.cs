using UnityEngine;

/// <summary>
/// A plain MonoBehaviour, so base projectile or explosion logic does not apply.
/// </summary>
public class LightingBall : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
