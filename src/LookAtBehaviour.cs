using UnityEngine;

/// <summary>
/// Turns to face Target every frame. Does nothing while Target is unset.
/// </summary>
public class LookAtBehaviour : MonoBehaviour
{
	public Transform Target;
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Target != null)
			transform.LookAt(Target);
	}
}
