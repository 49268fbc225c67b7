using UnityEngine;

using System;
 using Boo.Lang;
 using UnityScript.Lang;
[System.Serializable]



public class MissionLandingObjective:MonoBehaviour
{

	
	[HeaderAttribute("References")]
	
	public PlaneBody pb;
	public IsPlaneInBoxCollider bc;
	public IsPlaneInBoxCollider[] otherBCs;
	
	[Header("Limitations")]
	
	public bool onlyCountTheFirstTimeWheelsTouchGround=true;	//NOTE: Only prevents multiple instantiation of prefabs. The script would still track other outcomes until plane lands and stops
	/// <summary>
	/// Zone recorded at first wheel contact. Only the first-touch mode sets it, and a non-None
	/// value blocks further recording.
	/// </summary>
	public WHEELS_TOUCHED wheelsHaveTouchedGround=WHEELS_TOUCHED.None;
	public bool onlyDoOutcomeOnPrimaryBC=false;
	
	
	[HeaderAttribute("Outcomes")]
	
	public GameObject createIfPlaneLandsInPrimaryBC;
	public GameObject createIfPlaneLandsInSecondayBC;
	public GameObject createIfPlaneLandsOutsideAllBCs;
	public GameObject createIfPlaneCrashes;


	[Header("Timer Outcomes (Requires Primary Collider)")]
	public bool useOutcomesBasedOnTimer=false;
	public float setTimerAtStart=0f;
	public float createAIfTimerIsGreaterThan=900f;
	public float createBIfTimerIsGreaterThan=600f;
	public float createCIfTimerIsGreaterThan=300f;
	public GameObject timerObjectA;
	public GameObject timerObjectB;
	public GameObject timerObjectC;
	public GameObject createIfTimerRunsOut;
	
	
	[HeaderAttribute("Memory Management")]
	
	public bool deleteThisGameObjectOnOutcome=false;
	/// <summary>
	/// With both delete flags off, the matching outcome is instantiated again on every one-second
	/// tick while its condition holds.
	/// </summary>
	public bool destroyScriptOnOutcome=true;



	public virtual void Start () {
		
		// Inspector reference is replaced only when the static plane exists.
		if (PlaneBody.com!=null) pb=PlaneBody.com;
		
		//Set the mission timer
		if (setTimerAtStart>0 && Mission.com!=null)	Mission.SetTimer(setTimerAtStart);
		
		//Disable the BC gizmos
		if (bc!=null &&  bc.GetComponent(typeof(Renderer))!=null)  ((Renderer) bc.GetComponent(typeof(Renderer))).enabled = false; 
		
		if (!(otherBCs==null) && otherBCs.Length>0) {
		
			foreach (IsPlaneInBoxCollider co in otherBCs)
			{	if (co!=null  &&  co.GetComponent(typeof(Renderer))!=null)  ((Renderer) co.GetComponent(typeof(Renderer))).enabled = false;
			}
		}
		
		//Reset this just in case
		wheelsHaveTouchedGround=WHEELS_TOUCHED.None;
		
		//Start tracking landed plane
		
		InvokeRepeating("Tracker", 1 ,1);
	}
	
