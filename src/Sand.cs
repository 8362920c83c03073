using UnityEngine;

/// <summary>
/// Puts the renderer on layer "Game" at order 200, so it draws above lower orders on that layer.
/// </summary>
public class Sand : MonoBehaviour 
{

	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().sortingOrder=200;
		
		GetComponent<Renderer>().sortingLayerName="Game";
		
	}
}
