/*
 * On the first collision with an object tagged Player2D or named Feet, this switches to the 3D
 * world, swaps the blotter sets and cameras, and moves player2D to its spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSwitchLogic : MonoBehaviour {
	public WorldSwitcher worldSwitcher;
	public GameObject player2D, player2DSpawn;
	public List<GameObject> section1Blotters;
	public List<GameObject> section2Blotters;
	public GameObject level2Camera;
	public GameObject level1Camera;
	
	public bool eventFired;

	
	void OnCollisionEnter2D(Collision2D other)
	{
		// eventFired makes the switch happen once. WorldSwitcher also reads it to allow manual
		// switching.
		if(eventFired)
		  return;
		
		if(other.gameObject.tag == "Player2D" || other.gameObject.name == "Feet")
		{ 
			//switch worlds
			worldSwitcher.Activate3D();
			
			//switch blotter sets
			foreach(GameObject g in section1Blotters)
				g.SetActive(true);
		
			foreach(GameObject g in section2Blotters)
				g.SetActive(false);
				
			//switch cameras
			level2Camera.SetActive(true);
			level1Camera.SetActive(false);

			//move player
			player2D.transform.position = player2DSpawn.transform.position;
			
			eventFired = true;
		}
	}
}
