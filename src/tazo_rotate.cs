using UnityEngine;

public class tazo_rotate : MonoBehaviour 
{
	public float rotate_x = 0;
	public float rotate_y = 0;
	public float rotate_z = 0;
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scaling by deltaTime makes each rate degrees per second, so rotate_y = 90 turns a
		// quarter turn each second.
		transform.Rotate(rotate_x * Time.deltaTime, rotate_y * Time.deltaTime, rotate_z * Time.deltaTime);
		
	}
}
