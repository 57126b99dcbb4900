using UnityEngine;

/// <summary>
/// Scroll textureoffset 
/// It will just scroll uv.
/// </summary>
public class ScrollUV : MonoBehaviour {

	public float scrollSpeed_X = 0.5f;
	public float scrollSpeed_Y = 0.5f;

	public void Main () {
	
	}
	
	// Update is called once per frame
	public void Update () {
		// Offset comes from total elapsed time, not frame deltas: speed 0.5 gives 5 after 10
		// seconds.
		float offset_X = Time.time * scrollSpeed_X;
		float offset_Y = Time.time * scrollSpeed_Y;
		renderer.material.mainTextureOffset = new Vector2(offset_X ,offset_Y);
	}
}
