/*
 * Spins a visual wheel about its local X axis on each physics step by the x angular velocity of
 * the plane's left wheel Rigidbody.
 */
using UnityEngine;

public class WheelSimulation : MonoBehaviour
{
	public PlaneBody pb;
	public bool invertRotation = true;

	public virtual void Start()
	{
		// A PlaneBody assigned in the inspector takes precedence; otherwise one is looked up on
		// the object named "AIRPLANE", if it exists.
		if(pb == null && GameObject.Find("AIRPLANE") != null)
			pb = (PlaneBody)GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody));
	}

	public virtual void FixedUpdate()
	{
		if(pb != null && pb.dynamics.wheell != null)
			if(invertRotation)
				transform.Rotate( new Vector3( pb.dynamics.wheell.angularVelocity.x,0,0)*-1 , Space.Self);
			else
				transform.Rotate( new Vector3( pb.dynamics.wheell.angularVelocity.x,0,0) , Space.Self);
	}
}
