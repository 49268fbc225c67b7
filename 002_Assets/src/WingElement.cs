/*
 * Applies lift and drag to this object's Rigidbody on every physics step from its own velocity,
 * using airfoil curves with downwash, a high angle of attack model or a linear model limited at
 * alm. The step is skipped when any velocity component is NaN or outside ±velocityFixThreshold,
 * and each force is limited to a magnitude of 400. ResetValues clears the working values at the
 * start of every computed step.
 */
using UnityEngine;
public class WingElement : MonoBehaviour
{
	public bool use_airfoil = false;
	public Aerofoil aerofoil;
	public float aspect_ratio = 5;
	public float mean_chord = 1;
	public float wing_efficiency = 1;
	public float alm = 0.35f;
	public float al0 = 0.05f;
	public float s = 1;
	public float cla = 5;
	public float cd0 = 0.025f;

	public float cdi = 0.05f;

	public float rho = 1.2f;
	public bool high_aoa;
	public bool debugShowForces;
	Rigidbody rb;
	float vx;
	float vy;
	float vz;
	float v;
	float q;
	float alfa;
	float cl;
	float cd;
	float cm;
	float sina;
	float sinb;
	float sina2;
	float sinm;
	float k;
	float lift;
	float drag;
	Vector3 dir = Vector3.zero;
	Vector3 side = Vector3.zero;
	Vector3 up = Vector3.zero;
	Vector3 back = Vector3.zero;

	//Using Airfoil
	float AngleOfAttack;
	float epsilon;
	float down_wash;

	float velocityFixThreshold = 100;
	int magnitudeIssuesDetected;

	/// <summary>
	/// Returns 1 for zero as well as for positive values.
	/// </summary>
	public virtual float sign_of(float val) {
		if (val < 0) {
			return -1;
		}
		else {
			return 1;
		}
	}

	//This method will reset all values to zero
	public virtual void ResetValues()
	{
		vx = 0;
		vy = 0;
		vz = 0;
		v = 0;
		q = 0;
		alfa = 0;
		cl = 0;
		cd = 0;
		cm = 0;
		sina = 0;
		sinb = 0;
		sina2 = 0;
		sinm = 0;
		k = 0;
		lift = 0;
		drag = 0;
		dir = Vector3.zero;
		side = Vector3.zero;
		up = Vector3.zero;
		back = Vector3.zero;

		//Using Airfoil
		AngleOfAttack = 0;
		epsilon = 0;
		down_wash = 0;
	}


	public virtual void Awake()
	{
		if(GetComponent<Rigidbody>() != null)
			rb = GetComponent<Rigidbody>();
	}
	
	public virtual void FixedUpdate()
	{
		// Each paired range test amounts to requiring the absolute value of that velocity
		// component to be at most velocityFixThreshold.
		if(rb != null && (rb.velocity != null && !float.IsNaN(rb.velocity.x) && !float.IsNaN(

		rb.velocity.y) && !float.IsNaN( rb.velocity.z) && ((rb.velocity.x >=0 && rb.velocity.x <= velocityFixThreshold)||( rb.velocity.x <0 && rb.velocity.x >= -velocityFixThreshold)) && (( rb.velocity.y >= 0 && rb.velocity.y <= velocityFixThreshold)||( rb.velocity.y <0 && rb.velocity.y >= -velocityFixThreshold)) && (( rb.velocity.z >=0 && rb.velocity.z <= velocityFixThreshold)||( rb.velocity.z <0 && rb.velocity.z >= -velocityFixThreshold))))
		{
			ResetValues();

			vx = transform.InverseTransformDirection(rb.velocity).x;
			vy = transform.InverseTransformDirection(rb.velocity).y;
			vz = transform.InverseTransformDirection(rb.velocity).z;
			// Speed uses only the local vertical and forward components, so sideways slip adds no
			// lift or drag.
			v = Mathf.Sqrt(vy*vy + vz*vz);
			
			//dynamic pressure
			q = ( 0.5f * rho * v * v );
			
			// For example, vy = 0 and vz = 10 give Atan2(0, 10) = 0, so alfa equals al0 = 0.05
			// rad.
			alfa = Mathf.Atan2(-vy,vz) + al0;

			if(use_airfoil && aerofoil != null)
			{
				//Convert rad to degree
				AngleOfAttack = alfa * 180 / Mathf.PI;
				cl = aerofoil.CL.Evaluate(AngleOfAttack);
				
				//calc down wash
				epsilon = cl / (Mathf.PI * wing_efficiency * aspect_ratio);
				// epsilon is in radians; cl 1, efficiency 1 and aspect ratio 5 give 1 / (π * 5) ≈
				// 0.064 rad ≈ 3.65°.
				down_wash = epsilon * 180 / Mathf.PI;
				
				//apply down wash
				AngleOfAttack = AngleOfAttack - down_wash;
				// The curves are read again at the angle reduced by downwash, and induced drag cl
				// * sin(epsilon) is added on top.
				cl = aerofoil.CL.Evaluate(AngleOfAttack);
				
				cd = aerofoil.CD.Evaluate(AngleOfAttack);
				cm = aerofoil.CM.Evaluate(AngleOfAttack);

				cd = cd + (cl * Mathf.Sin(epsilon));
			}
			else if(high_aoa)
			{
				sina = Mathf.Sin(alfa);
				sinb = Mathf.Abs(sina);
				sina2 = Mathf.Sin(2 * alfa);
				// sinm is kept at 0.1 or more, so the divisor in k can never reach zero.
				sinm = Mathf.Max(0.1f,Mathf.Sin(alm));
				cl = 0.5f * cla * sina2;
				cd = (cdi*cl*cl+cd0)*(1-sinb)+sina*sina;
				// Past sin(alm), k rises from 0 to 1 as |sin a| reaches 2 * sinm, blending cl from
				// 0.5 * cla * sin 2a toward sin 2a; with alm 0.35, sinm ≈ 0.343.
				if ( sinb > sinm ) {
					k = (sinb-sinm)/sinm;
					k = Mathf.Min(1,Mathf.Max(0,k));
					cl = k * sina2 + (1-k) * cl;
				}
			}
			else {

				// Clamping alfa to ±alm caps cl at cla * alm, which is 5 * 0.35 = 1.75 with the
				// defaults.
				alfa = Mathf.Min(alm, Mathf.Max(-alm,alfa));
				cl =  cla * alfa;
				cd = cd0 + cdi*cl*cl;
			}

			// With rho 1.2 and v = 10, q = 60, so with s = 1 the lift is 60 * cl.
			lift =  q * s * cl;
			drag =  q * s * cd;
			
			dir = -rb.velocity;
			dir.Normalize();
			side = rb.transform.right;
			side.Normalize();
			// up is perpendicular to both the wing's right axis and the airflow, and back = up ×
			// side gives the airflow direction with its sideways part removed, so drag opposes
			// motion within the wing's plane.
			up = Vector3.Cross(side,dir);

			back = Vector3.Cross(up,side);
			
			AddForce( (up * lift));
			AddForce( (back * drag));
		}
	}

	public virtual void AddForce( Vector3 f )
	{
		if(f != null && !float.IsNaN(f.x) && !float.IsNaN(f.y) && !float.IsNaN(f.z))
		{
			//Clamp value for lower shivering/resonance
			f = Vector3.ClampMagnitude(f,400);
			rb.AddForce(f);
		}
		else
			Debug.Log("WING ELEMENT: (" + gameObject.name + ") Add Force Value NOT valid: " + f);
	}
}
