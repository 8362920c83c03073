using UnityEngine;

// scrolls the main texture uv of the renderer's material over time
public class tazo_UVScroller : MonoBehaviour
{
    /// <summary>
    /// Unused here; only the renderer's main material is scrolled.
    /// </summary>
    public int targetMaterialSlot;

    private Renderer myrender; // just for caching

    public float speedX;
    /// <summary>
    /// Default 0.5 moves the texture half a tile per second on V.
    /// </summary>
    public float speedY = 0.5f; 
	
	private float timeWentX;
	private float timeWentY;

    // Use this for initialization
    void Start()
    {
        myrender = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
		// The offset keeps accumulating and is never wrapped; texture tiling repeats the image.
		timeWentY += Time.deltaTime * speedY;
		timeWentX += Time.deltaTime * speedX;
		
        // Renderer.material gives this object its own material instance, so other objects sharing
        // it do not scroll.
        myrender.material.SetTextureOffset("_MainTex", new Vector2(timeWentX, timeWentY));


    }
}
