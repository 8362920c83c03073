using UnityEngine;

/// <summary>
/// RotationAmount is in degrees per second. Scaling by deltaTime keeps the speed the same at any
/// frame rate.
/// </summary>
public class RotateBehaviour : MonoBehaviour {

    public RotateBehaviour()
    {
    }

    public Vector3 RotationAmount = Vector3.zero;

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	    transform.Rotate(RotationAmount*(Time.deltaTime));
	}
}
