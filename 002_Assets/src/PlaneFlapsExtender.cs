/*
 * Slides a flap object backward and up in proportion to the plane's flaps_angle on every physics
 * step, measured from its local position captured in Start.
 */
using UnityEngine;

public class PlaneFlapsExtender : MonoBehaviour
{
	PlaneBody pb;
	Vector3 originalPosition = Vector3.zero;
	public float positionMultiplier = 2;
	public float verticalOffset;

	public virtual void Start()
	{
		if(PlaneBody.com != null)
			pb = PlaneBody.com;

		originalPosition = transform.localPosition;
	}

	public virtual void FixedUpdate()
	{
		// Restoring the captured position first makes the offset absolute, so it does not build up
		// across steps; for example, a flaps_angle of 0.5 with a multiplier of 2 moves the flap 1
		// unit along its local back axis.
		transform.localPosition = originalPosition;
		transform.Translate(-Vector3.forward * (pb.dynamics.flaps_angle * positionMultiplier));

		Vector3 flapsPosition = transform.localPosition;
		// The lift is added separately in local space, which makes the vertical travel independent
		// of the object's rotation.
		flapsPosition.y += pb.dynamics.flaps_angle * verticalOffset;
		transform.localPosition = flapsPosition;
	}
}