	/// <summary>
	/// Runs once per second. The branches are exclusive and checked in order: timer ran out,
	/// repeated landing mode, first touch, stopped after first touch, crash. The landing branches
	/// all need a working engine, so a failed engine reaches the crash branch unless the timer
	/// branch fires first.
	/// </summary>
	public virtual void Tracker () {
		
		//Track countdown timer when plane is landed and stopped (optional)
		if (useOutcomesBasedOnTimer && Mission.com!=null && (Mission.com.uiCountdown<=0) && createIfTimerRunsOut!=null && DialogUI.ended ) {
			
			Debug.Log("MISSION LANDING OBJECTIVE: Timer ran out!");
				
			//Create an "outcome"
			if (createIfTimerRunsOut!=null) Instantiate(createIfTimerRunsOut);
			
			//Delete this script's GameObject
			if (deleteThisGameObjectOnOutcome) Destroy (this.gameObject);
			
			//Destroy this scripts (so it won't be instantiated again)
			if (destroyScriptOnOutcome) Destroy (this);
			
			

		//Track every time plane is landed and stopped
		} else if (!onlyCountTheFirstTimeWheelsTouchGround && pb!=null && pb.engine.is_ok==true && pb.dynamics.planeIsLanded==true && !(pb.metrics.mph>=3)) {
			
			// Stopped means under 3 mph. bc must be assigned. Secondary colliders are only checked
			// when the plane is outside the primary one.
			if (bc.planeColliding==true)
			{
				if (useOutcomesBasedOnTimer) DoTimerOutcomes(); else
				{
							
					Debug.Log("MISSION LANDING OBJECTIVE: Plane landed in primary BoxCollider!");
					
					//Create an "outcome"
					if (createIfPlaneLandsInPrimaryBC!=null) Instantiate(createIfPlaneLandsInPrimaryBC);
				}
				
				//Delete this script's GameObject
				if (deleteThisGameObjectOnOutcome) Destroy (this.gameObject);
				
				//Destroy this scripts (so it won't be instantiated again)
				if (destroyScriptOnOutcome) Destroy (this);
				
				
				//If plane is in a secondary BoxCollider instead (and not in the primary BoxCollider)
			} else if (!(onlyDoOutcomeOnPrimaryBC) && IsPlaneInsideAnySecondaryBoxColliders()==true)
			{
				
				Debug.Log("MISSION LANDING OBJECTIVE: Plane landed in secondary BoxCollider!");
				
				//Create an "outcome"
				if (createIfPlaneLandsInSecondayBC!=null) Instantiate(createIfPlaneLandsInSecondayBC);
				
				//Delete this script's GameObject
				if (deleteThisGameObjectOnOutcome) Destroy (this.gameObject);
				
				//Destroy this scripts (so it won't be instantiated again)
				if (destroyScriptOnOutcome) Destroy (this);
				
				//If plane is outside all BoxColliders
			} else if (!(onlyDoOutcomeOnPrimaryBC))
			{
				
				Debug.Log("MISSION LANDING OBJECTIVE: Plane landed outside any BoxColliders!");
				
				//Create an "outcome"
				if (createIfPlaneLandsOutsideAllBCs!=null) Instantiate(createIfPlaneLandsOutsideAllBCs);
					
				//Delete this script's GameObject
				if (deleteThisGameObjectOnOutcome) Destroy (this.gameObject);
				
				//Destroy this scripts (so it won't be instantiated again)
				if (destroyScriptOnOutcome) Destroy (this);
			}
			
		//Track when wheels touch the ground, but only count the first time
		} else if (onlyCountTheFirstTimeWheelsTouchGround==true && pb!=null && pb.engine.is_ok==true && pb.dynamics.anyWheelIsColliding==true && wheelsHaveTouchedGround==WHEELS_TOUCHED.None)
		{
			//If plane is landing in primary BC
			if (bc.planeColliding==true)
			{
				Debug.Log("MISSION LANDING OBJECTIVE: Plane landed in primary BoxCollider!");
				
				// Zone is fixed at touchdown. The stop check later uses it even if the plane rolls
				// out of the box.
				wheelsHaveTouchedGround=WHEELS_TOUCHED.PrimaryZone;
				
			//If plane is landing in secondary BC
			} else if (!(onlyDoOutcomeOnPrimaryBC) && IsPlaneInsideAnySecondaryBoxColliders()==true)
			{
				Debug.Log("MISSION LANDING OBJECTIVE: Plane landed in secondary BoxCollider!");
				wheelsHaveTouchedGround=WHEELS_TOUCHED.SecondaryZone;
			
			//If plane is outside all BoxColliders
			} else if (!(onlyDoOutcomeOnPrimaryBC))
			{
				Debug.Log("MISSION LANDING OBJECTIVE: Plane landed outside any BoxColliders!");
				wheelsHaveTouchedGround=WHEELS_TOUCHED.OutsideAllZones;
			}
			
		//Track when wheels have touched ground AND plane stopped. This will check if is it it in a valid box collider
		} else if (onlyCountTheFirstTimeWheelsTouchGround==true && pb!=null && pb.engine.is_ok==true && pb.dynamics.planeIsLanded==true && !(pb.metrics.mph>=3))
		{
			// With onlyDoOutcomeOnPrimaryBC set, a non-primary landing produces no outcome and the
			// script keeps running.
			if (wheelsHaveTouchedGround==WHEELS_TOUCHED.PrimaryZone)
			{
				Debug.Log("MISSION LANDING OBJECTIVE: Plane landed and stopped in primary BoxCollider!");
					
				if (useOutcomesBasedOnTimer) DoTimerOutcomes(); else
				{
					//Create an "outcome"
					if (createIfPlaneLandsInPrimaryBC!=null) Instantiate(createIfPlaneLandsInPrimaryBC);
				}
				
				//Delete this script's GameObject
				if (deleteThisGameObjectOnOutcome) Destroy (this.gameObject);
				
				//Destroy this scripts (so it won't be instantiated again)
				if (destroyScriptOnOutcome) Destroy (this);
				
			} else if (wheelsHaveTouchedGround==WHEELS_TOUCHED.SecondaryZone && !(onlyDoOutcomeOnPrimaryBC))
			{
			
				Debug.Log("MISSION LANDING OBJECTIVE: Plane landed and stopped in secondary BoxCollider!");
					
				//Create an "outcome"
				if (createIfPlaneLandsInSecondayBC!=null) Instantiate(createIfPlaneLandsInSecondayBC);
					
				//Delete this script's GameObject
				if (deleteThisGameObjectOnOutcome) Destroy (this.gameObject);
				
				//Destroy this scripts (so it won't be instantiated again)
				if (destroyScriptOnOutcome) Destroy (this);
				
			} else if (!(onlyDoOutcomeOnPrimaryBC))
			{
				
				Debug.Log("MISSION LANDING OBJECTIVE: Plane landed and stopped outside any BoxColliders!");
				
				//Create an "outcome"
				if (createIfPlaneLandsOutsideAllBCs!=null) Instantiate(createIfPlaneLandsOutsideAllBCs);
					
				//Delete this script's GameObject
				if (deleteThisGameObjectOnOutcome) Destroy (this.gameObject);
				
				//Destroy this scripts (so it won't be instantiated again)
				if (destroyScriptOnOutcome) Destroy (this);
				
			}
			
			
		//If plane has crashed	
		} else if (pb!=null && pb.engine.is_ok==false)
		{
			Debug.Log("MISSION LANDING OBJECTIVE: Plane Crashed!");
				
			//Create an "outcome"
			if (createIfPlaneCrashes!=null) Instantiate(createIfPlaneCrashes);
				
			//Delete this script's GameObject
			if (deleteThisGameObjectOnOutcome) Destroy (this.gameObject);
				
			//Destroy this scripts (so it won't be instantiated again)
			if (destroyScriptOnOutcome) Destroy (this);
		}
	}


