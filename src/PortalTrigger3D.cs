/*
 * While a Player3D collider is inside, this shows triggeredGameObject and sets Goal3D. Leaving
 * hides the object and clears the flag.
 */
using UnityEngine;

public class PortalTrigger3D : MonoBehaviour {
	
	public GameObject triggeredGameObject;
	public WorldSwitcher worldSwitcher;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player3D")
		{
			triggeredGameObject.SetActive(true);
			// WorldSwitcher ends the game once Goal2D is also true.
			worldSwitcher.Goal3D = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Player3D")
		{
			triggeredGameObject.SetActive(false);
			worldSwitcher.Goal3D = false;
		}
	}
}
