/*
 * A per-scene mission controller: Awake publishes the instance through the static com, and Start
 * waits for an object named AIRPLANE and caches its PlaneBody and Rigidbody, which most static
 * helpers then use through com. Pausing stores the rigidbody's velocity in lastVelocity and makes
 * the body kinematic; unpausing restores it either directly or with a thrust push built from an
 * argument string. Star flags set during play are written to PlayerPrefs under currentMissionKey
 * when the object is destroyed. FixedUpdate runs a countdown display, and other helpers hand
 * restart and level loading to InputGUI, lock the camera button, switch camera modes and teleport
 * the plane. Each static helper has an instance wrapper, and coroutine helpers run on this
 * behaviour.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Mission : MonoBehaviour
{	
	// public static vars from local Mission classes that reference this script
	public static Mission com;
	
	// some self explanatories here which help with flight features
	public static bool physicsPaused = false;
	/// <summary>
	/// These flags are static, so they keep their values across scene loads until the next
	/// Mission's Awake resets them to false.
	/// </summary>
	public static bool lockCameraMode = false;
	
	// local private vars
	private PlaneBody pb;
	/// <summary>
	/// Stays null until Start finds AIRPLANE with a PlaneBody; both toggle coroutines do nothing
	/// while pb or pbr is null.
	/// </summary>
	private Rigidbody pbr;
	/// <summary>
	/// Velocity captured at the moment of pausing; the plain toggle restores it as is, while the
	/// instant-velocity toggle uses only its direction.
	/// </summary>
	private Vector3 lastVelocity;
	
	// local public parameters of this script that can be set and changed
	// on the Mission  
	public string currentMissionKey = string.Empty;
	public int difficulty;
	/// <summary>
	/// Set by UnlockStars and cleared by LockStars; OnDestroy saves a count only when the set flags
	/// form a prefix (star 1, stars 1–2, or all three).
	/// </summary>
	public bool UnlockStar1 = false;
	public bool UnlockStar2 = false;
	public bool UnlockStar3 = false;
	public GameObject uiTimerGO;
	public UnityEngine.UI.Text uiTimer;
	/// <summary>
	/// Seconds remaining; the timer is shown only while this is above zero.
	/// </summary>
	public float uiCountdown = 0;
	
	/// <summary>
	/// com points to whichever Mission ran Awake most recently, so every static helper acts on that
	/// instance.
	/// </summary>
	public virtual void Awake () 
	{
		// init com and key objects for reading from anywhere (hopefully)
		com = this;
		
		// defaults
		physicsPaused = false;
		lockCameraMode = false;
		
		// test with timer object
		if (uiTimerGO != null) uiTimerGO.SetActive(false);
	}

	/// <summary>
	/// Polls once per frame until AIRPLANE exists, with no time limit; if it has no PlaneBody, pb
	/// and pbr stay null.
	/// </summary>
	public virtual IEnumerator Start ()
	{
		// find and set if AIRPLANE exists ...
		while(GameObject.Find("AIRPLANE") == null) yield return null;
		if(GameObject.Find("AIRPLANE") != null)
		{
			if(GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody))) 
			{
				pb = (PlaneBody) GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody));
				pbr = (Rigidbody) GameObject.Find("AIRPLANE").GetComponent(typeof(Rigidbody));
			}
		}
			
		yield break;
	}
	
	public virtual void OnDestroy ()
	{
		// BUGFIX : Secret was not allowing correct save of increased stars
		if (currentMissionKey != string.Empty)
		{
			// A missing key counts as 0 stars.
			int currentStarsInKey = 0;
			
			// Each branch below also requires the stored value to be lower, so the saved count
			// never decreases. Example: stored 2 with stars 1–2 set fails 2 < 2 and writes
			// nothing; with all three set, 2 < 3 writes 3.
			if (PlayerPrefs.HasKey(currentMissionKey)) currentStarsInKey = PlayerPrefs.GetInt(currentMissionKey);
			
			// update if any Key value is less
			if (currentStarsInKey < 1 && com.UnlockStar1 == true && com.UnlockStar2 == false && com.UnlockStar3 == false)
			{
				UnityEngine.Debug.Log("MISSION: Saving 1 Star in Key: " + currentMissionKey);
				PlayerPrefs.SetInt(currentMissionKey, 1);
			}
			else if (currentStarsInKey < 2 && com.UnlockStar1 == true && com.UnlockStar2 == true && com.UnlockStar3 == false)
			{
				UnityEngine.Debug.Log("MISSION: Saving 2 Stars in Key: " + currentMissionKey);
				PlayerPrefs.SetInt(currentMissionKey, 2);
			}
			else if (currentStarsInKey < 3 && com.UnlockStar1 == true && com.UnlockStar2 == true && com.UnlockStar3 == true)
			{
				UnityEngine.Debug.Log("MISSION: Saving 3 Stars in Key: " + currentMissionKey);
				PlayerPrefs.SetInt(currentMissionKey, 3);
			}
		}
	}

	public virtual void TogglePlanePhysicsLocal()
	{
		// A zero delay skips the wait, because the coroutine only waits when delay > 0.
		StartCoroutine(TogglePlanePhysics(0f));
	}

	public virtual void TogglePlanePhysicsLocal(float delay)
	{
		StartCoroutine(TogglePlanePhysics(delay));
	}
	
	/// <summary>
	/// Each call flips the plane between paused (kinematic) and running, so an even number of calls
	/// returns it to its starting state.
	/// </summary>
	public static IEnumerator TogglePlanePhysics(float delay)
	{
		if (delay > 0) yield return new WaitForSeconds(delay);
		
		if (com.pb != null && com.pbr != null)
		{
			UnityEngine.Debug.Log("MISSION: Toggle Plane Physics to: " + (! com.pbr.isKinematic));
			if(! com.pbr.isKinematic)
			{
				// pause
				com.lastVelocity = com.pbr.velocity;
				// A kinematic body ignores forces and gravity, which holds the plane in place
				// while paused.
				com.pbr.isKinematic = true;
				physicsPaused = true;
			}
			else
			{
				// unpause
				com.pbr.isKinematic = false;
				// The velocity is assigned after isKinematic is cleared so the saved motion
				// applies to a dynamic body.
				com.pbr.velocity = com.lastVelocity;
				physicsPaused = false;
			}
		}
	}

	public virtual void TogglePlanePhysicsUsingInstantVelocityLocal(string args)
	{
		StartCoroutine(TogglePlanePhysicsUsingInstantVelocity(args));
	}

	/// <summary>
	/// Waits until DialogUI.ended is true before toggling, so a running dialog delays the pause or
	/// resume.
	/// </summary>
	public static IEnumerator TogglePlanePhysicsUsingInstantVelocity(string args)
	{
		while(! DialogUI.ended) yield return null;
		
		if (com.pb != null && com.pbr != null)
		{
			UnityEngine.Debug.Log("MISSION: Toggle Plane Physics (Instant Velocity) to: " + (! com.pbr.isKinematic));
			if(! com.pbr.isKinematic)
			{
				// pause
				com.lastVelocity = com.pbr.velocity;
				com.pbr.isKinematic = true;
				physicsPaused = true;
			}
			else
			{
				// unpause
				com.pbr.isKinematic = false;
				
				// args needs at least three '|'-separated numbers, such as "1.5|2|1"; a missing
				// field or a non-number throws here and stops the coroutine after isKinematic was
				// already cleared but before physicsPaused is reset.
				string[] sStrings = args.Split("|"[0]);
				float liftHelper = float.Parse(sStrings[0]);
				float liftDuration = float.Parse(sStrings[1]);
				bool liftFromWings = (int.Parse(sStrings[2]) == 1);
				
				// Syncs the accelerated throttle and displayed speed with the current values
				// before physics resumes.
				com.pb.dynamics.acceleratedThrottle = com.pb.dynamics.throttle;
				com.pb.metrics.uiMPH = com.pb.metrics.mph;
				
				// Resumes after the next physics step, once the body is dynamic again.
				yield return new WaitForFixedUpdate();
				
				// add starting velocity (thrust) where it left off in the mission
				com.pbr.AddForce(com.pb.engine.power*com.lastVelocity.normalized*com.pb.dynamics.throttle, ForceMode.VelocityChange);
				// The VelocityChange push above ignores mass: power 50 at throttle 0.5 adds 25
				// units of speed along the old heading, and a zero lastVelocity normalizes to
				// zero, so there is no push.
				physicsPaused = false;
				
				// pilot assist / realistic controls might negate the thrust unless we call helpers and update mph and other stats
				yield return null;     // important this is AFTER so flight() has a chance to occur before helpers() are ran again
				com.pb.RunHelpers(true);
				// The throttle and speed display are synced again after RunHelpers has run.
				com.pb.dynamics.acceleratedThrottle = com.pb.dynamics.throttle;
				com.pb.metrics.uiMPH = com.pb.metrics.mph;
				
				UnityEngine.Debug.Log("MISSION: Toggle Plane Physics (Instant Velocity) Complete!");
			}
		}
	}

	public virtual void PhysicsUnpauseLocal()
	{
		StartCoroutine(PhysicsUnpause());
	}

	/// <summary>
	/// Only clears the flag after the dialog ends; it does not touch the rigidbody's isKinematic.
	/// </summary>
	public static IEnumerator PhysicsUnpause()
	{
		while(! DialogUI.ended) yield return null;
		physicsPaused = false;
	}
	
	public virtual void UnlockStarsLocal(int starsToUnlock)
	{
		UnlockStars(starsToUnlock);
	}
	
	/// <summary>
	/// Only sets flags, never clears them; values other than 1–3 change nothing.
	/// </summary>
	public static void UnlockStars(int starsToUnlock)
	{
		UnityEngine.Debug.Log("MISSION - UNLOCK STARS: " + starsToUnlock);
		
		if (starsToUnlock == 1)
		{
			com.UnlockStar1 = true;
		}
		else if (starsToUnlock == 2)
		{
			com.UnlockStar1 = true;
			com.UnlockStar2 = true;
		}
		else if (starsToUnlock == 3)
		{
			com.UnlockStar1 = true;
			com.UnlockStar2 = true;
			com.UnlockStar3 = true;
		}
	}

	public virtual void LockStarsLocal(int starsToLock)
	{
		LockStars(starsToLock);
	}
	
	/// <summary>
	/// Clears from the top down: 1 clears star 3, 2 clears stars 3 and 2, 3 clears all three; any
	/// other value does nothing.
	/// </summary>
	public static void LockStars(int starsToLock)
	{
		UnityEngine.Debug.Log("MISSION - LOCK STARS: " + starsToLock);
		
		if (starsToLock == 1)
		{
			com.UnlockStar3 = false;
		}
		else if (starsToLock == 2)
		{
			com.UnlockStar3 = false;
			com.UnlockStar2 = false;
		}
		else if (starsToLock == 3)
		{
			com.UnlockStar3 = false;
			com.UnlockStar2 = false;
			com.UnlockStar1 = false;
		}
	}

	public virtual void LocalRestart()
	{
		Restart();
	}
	
	/// <summary>
	/// Does nothing when InputGUI.com is null; LoadNewMissionPart and BackToMainMenu follow the
	/// same rule.
	/// </summary>
	public static void Restart()
	{
		UnityEngine.Debug.Log("MISSION: Restart()");
		if (InputGUI.com != null) InputGUI.com.ClickedRestartLevel();   
	}

	public virtual void LocalBackToMainMenu()
	{
		BackToMainMenu();
	}
	
	public static void BackToMainMenu()
	{
		UnityEngine.Debug.Log("MISSION: Back To Main Menu()");
		if (InputGUI.com != null) InputGUI.com.ClickedBackToMainMenu();   
	}

	public virtual void LocalLoadNewMissionPart(string levelToLoad)
	{
		LoadNewMissionPart(levelToLoad);
	}
	
	public static void LoadNewMissionPart(string levelToLoad)
	{
		UnityEngine.Debug.Log("MISSION: Loading New Level: " + levelToLoad);
		if (InputGUI.com != null) InputGUI.com.LoadNewMissionPart(levelToLoad);
	}
	
	/// <summary>
	/// The countdown runs only while a timer is assigned, time is left, the game is not paused, the
	/// dialog has ended and more than one second has passed since the level loaded; otherwise the
	/// display is hidden. Inside FixedUpdate, Time.deltaTime is the fixed step, and the last step
	/// can take the value slightly below zero.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (uiTimer != null && uiCountdown > 0 && InputGUI.paused == false && DialogUI.ended == true && Time.timeSinceLevelLoad > 1)
		{
			uiCountdown -= Time.deltaTime;
			uiTimer.text = DoTimer(uiCountdown);
			if (uiTimerGO != null) uiTimerGO.SetActive(true);
		}
		else
		{
			if (uiTimerGO != null) uiTimerGO.SetActive(false);
		}
	}
	
	/// <summary>
	/// Example: 125.7 gives Floor(2.095) = 2 and Floor(5.7) = 5, so the result is "Timer: 02m 05s".
	/// </summary>
	public virtual string DoTimer(float timer)
	{
		string textMinutes = "Timer: " + Mathf.Floor(timer / 60).ToString("00") + "m ";
		string textSeconds = Mathf.Floor(timer % 60).ToString("00") + "s";
		return textMinutes + textSeconds;
	}

	public virtual void SetTimerLocal(float val) { SetTimer(val); }
	/// <summary>
	/// Requires com to be set, that is, Awake has already run.
	/// </summary>
	public static void SetTimer(float val) { com.uiCountdown = val; }

	public virtual void LockCameraLocal()
	{
		LockCamera();
	}

	/// <summary>
	/// The flag is set even when no "Camera Button" with a Selectable exists; only the button's
	/// interactable state depends on finding it.
	/// </summary>
	public static void LockCamera()
	{
		lockCameraMode = true;
		if (GameObject.Find("Camera Button") != null && (UnityEngine.UI.Selectable) GameObject.Find("Camera Button").GetComponent(typeof(UnityEngine.UI.Selectable)) != null) 
		{
			var camButton = (UnityEngine.UI.Selectable) GameObject.Find("Camera Button").GetComponent(typeof(UnityEngine.UI.Selectable));
			camButton.interactable = false;
		}
	}

	public virtual void UnlockCameraLocal()
	{
		UnlockCamera();
	}

	public static void UnlockCamera()
	{
		lockCameraMode = false;
		if (GameObject.Find("Camera Button") != null && (UnityEngine.UI.Selectable) GameObject.Find("Camera Button").GetComponent(typeof(UnityEngine.UI.Selectable)) != null) 
		{
			var camButton = (UnityEngine.UI.Selectable) GameObject.Find("Camera Button").GetComponent(typeof(UnityEngine.UI.Selectable));
			camButton.interactable = true;
		}
	}

	/// <summary>
	/// Maps 0–4 to Chase, Manual, Cockpit, Tower and FlyBy; other values start nothing.
	/// </summary>
	public virtual void SetCameraModeLocal(int mode)
	{
		if (mode == 0) StartCoroutine(SetCameraMode(CameraMode.Chase));
		if (mode == 1) StartCoroutine(SetCameraMode(CameraMode.Manual));
		if (mode == 2) StartCoroutine(SetCameraMode(CameraMode.Cockpit));
		if (mode == 3) StartCoroutine(SetCameraMode(CameraMode.Tower));
		if (mode == 4) StartCoroutine(SetCameraMode(CameraMode.FlyBy));
	}

	public virtual void SetCameraModeLocal(CameraMode mode)
	{
		StartCoroutine(SetCameraMode(mode));
	}

	/// <summary>
	/// Waits one frame, then does nothing at all if CameraController.cc is null.
	/// </summary>
	public static IEnumerator SetCameraMode(CameraMode mode)
	{
		// using waitForFixedUpdate might interfere with input from bounds test
		yield return null;
	
		if (CameraController.cc != null)
		{
			if (mode == CameraMode.Manual) 
			{
				CameraController.cc.cameraMode = CameraMode.Manual;
				CameraController.cc.cam.nearClipPlane = 0.5f;
				
				// hide PlaneBody interior model
				if (PlaneBody.com != null && PlaneBody.com.parts.interiorGroup != null) PlaneBody.com.parts.interiorGroup.SetActive(false);
			}
			else if (mode == CameraMode.Cockpit) 
			{
				CameraController.cc.cameraMode = CameraMode.Cockpit;
				// After aligning the cockpit target with the plane's forward, the next lines clamp
				// its local pitch (0–360) so that (30,180) becomes 30 and [180,330) becomes 330,
				// which keeps the view within 30 degrees of level, and then zero its roll.
				CameraController.cc.targets.cockpit.forward = CameraController.cc.targets.target.forward;
				
				// keep looking forward
				if (CameraController.cc.targets.cockpit.localEulerAngles.x > 30 && CameraController.cc.targets.cockpit.localEulerAngles.x < 180)
					CameraController.cc.targets.cockpit.localEulerAngles = new Vector3(30, CameraController.cc.targets.cockpit.localEulerAngles.y, CameraController.cc.targets.cockpit.localEulerAngles.z);
				if (CameraController.cc.targets.cockpit.localEulerAngles.x < 330 && CameraController.cc.targets.cockpit.localEulerAngles.x >= 180)
					CameraController.cc.targets.cockpit.localEulerAngles = new Vector3(330, CameraController.cc.targets.cockpit.localEulerAngles.y, CameraController.cc.targets.cockpit.localEulerAngles.z);
				CameraController.cc.targets.cockpit.localEulerAngles = new Vector3(CameraController.cc.targets.cockpit.localEulerAngles.x, CameraController.cc.targets.cockpit.localEulerAngles.y, 0);
				
				// show PlaneBody interior model
				if (PlaneBody.com != null)
				{
					if (PlaneBody.com.parts.interiorGroup != null) PlaneBody.com.parts.interiorGroup.SetActive(true);
					
					// inside of the plane has a low pass filter
					if (PlaneBody.com.soundEffects.prop != null && PlaneBody.com.soundEffects.prop.lowPass != null) PlaneBody.com.soundEffects.prop.lowPass.enabled = true;
				}
			}
			else if (mode == CameraMode.Tower) 
			{
				// Tower and FlyBy turn the propeller low-pass filter off, while Manual and Chase
				// leave it as it was.
				CameraController.cc.cameraMode = CameraMode.Tower;
				CameraController.cc.cam.nearClipPlane = 0.5f;
				
				// hide PlaneBody interior model
				if (PlaneBody.com != null) 
				{
					if (PlaneBody.com.parts.interiorGroup != null) PlaneBody.com.parts.interiorGroup.SetActive(false);
					if (PlaneBody.com.soundEffects.prop != null && PlaneBody.com.soundEffects.prop.lowPass != null) PlaneBody.com.soundEffects.prop.lowPass.enabled = false;
				}
			}
			else if (mode == CameraMode.FlyBy) 
			{
				CameraController.cc.cameraMode = CameraMode.FlyBy;       // puts camera where flyby is
				CameraController.cc.transform.position = CameraController.cc.targets.flyByCamera.transform.position;   // sets camera to flyby position (without this, the camera starts at previous mode)
				
				// hide PlaneBody interior model
				if (PlaneBody.com != null && PlaneBody.com.parts.interiorGroup != null) PlaneBody.com.parts.interiorGroup.SetActive(false);
				if (PlaneBody.com != null && PlaneBody.com.soundEffects.prop != null && PlaneBody.com.soundEffects.prop.lowPass != null) PlaneBody.com.soundEffects.prop.lowPass.enabled = false;
			}
			else 
			{
				// Any mode not matched above is treated as Chase.
				CameraController.cc.cameraMode = CameraMode.Chase;
				CameraController.cc.cam.nearClipPlane = 0.5f;
				
				// hide PlaneBody interior model
				if (PlaneBody.com != null && PlaneBody.com.parts.interiorGroup != null) PlaneBody.com.parts.interiorGroup.SetActive(false);
			}
			
			// camera handling lights per plane script
			if (PlaneBody.com != null) PlaneBody.com.StrobeLensFlaresAndHandleLights();
			
			// reset camera mode
			CameraController.changeMode = 0;
		}
	}

	public virtual void SetPlanePositionLocal(Transform t)
	{
		SetPlanePosition(t);
	}

	/// <summary>
	/// Copies position and rotation only; the plane's velocity is left as it was.
	/// </summary>
	public static void SetPlanePosition(Transform t)
	{
		if (com != null && com.pb != null && t != null) 
		{
			com.pb.transform.position = t.position;
			com.pb.transform.rotation = t.rotation;
		}
	}

	public virtual void SetPlanePositionLocal(string s)
	{
		StartCoroutine(SetPlanePosition(s));
	}

	/// <summary>
	/// Does nothing when no object has the name s or the plane is not cached.
	/// </summary>
	public static IEnumerator SetPlanePosition(string s)
	{
		Transform t = null;
		if (GameObject.Find(s) != null) t = GameObject.Find(s).transform;
	
		if (com != null && com.pb != null && t != null) 
		{
			yield return new WaitForFixedUpdate();
			
            // The body is made kinematic while being moved and dynamic again afterwards.
            PlaneBody.com.gameObject.GetComponent<UnityEngine.Rigidbody>().isKinematic = true;

			UnityEngine.Debug.Log("Started!");
			
			// Adds the offset from FlightUnlimitedPlaneSizeTools.com, which must be set, plus 0.01
			// upward.
			com.pb.transform.position = t.position + FlightUnlimitedPlaneSizeTools.com.offset + new Vector3(0, 0.01f, 0);
			com.pb.transform.rotation = t.rotation;
			
			// stop plane motion and rotation momentum otherwise we would jump at game start location
			StopPlaneRigidbodies();
			
            PlaneBody.com.gameObject.GetComponent<UnityEngine.Rigidbody>().isKinematic = false;

			// start from rest
			com.pb.dynamics.throttle = 0;
	 		// BrakeToggleNow flips the brake, so it is called only when the brake is not already
	 		// on.
	 		if (InputGUI.com != null && !InputGUI.com.isBraking) InputGUI.com.BrakeToggleNow();
		}
	}

	/// <summary>
	/// Zeroes linear and angular velocity and puts to sleep every Rigidbody on the plane's own
	/// GameObject; child objects are not included.
	/// </summary>
	public static void StopPlaneRigidbodies()
	{
		if (PlaneBody.com != null) 
		{
			// stop plane motion
            PlaneBody.com.gameObject.GetComponent<UnityEngine.Rigidbody>().velocity = Vector3.zero;
            PlaneBody.com.gameObject.GetComponent<UnityEngine.Rigidbody>().angularVelocity = Vector3.zero;
            PlaneBody.com.gameObject.GetComponent<UnityEngine.Rigidbody>().Sleep();
			
			// stop rotation momentum
			Rigidbody[] rbs = PlaneBody.com.gameObject.GetComponents<Rigidbody>();
			// The first Rigidbody was already reset above and is reset again in this loop.
			if (rbs != null && rbs.Length > 0)
			{
				foreach(Rigidbody rb in rbs) 
				{
					rb.velocity = Vector3.zero;
					rb.angularVelocity = Vector3.zero;
					rb.Sleep();
				}
			}
		}
	}
}
