/*
 * While a Player2D collider is inside, this shows triggeredGameObject and sets Goal2D. Leaving
 * hides the object and clears the flag.
 */
using UnityEngine;

public class PortalTrigger2D : MonoBehaviour {
	
	public GameObject triggeredGameObject;
	public WorldSwitcher worldSwitcher;

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == "Player2D")
		{
			triggeredGameObject.SetActive(true);
			// WorldSwitcher ends the game once Goal3D is also true.
			worldSwitcher.Goal2D = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.tag == "Player2D")
		{
			triggeredGameObject.SetActive(false);
			worldSwitcher.Goal2D = false;
		}
	}
}
