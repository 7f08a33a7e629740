using UnityEngine;

/// <summary>
/// A plain MonoBehaviour whose Start and Update are empty.
/// </summary>
public class WhirlDisc : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
