/*
 * Exposes the most recently awakened instance through the static com.
 */
using System;
using UnityEngine;

[Serializable]
public class Scene : MonoBehaviour
{
	[NonSerialized]
	public static Scene com;
	
	public virtual void Awake()
	{
		com = this;
	}
}
