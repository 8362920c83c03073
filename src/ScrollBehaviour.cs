/*
 * Scrolls one material's texture, adding uvAnimationRate times deltaTime to the offset every
 * LateUpdate.
 */
using UnityEngine;

public class ScrollBehaviour : MonoBehaviour {
	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	
	Vector2 uvOffset = Vector2.zero;
	
	void LateUpdate() 
	{
		// The offset keeps growing while the renderer is disabled and is applied only while it is
		// enabled.
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		if (GetComponent<Renderer>().enabled == true )
		{
		       
			GetComponent<Renderer>().materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
			
		}
	}
}
