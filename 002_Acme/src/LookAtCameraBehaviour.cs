using UnityEngine;

/// <summary>
/// Faces the current camera on the horizontal plane only, keeping its own height so it never tilts.
/// </summary>
public class LookAtCameraBehaviour : MonoBehaviour {

    public LookAtCameraBehaviour()
    {
    }

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	    // Camera.current can be null outside rendering callbacks. Those frames are skipped.
	    if (Camera.current == null)
	    {
	        return;
	    }

		transform.LookAt(new Vector3(Camera.current.transform.position.x, transform.position.y, Camera.current.transform.position.z));
	}
}
