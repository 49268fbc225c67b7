/*
 * When running in the editor with useStandaloneLayersInEditor set, this replaces the culling mask
 * of this object's Light with standaloneLayers once at start. Outside the editor, nothing changes.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LightingLayers : MonoBehaviour
{
    public LayerMask standaloneLayers;
    public bool useStandaloneLayersInEditor;

    public virtual void Start()
    {
        if (Application.isEditor && useStandaloneLayersInEditor && (gameObject.GetComponent(typeof(Light)) != null))
        {
            Light targetLight = (Light) gameObject.GetComponent(typeof(Light));
            targetLight.cullingMask = standaloneLayers;
        }
    }
}
