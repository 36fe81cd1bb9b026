using UnityEngine;
using System.Collections;

/// <summary>
/// Raycasts from the camera and, while the left button is held, drags a hit rigidbody through a
/// spring joint on a kinematic helper object.
/// </summary>
public class GrabPhysicalObject : MonoBehaviour {
		
	public Camera mainCamera;
	public RaycastHit hit;
	
	public float distance = 0.2f;
	public float spring = 50f;
	public float damper = 5f;
	public float drag = 10f;
	public float angularDrag = 5f;
	public float holdDistance = 0.5f;
	public float grabBufferZone = 2f;
	public float worldDrag;
	public float worldAngularDrag = 0.1f;
	public float pushDistance = 4f;
	
	private SpringJoint springJoint;
	private GameObject dragger;
	private Rigidbody draggerBody;
	public bool attachToCenterOfMass;
	
	private Vector3 anchor;
	private Ray ray;
	
	public GameObject hitPrefab;
	public Material hitMaterial;
	
	public Color inRangeColor = Color.yellow;
	public Color pullColor = Color.green;
	
	private Vector3 holdPoint = Vector3.zero;
	
	
	void Update ()
	{
		//Make the ray go from the main camera's position, and go towards its forward vector
		ray.direction = mainCamera.transform.forward;
		// Origin is one unit behind the camera, so the ray length distance includes that unit.
		ray.origin = mainCamera.transform.position - mainCamera.transform.forward; //this little thing is hack to make the ray hit exactly what is in front of the camera, it's caling a variable distance of 0 for some reason, it may change on differnt systems so this may not work, in ogrinal code
		
		//If the ray hits an object, do something
		if(Physics.Raycast(ray, out hit, distance))
		{
		  	// Only Moveable objects show the marker, but any hit rigidbody can still be grabbed
		  	// below.
		  	if(hit.transform.gameObject.tag == "Moveable")
			{	
				hitPrefab.SetActive(true);
				hitMaterial.color = inRangeColor;
				hitPrefab.transform.position = hit.point;
			}
		}
		else
		{
		  	// Nothing hit means no grab this frame.
		  	hitPrefab.SetActive(false);
			return;
		}
		
		// The marker stays visible when the button is up.
		if(!Input.GetMouseButtonDown(0))
			return;
		
		//If the object we are looking at has a rigidbody attached
		if(hit.rigidbody && !hit.rigidbody.isKinematic)
		{
			//If we don't have a spring joint, attach one to the object
			//Also add a kinematic rigidbody which will be used to drag the object
			if(!springJoint)
			{
				// Made once and then reused for each grab.
				dragger = new GameObject("RigidBody Dragger");
				draggerBody = dragger.AddComponent<Rigidbody>();
				springJoint = dragger.AddComponent<SpringJoint>();
				// Kinematic so the helper follows the set position and the spring pulls the object
				// after it.
				draggerBody.isKinematic = true;
			}
			
			//Position this object where the object was hit
			springJoint.transform.position = hit.point;
			
			
			
			//Attach the anchor of this object to the object hit (so that they are connected at the point they were hit)
			if(attachToCenterOfMass)
			{
				// centerOfMass is local to the hit body, so it is turned by that body's transform.
				anchor = hit.rigidbody.transform.TransformDirection(hit.rigidbody.centerOfMass) + hit.rigidbody.transform.position;
				anchor = springJoint.transform.InverseTransformPoint(anchor);
				springJoint.anchor = anchor;
			}
			else
			{
				springJoint.anchor = Vector3.zero;
			}
			
			//Give the joint some spring and damper for best effects (syncronises with the drag and angular drag in coroutine)
			springJoint.spring = spring; //joint spring is 50 by default
			springJoint.damper = damper; //joint damper is 5 by default
			// Reuses the ray length as the spring's slack.
			springJoint.maxDistance = distance;
			
			//Connect the spring joint to the object we will be dragging around
			springJoint.connectedBody = hit.rigidbody;
			
			//Start the coroutine which can update the position of the dragger, and therefore the object
			StartCoroutine("DragObject",hit.distance);
		}
	}
	
	public IEnumerator DragObject (float hitDistance)
	{
		springJoint.connectedBody.drag = drag;
		springJoint.connectedBody.angularDrag = angularDrag;
		
		
		//We only want this to happen while the mouse down is down
		while(Input.GetMouseButton(0))
		{
			//Exact same actions as in the Update function
			ray.direction = mainCamera.transform.forward;
			ray.origin = mainCamera.transform.position - mainCamera.transform.forward;
			
			//Checks the distance away from the mainCamera (slightly greater so that the object can be held behind walls, etc)
			if(Physics.Raycast(ray, out hit, hitDistance*grabBufferZone))
			{
				//Gets the new point of the spring joint of the moved object, which is ray distance away from main camera
				holdPoint = ray.GetPoint(holdDistance);
				// Holds the object at camera height, so it is not lifted or dropped with the view
				// pitch.
				holdPoint.y = mainCamera.transform.position.y;
				
				//Set the color to pull color
				hitMaterial.color = pullColor;

				//Moves the position based on the new holdPoint
				springJoint.transform.position = holdPoint;
			}
			//Wait for the next frame then loop again
			yield return null;
		}

		//See if we are dragging an object
		if(springJoint.connectedBody)
		{
			//Reset the objects properties
			springJoint.connectedBody.drag = worldDrag;
			springJoint.connectedBody.angularDrag = worldAngularDrag;
			springJoint.connectedBody = null;
		}
		
	}
}
