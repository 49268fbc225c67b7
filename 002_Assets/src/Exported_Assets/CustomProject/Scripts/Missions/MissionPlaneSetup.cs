/*
 * Prepares the scene's "AIRPLANE" PlaneBody for a mission in stages. Awake deletes the listed
 * objects and sets ignition, throttle and part detachment. Start re-applies ignition a frame
 * later, launches the gear toggle and counts down a wait that can pause while dialog plays. After
 * the wait it sets ignition and throttle again and parents an optional object to the plane.
 * LateUpdate then holds throttle at or below a cap once the wait has reached zero.
 */
using UnityEngine;
using System.Collections;

using System;
 using Boo.Lang;
 using UnityScript.Lang;
[System.Serializable]



public class MissionPlaneSetup:MonoBehaviour
{

	
	/// <summary>
	/// awakePB is the plane found in Awake. pb is the one found after the wait or by LateUpdate,
	/// and it is the one ToggleGear and the throttle cap use.
	/// </summary>
	private PlaneBody awakePB;
	private PlaneBody pb;
	
	
	[Header("Awake Settings")]
	
	public bool initionOnAtAwake=false;
	public float throttleAtAwake=0f;
	
	public bool dontAllowDetachedParts=false;
	
	public GameObject[] deleteTheseObjectsAtAwake;
	
		
	[Header("Start Settings")]
	public bool toggleGearAtStart=false;
	
	
	[HeaderAttribute("Wait At Start")]
	
	public float waitForSeconds=0f;
	
	public bool pauseWaitWhenDialogIsPlaying=true;
	
	[HeaderAttribute("Engine")]
	
	public bool initionOnAfterWait=false;
	public float throttleAfterWait=0f;
	
	[HeaderAttribute("Overrides")]
	public bool overrideMaxThrottle=false;
	public float overrideMaxThrottleTo=0.4f;
	
	[HeaderAttribute("Setup Other GameObjects")]
	
	public GameObject attachGameObjectToPlane;
	
	
	public virtual void Awake () {
		
		
		if (!(deleteTheseObjectsAtAwake==null)) if (deleteTheseObjectsAtAwake.Length>0) {
			
			foreach (GameObject go in deleteTheseObjectsAtAwake) {	if (go!=null) Destroy (go);}
		}
		
		
		
		if (GameObject.Find("AIRPLANE")!=null && GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody))!=null) {
			
			awakePB=( GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody)) as PlaneBody);
			
			awakePB.engine.ignitionOn=initionOnAtAwake;
				
			awakePB.dynamics.throttle=throttleAtAwake;
			// Both throttle values get the awake setting, whereas after the wait only throttle is
			// set.
			awakePB.dynamics.acceleratedThrottle=throttleAtAwake;
			
			if (dontAllowDetachedParts) {
			
				awakePB.damage.leftWing.detachWhenDamaged=false;
		 
				awakePB.damage.rightWing.detachWhenDamaged=false;
			
				awakePB.damage.fuselage.detachWhenDamaged=false;
			}
				
		}
		
	}
	
	public virtual IEnumerator Start () {
		
		if (awakePB!=null) {
			
			//Double check it in case if the Engine script in-game forcefully turned it off at start
			yield return null;
			
			awakePB.engine.ignitionOn=initionOnAtAwake;
			
		}
		
		
		
		
		StartCoroutine("ToggleGear");
		
		while (waitForSeconds>0f)
		{	
			// Example: with waitForSeconds 3 and dialog playing, nothing is subtracted until
			// DialogUI.ended is true, then each frame's time is taken off. At 60 fps that takes
			// about 180 frames. LateUpdate reads the same field to decide when clamping may start.
			if (!(pauseWaitWhenDialogIsPlaying) || (pauseWaitWhenDialogIsPlaying==true && DialogUI.ended==true) ) waitForSeconds-=Time.deltaTime;
			
			yield return null;
		}
		
		
		
 		if (GameObject.Find("AIRPLANE")!=null && GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody))!=null) {
			
			
			pb=( GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody)) as PlaneBody);
			
			if (pb!=null) {
				
				pb.engine.ignitionOn=initionOnAfterWait;
				
				pb.dynamics.throttle=throttleAfterWait;
				
				if (attachGameObjectToPlane!=null) {
					
					attachGameObjectToPlane.SetActive(false);
					attachGameObjectToPlane.transform.parent=pb.transform;
					attachGameObjectToPlane.transform.position=pb.transform.position;
					attachGameObjectToPlane.transform.rotation=pb.transform.rotation;
					attachGameObjectToPlane.SetActive(true);
				
				}
				
			
			}
				
		}
		

	}
		
	/// <summary>
	/// The guard is checked once, when Start launches this coroutine, so the gear toggles only if
	/// pb was already found by then. pb is set by LateUpdate or after the wait in Start.
	/// </summary>
	public virtual IEnumerator ToggleGear ()
	{
		if (toggleGearAtStart && pb!=null && InputGUI.com!=null)
		{
			//Wait a bit to make sure landing gear toggle doesn't get overriden by script
			yield return new WaitForSeconds(1f);
			
			Debug.Log("MISSION PLANE SETUP: Toggling Gear!");
			
			pb.landingGear.normalizedTime = 0f;
		 	pb.landingGear.landingGearOn = ! pb.landingGear.landingGearOn;
					
				
			if (pb.landingGear.landingGearOn)	//If landing gear is now on (true)
			{
				Debug.Log("MISSION PLANE SETUP: Landing Gear is ON!");
					
				InputGUI.com.gearImage.sprite=InputGUI.com.buttonOnImage;
					
					
			} else if (pb.landingGear.landingGearOn==false) //If landing gear is now off (false)
			{	
				Debug.Log("MISSION PLANE SETUP: Landing Gear is OFF!");
					
				InputGUI.com.gearImage.sprite=InputGUI.com.buttonOffImage;
					
			}
			
					
				
			
		}

	}
	

	//Run this at the very end of ALL scripts to make sure no other script overrides our max throttle value!
	public virtual void LateUpdate () {
		
		//Check every frame to try to find plane
		if (pb!=null || (pb==null && GameObject.Find("AIRPLANE")!=null && GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody))!=null) ) {
			
			// The plane is looked up by name every frame, even when pb is already set. Example:
			// with a cap of 0.4, a throttle of 0.7 is set to 0.4 every frame, while 0.3 is left
			// alone. Only throttle is clamped.
			pb=( GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody)) as PlaneBody);
			
			//Try to clamp if requested
 			if (waitForSeconds<=0f && overrideMaxThrottle && pb!=null &&  !(pb.dynamics.throttle<=overrideMaxThrottleTo))
 			{	
				 
				//Clamp to max throttle
 				pb.dynamics.throttle=overrideMaxThrottleTo;
			}
			
		} 


	}

}
