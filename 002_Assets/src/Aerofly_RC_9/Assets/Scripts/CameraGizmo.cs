/*
 * Draws an editor icon at this object's Scene view position.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraGizmo : MonoBehaviour
{
	public virtual void OnDrawGizmos()
	{
		Gizmos.DrawIcon(this.transform.position, "CameraEditorGizmo.psd", true);
	}
}
