/*
 * Applies newMipmapBias to the main texture of the renderer's material at start; negative values
 * such as the default -0.75 select sharper mip levels.
 */
using System;
using UnityEngine;

[Serializable]
public class MaterialSharpener : MonoBehaviour
{
	public float newMipmapBias;

	public MaterialSharpener()
	{
		newMipmapBias = -0.75f;
	}
	
	public virtual void Start()
	{
		if (GetComponent(typeof (Renderer)) != null
			&& ((Renderer) GetComponent(typeof (Renderer))).material != null)
			((Renderer) GetComponent(typeof (Renderer))).material.GetTexture("_MainTex").mipMapBias = newMipmapBias;
	}
}
