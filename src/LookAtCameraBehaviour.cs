using UnityEngine;

/// <summary>
/// Faces the main camera on the horizontal plane only, keeping its own height so it never tilts.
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
	    // Without a camera tagged MainCamera the frame is skipped.
	    if (Camera.main == null)
	    {
	        return;
	    }

		transform.LookAt(new Vector3(Camera.main.transform.position.x, transform.position.y, Camera.main.transform.position.z));
	}
}
