/*
 * Drives a 2D character from horizontal input and the space key once a splash screen has been
 * dismissed by any key press. Movement and jumping happen only while grounded is true. A jump
 * clears grounded, and GroundDetection sets it again on touching Ground.
 */
using UnityEngine;


public class CharacterController2D : MonoBehaviour {
	public Rigidbody2D playerBody;
	
	public float moveSpeed = 1f;
	public float jumpSpeed = 5f;
	
	private float moveX;
	
	public bool grounded;
	
	public Animator characterAnimator;
	public bool useForce = true;
	
	public bool splashScreen = true;
	public GameObject splashScreenObject;

	void Update(){
		if(splashScreen)
		{
			SplashUpdate();
			return;	
		}
		
		// The axis value is smoothed and lies between -1 and 1.
		moveX = Input.GetAxis("Horizontal");
		
		if(grounded){
			if(Input.GetKey(KeyCode.Space)){
				grounded = false;
				
				if(useForce){
					// With force mode the jump is an impulse, so jumpSpeed is divided by the body's
					// mass.
					playerBody.AddForce(new Vector2(moveX * moveSpeed, jumpSpeed), ForceMode2D.Impulse);
				}
				else{
					playerBody.velocity = new Vector2(moveX * moveSpeed, jumpSpeed);
				}
			}
			else if(useForce)
				playerBody.AddForce(new Vector2(moveX * moveSpeed, 0));
			else
				playerBody.velocity = new Vector2(moveX * moveSpeed, playerBody.velocity.y);
			
			// The sign of localScale.x flips the sprite, and a moveX of exactly 0 keeps the
			// current facing.
			if(moveX < 0)
				transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
			if(moveX > 0)
				transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
	
			// In the jump frame this sends Grounded false. While airborne the animator is not
			// updated at all.
			characterAnimator.SetBool("Grounded", grounded);
			characterAnimator.SetFloat("Speed", Mathf.Abs(moveX));
		}
	}
	
	public void SplashUpdate(){
		if(Input.anyKeyDown)
		{
			splashScreenObject.SetActive(false);
			splashScreen = false;
		}
	}
}
