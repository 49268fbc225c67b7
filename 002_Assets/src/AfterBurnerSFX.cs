/*
 * Drives an engine exhaust particle system, an optional lens flare and an optional flame mesh from
 * the shared PlaneBody.com state on every physics step. While the engine is healthy and ignited,
 * emission and flare show only in the chase or manual camera modes, the particle start speed
 * follows throttle and the flame stretches toward a throttle-based length. With ignition off, the
 * flame shrinks toward zero and emission and flare are switched off. If the engine has failed and
 * destroyIfEnginesHaveFailed is set, the flame, the flare and this object are destroyed.
 */
using UnityEngine;

[RequireComponent (typeof (ParticleSystem))]
public class AfterBurnerSFX : MonoBehaviour
{
	public float idleSpeed = 0.05f;
	public float maxSpeed = 0.25f;
	public LensFlare flare;
	public bool destroyIfEnginesHaveFailed=true;
	public Transform engineFlameTransform;
	float speedIncrement;

	public virtual void Start()
	{
		// Gives the speed added per throttle percent; with the defaults, (0.25 - 0.05) * 0.005 =
		// 0.001.
		speedIncrement = (maxSpeed - idleSpeed) * 0.005f;
	}

	public virtual void FixedUpdate()
	{
		if(PlaneBody.com != null  && PlaneBody.com.engine.is_ok == true && PlaneBody.com.engine.ignitionOn==true)
		{
			if(GetComponent<ParticleSystem>() != null && GetComponent<ParticleSystem>().enableEmission == false)
			{
				GetComponent<ParticleSystem>().enableEmission = true;
				
			}                        
			
			
			// Emission and flare are tied to the camera mode, so the effect is hidden in every
			// other view even though the engine is running.
			if(CameraController.cc != null && (CameraController.cc.cameraMode == CameraMode.Chase || CameraController.cc.cameraMode == CameraMode.Manual))
			{
				if(flare != null)
					flare.enabled = true;
				
				GetComponent<ParticleSystem>().enableEmission = true;
			}
			else
			{
				if(flare != null)
					flare.enabled = false;
				GetComponent<ParticleSystem>().enableEmission = false;
			}
			
			if(PlaneBody.com != null)
			{
				// Throttle is scaled to a percentage, so with the defaults a throttle of 1 gives
				// 0.05 + 0.001 * 100 = 0.15.
				GetComponent<ParticleSystem>().startSpeed = idleSpeed + (speedIncrement * (PlaneBody.com.dynamics.throttle * 100));
				if(engineFlameTransform != null)
				{
					Vector3 flameScale = engineFlameTransform.localScale;
					// The target length is throttle * 0.5 clamped to 0.333..1, and Lerp by
					// deltaTime closes only a fraction of the gap each step, so the flame eases
					// toward it instead of snapping.
					flameScale.z = Mathf.Lerp(flameScale.z, Mathf.Clamp(PlaneBody.com.dynamics.throttle * 0.5f,0.333f,1),Time.deltaTime);
					engineFlameTransform.localScale = flameScale;
				}
				
				if(flare != null)
					flare.brightness = 1 * (PlaneBody.com.dynamics.throttle * 0.5f);
				
				//If engines have failed, then destroy the afterburner effect
				if(destroyIfEnginesHaveFailed)
				{
					if(PlaneBody.com.engine.is_ok == false)
						Destroy(gameObject);
				}
			}
		}
		else if( PlaneBody.com != null && PlaneBody.com.engine.is_ok == true && PlaneBody.com.engine.ignitionOn==false)
		{
			if(engineFlameTransform != null)
			{
				Vector3 flameScale = engineFlameTransform.localScale;
				// The same easing toward zero lets the flame die down gradually after ignition is
				// cut.
				flameScale.z = Mathf.Lerp(flameScale.z,0,Time.deltaTime);
				engineFlameTransform.localScale = flameScale;
			}
			
			if(GetComponent<ParticleSystem>() != null && GetComponent<ParticleSystem>().enableEmission == true)
				GetComponent<ParticleSystem>().enableEmission  = false;
			if(flare != null)
				flare.enabled = false;
			
		}
		else if( PlaneBody.com != null && PlaneBody.com.engine.is_ok == false && destroyIfEnginesHaveFailed)
		{
			// The flame and flare can be separate objects, so each is destroyed on its own before
			// this one.
			if(engineFlameTransform != null)
				Destroy(engineFlameTransform.gameObject);
			if(flare != null)
				Destroy(flare.gameObject);
			Destroy(gameObject);
		}
	}
}
