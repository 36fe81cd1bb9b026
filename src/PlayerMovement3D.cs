using UnityEngine;

/// <summary>
/// groundContact is cleared every Update and set again by OnCollisionStay, so the player is treated
/// as grounded only while touching Ground, whatever else it touches.
/// </summary>
public class PlayerMovement3D : MonoBehaviour {
	
	public float movementForce = 3f;
	
	public Vector3 controlVector = Vector3.zero;
	public Vector3 movementVector = Vector3.zero;
	public Vector3 jumpVector = Vector3.zero;
	
	public float directionMagnitude;
	
	public float jumpForce;
	
	public Rigidbody playerBody;
	public bool groundContact;
	
	public bool debug;

	void Update () {
		controlVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		
		if( controlVector != Vector3.zero) {
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			directionMagnitude = controlVector.magnitude;
			// Safe to divide here because the zero vector is skipped above.
			movementVector = controlVector / directionMagnitude;
			
			// Make sure the length is no bigger than 1
			directionMagnitude = Mathf.Min(1, directionMagnitude);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionMagnitude *= directionMagnitude;
			
			// Multiply the normalized direction vector by the modified length
			movementVector *= directionMagnitude;
		}
		else
			movementVector = Vector3.zero;

		if(groundContact){
			if(Input.GetKey(KeyCode.Space)){
			  	// jumpVector is already in world space and goes through TransformDirection again
			  	// in the next line.
			  	jumpVector = transform.TransformDirection(Vector3.up * jumpForce);
				playerBody.AddForce(transform.TransformDirection(movementVector * movementForce + jumpVector));
			}
			else{
				playerBody.AddForce(transform.TransformDirection(movementVector * movementForce), ForceMode.Force);	
			}
		}
		
		// Reset after use so a frame with no OnCollisionStay counts as airborne.
		groundContact = false;
	}
	
	void OnCollisionStay(Collision collision) {
    	if(collision.gameObject.tag == "Ground")
    	{
    		if(debug)
    			Debug.Log("Ground Contact");
			
			groundContact = true;
    	}
		else
		{
			if(debug)
    		  Debug.Log("Ground Contact = false");
		}
	}
}
