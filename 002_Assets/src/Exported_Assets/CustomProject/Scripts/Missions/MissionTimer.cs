using UnityEngine;

using System;
 using Boo.Lang;
 using UnityScript.Lang;
[System.Serializable]



public class MissionTimer:MonoBehaviour
{

	[System.NonSerialized]
	public static MissionTimer com;

	[Header("Timer Outcomes (Requires Primary Collider)")]
	public float setTimerAtStart=0f;
	public float createAIfTimerIsGreaterThan=900f;
	public float createBIfTimerIsGreaterThan=600f;
	public float createCIfTimerIsGreaterThan=300f;
	public GameObject timerObjectA;
	public GameObject timerObjectB;
	public GameObject timerObjectC;
	public GameObject createIfTimerRunsOut;
	
	[Header("Crash Outcome (Optional)")]
	public GameObject createIfPlaneCrashes;
	
	public bool actionsDone=false;


	public virtual void Awake () {
		
		// Single static reference used by HandleActions and MissionAltitudeLimiter; the last
		// instance to wake wins.
		com=this;
	}

	public virtual void Start () {
		
		//Set the mission timer
		if (setTimerAtStart>0 && Mission.com!=null)	Mission.SetTimer(setTimerAtStart);
		
		// Cleared at start so outcomes can fire for this run.
		actionsDone=false;
		
		InvokeRepeating("Tracker", 1 ,1);
	}
	
	/// <summary>
	/// The timer and crash checks share actionsDone, so at most one outcome fires per run. The
	/// timer triggers only below zero, not at zero.
	/// </summary>
	public virtual void Tracker () {
		
		
		//Track when timer runs out (if used)
		if (actionsDone==false && Mission.com!=null && (Mission.com.uiCountdown<0) )
		{

			Debug.Log("MISSION TIMER: Timer ran out!");
				
			//Create an "outcome"
			if (createIfTimerRunsOut!=null) Instantiate(createIfTimerRunsOut);
			
				
			actionsDone=true;
		}

		
		
		//Track when planes crash (if used)
		if (actionsDone==false && PlaneBody.com!=null && PlaneBody.com.engine.is_ok==false && createIfPlaneCrashes!=null)
		{
			Debug.Log("MISSION TIMER: Plane Crashed!");
				
			//Create an "outcome"
			if (createIfPlaneCrashes!=null) Instantiate(createIfPlaneCrashes);
				
			
			actionsDone=true;
		}
	}

	//Can be called from another script if the main mission goal has been achieved (but is still allows the plane to continue flying)
	public static void HandleActions () {
		
		Debug.Log("MISSION TIMER: Mission Completed!");
		
		//If the mission has already performed its actions ONCE, ignore this function!
		if (com.actionsDone==false && Mission.com!=null) {
			
			if ((Mission.com.uiCountdown>=com.createAIfTimerIsGreaterThan)) {
				
				//Create an "outcome"
				if (com.timerObjectA!=null) Instantiate(com.timerObjectA);

							
			} else if ((Mission.com.uiCountdown>=com.createBIfTimerIsGreaterThan)) {
								
				//Create an "outcome"
				if (com.timerObjectB!=null) Instantiate(com.timerObjectB);
							
			} else if ((Mission.com.uiCountdown>=com.createCIfTimerIsGreaterThan))
			{
						
				//Create an "outcome" 
				if (com.timerObjectC!=null) Instantiate(com.timerObjectC);
			}
			
			
			//Prevent additional ActionsDone's if the plane lands AFTER the mission was "completed"
			//Note: Do NOT add HandleActions() to the crash part of the timer!
			com.actionsDone=true;
		}
	}

}
