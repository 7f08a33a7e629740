using UnityEngine;

/// <summary>
/// Camera movement script
/// in this case camera is static and does not move on y axis
/// </summary>
public class CameraMove : MonoBehaviour
{
    private Transform player;
    private float zConstant = 8f;

	/// <summary>
	/// Positions the camera in Start as well, so the first frame is already aligned.
	/// </summary>
	void Start ()
	{
	    player = GameObject.FindGameObjectWithTag("Player").transform;
        //pozicioniranje kamere na x i z poziciju
        Vector3 p = transform.position;
        p.x = player.position.x;
        p.z = player.position.z - zConstant;
        transform.position = p;
	}
	

	void Update () {
        CameraMovement();
	}

    /// <summary>
    /// Keeps y fixed, follows the player's x, and sits 8 units behind the player on z.
    /// </summary>
    void CameraMovement()
    {
        Vector3 p = transform.position;
        p.x = player.position.x;
        p.z = player.position.z - zConstant;
        transform.position = p;
    }

}
