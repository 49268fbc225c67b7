/*
 * Converts the textured materials under this object to a legacy reflective diffuse shader at
 * start, then on a repeating timer tints them from the scene's ambient light and swaps in a
 * reflection probe's texture as their cubemap. Start fills the materials array that
 * UpdateAmbientLightAndProbes walks, so the timer is started only after that array exists.
 * probeTexture and probeUpdated carry the probe state from one tick to the next.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BuildingReflectionEffects : MonoBehaviour
{
    public Cubemap defaultReflectionMapToUse;

    public Color reflectionColor = new Color(0.240f, 0.240f, 0.240f, 1.0f);

    public Material[] materials;
    public float updateRate = 2.0f;
    public bool grabReflectionProbeTextureAsCubeMap = true;
    public Texture probeTexture;
    public bool probeUpdated;

    public virtual void Start()
    {
        UnityScript.Lang.Array listMatTemp = new UnityScript.Lang.Array();
        listMatTemp.Clear();
        Component[] meshRends = gameObject.GetComponentsInChildren(typeof(MeshRenderer));
        if ((!ReferenceEquals(meshRends, null)) && (Extensions.get_length(meshRends) > 0))
        {
            Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("SETUP MESH RENDERERS: Found ", Extensions.get_length(meshRends)));
            int i = 0;
            for (int rendererCount = meshRends.Length; i < rendererCount; i++)
                if ((MeshRenderer)meshRends[i]!=null &&((MeshRenderer)meshRends[i]).material!=null && ((MeshRenderer)meshRends[i]).material.mainTexture != null)
                    {
                        ((MeshRenderer)meshRends[i]).material.shader = Shader.Find("Legacy Shaders/Reflective/Diffuse");
                        ((MeshRenderer)meshRends[i]).material.SetTexture("_Cube", defaultReflectionMapToUse);
                        ((MeshRenderer)meshRends[i]).material.SetColor("_ReflectColor", new Color(0.120f, 0.120f, 0.120f, 1.0f));
                        listMatTemp.Add(((MeshRenderer)meshRends[i]).material);
                    }
        }
        materials = listMatTemp.ToBuiltin(typeof(Material)) as Material[];
        Resources.UnloadUnusedAssets();
        // updateRate is read only here, so changing it later does not change the interval. The
        // first tick runs right away.
        InvokeRepeating("UpdateAmbientLightAndProbes", 0.0f, updateRate);
    }

    public virtual void UpdateAmbientLightAndProbes()
    {
        if (grabReflectionProbeTextureAsCubeMap && (BakeReflectionProbe.com != null) && (BakeReflectionProbe.com.probe != null) && (BakeReflectionProbe.com.probe.texture != null) && (BakeReflectionProbe.com.probe.texture != probeTexture)) {
            probeTexture = BakeReflectionProbe.com.probe.texture;
            probeUpdated = true;
        }
        int j = 0;
        for(int materialCount = materials.Length; j < materialCount; j++)
            if (materials[j]!=null)
            {
                // Each tick sets the color to two thirds of the current ambient light. For
                // example, ambient (0.6, 0.3, 0.9) gives (0.4, 0.2, 0.6) with alpha 1.
                materials[j].color = new Color((RenderSettings.ambientLight.r * 0.666f), (RenderSettings.ambientLight.g * 0.666f), (RenderSettings.ambientLight.b * 0.666f), 1.0f);
                // probeUpdated is never cleared, so once a new probe texture has been seen, the
                // cubemap is reassigned on every tick.
                if (grabReflectionProbeTextureAsCubeMap && probeUpdated && (probeTexture != null))
                    materials[j].SetTexture("_Cube", probeTexture);
            }
    }
}
