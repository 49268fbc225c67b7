/*
 * Drives one scene camera that follows the airplane in five modes: Chase, Manual, Cockpit, Tower
 * and FlyBy. Update advances the mode each time the static changeMode is 1 or more, then runs the
 * transition timer and the overlay fade. It also reads touch and button input and sets the field
 * of view. FixedUpdate moves the transform toward the current pivot and aims it, and LateUpdate
 * snaps it to the cockpit or pivot after other motion. Start must resolve the named scene objects
 * before the other methods use the targets, and the static cc and uiPressed are shared with
 * outside callers.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Only near clip plane and field of view are set on this camera; position and rotation go to
	/// this component's own transform.
	/// </summary>
	public Camera cam;
	[NonSerialized]
	public static CameraController cc ;
	[NonSerialized]
	public static int changeMode ;
	[NonSerialized]
	public static float uiPressed ;
	public CameraMode cameraMode;
	public ccTransitions transitions;
	public ccTargets targets;
	public ccTouches touches;
	public ccOverlay overlay;
	/// <summary>
	/// Reset to 0.5 on each zoom or pan input while a plane body is present.
	/// </summary>
	public float changingCamera;
	/// <summary>
	/// Pinch zoom is scaled by this and by Time.deltaTime, whereas desktop zoom uses
	/// desktopScrollMultiplier per axis unit with no time scaling.
	/// </summary>
	public float mobileZoomMultiplier;
	public float desktopScrollMultiplier;
	/// <summary>
	/// Defaults only; inspector-serialized values replace them when Unity deserializes the
	/// component.
	/// </summary>
	public CameraController()
	{
		this.cameraMode = CameraMode.Chase;
		this.changingCamera = 0.5f;
		this.mobileZoomMultiplier = 7.5f;
		this.desktopScrollMultiplier = 2.5f;
	}
	/// <summary>
	/// Clearing the target stops the per-mode positioning, aiming and pivot selection, but
	/// thePlaneBody is kept, so mode cycling and input handling still run.
	/// </summary>
	public static void Crash()
	{
		Debug.Log("CameraController Crash()");
		if (CameraController.cc != null)
			CameraController.cc.targets.target = null;
	}
	public virtual void Awake()
	{
		// Registers this instance as the shared one; a later Awake on another instance would
		// replace it.
		CameraController.cc = this;
		this.gameObject.name = "Camera Controller";
	}
	public virtual void Start()
	{
		// Central half of the screen, used in HandleTouches to start the touch hold timer; for
		// 1920x1080 this gives x 480, y 270, width 960, height 540 (integer division).
		this.touches.touchZone = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 4 * 2, Screen.height / 4 * 2);
		// Every named object below must exist when AIRPLANE exists, since .transform is read
		// straight off each Find result.
		if (GameObject.Find("AIRPLANE") != null)
		{
			if ((PlaneBody)GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody)) != null)
			{
				this.targets.thePlaneBody = (PlaneBody)GameObject.Find("AIRPLANE").GetComponent(typeof(PlaneBody));
				this.targets.target = this.targets.thePlaneBody.transform;
			}
			// The pivot starts at the chase origin to match the default Chase mode.
			this.targets.pivot = GameObject.Find("Camera (Chase Origin)").transform;
			this.targets.chaseOrigin = GameObject.Find("Camera (Chase Origin)").transform;
			this.targets.chaseManual = GameObject.Find("Camera (Chase)").transform;
			this.targets.cockpit = GameObject.Find("Camera (Cockpit)").transform;
			this.targets.cockpitFollow = GameObject.Find("1) 3D Model").transform;
			this.targets.planeMiddle = GameObject.Find("Camera (Plane Middle)").transform;
			this.targets.flyByCamera = GameObject.Find("Camera (Fly-By)").transform;
			// Starting exactly at the chase origin means the first FixedUpdate has no gap to
			// close.
			this.transform.position = this.targets.chaseOrigin.position;
			this.transform.rotation = this.targets.chaseOrigin.rotation;
		}
		CameraController.uiPressed = 0f;
		// The interior starts hidden because only Cockpit mode shows it; the fly-by reset distance
		// is copied from the plane's camera settings.
		if (PlaneBody.com != null)
		{
			if (PlaneBody.com.parts.interiorGroup != null)
				PlaneBody.com.parts.interiorGroup.SetActive(false);
			this.targets.flyByResetAtDistance = PlaneBody.com.cameraPositions.cameraFlyByResetAtDistance;
		}
	}
	public virtual void Update()
	{
		// All per-frame camera logic waits until DialogUI.ended is true.
		if (DialogUI.ended)
		{
			if (CameraController.uiPressed > 0f)
				CameraController.uiPressed -= Time.deltaTime;
			// The overlay fades in by raising countdown toward duration while flag is false, and
			// fades out by lowering it while flag is true; OnGUI flips flag and clamps countdown
			// at each end.
			if ((this.overlay.isActive && !this.overlay.flag) && this.overlay.countdown <= this.overlay.duration)
				this.overlay.countdown = this.overlay.countdown + Time.deltaTime;
			else if ((this.overlay.isActive && this.overlay.flag) && this.overlay.countdown > 0)
				this.overlay.countdown = this.overlay.countdown - Time.deltaTime;
			// With no plane body, the camera drifts backward at 15 world units per second for
			// endingZoomOut seconds.
			if (this.targets.thePlaneBody == null)
			{
				if (this.transitions.endingZoomOut > 0f)
				{
					this.transitions.endingZoomOut = this.transitions.endingZoomOut - Time.deltaTime;
					this.transform.Translate((-this.transform.forward * (15 * Time.deltaTime)), Space.World);
				}
			}
			else
			{
				// The cycle order is Chase, Manual, Cockpit, Tower, FlyBy and back to Chase; the
				// final else catches FlyBy.
				if (CameraController.changeMode >= 1)
				{
					if (this.cameraMode == CameraMode.Chase)
					{
						this.cameraMode = CameraMode.Manual;
						this.cam.nearClipPlane = 0.5f;
						if (PlaneBody.com != null && PlaneBody.com.parts.interiorGroup != null)
						{
							PlaneBody.com.parts.interiorGroup.SetActive(false);
						}
					}
					else if (this.cameraMode == CameraMode.Manual)
					{
						this.cameraMode = CameraMode.Cockpit;
						// Re-aims the cockpit view along the plane's heading, then limits pitch.
						// Unity gives 0 to 360 angles, so 45 becomes 30, 200 and 300 become 330,
						// and 10 or 350 stay. Roll is then zeroed.
						if (this.targets.target != null)
							this.targets.cockpit.forward = this.targets.target.forward;
						if (this.targets.cockpit.localEulerAngles.x > 30 && this.targets.cockpit.localEulerAngles.x < 180)
						{
							Vector3 clampedAngles = this.targets.cockpit.localEulerAngles;
							clampedAngles.x = 30f;
							this.targets.cockpit.localEulerAngles = clampedAngles;
						}
						else if (this.targets.cockpit.localEulerAngles.x < 330 && this.targets.cockpit.localEulerAngles.x >= 180)
						{
							Vector3 clampedAngles = this.targets.cockpit.localEulerAngles;
							clampedAngles.x = 330f;
							this.targets.cockpit.localEulerAngles = clampedAngles;
						}
						Vector3 levelAngles = this.targets.cockpit.localEulerAngles;
						levelAngles.z = 0f;
						this.targets.cockpit.localEulerAngles = levelAngles;
						// Entering Cockpit shows the interior and enables the propeller low-pass
						// filter; leaving for Tower or FlyBy disables both.
						if (PlaneBody.com != null)
						{
							if (PlaneBody.com.parts.interiorGroup != null)
								PlaneBody.com.parts.interiorGroup.SetActive(true);
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(PlaneBody.com.soundEffects.prop, null) && PlaneBody.com.soundEffects.prop.lowPass != null)
								PlaneBody.com.soundEffects.prop.lowPass.enabled = true;
						}
					}
					else if (this.cameraMode == CameraMode.Cockpit)
					{
						this.cameraMode = CameraMode.Tower;
						this.cam.nearClipPlane = 0.5f;
						if (PlaneBody.com != null)
						{
							if (PlaneBody.com.parts.interiorGroup != null)
							{
								PlaneBody.com.parts.interiorGroup.SetActive(false);
							}
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(PlaneBody.com.soundEffects.prop, null) && PlaneBody.com.soundEffects.prop.lowPass != null)
							{
								PlaneBody.com.soundEffects.prop.lowPass.enabled = false;
							}
						}
					}
					else if (this.cameraMode == CameraMode.Tower)
					{
						this.cameraMode = CameraMode.FlyBy;
						this.transform.position = this.targets.flyByCamera.transform.position;
						if (PlaneBody.com != null && PlaneBody.com.parts.interiorGroup != null)
						{
							PlaneBody.com.parts.interiorGroup.SetActive(false);
						}
						if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(PlaneBody.com.soundEffects.prop, null) && PlaneBody.com.soundEffects.prop.lowPass != null)
						{
							PlaneBody.com.soundEffects.prop.lowPass.enabled = false;
						}
					}
					else
					{
						this.cameraMode = CameraMode.Chase;
						this.cam.nearClipPlane = 0.5f;
						if (PlaneBody.com != null && PlaneBody.com.parts.interiorGroup != null)
							PlaneBody.com.parts.interiorGroup.SetActive(false);
					}
					// After any mode step the plane's lights are refreshed and the request is
					// cleared.
					if (PlaneBody.com != null)
						PlaneBody.com.StrobeLensFlaresAndHandleLights();
					CameraController.changeMode = 0;
				}
				// A new mode opens a 0.5 s transition window that FixedUpdate uses to pick
				// transition speeds; with useHardMotionCam the window is capped at 0.01 s.
				if (this.transitions.oldCameraMode != this.cameraMode)
				{
					this.transitions.oldCameraMode = this.cameraMode;
					this.transitions.changing = 0.5f;
				}
				if (this.transitions.changing > 0f)
					this.transitions.changing = this.transitions.changing - Time.deltaTime;
				else
					this.transitions.changing = 0;
				if (this.transitions.useHardMotionCam && this.transitions.changing > 0.01f)
					this.transitions.changing = 0.01f;
				// Picks the pivot the camera moves toward for the current mode. Entering Manual or
				// Cockpit restarts the overlay fade-in only on the first frame the pivot switches
				// to them.
				if (this.targets.target != null)
				{
					if (this.cameraMode == CameraMode.Chase)
					{
						this.overlay.isActive = false;
						this.targets.pivot = this.targets.chaseOrigin;
					}
					else if (this.cameraMode == CameraMode.Manual)
					{
						if (this.targets.pivot != this.targets.chaseManual)
						{
							this.overlay.flag = false;
							this.overlay.countdown = 0;
							this.overlay.isActive = true;
						}
						this.targets.pivot = this.targets.chaseManual;
					}
					else if (this.cameraMode == CameraMode.Cockpit)
					{
						if (this.targets.pivot != this.targets.cockpit)
						{
							this.overlay.flag = false;
							this.overlay.countdown = 0;
							this.overlay.isActive = true;
						}
						this.targets.pivot = this.targets.cockpit;
					}
					else if (this.cameraMode == CameraMode.Tower)
					{
						this.overlay.isActive = false;
						this.targets.pivot = ControlTowerCam.pivot;
					}
					else if (this.cameraMode == CameraMode.FlyBy)
					{
						this.overlay.isActive = false;
						this.targets.pivot = this.targets.flyByCamera;
					}
				}
				// Chase mode takes no touch or button camera input; in other modes hasTouched
				// decays back to 0 while no finger is down.
				if ((this.cameraMode == CameraMode.Manual || this.cameraMode == CameraMode.Tower || this.cameraMode == CameraMode.Cockpit) || this.cameraMode == CameraMode.FlyBy)
				{
					this.touches.count = Input.touchCount;
					if ((((this.cameraMode == CameraMode.Chase || this.cameraMode == CameraMode.Manual) || this.cameraMode == CameraMode.Cockpit) || this.cameraMode == CameraMode.Tower) || this.cameraMode == CameraMode.FlyBy)
					{
						if (this.touches.count > 0)
						{
							if (!InputGUI.showingEvents)
								this.HandleTouches();
						}
						else if (this.touches.count == 0)
						{
							if (this.touches.hasTouched > 0f)
								this.touches.hasTouched = this.touches.hasTouched - Time.deltaTime;
							else
								this.touches.hasTouched = 0;
						}
					}
					if ((((this.cameraMode == CameraMode.Chase || this.cameraMode == CameraMode.Manual) || this.cameraMode == CameraMode.Cockpit) || this.cameraMode == CameraMode.Tower) || this.cameraMode == CameraMode.FlyBy)
					{
						if (!InputGUI.showingEvents)
							this.HandleButtonControls();
					}
				}
				// Tower and FlyBy use the stored tower FOV and Manual uses the manual FOV. Chase
				// and Cockpit return to 60 at 10 degrees per second (80 to 60 takes 2 s), or snap
				// there under hard motion.
				if (this.cameraMode == CameraMode.Tower || this.cameraMode == CameraMode.FlyBy)
					this.cam.fieldOfView = this.targets.towerCameraFOV;
				else if (this.cameraMode != CameraMode.Manual)
				{
					if (!this.transitions.useHardMotionCam)
						this.cam.fieldOfView = Mathf.MoveTowards(this.cam.fieldOfView, 60, (10 * Time.deltaTime));
					else
						this.cam.fieldOfView = 60;
				}
				else
					this.cam.fieldOfView = this.targets.manualCameraFOV;
			}
		}
	}
	public virtual void FixedUpdate()
	{
		// Nothing is moved or aimed without a plane body.
		if (this.targets.thePlaneBody == null)
			return ;
		if ((this.cameraMode == CameraMode.Chase || this.cameraMode == CameraMode.Manual || this.cameraMode == CameraMode.Tower) && this.targets.target != null)
		{
			// Hard motion snaps to the pivot, except in Manual outside a transition, where it
			// closes 25 × dt of the gap. Soft motion closes speed × dt of the gap each step: a
			// speed of 5 and a step of 0.02 s closes 10%.
			if ((this.cameraMode != CameraMode.Manual && this.transitions.useHardMotionCam) || (this.transitions.changing > 0f && this.cameraMode == CameraMode.Manual && this.transitions.useHardMotionCam))
				this.transform.position = this.targets.pivot.position;
			else if (this.transitions.useHardMotionCam)
				this.transform.position = this.transform.position + ((this.targets.pivot.position - this.transform.position) * 25 * Time.deltaTime);
			else
				this.transform.position = this.transform.position + ((this.targets.pivot.position - this.transform.position) * (this.transitions.changing > 0f ? this.transitions.changeToChaseSpeed : this.transitions.chaseSpeed) * Time.deltaTime);
		}
		else if (this.cameraMode == CameraMode.Cockpit && this.targets.target != null)
		{
			// Cockpit eases toward its pivot during the transition window, then locks onto the
			// cockpit position.
			if (this.transitions.changing > 0f)
				this.transform.position = this.transform.position + ((this.targets.pivot.position - this.transform.position) * this.transitions.changeToCockpitSpeed * Time.deltaTime);
			else
				this.transform.position = this.targets.cockpit.position;
		}
		// Tower aims at the target's origin, while Chase, Manual and FlyBy aim at the plane middle
		// marker.
		if (this.cameraMode == CameraMode.Tower && this.targets.target != null)
			this.transform.LookAt(this.targets.target.transform.position + (this.targets.target.forward * 0f));
		else if (this.cameraMode == CameraMode.Chase || this.cameraMode == CameraMode.Manual || this.cameraMode == CameraMode.FlyBy)
		{
			if (this.targets.target != null)
				this.transform.LookAt(this.targets.planeMiddle.transform.position + (this.targets.target.forward * 0f));
		}
		// FlyBy is never moved by FixedUpdate, so the camera holds its spot and only turns; past
		// flyByResetAtDistance it jumps back to the fly-by point.
		if (this.cameraMode == CameraMode.FlyBy)
		{
			this.targets.flyByCurrentDistance = Vector3.Distance(this.cam.transform.position, this.targets.planeMiddle.transform.position);
			if (this.targets.flyByCurrentDistance > this.targets.flyByResetAtDistance)
				this.transform.position = this.targets.flyByCamera.transform.position;
		}
	}
	public virtual void LateUpdate()
	{
		// Copying the cockpit pose after all Update and FixedUpdate motion keeps the cockpit view
		// from trailing the plane by a step.
		if (this.targets.thePlaneBody != null && this.targets.cockpit != null && this.cameraMode == CameraMode.Cockpit)
		{
			this.transform.position = this.targets.cockpit.position;
			this.transform.rotation = this.targets.cockpit.rotation;
		}
		// Same snap condition as in FixedUpdate, repeated late in the frame so the hard-motion
		// camera sits exactly on the pivot.
		if ((this.cameraMode != CameraMode.Manual && this.transitions.useHardMotionCam && this.targets.pivot != null) || (this.transitions.changing > 0 && this.cameraMode == CameraMode.Manual && this.transitions.useHardMotionCam && this.targets.pivot != null))
			this.transform.position = this.targets.pivot.position;
	}
	public virtual void HandleTouches()
	{
		// In Cockpit, a tap with tapCount 3 inside the centre ninth of the screen re-aims the view
		// forward with the same pitch clamp and roll reset used on entering the mode.
		if (this.cameraMode == CameraMode.Cockpit)
		{
			int i = 0;
			Touch[] touches = Input.touches;
			for ( ; i < touches.Length; i++)
			{
				if (touches[i].tapCount == 3)
				{
					if (touches[i].position.x > Screen.width * 0.33f)
					{
						if (touches[i].position.x < Screen.width * 0.66f)
						{
							if (touches[i].position.y > Screen.height * 0.33f)
							{
								if (touches[i].position.y < Screen.height * 0.66f)
								{
									Debug.Log("Double Tap Cockpit");
									Debug.Log(touches[i].position);
									if (this.targets.target != null)
										this.targets.cockpit.forward = this.targets.target.forward;
									if (this.targets.cockpit.localEulerAngles.x > 30 && this.targets.cockpit.localEulerAngles.x < 180)
									{
										Vector3 clampedAngles = this.targets.cockpit.localEulerAngles;
										clampedAngles.x = 30f;
										this.targets.cockpit.localEulerAngles = clampedAngles;
									}
									else if (this.targets.cockpit.localEulerAngles.x < 330 && this.targets.cockpit.localEulerAngles.x >= 180)
									{
										Vector3 clampedAngles = this.targets.cockpit.localEulerAngles;
										clampedAngles.x = 330f;
										this.targets.cockpit.localEulerAngles = clampedAngles;
									}
									Vector3 levelAngles = this.targets.cockpit.localEulerAngles;
									levelAngles.z = 0f;
									this.targets.cockpit.localEulerAngles = levelAngles;
								}
							}
						}
					}
				}
			}
		}
		// In the editor the touch zone is rebuilt from the current screen size on every call.
		if (Application.isEditor)
			this.touches.touchZone = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 4 * 2, Screen.height / 4 * 2);
		// While the first touch stays in the zone, hasTouched grows by dt up to 1. Panning needs
		// more than 0.25 s, so at 60 fps about 16 frames of holding pass before drag input moves
		// the view.
		if (this.touches.touchZone.Contains(Input.GetTouch(0).position))
			if (this.touches.hasTouched < 1)
				this.touches.hasTouched = this.touches.hasTouched + Time.deltaTime;
			else
				this.touches.hasTouched = 1;
		// Pinch zoom: spreading fingers gives a positive delta, which lowers the field of view and
		// zooms in. The result is clamped to 25 to 80 and stored per mode.
		if (this.touches.count == 2 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved))
		{
			//Set Moving Camera
			if (this.targets.thePlaneBody != null)
				this.changingCamera = 0.5f;
			//Pinch/Zoom
			this.touches.curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
			// The previous finger spacing is rebuilt by subtracting each touch's deltaPosition
			// from its current position.
			this.touches.prevDist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
			this.touches.touchDelta = this.touches.curDist.magnitude - this.touches.prevDist.magnitude;
			// The clamp to ±1 bounds the zoom each frame, so a fast pinch of 40 px changes the
			// field of view no more than a 1 px pinch.
			this.touches.touchDelta = Mathf.Clamp(this.touches.touchDelta, -1, 1);
			if (this.cameraMode == CameraMode.Tower)
			{
				this.cam.fieldOfView = Mathf.Clamp((this.cam.fieldOfView - (this.touches.pinchSpeed * this.touches.touchDelta * (this.mobileZoomMultiplier * Time.deltaTime))), 25, 80);
				this.targets.towerCameraFOV = this.cam.fieldOfView;
			}
			else
			{
				this.cam.fieldOfView = Mathf.Clamp((this.cam.fieldOfView - (this.touches.pinchSpeed * this.touches.touchDelta * (this.mobileZoomMultiplier * Time.deltaTime))), 25, 80);
				this.targets.manualCameraFOV = this.cam.fieldOfView;
			}
		}
		else if (this.touches.hasTouched > 0.25f && this.cameraMode == CameraMode.Manual && CameraController.uiPressed <= 0)
		{
			//Set Moving Camera
			if (this.targets.thePlaneBody != null)
				this.changingCamera = 0.5f;
			//Pan
			if (this.touches.count == 1)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					// Manual pan orbits the manual camera point around the plane middle about the
					// plane's down axis using horizontal drag. Vertical drag changes its local
					// height, and both are scaled by sensitivity and dt.
					this.touches.touchDeltaPosition = Input.GetTouch(0).deltaPosition;
					this.targets.chaseManual.RotateAround(this.targets.planeMiddle.position, -this.targets.planeMiddle.up, ((-this.touches.touchDeltaPosition.x * this.touches.xSensitivity) * Time.deltaTime));
					float newHeight = this.targets.chaseManual.localPosition.y + (-this.touches.touchDeltaPosition.y * this.touches.ySensitivity * Time.deltaTime);
					Vector3 manualPosition = this.targets.chaseManual.localPosition;
					manualPosition.y = newHeight;
					this.targets.chaseManual.localPosition = manualPosition;
				}
			}
		}
		// Cockpit touch look turns 0.5 degrees per pixel of drag, with no time or sensitivity
		// scaling, so a 20 px drag turns 10 degrees; yaw is about the plane's down axis, pitch
		// about the cockpit's right axis.
		if (this.touches.hasTouched > 0.25f)
		{
			if (this.cameraMode == CameraMode.Cockpit)
			{
				if (CameraController.uiPressed <= 0)
				{
					//Set Moving Camera
					if (this.targets.thePlaneBody != null)
						this.changingCamera = 0.5f;
					//Pan
					if (this.touches.count == 1)
					{
						if (Input.GetTouch(0).phase == TouchPhase.Moved)
						{
							this.touches.touchDeltaPosition = Input.GetTouch(0).deltaPosition;
							this.targets.cockpit.RotateAround(this.targets.cockpit.position, -this.targets.planeMiddle.up, ((-this.touches.touchDeltaPosition.x * 0.5f)));
							this.targets.cockpit.RotateAround(this.targets.cockpit.position, this.targets.cockpit.right, ((-this.touches.touchDeltaPosition.y * 0.5f)));
							// The pitch clamp and roll reset run after every rotation so the look
							// direction stays within 30 degrees of level.
							if (this.targets.cockpit.localEulerAngles.x > 30 && this.targets.cockpit.localEulerAngles.x < 180)
							{
								Vector3 clampedAngles = this.targets.cockpit.localEulerAngles;
								clampedAngles.x = 30f;
								this.targets.cockpit.localEulerAngles = clampedAngles;
							}
							else if (this.targets.cockpit.localEulerAngles.x < 330 && this.targets.cockpit.localEulerAngles.x >= 180)
							{
								Vector3 clampedAngles = this.targets.cockpit.localEulerAngles;
								clampedAngles.x = 330f;
								this.targets.cockpit.localEulerAngles = clampedAngles;
							}
							Vector3 levelAngles = this.targets.cockpit.localEulerAngles;
							levelAngles.z = 0f;
							this.targets.cockpit.localEulerAngles = levelAngles;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Desktop controls read cInput axes; zoom moves the field of view by axis ×
	/// desktopScrollMultiplier each frame without dt, so an axis value of 1 changes it 2.5 degrees
	/// per frame.
	/// </summary>
	public virtual void HandleButtonControls()
	{
		if (cInput.GetAxis("Camera Zoom") != 0)
		{
			//Set Moving Camera
			if (this.targets.thePlaneBody != null)
				this.changingCamera = 0.5f;
			//Pinch/Zoom
			if (this.cameraMode == CameraMode.Tower)
			{
				this.cam.fieldOfView = Mathf.Clamp((this.cam.fieldOfView - (cInput.GetAxis("Camera Zoom") * this.desktopScrollMultiplier)), 25, 80);
				this.targets.towerCameraFOV = this.cam.fieldOfView;
			}
			else
			{
				this.cam.fieldOfView = Mathf.Clamp((this.cam.fieldOfView - (cInput.GetAxis("Camera Zoom") * this.desktopScrollMultiplier)), 25, 80);
				this.targets.manualCameraFOV = this.cam.fieldOfView;
			}
		}
		if (this.cameraMode == CameraMode.Manual)
		{
			if (CameraController.uiPressed <= 0)
			{
				if ((cInput.GetAxis("Camera Pan X") != 0 || cInput.GetAxis("Camera Pan Y") != 0))
				{
					//Set Moving Camera
					if (this.targets.thePlaneBody != null)
						this.changingCamera = 0.5f;
					//Pan
					if (cInput.GetAxis("Camera Pan X") != 0 || cInput.GetAxis("Camera Pan Y") != 0)
					{
						// The same orbit and height change as touch panning, but axis values are
						// not scaled by Time.deltaTime.
						this.touches.touchDeltaPosition = new Vector2(cInput.GetAxis("Camera Pan X"), cInput.GetAxis("Camera Pan Y"));
						this.targets.chaseManual.RotateAround(this.targets.planeMiddle.position, -this.targets.planeMiddle.up, ((-this.touches.touchDeltaPosition.x * this.touches.xSensitivity)));
						float newHeight = this.targets.chaseManual.localPosition.y + (-this.touches.touchDeltaPosition.y * this.touches.ySensitivity);
						Vector3 manualPosition = this.targets.chaseManual.localPosition;
						manualPosition.y = newHeight;
						this.targets.chaseManual.localPosition = manualPosition;
					}
				}
			}
		}
		if ((this.cameraMode == CameraMode.Cockpit && CameraController.uiPressed <= 0) && (cInput.GetAxis("Camera Pan X") != 0 || cInput.GetAxis("Camera Pan Y") != 0))
		{
			//Set Moving Camera
			if (this.targets.thePlaneBody != null)
				this.changingCamera = 0.5f;
			//Pan
			if (cInput.GetAxis("Camera Pan X") != 0 || cInput.GetAxis("Camera Pan Y") != 0)
			{
				// Cockpit axis look uses the sensitivity fields rather than the fixed 0.5 used for
				// touch, followed by the same pitch clamp and roll reset.
				this.touches.touchDeltaPosition = new Vector2(cInput.GetAxis("Camera Pan X"), cInput.GetAxis("Camera Pan Y"));
				this.targets.cockpit.RotateAround(this.targets.cockpit.position, -this.targets.planeMiddle.up, ((-this.touches.touchDeltaPosition.x * this.touches.xSensitivity)));
				this.targets.cockpit.RotateAround(this.targets.cockpit.position, this.targets.cockpit.right, ((-this.touches.touchDeltaPosition.y * this.touches.ySensitivity)));
				if (this.targets.cockpit.localEulerAngles.x > 30 && this.targets.cockpit.localEulerAngles.x < 180)
				{
					Vector3 clampedAngles = this.targets.cockpit.localEulerAngles;
					clampedAngles.x = 30f;
					this.targets.cockpit.localEulerAngles = clampedAngles;
				}
				else if (this.targets.cockpit.localEulerAngles.x < 330 && this.targets.cockpit.localEulerAngles.x >= 180)
				{
					Vector3 clampedAngles = this.targets.cockpit.localEulerAngles;
					clampedAngles.x = 330f;
					this.targets.cockpit.localEulerAngles = clampedAngles;
				}
				Vector3 levelAngles = this.targets.cockpit.localEulerAngles;
				levelAngles.z = 0f;
				this.targets.cockpit.localEulerAngles = levelAngles;
			}
		}
	}
	public virtual void OnGUI()
	{
		// The overlay is hidden while the map shows or while timeScale is 0.1 or less.
		if (((this.overlay.isActive && this.overlay.tex != null) && !InputGUI.showingMap) && !(Time.timeScale <= 0.1f))
		{
			// At full fade-in the overlay switches to fading out, and when the fade-out reaches 0
			// it turns itself off.
			if (!this.overlay.flag && this.overlay.countdown >= this.overlay.duration)
			{
				this.overlay.flag = true;
				this.overlay.countdown = this.overlay.duration;
			}
			if (this.overlay.flag && this.overlay.countdown <= 0)
			{
				this.overlay.flag = false;
				this.overlay.countdown = 0;
				this.overlay.isActive = false;
			}
			// Alpha follows the fade, for example countdown 0.5 over duration 2 gives 0.25.
			float mult = this.overlay.countdown / this.overlay.duration;
			Color overlayColor = GUI.color;
			overlayColor.a = mult;
			GUI.color = overlayColor;
			// Centered rectangle of half the screen size; 1920x1080 gives x 480, y 270, width 960,
			// height 540.
			GUI.DrawTexture(new Rect((Screen.width / 2) - (Screen.width / 2) / 2, (Screen.height / 2) - (Screen.height / 2) / 2, Screen.width / 2, Screen.height / 2), this.overlay.tex, ScaleMode.ScaleToFit, true, 0f);
			// Restoring full alpha keeps later GUI drawing in this pass opaque.
			Color resetColor = GUI.color;
			resetColor.a = 1f;
			GUI.color = resetColor;
		}
	}
}
