using UnityEngine;

// The control-tower camera position, CameraController's target in Tower mode.
public class ControlTowerCam : MonoBehaviour
{
	public static Transform pivot;

	public virtual void Awake()
	{
		pivot = transform;
	}
}
