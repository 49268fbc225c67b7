/*
 * Drives an engine particle effect and an optional lens flare from the plane's throttle on each
 * physics step. The flare is shown only in Chase or Manual camera mode, and the object can remove
 * itself once the engine is no longer ok.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
[RequireComponent(typeof(ParticleSystem))]
public class OldAfterBurnerSFX : MonoBehaviour
{
    private float speedIncrement;
    public float idleSpeed = 0.05f;
    public float maxSpeed = 0.25f;
    public LensFlare flare;
    public bool destroyIfEnginesHaveFailed = true;

    public virtual void Start()
    {
        // Throttle is multiplied by 100 below, so throttle 1 adds half of the idle-to-max range.
        // With the defaults this gives 0.05 + 0.001 × 100 = 0.15.
        speedIncrement = ((maxSpeed - idleSpeed) * 0.005f);
    }

    public virtual void FixedUpdate()
    {
        if ((CameraController.cc != null) && ((CameraController.cc.cameraMode == CameraMode.Chase) || (CameraController.cc.cameraMode == CameraMode.Manual)))
        {
            if (flare != null)
                flare.enabled = true;
        }
        else if (flare != null)
            flare.enabled = false;
        if (PlaneBody.com != null)
        {
            GetComponent<ParticleSystem>().startSpeed = (idleSpeed + (speedIncrement * (PlaneBody.com.dynamics.throttle * 100)));
            GetComponent<ParticleSystem>().startSize = GetComponent<ParticleSystem>().startSpeed;
            if (flare != null)
                flare.brightness = (1 * (PlaneBody.com.dynamics.throttle * 0.5f));
            if (destroyIfEnginesHaveFailed && !PlaneBody.com.engine.is_ok)
                UnityEngine.Object.Destroy(gameObject);
        }
    }
}
