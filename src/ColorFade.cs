/*
 * Swings the material colour between colorStart and colorEnd, taking duration seconds each way.
 */
using UnityEngine;

public class ColorFade : MonoBehaviour {

	public Color colorStart = Color.red;
	public Color colorEnd = Color.red;
	public float duration = 1.0F;

	void Update () {
		float t = Mathf.PingPong (Time.time, duration) / duration;
		renderer.material.color = Color.Lerp (colorStart, colorEnd, t);
	}

}
