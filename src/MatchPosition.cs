/*
 * Each physics step copies x and y between each 2D and 3D transform pair. The copy goes from the
 * world that mode names, and the target keeps its own z.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchPosition : MonoBehaviour {
	
	public enum Modes { TwoD, ThreeD }
	public Modes mode;
	
	public List<MovementPair> linkedObjects;
	
	Vector3 position2D;
	Vector3 position3D;
	
	Vector3 scale2D;
	
	[System.Serializable]
	public class MovementPair
	{
		public Transform transform2D;
		public Transform transform3D;
	}

	//fixed update is to improve the smoothness of the transition
	void FixedUpdate()
	{
		UpdatePositions();
	}
	
	//sets which world the positions are matched from
	public void ChangeMode(Modes newMode)
	{
		mode = newMode;
	}
	
	public void UpdatePositions()
	{
		foreach(MovementPair o in linkedObjects)
		{
			position2D = Vector3.zero;
			position3D = Vector3.zero;
			
			position2D = o.transform2D.position;
			position3D = o.transform3D.position;
			
			if(mode == Modes.TwoD)
			{
				position3D.x = position2D.x;
				position3D.y = position2D.y;
				
				o.transform3D.position = position3D;
			}
			else
			{
				position2D.x = position3D.x;
				position2D.y = position3D.y;
				
				// In 3D mode the 2D object's scale follows the 3D z. A z of 10 gives scale 1, a z
				// of 2 clamps to 0.5, and a z of 30 clamps to 2.
				o.transform2D.localScale = Vector3.one * Mathf.Clamp(position3D.z * 0.1f, 0.5f, 2f);
				
				o.transform2D.position = position2D;
			}
		}
	}
}
