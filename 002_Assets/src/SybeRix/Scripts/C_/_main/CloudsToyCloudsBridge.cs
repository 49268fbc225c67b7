/*
 * Tints the CloudsToy component on the same object to the scene's ambient light. Awake publishes
 * the instance through the static com, Start caches the CloudsToy, and LateUpdate copies
 * RenderSettings.ambientLight into the colour slots picked by the flags.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class CloudsToyCloudsBridge : MonoBehaviour
{
	[NonSerialized]
	public static CloudsToyCloudsBridge com;
	
	private CloudsToy ct;
	public bool setCloudColorToAmbient;
	public bool setMainColorToAmbient;
	public bool setSecondaryColorToAmbient;
	public bool setSecondaryColorToHalfAmbient;
	public int maxCloudMultiplier;
	
	public CloudsToyCloudsBridge()
	{
		setMainColorToAmbient = true;
		setSecondaryColorToHalfAmbient = true;
		maxCloudMultiplier = 1;
	}
	
	public virtual void Awake()
	{
		com = this;
	}

	
	public virtual void Start()
	{
		if (GetComponent(typeof (CloudsToy)) != null)
			ct = (CloudsToy) GetComponent(typeof (CloudsToy));
	}
	
	public virtual void LateUpdate()
	{
		// Skipped while the cloud colour already equals the ambient light. When both secondary
		// flags are set, the half-ambient value is written last and wins.
		if (ct != null && ct.CloudColor != RenderSettings.ambientLight)
		{
			if (setCloudColorToAmbient)
				ct.CloudColor = RenderSettings.ambientLight;
			if (setMainColorToAmbient)
				ct.MainColor = RenderSettings.ambientLight;
			if (setSecondaryColorToAmbient)
				ct.SecondColor = RenderSettings.ambientLight;
			if (setSecondaryColorToHalfAmbient)
				ct.SecondColor = RenderSettings.ambientLight * 0.5f;
		}
	}
}
