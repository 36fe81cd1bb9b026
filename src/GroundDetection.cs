using UnityEngine;

/// <summary>
/// Touching Ground sets grounded and leaving it clears it; other contacts leave it as it is.
/// </summary>
public class GroundDetection : MonoBehaviour {
	public CharacterController2D character2D;
	
	 void OnCollisionEnter2D(Collision2D coll) {
         if(coll.gameObject.tag == "Ground")
         	character2D.grounded = true;
    }
	
	void OnCollisionExit2D(Collision2D coll) {
		if(coll.gameObject.tag == "Ground")
			character2D.grounded = false;
	}
		
}
