using UnityEngine;

/// <summary>
/// A plain MonoBehaviour, so base projectile movement and damage do not apply.
/// </summary>
public class ChaosMissile : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
