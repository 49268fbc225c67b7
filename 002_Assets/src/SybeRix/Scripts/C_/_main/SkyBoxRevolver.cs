/*
 * Spins the assigned skybox material by rotationSpeed degrees per second, writing the angle to its
 * _Rotation property.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SkyBoxRevolver : MonoBehaviour
{
	public Material skyboxMat;
	private float rot;
	public float rotationSpeed;
	
	public SkyBoxRevolver()
	{
		rotationSpeed = 1;
	}
	
	public virtual void Update()
	{
		if (skyboxMat != null)
		{
			rot += rotationSpeed * Time.deltaTime;
			// Wraps the angle back by 360 once it passes 360.
			if (rot > 360)
				rot -= 360;
			skyboxMat.SetFloat("_Rotation", rot);
		}
	}
}
