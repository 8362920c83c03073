using UnityEngine;

/// <summary>
/// Copies the main camera's rotation, so the object stays parallel to the screen. This needs a
/// camera tagged MainCamera.
/// </summary>
public class BillBoard : MonoBehaviour {
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		transform.rotation = Camera.main.transform.rotation;
	}
}
