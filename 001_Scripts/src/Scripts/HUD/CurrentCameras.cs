/*
 * Shares three cameras set in the inspector through the static com, which Awake sets.
 */
using UnityEngine;

public class CurrentCameras : MonoBehaviour {
	public static CurrentCameras com;
	
	public Camera mainCamera;
	public Camera planeCamera;
	public Camera skyCamera;
	
	void Awake() {
		com = this;
	}
}
