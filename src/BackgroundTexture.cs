/*
 * Stretches the attached GUI texture so it fills the screen, centred on its position.
 */
using UnityEngine;

public class BackgroundTexture : MonoBehaviour {

	void Start ()
	{
	    guiTexture.pixelInset = new Rect(-Screen.width/2, -Screen.height/2, Screen.width,Screen.height);
	}

	void Update () {
	
	}

}
