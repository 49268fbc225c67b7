/*
 * At start, finds the object named Main Camera and gives its camera per-layer cull distances, so
 * objects on layers 14 to 19 stop rendering beyond their own distance.
 */
using UnityEngine;

[System.Serializable]
public class camLayerCullDistances : MonoBehaviour {

	Camera mainCamera;

	public float largeTerrainDistance;
	public float override800;
	public float override600;
	public float override400;
	public float override200;
	public float roadDistance;

	public camLayerCullDistances(){
		largeTerrainDistance	=	1600;
		override800	=	800;
		override600	=	600;
		override400	=	400;
		override200	=	200;
		roadDistance	=	800;
	}
	public virtual void  Start (){
		if (GameObject.Find("Main Camera") != null &&
			GameObject.Find("Main Camera").GetComponent<Camera>() != null){
				mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			SetupCullDistances(mainCamera);
		}
	}
	public virtual void  SetupCullDistances ( Camera c   ){
		// Unity expects one entry per layer, 32 in all; entries left at zero use the camera's far
		// clip plane.
		float[] layerDistances = new float[32];
        layerDistances[14]  =   largeTerrainDistance; // 1600
        layerDistances[15]  =   override800;        // 800
        layerDistances[16]  =   override600;        // 600
        layerDistances[17]  =   override400;        // 400
        layerDistances[18]  =   override200;        // 200      
        layerDistances[19]  =   roadDistance;
		c.layerCullDistances	=	layerDistances;
		// Distance is measured from the camera position, so turning the camera doesn't pop objects
		// near screen edges.
		c.layerCullSpherical	=	true;
	}
	public virtual void  Main (){}
}
