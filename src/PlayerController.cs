using UnityEngine;

/// <summary>
/// Swaps between three character roots on number keys; controlMode is not read by any shown path.
/// </summary>
public class PlayerController : MonoBehaviour {

	public enum ControlModes { FirstPerson, TwoDimensional, PlaceHolder }
	public ControlModes controlMode;
	
	public GameObject CharacterOneParent;
	public GameObject CharacterTwoParent;
	public GameObject CharacterThreeParent;
	
	
	//Initialize
	void Start () {
	}
	
	//Update is called once per frame
	void Update () {
		// Polled every frame, so holding a key reapplies the same set each frame.
		CharacterSwitch();
	}

	private void SetCharacterOne(){		
		CharacterOneParent.SetActive(true);
		CharacterTwoParent.SetActive(false);
		CharacterThreeParent.SetActive(false);
	}
	
	private void SetCharacterTwo(){
		CharacterOneParent.SetActive(false);
		CharacterTwoParent.SetActive(true);
		CharacterThreeParent.SetActive(false);
	}
	private void SetCharacterThree(){
		CharacterOneParent.SetActive(false);
		CharacterTwoParent.SetActive(false);
		CharacterThreeParent.SetActive(true);
	}
	
	/// <summary>
	/// Every branch is empty, so calling this has no effect.
	/// </summary>
	public void MovementControl()
	{
		switch(controlMode)
		{
			case(ControlModes.FirstPerson): //call this for a persepctive style camera control
				break;
	
			case(ControlModes.TwoDimensional):
				//not used
				break;
				 
			case(ControlModes.PlaceHolder): //place holder is a debug setting
				//un used
				break;
		}
	}
	
	
	/// <summary>
	/// Keys are checked in order, so if several are held the highest number wins this frame.
	/// </summary>
	public void CharacterSwitch()
	{
		//note ideally these trigers should be in the external world switching component
		if(Input.GetKey(KeyCode.Alpha1))
			SetCharacterOne();
		
		if(Input.GetKey(KeyCode.Alpha2))
			SetCharacterTwo();
		
		if(Input.GetKey(KeyCode.Alpha3))
			SetCharacterThree();
	}
}
