/*
 * Once a second, starting after one second, compares the plane's altitude with maxAltitude. The
 * first time it is above the limit, it spawns the outcome prefab and can mark MissionTimer's
 * actions as done.
 */
using UnityEngine;

[System.Serializable]



public class MissionAltitudeLimiter:MonoBehaviour
{

	//Statics
	[System.NonSerialized]
	public static MissionAltitudeLimiter com;

	public float maxAltitude=10000f;
	public GameObject createIfPlaneExceedsAltitude;
	public bool stopMissionTimerActionsIfTriggered=true;

	public bool actionsDone=false;

	public virtual void Awake () {
		
		com=this;
	}
	
	public virtual void Start () {
		
		InvokeRepeating("Track", 1, 1);
	}
	
	public virtual void Track () {
		
		if (!(actionsDone) && PlaneBody.com!=null && !(PlaneBody.com.metrics.altitude<=maxAltitude)) {
		
			Debug.Log("MISSION ALTITUDE LIMITER: Plane too high!");
			
			//Create an "outcome"
			if (createIfPlaneExceedsAltitude!=null) Instantiate(createIfPlaneExceedsAltitude);

			// Latches, so later ticks do nothing even if the plane descends and climbs again.
			actionsDone=true;
			
			if (stopMissionTimerActionsIfTriggered) MissionTimer.com.actionsDone=true;
		}
	}

}
