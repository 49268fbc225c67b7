/*
 * Copies a reflection probe's texture into the water material's _Reflection slot on each physics
 * step, once the probe has produced a new texture.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class WaterReflectionUpdater : MonoBehaviour
{
    private Material mat;
    public bool grabReflectionProbeTextureAsCubeMap = true;
    public Texture probeTexture;
    public bool probeUpdated;

    public virtual IEnumerator Start()
    {
        if (GetComponent<Renderer>() != null)
        {
            // The material is fetched one frame after start, so FixedUpdate does nothing until
            // then.
            yield return null;
            mat = GetComponent<Renderer>().material;
        }
    }

    public virtual void FixedUpdate()
    {
        if ((mat != null) && (grabReflectionProbeTextureAsCubeMap && (BakeReflectionProbe.com != null) && (BakeReflectionProbe.com.probe != null) && (BakeReflectionProbe.com.probe.texture != null) && (BakeReflectionProbe.com.probe.texture != probeTexture)))
        {
            probeTexture = BakeReflectionProbe.com.probe.texture;
            probeUpdated = true;
        }
        // probeUpdated is never cleared, so the texture is reassigned on every step after the
        // first change.
        if (probeUpdated && (mat != null) && (probeTexture != null))
            mat.SetTexture("_Reflection", probeTexture);
    }
}
