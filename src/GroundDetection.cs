using UnityEngine;

/// <summary>
/// Any non-Ground contact clears grounded, so touching a wall mid-air keeps the player unable to
/// jump.
/// </summary>
public class GroundDetection : MonoBehaviour {
	public CharacterController2D character2D;
	
	 void OnCollisionEnter2D(Collision2D coll) {
         if(coll.gameObject.tag == "Ground")
         	character2D.grounded = true;
         else
           	character2D.grounded = false;           
    }
		
}
