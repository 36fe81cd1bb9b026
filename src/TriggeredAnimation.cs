/*
 * Plays each listed animation at normal speed when a Player2D collider enters, and freezes each
 * one by setting its speed to zero when the collider leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggeredAnimation : MonoBehaviour {
	
	public List<Animation> animations;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == "Player2D")
		{
			foreach(Animation anim in animations)
			{
				anim[anim.clip.name].normalizedSpeed = 1f;
				anim.Play();
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.tag == "Player2D")
		{
			foreach(Animation anim in animations)
			{
				anim[anim.clip.name].normalizedSpeed = 0;
			}
		}
	}
}
