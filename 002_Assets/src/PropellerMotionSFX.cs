/*
 * Fades and shows a pair of propeller renderers from the plane's smoothed throttle, using one
 * cloned material so both share a single alpha. Start makes the clone, FixedUpdate sets its alpha
 * and the renderers' visibility, and OnDestroy frees it.
 */
using System;
using UnityEngine;

[Serializable]
public class PropellerMotionSFX : MonoBehaviour
{
    public Renderer renderer1;
    public Renderer renderer2;
    public bool destroyIfEnginesHaveFailed = true;
    private Material m;

    public virtual void Start()
    {
        if ((renderer1 != null) && (renderer2 != null))
        {
            // Cloning the shared material keeps the alpha changes from reaching other objects that
            // use the same asset.
            m = UnityEngine.Object.Instantiate(renderer1.sharedMaterial);
            renderer1.material = m;
            renderer2.material = m;
        }
    }

    public virtual void OnDestroy()
    {
        // Instantiated materials are not freed along with the GameObject, so the clone is
        // destroyed here.
        if (m != null)
            Destroy(m);
    }

    public virtual void Update() {}

    public virtual void FixedUpdate()
    {
        if ((PlaneBody.com != null) && (m != null))
        {
            // Alpha maps the throttle range 0.1 to 1 onto 0 to 1; for example, 0.55 gives 0.5. At
            // exactly 0.1 no branch runs, and alpha keeps its last value.
            if (PlaneBody.com.dynamics.lerpedThrottle < 0.1f)
            {
                Color color = m.color;
                color.a = 0;
                m.color = color;
            }
            else if ((PlaneBody.com.dynamics.lerpedThrottle > 0.1f) && (PlaneBody.com.dynamics.lerpedThrottle < 1))
            {
                Color color = m.color;
                color.a = ((PlaneBody.com.dynamics.lerpedThrottle - 0.1f) / 0.900f);
                m.color = color;
            }
            else if (PlaneBody.com.dynamics.lerpedThrottle >= 1)
            {
                Color color = m.color;
                color.a = 1;
                m.color = color;
            }
        }
        // Visibility uses a separate 0.5 threshold. Between 0.1 and 0.5 the alpha is still set,
        // but both renderers stay hidden.
        if ((PlaneBody.com != null) && PlaneBody.com.engine.is_ok && (PlaneBody.com.dynamics.lerpedThrottle > 0.5f))
        {
            if (renderer1 != null)
                renderer1.enabled = true;
            if (renderer2 != null)
                renderer2.enabled = true;
        }
        else
        {
            if (renderer1 != null)
                renderer1.enabled = false;
            if (renderer2 != null)
                renderer2.enabled = false;
            if (destroyIfEnginesHaveFailed && (PlaneBody.com != null) && !PlaneBody.com.engine.is_ok)
                UnityEngine.Object.Destroy(gameObject);
        }
    }
}
