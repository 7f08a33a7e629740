using UnityEngine;

/// <summary>
/// A plain MonoBehaviour, so base explosion damage and radius do not apply.
/// </summary>
public class LightingExplosion : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
