/*
 * Rotates this object to follow only one direction of rudder travel, limited to 0.25 rad, and
 * applies only the change since the last step as a world-space rotation about vectorAngle.
 */
using UnityEngine;

public class SplitRudderLower : MonoBehaviour
{
	Transform splitRudderLowerPivot;
	float rudderAngle,rudderDelta,angle;
	public Vector3 vectorAngle = new Vector3(1,0,0);
	public bool invert;

	public virtual void Start()
	{
		splitRudderLowerPivot = transform;
	}

	public virtual void FixedUpdate()
	{
		if(PlaneBody.com != null)
		{
			// Without invert, a rudder_angle of 0.4 becomes -0.4, clamped to -0.25. With invert,
			// -0.1 becomes 0.1, stays inside 0..0.25 and is negated back to -0.1, so both modes
			// rotate the same way but react to opposite rudder directions.
			rudderAngle = PlaneBody.com.dynamics.rudder_angle * -1;
			if(!invert)
				rudderAngle = Mathf.Clamp(rudderAngle,-0.25f,0);
			else
				rudderAngle = Mathf.Clamp(rudderAngle,0,0.25f);
			
			if(invert)
				rudderAngle *= -1;
			
			// angle holds the rotation applied so far, so each step adds only the difference
			// instead of compounding the full angle.
			rudderDelta = rudderAngle - angle;
			splitRudderLowerPivot.Rotate(vectorAngle,(rudderDelta * Mathf.Rad2Deg),Space.World);
			angle += rudderDelta;
		}
	}
}
