/*
 * Scrolls the main texture sideways, with the offset growing by scrollSpeed per second of game
 * time.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour {
	public float scrollSpeed = 0.5f;

	void Update()
	{
		float offset = Time.time * scrollSpeed;
        renderer.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));		
	}
}
