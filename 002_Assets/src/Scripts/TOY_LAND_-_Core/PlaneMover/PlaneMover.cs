/*
 * Places the player plane at a start point when a level begins. Start picks the start location
 * whose code matches the LEVEL_START_LOCATION preference and hides the renderers of the markers.
 * It then waits until PlaneBody.com and FlightUnlimitedPlaneSizeTools.com exist and DynamicOrigin
 * has started. Next it computes size offsets with the gear extended and moves the plane while its
 * Rigidbody is kinematic. It clears all motion again before and after time resumes, then gives a
 * small downward push.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PlaneMoverStartLocations
{
	/// <summary>
	/// Compared against the saved LEVEL_START_LOCATION value; an empty code never matches.
	/// </summary>
	public string levelStartLocationCode = "LEVEL_START_LOCATION";
	public Transform transform;
}

//START OF Plane Mover Script
[System.Serializable]
public class PlaneMover : MonoBehaviour
{
	public Transform planeTransform;
	public PlaneMoverStartLocations[] startLocations;

	/// <summary>
	/// Keeps its inspector value when no entry matches or when the editor override is active; the
	/// gizmo also draws at this point.
	/// </summary>
	public Transform currentTransform;

	/// <summary>
	/// When this is true and the game runs in the editor, matching and marker hiding are skipped
	/// entirely, so the inspector's currentTransform is used and the markers stay visible.
	/// </summary>
	public bool forceCurrentTransformInEditor = false;

    public IEnumerator Start()
    {
    	if (!(forceCurrentTransformInEditor && Application.isEditor))
    	{
	    	if (startLocations != null && startLocations.Length > 0)
	    	{
	    		for (int i = 0; i < startLocations.Length; i++)
	    		{
	             		// The loop does not stop at a match, so if several entries share a code,
	             		// the last one wins.
	             		if (startLocations[i] != null && startLocations[i].levelStartLocationCode != string.Empty && PlayerPrefs.HasKey("LEVEL_START_LOCATION") && PlayerPrefs.GetString("LEVEL_START_LOCATION") == startLocations[i].levelStartLocationCode)
	               			currentTransform = startLocations[i].transform;

	               		if (startLocations[i] != null && startLocations[i].transform != null && startLocations[i].transform.GetComponent<Renderer>() != null)
	              			startLocations[i].transform.GetComponent<Renderer>().enabled = false; //Disable Mesh Renderers!
	    		}
	    	}
    	}

   		// Polls every frame with no timeout until all three systems are ready.
   		while (PlaneBody.com == null || FlightUnlimitedPlaneSizeTools.com == null || DynamicOrigin.started == false)
   			yield return null;

   		if (PlaneBody.com != null && FlightUnlimitedPlaneSizeTools.com != null && DynamicOrigin.started)
   		{
   			SetupSizeToolAndOffsets();

   			// The Rigidbody is kinematic while the plane is teleported, so physics does not act on
   			// the jump.
   			PlaneBody.com.gameObject.GetComponent<Rigidbody>().isKinematic = true;

			Debug.Log("Started!");
			planeTransform = PlaneBody.com.transform;

			// Adds 0.01 units upward on top of the size-tool offset.
			planeTransform.position = currentTransform.position + FlightUnlimitedPlaneSizeTools.com.offset + new Vector3(0, 0.01f, 0);
			planeTransform.rotation = currentTransform.rotation;

			StopRigidbodies();

			PlaneBody.com.gameObject.GetComponent<Rigidbody>().isKinematic = false;

			// Waits for time to resume; the plane's motion is cleared before and after this wait
			// and again after one more second.
			while (Time.timeScale < 1)
				yield return null;

			StopRigidbodies();

			yield return new WaitForSeconds(1);

			StopRigidbodies();
			DownWardsForce();

			if (UpdateEvent.com != null)
				UpdateEvent.com.ForceUpdate();
   		}
    }

    public void SetupSizeToolAndOffsets()
    {
    	if (PlaneBody.com != null && PlaneBody.com.landingGear.landingGearAnimation != null && PlaneBody.com.landingGear.wheelsOutClipName != null)
    	{
    	    PlaneBody.com.landingGear.landingGearAnimation.Play(PlaneBody.com.landingGear.wheelsOutClipName);
       	    // Setting the time near the end of the clip puts the gear in its extended pose before
       	    // the bounds are calculated.
       	    PlaneBody.com.landingGear.landingGearAnimation[PlaneBody.com.landingGear.wheelsOutClipName].normalizedTime = 0.999f; //Prevents bounds calculate error.

       	    if (FlightUnlimitedPlaneSizeTools.com != null)
       	    	FlightUnlimitedPlaneSizeTools.com.CalculateBoundsAndOffsets();
    	}
    }

    public void StopRigidbodies() //Stop Rigidbodies!
    {
    	if (PlaneBody.com != null)
    	{
		  	PlaneBody.com.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		 	PlaneBody.com.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		 	PlaneBody.com.gameObject.GetComponent<Rigidbody>().Sleep();

		 	// GetComponents looks only at the plane's own GameObject, not its children.
		 	Rigidbody[] rigs = PlaneBody.com.gameObject.GetComponents<Rigidbody>();
		 	if ((rigs != null) && (rigs.Length > 0)) {//Stop all Rigidbodies.
		   		 foreach (Rigidbody rig in rigs) {
		   		 	rig.velocity = Vector3.zero;
		    		rig.angularVelocity = Vector3.zero;
		    		rig.Sleep();
		   		}
		 	}
		}
    }

    public void DownWardsForce()
    {
    	if (PlaneBody.com != null && PlaneBody.com.GetComponent<Rigidbody>() != null)
    	{
	  		// A helper child is placed 1 unit forward and 1 unit up in the plane's local space. A
	  		// downward velocity change of 1 is applied at that point, ignoring mass, and because
	  		// the point is off-centre it also adds spin.
	  		GameObject newGO = new GameObject("PlaneMover PUSH DOWN");
	   		newGO.transform.parent = PlaneBody.com.transform;
	   		newGO.transform.position = PlaneBody.com.transform.position;
	   		newGO.transform.rotation = PlaneBody.com.transform.rotation;

	   		Vector3 localPosition = newGO.transform.localPosition;
	   		localPosition.z = newGO.transform.localPosition.z + 1;
	   		newGO.transform.localPosition = localPosition;
	   		localPosition = newGO.transform.localPosition;
	   		localPosition.y = newGO.transform.localPosition.y + 1;
	   		newGO.transform.localPosition = localPosition;

	  		PlaneBody.com.GetComponent<Rigidbody>().AddForceAtPosition(Vector3.down, newGO.transform.position, ForceMode.VelocityChange);
    	}
    }

    public void OnDrawGizmos()
    {
    	if (FlightUnlimitedPlaneSizeTools.com != null)
    	{
    		Gizmos.color = Color.yellow;
       	 	// Marks the spawn point plus the offset with a small yellow sphere; it is drawn only
       	 	// when the size tools exist.
       	 	if (currentTransform != null) Gizmos.DrawWireSphere(currentTransform.position + FlightUnlimitedPlaneSizeTools.com.offset, 0.01f);
    	}
    }
}
