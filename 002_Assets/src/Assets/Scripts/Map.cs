using UnityEngine;

// The level map: its camera and the terrain tiles it switches to map textures (see InputGUI.ToggleMap).
public class Map : MonoBehaviour
{
	public static Map com;

	public Camera cam;
	public TileStream[] tileStreams = new TileStream[0];

	public virtual void Awake()
	{
		com = this;
	}

	// Keeps the map camera over the plane, at the camera's own height.
	public virtual void DoMap()
	{
		if(cam != null && PlaneBody.com != null) {
			Vector3 planePosition = PlaneBody.com.transform.position;
			cam.transform.position = new Vector3(planePosition.x, cam.transform.position.y, planePosition.z);
		}
	}
}
