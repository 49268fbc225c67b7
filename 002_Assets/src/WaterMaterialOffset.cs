/*
 * Scrolls a water material's texture maps over time and can, each frame, keep its color matched to
 * the ambient light and its cubemap set from a reflection probe. Start can unparent the object and
 * takes the renderer's material instance. Update retries that lookup until a material is found.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterMaterialOffset : MonoBehaviour
{
    public bool detachParentAtStart = true;
    private Material mat;
    public float xScroll = -0.01f;
    public float yScroll = 0.01f;
    private float xOffset;
    private float yOffset;
    public bool copyOffsetToDetailMap;
    public bool copyOffsetToNormalMap = true;
    public bool copyOffsetToHeightMap = true;
    public bool scrollSecondaryMap;
    public float xScroll2 = 0.01f;
    public float yScroll2 = -0.01f;
    private float xOffset2;
    private float yOffset2;
    public bool matchMainColorToAmbientLight = true;
    public bool grabReflectionProbeTextureAsCubeMap = true;

    public virtual void Start()
    {
        if (detachParentAtStart)
            transform.parent = null;
        if (GetComponent<Renderer>() != null)
            mat = GetComponent<Renderer>().material;
    }

    public virtual void Update()
    {
        if (mat != null)
        {
            // Offsets are computed from unscaled time rather than accumulated, so scrolling
            // continues while the time scale is zero. At 100 s, the default xScroll of -0.01 gives
            // an offset of -1.
            xOffset = (Time.unscaledTime * xScroll);
            yOffset = (Time.unscaledTime * yScroll);
            mat.SetTextureOffset("_MainTex", new Vector2(xOffset, yOffset));
            // The normal and height maps reuse the main offset so they stay aligned with the
            // albedo.
            if (copyOffsetToNormalMap)
                mat.SetTextureOffset("_BumpMap", new Vector2(xOffset, yOffset));
            if (copyOffsetToHeightMap)
                mat.SetTextureOffset("_ParallaxMap", new Vector2(xOffset, yOffset));
            if (scrollSecondaryMap)
            {
                xOffset2 = (Time.unscaledTime * xScroll2);
                yOffset2 = (Time.unscaledTime * yScroll2);
                mat.SetTextureOffset("_DetailAlbedoMap", new Vector2(xOffset2, yOffset2));
            }
            if (matchMainColorToAmbientLight)
                mat.SetColor("_Color", RenderSettings.ambientLight);
            if (grabReflectionProbeTextureAsCubeMap && (BakeReflectionProbe.com != null) && (BakeReflectionProbe.com.probe != null) && (BakeReflectionProbe.com.probe.texture != null))
                mat.SetTexture("_Cube", BakeReflectionProbe.com.probe.texture);
        }
        else if ((GetComponent<Renderer>() != null) && (GetComponent<Renderer>().material != null))
            mat = GetComponent<Renderer>().material;
    }
}
