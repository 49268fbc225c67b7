/*
 * Acts as the flight scene's HUD and pause controller, reachable through the static com. Awake
 * records each menu panel's designed size and shrinks it to zero, and TransitionPanel later
 * animates panels between zero and that size on real time, so menus still move while
 * Time.timeScale is 0. Pausing, the map and calibration all set timeScale and the static paused
 * and showingMap flags. Update reads in-flight input only while none of these is active, and OnGUI
 * handles panels, the map and the calibration camera only while time is frozen. Start pauses with
 * the first calibration panel open, so a flight starts paused. Scene changes destroy or flag every
 * TileStream and then spawn the LoadLevel prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class InputGUI : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Awake; it points at whichever instance woke last.
	/// </summary>
	public static InputGUI com;
	/// <summary>
	/// Set by ClickedPause and cleared by ClickedResume and CalibrateAccelerometerNow; while true,
	/// Update skips all flight input, including the Escape check.
	/// </summary>
	public static bool paused;
	/// <summary>
	/// Set by ToggleMap; while true, Update does nothing and OnGUI drives the map instead.
	/// </summary>
	public static bool showingMap;
	/// <summary>
	/// Copied from eventsPanel.activeSelf at the start of every Update, paused or not.
	/// </summary>
	public static bool showingEvents;
	public PlaneBody pb;
	/// <summary>
	/// Read only in Update, where it shows a red STALLING label unless the camera label is showing.
	/// </summary>
	public bool isStalling;
	public RectTransform pausePanel;
	/// <summary>
	/// Each OriginalSizeDelta field keeps its panel's size from before Awake shrinks it to zero;
	/// GetOriginalSizeDelta maps a panel to its field, and the field stays zero if the panel is
	/// unassigned.
	/// </summary>
	Vector2 pausePanelOriginalSizeDelta = Vector2.zero;
	public RectTransform settingsPanel;
	Vector2 settingsPanelOriginalSizeDelta = Vector2.zero;
	public RectTransform calibrationPanel;
	Vector2 calibrationPanelOriginalSizeDelta = Vector2.zero;
	public RectTransform firstCalibrationPanel;
	Vector2 firstCalibrationPanelOriginalSizeDelta = Vector2.zero;
	public RectTransform inputKeysPanel;
	Vector2 inputKeysOriginalSizeDelta = Vector2.zero;
	public RectTransform endFlightPanel;
	Vector2 endFlightOriginalSizeDelta = Vector2.zero;
	public RectTransform confirmRestartPanel;
	Vector2 confirmRestartPanelOriginalSizeDelta = Vector2.zero;
	public RectTransform confirmEndFlightPanel;
	Vector2 confirmEndFlightPanelOriginalSizeDelta = Vector2.zero;
	public RectTransform statsPanel;
	Vector2 statsPanelOriginalSizeDelta = Vector2.zero;
	Vector2 graphicsOriginalSizeDelta = Vector2.zero;
	public RectTransform graphicsPanel;
	public GameObject mapGameObject;
	
	/// <summary>
	/// Scales panel growth to the pause panel's larger dimension per second and rotation to 90
	/// degrees per second; with an 800x600 pause panel and speed 3 that is 2400 units/s, so an
	/// 800-wide panel opens in about a third of a second.
	/// </summary>
	public float panelTransitionSpeed = 3f;
	
	public Sprite buttonOnImage;
	public Sprite buttonOffImage;
	/// <summary>
	/// Seconds the camera button keeps its on sprite, and how long the camera and brake inputs stay
	/// locked after a press.
	/// </summary>
	public float rolloverTime = 0.1f;
	
	public string infoText = string.Empty;
	public Text infoUIText;
	public Scrollbar throttleScrollbar;
	/// <summary>
	/// Set when the player drags the throttle bar, so the next Update skips writing the plane's
	/// throttle back into the bar; that Update then clears it.
	/// </summary>
	public bool skipThrottleLoop;
	public Button brakeButton;
	public Image brakeImage;
	public bool isBraking;
	public Button engineButton;
	public Image engineImage;
	public GameObject eventsPanel;
	public Button gearButton;
	public Image gearImage;
	public bool isGearOn;
	public Text gearText;
	public Button camButton;
	public Image camImage;
	/// <summary>
	/// True for one second after a camera press (ShowCameraLabel); it takes priority over the stall
	/// label.
	/// </summary>
	public bool showCamLabel;
	public Scrollbar flapsScrollbar;
	/// <summary>
	/// Set to 0.1 by the flap key methods and counted down in Update.
	/// </summary>
	public float flapsKeyTimeout;
	public Scrollbar rudderScrollbar;
	/// <summary>
	/// While above zero, Update holds off the automatic recentring of the rudder bar.
	/// </summary>
	public float rudderKeyTimeout;
	public Text cockpitSpeedText;
	public Text cockpitAltitudeText;
	public Text cockpitCompassText;
	public RectTransform cockpitCompassIcon;
	public Text cockpitHorizonText;
	public RectTransform cockpitHorizonGround;
	
	/// <summary>
	/// Seconds written to CameraController.uiPressed whenever the throttle, flaps or rudder bar is
	/// touched.
	/// </summary>
	public float pauseScrollingOnInteractionDuration = 0.5f;
	public bool useUIMPH = true;
	
	public Image blackBackground;
	
	/// <summary>
	/// Slider value in preferences; the axes get 0.1 added, so the default 0.75 gives a sensitivity
	/// of 0.85.
	/// </summary>
	public float userInputSensitivity = 0.75f;
	public bool userInputInvertYAxis;
	
	public Slider inputSensitivityButton;
	public Toggle inputInvertYAxisButton;
	
	public GUISkin cGUISkin;
	
	/// <summary>
	/// Filled in Awake with every cInputKeySetupUI in the scene; OnGUI refreshes their labels while
	/// paused.
	/// </summary>
	public cInputKeySetupUI[] inputKeyComponents = new cInputKeySetupUI[0];
	
	/// <summary>
	/// Real seconds between OnGUI calls, which happen per GUI event rather than once per frame; it
	/// drives mapButtonLockTimer while scaled time is frozen.
	/// </summary>
	public static float deltaTime;
	float lastTime;
	/// <summary>
	/// Set to 0.5 when Update opens the map, so OnGUI cannot treat that same Map key release as a
	/// request to close it.
	/// </summary>
	float mapButtonLockTimer;
	/// <summary>
	/// Together with useHardMotionCamOnce, lets OnGUI force the hard-motion camera once and then
	/// put the user's setting back.
	/// </summary>
	bool originalHardMotionSetting;
	bool useHardMotionCamOnce;
	
	/// <summary>
	/// Snapshot taken by PauseAudio and replayed by ResumeAudio.
	/// </summary>
	public PauseAudioClass[] pausedAudio;
	/// <summary>
	/// Guard that drops new screen changes while ChangeBetweenPauseScreens is still animating.
	/// </summary>
	public bool changingBetweenPauseScreens;
	
	/// <summary>
	/// Real-time clock used by TransitionPanel; as fields, these two are shared by every
	/// TransitionPanel running at the same time.
	/// </summary>
	float tpLastTime;
	float tpDeltaTime;
	/// <summary>
	/// Camera and brake input locks; a press is ignored while its lock is above zero, and a
	/// coroutine clears it after rolloverTime.
	/// </summary>
	float camTimeOut;
	float brakeTimeOut;

	/// <summary>
	/// Slider callback: the 0.1 floor keeps Aileron and Elevator responsive with the slider at 0,
	/// and the value is saved under the key that Start reads back.
	/// </summary>
	public virtual void SetInputSensitivity () {
		if(inputSensitivityButton != null) {
			Debug.Log("SET: " + inputSensitivityButton.value);
			userInputSensitivity = inputSensitivityButton.value;
			cInput.SetAxisSensitivity("Aileron", 0.1f + userInputSensitivity);
			cInput.SetAxisSensitivity("Elevator", 0.1f + userInputSensitivity);
			
			PlayerPrefs.SetFloat("userInputSensitivity", userInputSensitivity);
		}
	}
	
	/// <summary>
	/// Toggle callback; PlayerPrefs has no bool type, so the flag is stored as 0 or 1.
	/// </summary>
	public virtual void SetInputInvertYAxis () {
		if(inputInvertYAxisButton != null) {
			userInputInvertYAxis = inputInvertYAxisButton.isOn;
			PlayerPrefs.SetInt("userInputInvertYAxis", (inputInvertYAxisButton.isOn == false) ? 0 : 1);
		}
	}
	
	/// <summary>
	/// Static fields outlive scene loads, so Awake resets paused, showingMap, showingEvents and
	/// timeScale, since a previous scene may have left time frozen.
	/// </summary>
	public virtual void Awake () {
		com = this;
		
		showingEvents = false;
		
		paused = false;
		Time.timeScale = 1f;
		
		// Each panel is shrunk to zero after its size is recorded, so it starts hidden; OnGUI
		// deactivates zero-sized panels while paused.
		if(pausePanel != null) {
			pausePanelOriginalSizeDelta = pausePanel.sizeDelta;
			pausePanel.sizeDelta = Vector2.zero;
		}
		
		if (settingsPanel != null) {
			settingsPanelOriginalSizeDelta = settingsPanel.sizeDelta;
			settingsPanel.sizeDelta = Vector2.zero;
		}
		
		if (calibrationPanel != null) {
			calibrationPanelOriginalSizeDelta = calibrationPanel.sizeDelta;
			calibrationPanel.sizeDelta = Vector2.zero;
		}
		
		if (firstCalibrationPanel != null) {
			firstCalibrationPanelOriginalSizeDelta = firstCalibrationPanel.sizeDelta;
			firstCalibrationPanel.sizeDelta = Vector2.zero;
		}
		
		if (inputKeysPanel != null) {
			inputKeysOriginalSizeDelta = inputKeysPanel.sizeDelta;
			inputKeysPanel.sizeDelta = Vector2.zero;
		}
		
		if (endFlightPanel != null) {
			endFlightOriginalSizeDelta = endFlightPanel.sizeDelta;
			endFlightPanel.sizeDelta = Vector2.zero;
		}
		
		if (confirmRestartPanel != null) {
			confirmRestartPanelOriginalSizeDelta = confirmRestartPanel.sizeDelta;
			confirmRestartPanel.sizeDelta = Vector2.zero;
		}
		
		if (confirmEndFlightPanel != null) {
			confirmEndFlightPanelOriginalSizeDelta = confirmEndFlightPanel.sizeDelta;
			confirmEndFlightPanel.sizeDelta = Vector2.zero;
		}
		
		if (graphicsPanel != null) {
			graphicsOriginalSizeDelta = graphicsPanel.sizeDelta;
			graphicsPanel.sizeDelta = Vector2.zero;
		}
		
		if(statsPanel != null) {
			statsPanelOriginalSizeDelta = statsPanel.sizeDelta;
			statsPanel.sizeDelta = Vector2.zero;
		}
		
		
		
		// The black cover starts fully opaque and only goes away when FadeOutBlackBackground is
		// called.
		if(blackBackground != null)
			blackBackground.color = new Color(blackBackground.color.r, blackBackground.color.g, blackBackground.color.b, 1);
		
		
		
		if(mapGameObject)
			mapGameObject.SetActive(false);
		
		showingMap = false;
		
		if(firstCalibrationPanel != null)
			firstCalibrationPanel.gameObject.SetActive(false);
		
		// Found scene objects replace whatever was assigned in the inspector; an object that is
		// not found leaves the field unchanged.
		if(GameObject.FindObjectOfType(typeof(PlaneBody)) != null)
			pb = (PlaneBody) GameObject.FindObjectOfType(typeof(PlaneBody));
			
		if(GameObject.Find("Info Label") != null)
			infoUIText = (Text) GameObject.Find("Info Label").GetComponent(typeof(Text));
			
		if(GameObject.Find("Right Scrollbar - Throttle") != null)
			throttleScrollbar = (Scrollbar) GameObject.Find("Right Scrollbar - Throttle").GetComponent(typeof(Scrollbar));
		
		if(GameObject.Find("Engine Button") != null) {
			engineButton = (Button) GameObject.Find("Engine Button").GetComponent(typeof(Button));
			engineImage = (Image) GameObject.Find("Engine Button").GetComponent(typeof(Image));
		}
		
		if(GameObject.Find("Brake Button") != null) {
			brakeButton = (Button) GameObject.Find("Brake Button").GetComponent(typeof(Button));
			brakeImage = (Image) GameObject.Find("Brake Button").GetComponent(typeof(Image));
		}
		
		if(GameObject.Find("Gear Button") != null) {
			gearButton = (Button) GameObject.Find("Gear Button").GetComponent(typeof(Button));
			gearImage = (Image) GameObject.Find("Gear Button").GetComponent(typeof(Image));
			
			if(GameObject.Find("Gear Label") != null)
				gearText = (Text) GameObject.Find("Gear Label").GetComponent(typeof(Text));
		}
		
		if(GameObject.Find("Camera Button") != null) {
			camButton = (Button) GameObject.Find("Camera Button").GetComponent(typeof(Button));
			camImage = (Image) GameObject.Find("Camera Button").GetComponent(typeof(Image));
		}
		
		
		cGUI.cSkin = cGUISkin;
		// Collected once, so key setup widgets created later are not refreshed by OnGUI.
		inputKeyComponents = FindObjectsOfType(typeof(cInputKeySetupUI)) as cInputKeySetupUI[];
	}
	
	/// <summary>
	/// Coroutine. pb, its landingGear and the gear widgets are used without null checks, so a
	/// PlaneBody must be in the scene. Planes without gear get the gear button and label dimmed to
	/// 25% alpha.
	/// </summary>
	public virtual IEnumerator Start () {
		if(pb.landingGear.thisPlaneHasLandingGear) {
			if(pb.landingGear.landingGearOn) {
				gearImage.color = new Color(1,1,1,1);
				gearImage.sprite = buttonOnImage;
			} else {
				gearImage.color = new Color(1,1,1,1);
				gearImage.sprite = buttonOffImage;
			}
		} else {
			gearImage.color = new Color(1,1,1,0.25f);
			gearText.color = new Color(1,1,1,0.25f);
		}
		
		// The flaps bar is hidden only when both flap parts are missing.
		if(pb != null && pb.parts.flapl_part == null && pb.parts.flapr_part == null)
			flapsScrollbar.gameObject.SetActive(false);
		
		yield return null;
		
		// Every flight starts with the brakes on: angular drag goes straight to brakeStrength and
		// linear drag to 2,000,000; Update then moves the drag toward 9,000,000 below 5 mph or
		// clears it otherwise.
		if(pb != null && pb.dynamics != null && pb.dynamics.wheell != null && pb.dynamics.wheelr != null) {
			isBraking = true;
			
			pb.dynamics.wheell.angularDrag = pb.engine.brakeStrength;
			pb.dynamics.wheelr.angularDrag = pb.engine.brakeStrength;
			Debug.Log("Old Drag: " + pb.dynamics.wheell.drag);
			pb.dynamics.wheell.drag = 2000000;
			pb.dynamics.wheelr.drag = 2000000;
			Debug.Log("Brakes are on At Start!");
			brakeImage.sprite = buttonOnImage;
		}
		
		// Restores the saved sensitivity with the same 0.1 floor that SetInputSensitivity uses.
		if(PlayerPrefs.HasKey("userInputSensitivity")) {
			userInputSensitivity = PlayerPrefs.GetFloat("userInputSensitivity");
			if(inputSensitivityButton != null)
				inputSensitivityButton.value = userInputSensitivity;
			
			cInput.SetAxisSensitivity("Aileron", 0.1f + userInputSensitivity);
			cInput.SetAxisSensitivity("Elevator", 0.1f + userInputSensitivity);
		}
		
		// A missing invert key is written as 0, so later launches find it set.
		if(PlayerPrefs.HasKey("userInputInvertYAxis")) {
			if(PlayerPrefs.GetInt("userInputInvertYAxis") == 1) {
				userInputInvertYAxis = true;
				if(inputInvertYAxisButton != null)
					inputInvertYAxisButton.isOn = true;
			} else {
				userInputInvertYAxis = false;
				if(inputInvertYAxisButton != null)
					inputInvertYAxisButton.isOn = false;
			}
		} else {
			userInputInvertYAxis = false;
			if(inputInvertYAxisButton != null)
				inputInvertYAxisButton.isOn = false;
			PlayerPrefs.SetInt("userInputInvertYAxis", 0);
		}
		
		yield return null;
		
		// After a second frame, pauses with the first calibration panel instead of the main pause
		// panel.
		ClickedPause(true);
	}
	
	public virtual void FadeOutBlackBackground () {
		StartCoroutine(FadeOutBlackBackgroundCoroutine());
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so the 1 s delay does not run while paused; the cross-fade
	/// itself ignores time scale, lasts 1 s and fades alpha to 0.
	/// </summary>
	public virtual IEnumerator FadeOutBlackBackgroundCoroutine () {
		yield return new WaitForSeconds(1f);
		
		if(blackBackground != null)
			blackBackground.CrossFadeColor(new Color(1,1,1,0), 1, true, true);
	}
	
	public virtual void ToggleEventsPanel () {
		if(eventsPanel != null)
			eventsPanel.SetActive(eventsPanel.activeSelf == true ? false : true);
	}
	
	/// <summary>
	/// The real-time delta is taken on every call, and everything else runs only while timeScale is
	/// 0, because this is the only loop that still ticks the map and camera by hand.
	/// </summary>
	public virtual void OnGUI () {
		deltaTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		
		if(Time.timeScale == 0) {
			// Every panel field must be assigned here, since HideShowGameObjectBasedOnPanelSize
			// reads rt without a check.
			HideShowGameObjectBasedOnPanelSize(pausePanel);
			HideShowGameObjectBasedOnPanelSize(settingsPanel);
			HideShowGameObjectBasedOnPanelSize(calibrationPanel);
			HideShowGameObjectBasedOnPanelSize(firstCalibrationPanel);
			HideShowGameObjectBasedOnPanelSize(inputKeysPanel);
			HideShowGameObjectBasedOnPanelSize(endFlightPanel);
			HideShowGameObjectBasedOnPanelSize(confirmRestartPanel);
			HideShowGameObjectBasedOnPanelSize(confirmEndFlightPanel);
			HideShowGameObjectBasedOnPanelSize(graphicsPanel);
			HideShowGameObjectBasedOnPanelSize(statsPanel);
			
			if(inputKeyComponents != null && inputKeyComponents.Length > 0) {
				foreach(cInputKeySetupUI component in inputKeyComponents) {
					if(component != null) {
						component.UpdateButtonLabels();
					}
				}
			}
			
			// While the map is open, the map and animated water are stepped by hand from here each
			// GUI call.
			if(showingMap == true && Map.com != null) {
				Map.com.DoMap();
				
				if(FlightUnlimited_AnimateWater.com != null)
					FlightUnlimited_AnimateWater.com.Update();
				
				// Escape or the Map key closes the map only after the 0.5 s lock has run down on
				// real time.
				if(mapButtonLockTimer <= 0) {
					if(Input.GetKeyUp(KeyCode.Escape))
						ToggleMap(false);
					else if(cInput.GetButtonUp("Map"))
						ToggleMap(false);
				} else {
					mapButtonLockTimer -= deltaTime;
				}
			}
			
			// The first pass caches useHardMotionCam and forces it on, and every later pass
			// restores it, so the override lasts a single OnGUI call. useHardMotionCamOnce is
			// never cleared in this class, so this happens once per InputGUI instance.
			if(firstCalibrationPanel.gameObject.activeSelf && CameraController.cc != null) {
				// First calibration panel open
				if(useHardMotionCamOnce == false) {
					// Cache original setting and force the override
					originalHardMotionSetting = CameraController.cc.transitions.useHardMotionCam;
					CameraController.cc.transitions.useHardMotionCam = true;
					// Only override once
					useHardMotionCamOnce = true;
				} else {
					// Restore original setting
					CameraController.cc.transitions.useHardMotionCam = originalHardMotionSetting;
				}
				
				// Unity does not call FixedUpdate while timeScale is 0, so the camera is stepped
				// by hand to keep it moving behind the calibration panel.
				CameraController.cc.Update();
				CameraController.cc.FixedUpdate();
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless mapGameObject is assigned. Opening freezes time, enables the map camera
	/// and starts OnMapEntered on each tile stream by name; closing sets timeScale to 1, stops
	/// OnMapEntered and starts onUpdateTerrain. Both rely on the string names matching the
	/// TileStream coroutines.
	/// </summary>
	public virtual void ToggleMap ( bool turnOn  ) {
		if(mapGameObject != null) {
			if(turnOn == true) {
				if(Map.com != null && Map.com.cam != null)
					Map.com.cam.enabled = true;
				
				mapGameObject.SetActive(true);
				showingMap = true;
				Time.timeScale = 0;
				
				if(Map.com != null && Map.com.tileStreams != null && Map.com.tileStreams.Length > 0) {
					foreach(TileStream thisTileStream in Map.com.tileStreams) {
						if(thisTileStream != null) {
							thisTileStream.StartCoroutine("OnMapEntered");
						}
					}
				}
			}
			else {
				if(Map.com != null && Map.com.cam != null)
					Map.com.cam.enabled = false;
				
				mapGameObject.SetActive(false);
				showingMap = false;
				Time.timeScale = 1;
				
				if(Map.com != null && Map.com.tileStreams != null && Map.com.tileStreams.Length > 0) {
					foreach(TileStream thisTileStream in Map.com.tileStreams) {
						if(thisTileStream != null) {
							thisTileStream.StopCoroutine("OnMapEntered");
							thisTileStream.StartCoroutine("onUpdateTerrain");
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Opening from zero, the first non-zero step of TransitionPanel activates the panel on the
	/// next call; closing, reaching zero deactivates it. It is called only from OnGUI while time is
	/// frozen.
	/// </summary>
	public virtual void HideShowGameObjectBasedOnPanelSize ( RectTransform rt  ) {
		if(rt.sizeDelta == Vector2.zero && rt.gameObject.activeSelf) {
			rt.gameObject.SetActive(false);
		} else if (rt.sizeDelta != Vector2.zero && rt.gameObject.activeSelf == false) {
			rt.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Rebuilds the snapshot from every AudioSource in the scene, recording volume and whether each
	/// was playing, and pauses the ones that were playing.
	/// </summary>
	public virtual void PauseAudio () {
		AudioSource[] audio = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		
		if(audio != null && audio.Length > 0) {
			pausedAudio = new PauseAudioClass[audio.Length];
			
			for(int i = 0; i < audio.Length; i++) {
				pausedAudio[i] = new PauseAudioClass();
				
				if(audio[i] != null && pausedAudio[i] != null) {
					pausedAudio[i].audiosource = audio[i];
					
					if(audio[i].isPlaying == true) {
						pausedAudio[i].wasPlaying = true;
						audio[i].Pause();
					}
					
					pausedAudio[i].originalVolume = audio[i].volume;
				}
			}
		}
	}
	
	/// <summary>
	/// Only sources marked wasPlaying are restarted, with their recorded volume.
	/// </summary>
	public virtual void ResumeAudio () {
		if(pausedAudio != null && pausedAudio.Length > 0) {
			foreach(PauseAudioClass thisPausedAudio in pausedAudio) {
				if(thisPausedAudio != null && thisPausedAudio.audiosource != null && thisPausedAudio.wasPlaying) {
					thisPausedAudio.audiosource.volume = thisPausedAudio.originalVolume;
					thisPausedAudio.audiosource.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing if already paused. Both rotations are identity, so only the size animates, from
	/// zero up to the panel's original size.
	/// </summary>
	public virtual void ClickedPause ( bool doFirstCalibration  ) {
		if(paused == false) {
			paused = true;
			Time.timeScale = 0;
		
			PauseAudio();
			
			if(doFirstCalibration == true)
				StartCoroutine(TransitionPanel(firstCalibrationPanel, new Vector2(0,0), firstCalibrationPanelOriginalSizeDelta, firstCalibrationPanelOriginalSizeDelta, Quaternion.Euler(0,0,0), Quaternion.identity, panelTransitionSpeed));
			else
				StartCoroutine(TransitionPanel(pausePanel, new Vector2(0,0), pausePanelOriginalSizeDelta, pausePanelOriginalSizeDelta, Quaternion.Euler(0,0,0), Quaternion.identity, panelTransitionSpeed));
		}
	}
	
	/// <summary>
	/// Mirror of ClickedPause: restores time and audio, then shrinks the chosen panel to zero.
	/// </summary>
	public virtual void ClickedResume ( bool doFirstCalibration  ) {
		if(paused) {
			paused = false;
			Time.timeScale = 1f;
			
			ResumeAudio();
			
			if(doFirstCalibration == true)
				StartCoroutine(TransitionPanel(firstCalibrationPanel, firstCalibrationPanelOriginalSizeDelta, new Vector2(0,0), firstCalibrationPanelOriginalSizeDelta, Quaternion.identity, Quaternion.Euler(0,0,0), panelTransitionSpeed));
			else
				StartCoroutine(TransitionPanel(pausePanel, pausePanelOriginalSizeDelta, new Vector2(0,0), pausePanelOriginalSizeDelta, Quaternion.identity, Quaternion.Euler(0,0,0), panelTransitionSpeed));
			
		}
	}
	
	public virtual void EnableMapBounds () {
		if(MapBounds.com != null) {
			StartCoroutine(MapBounds.com.StartTracking());
		}
	}
	
	/// <summary>
	/// TileStream components that are not loading are destroyed now; the rest are flagged to
	/// destroy themselves once loading ends. LEVEL_TO_LOAD and LOAD_MISSION are left as they are.
	/// </summary>
	public virtual void ClickedRestartLevel () {
		TileStream[] tileStreams = FindObjectsOfType(typeof(TileStream)) as TileStream[];
		if(tileStreams != null && tileStreams.Length > 0) {
			foreach(TileStream thisTile in tileStreams) {
				if(thisTile != null) {
					if(thisTile.loadingResources == false) {
						Destroy(thisTile);
					} else {
						thisTile.destroyWhenResourcesAreLoaded = true;
					}
				}
			}
		}
		
		
		// Time must run again before LoadLevel is spawned, or the loader would start frozen.
		Time.timeScale = 1f;
		
		GameObject LoadLevelGameObject = (GameObject) Resources.Load("Load/LoadLevel");
		
		if(LoadLevelGameObject != null) {
			Instantiate(LoadLevelGameObject);
		}
	}
	
	/// <summary>
	/// Same tile cleanup as a restart; it also clears any pending mission and saves Main Menu as
	/// the level to load before spawning the loader.
	/// </summary>
	public virtual void ClickedBackToMainMenu () {
		TileStream[] tileStreams = FindObjectsOfType(typeof(TileStream)) as TileStream[];
		if(tileStreams != null && tileStreams.Length > 0) {
			foreach(TileStream thisTile in tileStreams) {
				if(thisTile != null) {
					if(thisTile.loadingResources == false) {
						Destroy(thisTile);
					} else {
						thisTile.destroyWhenResourcesAreLoaded = true;
					}
				}
			}
		}
		
		if(PlayerPrefs.HasKey("LOAD_MISSION"))
			PlayerPrefs.DeleteKey("LOAD_MISSION");
		PlayerPrefs.SetString("LEVEL_TO_LOAD", "Main Menu");
		PlayerPrefs.Save();
		
		Time.timeScale = 1f;
		
		GameObject LoadLevelGameObject = (GameObject) Resources.Load("Load/LoadLevel");
		
		if(LoadLevelGameObject != null) {
			Instantiate(LoadLevelGameObject);
		}
	}
	
	/// <summary>
	/// Like ClickedBackToMainMenu, but stores levelToLoad under LOAD_MISSION and leaves
	/// LEVEL_TO_LOAD unchanged.
	/// </summary>
	public virtual void LoadNewMissionPart ( string levelToLoad  ) {
		TileStream[] tileStreams = FindObjectsOfType(typeof(TileStream)) as TileStream[];
		if(tileStreams != null && tileStreams.Length > 0) {
			foreach(TileStream thisTile in tileStreams) {
				if(thisTile != null) {
					if(thisTile.loadingResources == false) {
						Destroy(thisTile);
					} else {
						thisTile.destroyWhenResourcesAreLoaded = true;
					}
				}
			}
		}
		
		if(PlayerPrefs.HasKey("LOAD_MISSION"))
			PlayerPrefs.DeleteKey("LOAD_MISSION");
		PlayerPrefs.SetString("LOAD_MISSION", levelToLoad);
		PlayerPrefs.Save();
		
		Time.timeScale = 1f;
		
		GameObject LoadLevelGameObject = (GameObject) Resources.Load("Load/LoadLevel");
		
		if(LoadLevelGameObject != null) {
			Instantiate(LoadLevelGameObject);
		}
	}
	
	/// <summary>
	/// UI button handlers below: each pair moves between two pause screens in both directions
	/// through ChangeBetweenPauseScreens.
	/// </summary>
	public virtual void _PauseTransitionMainMenuToSettings () {
		StartCoroutine(ChangeBetweenPauseScreens(pausePanel, settingsPanel));
	}
	
	public virtual void _PauseTransitionSettingsToMainMenu () {
		StartCoroutine(ChangeBetweenPauseScreens(settingsPanel, pausePanel));
	}
	
	public virtual void _PauseTransitionSettingsToCalibration () {
		StartCoroutine(ChangeBetweenPauseScreens(settingsPanel, calibrationPanel));
	}
	
	public virtual void _PauseTransitionCalibrationToSettings () {
		StartCoroutine(ChangeBetweenPauseScreens(calibrationPanel, settingsPanel));
	}
	
	public virtual void _PauseTransitionSettingsToInputKeys () {
		StartCoroutine(ChangeBetweenPauseScreens(settingsPanel, inputKeysPanel));
	}
	
	public virtual void _PauseTransitionInputKeysToSettings () {
		StartCoroutine(ChangeBetweenPauseScreens(inputKeysPanel, settingsPanel));
	}
	
	public virtual void _PauseTransitionMainMenuToEndFlight () {
		StartCoroutine(ChangeBetweenPauseScreens(pausePanel, endFlightPanel));
	}
	
	public virtual void _PauseTransitionEndFlightToMainMenu () {
		StartCoroutine(ChangeBetweenPauseScreens(endFlightPanel, pausePanel));
	}
	
	public virtual void _PauseTransitionEndFlightToConfirmRestart () {
		StartCoroutine(ChangeBetweenPauseScreens(endFlightPanel, confirmRestartPanel));
	}
	
	public virtual void _PauseTransitionConfirmRestartToEndFlight () {
		StartCoroutine(ChangeBetweenPauseScreens(confirmRestartPanel, endFlightPanel));
	}
	
	public virtual void _PauseTransitionEndFlightToConfirmEndFlight () {
		StartCoroutine(ChangeBetweenPauseScreens(endFlightPanel, confirmEndFlightPanel));
	}
	
	public virtual void _PauseTransitionConfirmEndFlightToEndFlight () {
		StartCoroutine(ChangeBetweenPauseScreens(confirmEndFlightPanel, endFlightPanel));
	}
	
	public virtual void _PauseTransitionSettingsToGraphics () {
		StartCoroutine(ChangeBetweenPauseScreens(settingsPanel, graphicsPanel));
	}
	
	public virtual void _PauseTransitionGraphicsToSettings () {
		StartCoroutine(ChangeBetweenPauseScreens(graphicsPanel, settingsPanel));
	}
	
	public virtual void _PauseTransitionMainMenuToStats () {
		StartCoroutine(ChangeBetweenPauseScreens(pausePanel, statsPanel));
	}
	
	public virtual void _PauseTransitionStatsToMainMenu () {
		StartCoroutine(ChangeBetweenPauseScreens(statsPanel, pausePanel));
	}
	
	/// <summary>
	/// A call made while another change is running exits at once, so a double click is dropped.
	/// Each nested yield waits for its TransitionPanel to finish, so the old panel fully shrinks
	/// before the new one starts growing.
	/// </summary>
	public virtual IEnumerator ChangeBetweenPauseScreens ( RectTransform currentPanel, RectTransform newPanel  ) {
		if(changingBetweenPauseScreens == false) {
			changingBetweenPauseScreens = true;
			
			Vector2 currentPanelOriginalSizeDelta = GetOriginalSizeDelta(currentPanel);
			Vector2 newPanelOriginalSizeDelta = GetOriginalSizeDelta(newPanel);
			
			yield return StartCoroutine(TransitionPanel(currentPanel, currentPanelOriginalSizeDelta, new Vector2(0,0), currentPanelOriginalSizeDelta, Quaternion.identity, Quaternion.Euler(0,0,0), panelTransitionSpeed));
			
			Debug.Log("Current Panel Faded out!");
			
			yield return StartCoroutine(TransitionPanel(newPanel, new Vector2(0,0), newPanelOriginalSizeDelta, newPanelOriginalSizeDelta, Quaternion.Euler(0,0,0), Quaternion.identity, panelTransitionSpeed));
			
			changingBetweenPauseScreens = false;
			
			Debug.Log("Finished Changing Between Pause Screens!");
		}
	}
	
	/// <summary>
	/// Matches the panel by reference. An unknown panel logs and returns zero, which makes a grow
	/// transition end at once because start already equals end.
	/// </summary>
	public virtual Vector2 GetOriginalSizeDelta ( RectTransform panel  ) {
		Vector2 returnValue = new Vector2();
		
		if(panel == pausePanel) {
			returnValue = pausePanelOriginalSizeDelta;
		} else if(panel == settingsPanel) {
			returnValue = settingsPanelOriginalSizeDelta;
		} else if(panel == calibrationPanel) {
			returnValue = calibrationPanelOriginalSizeDelta;
		} else if(panel == firstCalibrationPanel) {
			returnValue = firstCalibrationPanelOriginalSizeDelta;
		} else if(panel == inputKeysPanel) {
			returnValue = inputKeysOriginalSizeDelta;
		} else if(panel == endFlightPanel) {
			returnValue = endFlightOriginalSizeDelta;
		} else if(panel == confirmRestartPanel) {
			returnValue = confirmRestartPanelOriginalSizeDelta;
		} else if(panel == confirmEndFlightPanel) {
			returnValue = confirmEndFlightPanelOriginalSizeDelta;
		} else if(panel == graphicsPanel) {
			returnValue = graphicsOriginalSizeDelta;
		} else if (panel == statsPanel) {
			returnValue = statsPanelOriginalSizeDelta;
		} else {
			Debug.Log("INPUT GUI: Couldn't Find Original Size Delta!");
			returnValue = Vector2.zero;
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Runs on real time, so it works while timeScale is 0. The size rate comes from the pause
	/// panel's larger dimension whatever panel is moving, so every panel moves at the same absolute
	/// rate. MoveTowards lands exactly on the target, so the equality test in the loop ends it.
	/// </summary>
	public virtual IEnumerator TransitionPanel ( RectTransform panel, Vector2 start, Vector2 end, Vector2 original, Quaternion startRot, Quaternion endRot, float speed  ) {
		tpDeltaTime = 0;
		tpLastTime = Time.realtimeSinceStartup;
		
		panel.sizeDelta = start;
		panel.rotation = startRot;
		
			
		while(panel.sizeDelta != end || panel.rotation != endRot) {
			tpDeltaTime = Time.realtimeSinceStartup - tpLastTime;
			tpLastTime = Time.realtimeSinceStartup;
			panel.sizeDelta = Vector3.MoveTowards(panel.sizeDelta, end, tpDeltaTime * (Mathf.Max(pausePanelOriginalSizeDelta.x, pausePanelOriginalSizeDelta.y) * speed));
			panel.rotation = Quaternion.RotateTowards(panel.rotation, endRot, tpDeltaTime * (90 * speed));
			yield return null;
		}
		
		print("Finished TransitionPanel!");
	}
	
	/// <summary>
	/// Only the z component of the current acceleration becomes the offset, with x and y zeroed. If
	/// paused, it also resumes and shrinks calibrationPanel (not firstCalibrationPanel).
	/// </summary>
	public virtual void CalibrateAccelerometerNow () {
		if(pb != null) {
			pb.input.accelerometerOffset = new Vector3(0,0,Input.acceleration.z);
			Debug.Log("INPUT GUI - CALIBRATE ACCELEROMETER NOW: " + pb.input.accelerometerOffset);
		}
		
		if(paused) {
			paused = false;
			Time.timeScale = 1f;
			
			ResumeAudio();
			
			StartCoroutine(TransitionPanel(calibrationPanel, calibrationPanelOriginalSizeDelta, new Vector2(0,0), calibrationPanelOriginalSizeDelta, Quaternion.identity, Quaternion.Euler(0,0,0), panelTransitionSpeed));
		}
	}
	
	/// <summary>
	/// Resets cInput's bindings and writes sensitivity 0.9 and no inversion to the preferences, the
	/// fields and both widgets; the widgets have no null check.
	/// </summary>
	public virtual void ResetCInput () {
		cInput.ResetInputs();
		PlayerPrefs.SetFloat("userInputSensitivity", 0.9f);
		PlayerPrefs.SetInt("userInputInvertYAxis", 0);
		userInputSensitivity = 0.9f;
		userInputInvertYAxis = false;
		inputSensitivityButton.value = 0.9f;
		inputInvertYAxisButton.isOn = false;
	}
	
	public virtual void Update () {
		if(eventsPanel != null)
			showingEvents = eventsPanel.activeSelf;
		
		// Flight input only runs when not paused, with the map closed and Mission physics running.
		if (!paused && !showingMap && !Mission.physicsPaused) {
			if(Input.GetKeyUp(KeyCode.Escape))
				ClickedPause(false);
			
			if (showCamLabel && CameraController.cc != null) {
				// Label priority: the camera name for one second after a switch, then the stall
				// warning, otherwise blank.
				infoText = " <color=yellow>" + CameraController.cc.cameraMode.ToString() + " Camera</color>";
			} else if (isStalling) {
				infoText = " <color=red>STALLING</color>";
			} else {
				infoText = string.Empty;
			}
			infoUIText.text = infoText;
			
			if(throttleScrollbar != null && pb != null && !skipThrottleLoop) {
				// The bar spans 0 to 1 and throttle spans 0 to 2, so a throttle of 1.4 shows as
				// 0.7; SetThrottleFromScrollbar applies the reverse.
				throttleScrollbar.value = pb.dynamics.throttle / 2;
			} else if (skipThrottleLoop) {
				skipThrottleLoop = false;
			}
			
			if(cInput.GetButtonUp("Engine")) {
				IgniteEngine();
			}
			
			// Mission.lockCameraMode blocks the camera key but not the on-screen button.
			if(!Mission.lockCameraMode && cInput.GetButtonUp("Camera")) {
				CameraButtonPressed();
			}
			
			if (cInput.GetButtonUp("Brake")) {
				BrakeButtonPressed();
			}
			
			// Braking has two parts. Angular drag is applied at once with instant brakes or below
			// 5 mph. Otherwise it is lerped toward brakeStrength only while landed, and is zero in
			// the air. With brakeStrength 100, brakeStrengthTransition 2 and a 0.02 s frame, one
			// step from 0 gives 4.
			if(pb != null && pb.dynamics.wheell != null && pb.dynamics.wheelr != null) {
				if(isBraking) {
					if(pb.engine.useInstantBrakes == true || pb.metrics.mph < 5) {
						pb.dynamics.wheell.angularDrag = pb.engine.brakeStrength;
						pb.dynamics.wheelr.angularDrag = pb.engine.brakeStrength;
					} else {
						// Not currently using instant brakes and we're above 5 mph
						if(pb.dynamics.planeIsLanded == true) {
							// Below 50 the faster brakeStrengthTransition rate is used; from 50
							// upward the lerp slows to plain Time.deltaTime.
							if(pb.dynamics.wheell.angularDrag < 50) {
								pb.dynamics.wheell.angularDrag = Mathf.Lerp(pb.dynamics.wheell.angularDrag, pb.engine.brakeStrength, Time.deltaTime * pb.engine.brakeStrengthTransition);
								pb.dynamics.wheelr.angularDrag = pb.dynamics.wheell.angularDrag;
							} else {
								pb.dynamics.wheell.angularDrag = Mathf.Lerp(pb.dynamics.wheell.angularDrag, pb.engine.brakeStrength, Time.deltaTime);
								pb.dynamics.wheelr.angularDrag = pb.dynamics.wheell.angularDrag;
							}
						} else {
							pb.dynamics.wheell.angularDrag = 0;
							pb.dynamics.wheelr.angularDrag = 0;
						}
					}
				
					// Below 5 mph the linear drag climbs to 9,000,000 at 4,500,000 per second
					// (from 2,000,000 that takes about 1.6 s) while velocity bleeds off by 0.25
					// per second. Once it is full and speed is under 1 mph, velocity is zeroed.
					if(pb.metrics.mph < 5) {
						if(pb.dynamics.wheell.drag < 9000000) {
							pb.dynamics.wheell.drag = Mathf.MoveTowards(pb.dynamics.wheell.drag, 9000000, Time.deltaTime * (4500*1000));
							pb.dynamics.wheelr.drag = pb.dynamics.wheell.drag;
							pb.dynamics.rb.velocity = Vector3.MoveTowards(pb.dynamics.rb.velocity, Vector3.zero, 0.25f * Time.deltaTime);
						} else {
							if(pb.metrics.mph < 1) {
								pb.dynamics.rb.velocity = Vector3.zero;
							}
						}
					} else {
						pb.dynamics.wheell.drag = 0;
						pb.dynamics.wheelr.drag = 0;
					}
				} else if (isBraking == false) {
					pb.dynamics.wheell.angularDrag = 0;
					pb.dynamics.wheelr.angularDrag = 0;
					pb.dynamics.wheell.drag = 0;
					pb.dynamics.wheelr.drag = 0;
				}
			}
			
			// pb is used here and in GearButtonStatus without a null check.
			if(pb.landingGear.timeOut > 0) {
				pb.landingGear.timeOut = pb.landingGear.timeOut - Time.deltaTime;
			}
			
			GearButtonStatus();
			if(cInput.GetButtonUp("Gear")) {
				GearButtonPressed();
			}

			// Starts the 0.5 s lock before opening, because OnGUI runs during this same frame and
			// would otherwise see the same button release and close the map.
			if(cInput.GetButtonUp("Map")) {
				mapButtonLockTimer = 0.5f;
				ToggleMap(true);
			}
			
			if(pb != null) {
				// Cockpit labels are rounded where shown; the horizon ground counter-rotates by
				// the negated horizonGround angle.
				cockpitSpeedText.text = "Speed: " + Mathf.Round(pb.metrics.uiMPH) + " mph";
				cockpitAltitudeText.text = "Alt: " + Mathf.Round(pb.metrics.altitude) + " ft";
				cockpitCompassText.text = "Compass: " + pb.metrics.compass + " ° " + pb.metrics.compassCode;
				cockpitHorizonText.text = "Horizon: " + pb.metrics.horizon + " °";
				
				cockpitHorizonGround.localEulerAngles = new Vector3 (0, 0, pb.metrics.horizonGround * -1);
				cockpitCompassIcon.localEulerAngles = new Vector3(0, 0, pb.metrics.compass);
			}
			
			
			
			// Rudder auto-centre: once the key timeout has expired and the bar is within 0.4 to
			// 0.6, it slides to 0.5 at 0.25 per second (0.45 takes 0.2 s). Outside that band it
			// stays put.
			if(rudderKeyTimeout > 0) {
				rudderKeyTimeout = rudderKeyTimeout - Time.deltaTime;
			}
			
			if(rudderScrollbar != null)
			if(rudderKeyTimeout <= 0) {
				if(rudderScrollbar.value > 0.4f && rudderScrollbar.value < 0.6f) {
					rudderScrollbar.value = Mathf.MoveTowards(rudderScrollbar.value, 0.5f, Time.deltaTime * 0.25f);
				}
			}
			
			if(flapsKeyTimeout > 0) {
				flapsKeyTimeout = flapsKeyTimeout - Time.deltaTime;
			}
			
		}
	}
	
	/// <summary>
	/// The inverse of the Update mapping: a bar value of 0.5 gives throttle 1.0. skipThrottleLoop
	/// stops the next Update from writing the old throttle back into the bar.
	/// </summary>
	public virtual void SetThrottleFromScrollbar () {
		CameraController.uiPressed = pauseScrollingOnInteractionDuration;
			
		if (throttleScrollbar != null && pb != null) {
			pb.dynamics.throttle = throttleScrollbar.value * 2;
			skipThrottleLoop = true;
		}
	}
	
	/// <summary>
	/// Presses inside the lock are ignored. The mode change is requested through the static
	/// CameraController.changeMode. Restarting ShowCameraLabel by name means the one-second label
	/// counts from the latest press.
	/// </summary>
	public virtual void CameraButtonPressed () {
		if(camTimeOut <= 0) {
			camTimeOut = rolloverTime;
			
			CameraController.changeMode = 1;
			camImage.sprite = buttonOnImage;
			
			StartCoroutine(CameraTimeOut(rolloverTime));
			
			StopCoroutine("ShowCameraLabel");
			StartCoroutine("ShowCameraLabel");
		}
	}
	
	/// <summary>
	/// Scaled time, so a pause holds the button in its on state until play resumes.
	/// </summary>
	public virtual IEnumerator CameraTimeOut ( float time  ) {
		yield return new WaitForSeconds(time);
		camTimeOut = 0;
		camImage.sprite = buttonOffImage;
	}
	
	public virtual IEnumerator ShowCameraLabel () {
		showCamLabel = true;
		yield return new WaitForSeconds(1f);
		showCamLabel = false;
	}
	
	/// <summary>
	/// Toggles only when the last gear movement has finished (normalizedTime at least 1), the gear
	/// timeout has expired and the plane is airborne. Setting normalizedTime to 0 blocks further
	/// toggles until it climbs back to 1.
	/// </summary>
	public virtual void GearButtonPressed () {
		if (pb.landingGear.normalizedTime >= 1 && pb.landingGear.timeOut <= 0 && pb.dynamics.planeIsLanded == false) {
			pb.landingGear.normalizedTime = 0;
			pb.landingGear.landingGearOn = !pb.landingGear.landingGearOn;
			if (pb.landingGear.landingGearOn) {
				Debug.Log("Landing Gear is ON!");
				gearImage.sprite = buttonOnImage;
			} else if (!pb.landingGear.landingGearOn) {
				Debug.Log("Landing Gear is OFF!");
				gearImage.sprite = buttonOffImage;
			}
		}
	}
	
	/// <summary>
	/// Eases the gear icon and label toward full alpha when a toggle would be accepted, otherwise
	/// toward 25%. At a 0.02 s frame each call closes about 2% of the remaining gap.
	/// </summary>
	public virtual void GearButtonStatus () {
		if(pb.landingGear.thisPlaneHasLandingGear) {
			if(pb.landingGear.timeOut <= 0 && pb.dynamics.planeIsLanded == false) {
				gearImage.color = Color.Lerp(gearImage.color, new Color(1,1,1,1), Time.deltaTime);
				gearText.color = Color.Lerp(gearText.color, new Color(1,1,1,1), Time.deltaTime);
			} else {
				gearImage.color = Color.Lerp(gearImage.color, new Color(1,1,1,0.25f), Time.deltaTime);
				gearText.color = Color.Lerp(gearText.color, new Color(1,1,1,0.25f), Time.deltaTime);
			}
		}
	}
	/// <summary>
	/// Clears the lock so the toggle always happens; a BrakeTimeOut still pending from an earlier
	/// press will clear the new lock early.
	/// </summary>
	public virtual void BrakeToggleNow() {
		brakeTimeOut = 0;
		BrakeButtonPressed();
	}
	/// <summary>
	/// The lock is set to 1 but is cleared by BrakeTimeOut after rolloverTime. Engaging applies
	/// angular drag at once only with instant brakes or below 5 mph, leaving Update to ramp it
	/// otherwise. Releasing zeroes angular drag here, and the next Update zeroes linear drag.
	/// </summary>
	public virtual void BrakeButtonPressed () {
		if(brakeTimeOut <= 0) {
			brakeTimeOut = 1;
			if(isBraking == false) {
				isBraking = true;
				if(pb.engine.useInstantBrakes == true || pb.metrics.mph < 5) {
					pb.dynamics.wheell.angularDrag = pb.engine.brakeStrength;
					pb.dynamics.wheelr.angularDrag = pb.engine.brakeStrength;
				}
				Debug.Log("Brakes are on!");
				brakeImage.sprite = buttonOnImage;
			} else if (isBraking == true) {
				isBraking = false;
				pb.dynamics.wheell.angularDrag = 0f;
				pb.dynamics.wheelr.angularDrag = 0f;
				Debug.Log("Brakes are off!");
				brakeImage.sprite = buttonOffImage;
			}
			
			StartCoroutine(BrakeTimeOut(rolloverTime));
		}
	}
	
	public virtual IEnumerator BrakeTimeOut ( float time  ) {
		yield return new WaitForSeconds(time);
		brakeTimeOut = 0;
	}
	
	/// <summary>
	/// The mapping is inverted: bar value 1 gives flap angle 0 and 0 gives 0.5, so a value of 0.4
	/// gives 0.3.
	/// </summary>
	public virtual void SetFlapsFromScrollbar () {
		if (flapsScrollbar != null && pb != null) {
			print("Flaps: " + (0.5f - flapsScrollbar.value * 0.5f));
			CameraController.uiPressed = pauseScrollingOnInteractionDuration;
			pb.dynamics.flaps_angle_OnScrollbar = 0.5f - flapsScrollbar.value * 0.5f;
		}
	}
	
	/// <summary>
	/// Only the left flap part is checked. Each call moves the bar toward 0 by 0.5 per second of
	/// frame time and replays the motor sound.
	/// </summary>
	public virtual void MoveFlapsDownViaKeys () {
		if(pb != null && pb.parts.flapl_part != null) {
			flapsKeyTimeout = 0.1f;
			flapsScrollbar.value = Mathf.MoveTowards(flapsScrollbar.value, 0, Time.deltaTime * 0.5f);
			
			if(pb.soundEffects.motor.aSource != null)
				pb.soundEffects.motor.aSource.Play();
		}
	}
	
	public virtual void MoveFlapsUpViaKeys () {
		if(pb != null && pb.parts.flapl_part != null) {
			flapsKeyTimeout = 0.1f;
			flapsScrollbar.value = Mathf.MoveTowards(flapsScrollbar.value, 1.0f, Time.deltaTime * 0.5f);
			
			if(pb.soundEffects.motor.aSource != null)
				pb.soundEffects.motor.aSource.Play();
		}
	}
	
	/// <summary>
	/// The bar maps to a rudder angle from 0.25 at 0 through 0 at 0.5 to -0.25 at 1.
	/// </summary>
	public virtual void SetRudderFromScrollbar () {
		if (rudderScrollbar != null && pb != null) {
			print("RUDDER: " + (-0.25f + rudderScrollbar.value * 2 * 0.25f * -1));
			CameraController.uiPressed = pauseScrollingOnInteractionDuration;
			pb.dynamics.rudder_angle_OnScrollbar = (-0.25f + rudderScrollbar.value * 2 * 0.25f) * -1;
		}
	}
	
	/// <summary>
	/// Each call moves the bar 0.5 per second of frame time and holds off the Update recentring for
	/// 0.1 s; rudderScrollbar must be assigned.
	/// </summary>
	public virtual void MoveRudderLeftViaKeys () {
		rudderKeyTimeout = 0.1f;
		rudderScrollbar.value = Mathf.MoveTowards(rudderScrollbar.value, 0, Time.deltaTime * 0.5f);
	}
	
	public virtual void MoveRudderRightViaKeys () {
		rudderKeyTimeout = 0.1f;
		rudderScrollbar.value = Mathf.MoveTowards(rudderScrollbar.value, 1.0f, Time.deltaTime * 0.5f);
	}
	
	/// <summary>
	/// Ignition turns on only if it is off and the engine is OK. Every other case turns it off, and
	/// a broken engine also disables the button, which nothing in this class re-enables.
	/// </summary>
	public virtual void IgniteEngine () {
		if(pb != null) {
			if(pb.engine.ignitionOn == false && pb.engine.is_ok == true) {
				Debug.Log("Engine is ignited.");
				pb.engine.ignitionOn = true;
				engineImage.sprite = buttonOnImage;
				
				if(pb.soundEffects.ignite != null)
					pb.soundEffects.ignite.aSource.Play();
			} else {
				Debug.Log("Engine is NOT ignited.");
				pb.engine.ignitionOn = false;
				engineImage.sprite = buttonOffImage;
				
				if(pb.engine.is_ok != true)
					engineButton.interactable = false;
			}
		}
	}
	
	/// <summary>
	/// 0 damages the fuselage and plays propeller particles, 1 the left wing, 2 the right wing, and
	/// 3 all three with the flag set to true. Other values apply nothing, and the events panel is
	/// closed in every case.
	/// </summary>
	public virtual void TriggerPlaneFailure ( int failure  ) {
		if(PlaneBody.com != null) {
			if(failure == 0) {
				PlaneBody.com.ApplyDamage(PlaneBody.com.damage.fuselage, false);
				PlaneBody.com.DoPropellerParticleEffects();
			}
			else if(failure == 1)
				PlaneBody.com.ApplyDamage(PlaneBody.com.damage.leftWing, false);
			else if(failure == 2)
				PlaneBody.com.ApplyDamage(PlaneBody.com.damage.rightWing, false);
			else if(failure == 3) {
				PlaneBody.com.ApplyDamage(PlaneBody.com.damage.fuselage, true);
				PlaneBody.com.ApplyDamage(PlaneBody.com.damage.leftWing, true);
				PlaneBody.com.ApplyDamage(PlaneBody.com.damage.rightWing, true);
			}
		}
		
		eventsPanel.SetActive(false);
	}
}