	/// <summary>
	/// Thresholds use &gt;= and are tested from A down, so they assume A &gt; B &gt; C. With the
	/// defaults 900/600/300, a countdown of 650 gives B and 200 gives nothing. If timerObjectA is
	/// unset, a countdown above A falls through to B.
	/// </summary>
	public virtual void DoTimerOutcomes () {
		
		if (useOutcomesBasedOnTimer && Mission.com!=null) {
			
			if ((Mission.com.uiCountdown>=createAIfTimerIsGreaterThan) && timerObjectA!=null) {
				
				//Create an "outcome"
				if (timerObjectA!=null) Instantiate(timerObjectA);

							
			} else if ((Mission.com.uiCountdown>=createBIfTimerIsGreaterThan) ) {
								
				//Create an "outcome"
				if (timerObjectB!=null) Instantiate(timerObjectB);
							
			} else if ((Mission.com.uiCountdown>=createCIfTimerIsGreaterThan) && timerObjectC!=null)
			{
						
				//Create an "outcome"
				if (timerObjectC!=null) Instantiate(timerObjectC);
			}
			
		}
		
	}
	
	
	
	
	/// <summary>
	/// Null entries are skipped; a null or empty array, or no plane, gives false.
	/// </summary>
	public virtual bool IsPlaneInsideAnySecondaryBoxColliders () {
		
		if (pb!=null && !(otherBCs==null) && otherBCs.Length>0)
		{
			foreach (IsPlaneInBoxCollider co in otherBCs)
				{	if (co!=null  &&  co.planeColliding==true) return true;
				}
		}
	
		return false;
	}

}
