/*
 * Each test starts its own flight, boot or mission through the Play, Player and Host helpers, then
 * drives the game with scripted input strings such as "key", "click", "touch", "send" and "run".
 * Checks read scene state directly: plane dynamics, GUI text and the Player.Print dump,
 * PlayerPrefs, camera mode and found GameObjects, mostly through the static singletons
 * InputGUI.com, PlaneBody.com and CameraController.cc. Many tests reuse one take-off sequence (N,
 * B, Equals, then a run), and each ends with Play.NoErrors as its last check.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, played through the start as a player would.</summary>
public class JobTests
{
	/// <summary>
	/// Reads the text of the UI Text on the object found by name; the tests use it for labels they
	/// check more than once.
	/// </summary>
	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	/// <summary>
	/// The take-off sequence FlyThePlane checks step by step, which leaves the plane off the ground
	/// and above y 5, so callers start in the air.
	/// </summary>
	static PlaneBody TakeOff()
	{
		PlaneBody pb = Play.Fly();
		Play.Do("key N 2", "key B 2", "key Equals 45", "run 150");
		return pb;
	}

	[Fact]
	public void FlyThePlane()
	{
		PlaneBody pb = Play.Fly();
		Play.Do("key N 2", "key B 2", "key Equals 45");
		Assert.True(pb.dynamics.throttle > 0.7f);
		Play.Do("run 150");
		Assert.False(pb.dynamics.planeIsLanded);
		Assert.True(pb.transform.position.y > 5, "climbed: " + pb.transform.position);
		// Rotations and angles are captured before each key, so the following asserts need only a
		// change, in no given direction or amount.
		Quaternion aileron = pb.parts.aileronl_part.transform.localRotation, elevator = pb.parts.elevator_part.transform.localRotation;
		float roll = pb.transform.eulerAngles.z;
		Play.Do("key D 20");
		Assert.NotEqual(aileron, pb.parts.aileronl_part.transform.localRotation);
		Assert.NotEqual(roll, pb.transform.eulerAngles.z);
		float pitch = pb.transform.eulerAngles.x;
		Play.Do("key S 15");
		Assert.NotEqual(elevator, pb.parts.elevator_part.transform.localRotation);
		Assert.NotEqual(pitch, pb.transform.eulerAngles.x);
		float heading = pb.transform.eulerAngles.y;
		// Holding Q must push the rudder scrollbar below 0.5, and the extra run gives the heading
		// time to respond.
		Play.Do("key Q 30", "run 30");
		Assert.True(InputGUI.com.rudderScrollbar.value < 0.5f);
		Assert.NotEqual(heading, pb.transform.eulerAngles.y);
		// The flap check needs the flaps bar below 1 together with a positive flaps_angle, tying
		// the GUI bar to the dynamics.
		Play.Do("key LeftBracket 40", "run 30");
		Assert.True(InputGUI.com.flapsScrollbar.value < 1 && pb.dynamics.flaps_angle > 0);
		Play.Do("key Minus 30");
		Assert.True(pb.dynamics.throttle < 0.6f);
		Play.NoErrors();
	}

	[Fact]
	public void InstrumentsAndHud()
	{
		// The QUALITY=high option must map to quality level 3.
		PlaneBody pb = Play.Fly(Content.ToyLand, "QUALITY=high");
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		// Lifting a plane that has not taken off 60 units up makes it fall slowly enough that the
		// info label must read STALLING.
		pb.transform.position += Vector3.up * 60;
		Play.Do("run 10");
		Assert.Contains("STALLING", Text("Info Label"));
		Play.Do("key N 2", "key B 2", "key Equals 45", "run 150");
		string print = Player.Print();
		// The (?m) flag and \r?$ match each HUD line on its own, with or without a carriage return
		// before the line end.
		Assert.Matches(@"(?m)^text Speed Text: Speed: \d+ mph\r?$", print);
		// Altitude is rounded with Mathf.Round, so an altitude of 123.4 must appear as "Alt: 123
		// ft".
		Assert.Contains("text Altitude Text: Alt: " + Mathf.Round(pb.metrics.altitude) + " ft", print);
		Assert.Matches(@"(?m)^text Compass Text: Compass: \d+ ° (N|NE|E|SE|S|SW|W|NW)\r?$", print);
		Assert.Matches(@"(?m)^text Horizon Text: Horizon: \d+ °\r?$", print);
		// The throttle bar shows half the throttle, to 3 decimals: a throttle of 1.5, its cap in
		// Missions, puts the bar at 0.75.
		Assert.Equal(pb.dynamics.throttle / 2, InputGUI.com.throttleScrollbar.value, 3);
		// C switches camera and the info label names the new mode; after a further run of 200 the
		// label must no longer mention Camera.
		Play.Do("key C 1", "run 2");
		Assert.Contains("Manual Camera", Text("Info Label"));
		Play.Do("run 200");
		Assert.DoesNotContain("Camera", Text("Info Label"));
		// With no throttle input for a while the throttle text fades to alpha 0, and a short
		// Equals press must make it visible again.
		Assert.Equal(0, GameObject.Find("Right Scrollbar - Throttle Text").GetComponent<Text>().color.a, 2);
		Play.Do("key Equals 2", "run 5");
		Assert.True(GameObject.Find("Right Scrollbar - Throttle Text").GetComponent<Text>().color.a > 0);
		Play.NoErrors();
	}

	[Fact]
	public void LandingGear()
	{
		PlaneBody pb = Play.Fly();
		// Pressing G on the ground must leave the gear down; retraction is only checked once
		// airborne.
		Play.Do("key G 2", "run 5");
		Assert.True(pb.landingGear.landingGearOn);
		// Retracting in the air must play "Wheels In", disable the left wheel collider, switch the
		// gear button to its off sprite and hide the central landing spotlight.
		Play.Do("key N 2", "key B 2", "key Equals 45", "run 150", "key G 2", "run 100");
		Assert.False(pb.landingGear.landingGearOn);
		Assert.True(pb.landingGear.landingGearAnimation.IsPlaying("Wheels In"));
		Assert.False(pb.dynamics.wheell_part.GetComponent<Collider>().enabled);
		Assert.Same(InputGUI.com.buttonOffImage, InputGUI.com.gearImage.sprite);
		Assert.False(pb.lightsAndFlares.landingSpotlightCentral.activeSelf);
		// A second G press must restore gear, wheel collider and spotlight together.
		Play.Do("key G 2", "run 100");
		Assert.True(pb.landingGear.landingGearOn && pb.dynamics.wheell_part.GetComponent<Collider>().enabled);
		Assert.True(pb.lightsAndFlares.landingSpotlightCentral.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void Brakes()
	{
		PlaneBody pb = Play.Fly();
		// The plane spawns braking.
		Assert.True(InputGUI.com.isBraking);
		// With brakes on, N and throttle from Equals 20 must keep the plane under 5 mph.
		Play.Do("key N 2", "key Equals 20", "run 60");
		Assert.True(pb.metrics.mph < 5, "held at " + pb.metrics.mph);
		Play.Do("key B 2", "run 60");
		Assert.False(InputGUI.com.isBraking);
		Assert.True(pb.metrics.mph > 5, "rolling at " + pb.metrics.mph);
		float rolling = pb.metrics.mph;
		// Pressing N and B again must cut the speed to under half of rolling: from 20 mph it has
		// to fall below 10.
		Play.Do("key N 2", "key B 2", "run 150");
		Assert.True(pb.metrics.mph < rolling / 2, "braked from " + rolling + " to " + pb.metrics.mph);
		Play.NoErrors();
	}

	[Fact]
	public void GroundContact()
	{
		PlaneBody pb = Play.Fly();
		// At spawn all three ground-contact flags must agree that the plane sits on its wheels.
		Assert.True(pb.dynamics.planeIsLanded && pb.dynamics.anyWheelIsColliding && pb.dynamics.wheelfWE.colliding);
		Play.Do("key B 2");
		// Moving the plane 6 units up must clear every contact flag within a run of 10.
		pb.transform.position += Vector3.up * 6;
		Play.Do("run 10");
		Assert.False(pb.dynamics.planeIsLanded || pb.dynamics.anyWheelIsColliding);
		// Waits, one run at a time and for at most 150, until a wheel touches again.
		for (int i = 0; i < 150 && !pb.dynamics.anyWheelIsColliding; i++) Play.Do("run 1");
		int frames = 0;
		// Counts runs from touchdown until a Wheel Smoke clone appears; Assert.InRange is
		// inclusive, so 2 to 27 runs pass.
		for (; frames < 150 && !GameObject.Find("Wheel Smoke(Clone)"); frames++) Play.Do("run 1");
		Assert.InRange(frames, 2, 27);
		Play.Do("run 150");
		Assert.True(pb.dynamics.anyWheelIsColliding);
		Quaternion wheel = GameObject.Find("Wheel L Mesh").transform.localRotation;
		Play.Do("key N 2", "key Equals 20", "run 30");
		// The failure message lists speed, landed state, braking and position, the values that
		// decide whether the wheel can spin.
		Assert.True(pb.dynamics.wheell.angularVelocity.x != 0, "mph " + pb.metrics.mph + " landed " + pb.dynamics.planeIsLanded + " braking " + InputGUI.com.isBraking + " pos " + pb.transform.position);
		Assert.NotEqual(wheel, GameObject.Find("Wheel L Mesh").transform.localRotation);
		Play.NoErrors();
	}

	[Fact]
	public void DamageAndFailures()
	{
		PlaneBody pb = Play.Fly();
		// Failure 1 from the Events panel must disable the left aileron script and detach the left
		// wing group from its parent.
		Play.Do("click Events Button", "click Failure 1");
		Assert.False(pb.dynamics.aileronl_script.activeSelf);
		Assert.Null(pb.damage.leftWing.groupTransform.parent);
		// Failure 3 must stop the engine and grey out the engine button.
		Play.Do("click Events Button", "click Failure 3", "run 2");
		Assert.False(pb.engine.is_ok);
		Assert.False(InputGUI.com.engineButton.interactable);
		// Fuselage vertex 7 must no longer sit at (0.5, 0.5, 0.5), so some vertex displacement has
		// run on the fuselage mesh.
		Assert.NotEqual(new Vector3(0.5f, 0.5f, 0.5f), pb.damage.fuselage.partTransform.GetComponent<MeshFilter>().mesh.vertices[7]);
		Assert.Contains(pb.damage.damageMaterial, pb.damage.rightWing.partTransform.GetComponent<Renderer>().materials);
		Assert.NotNull(GameObject.Find("Wing Hit Sparks(Clone)"));
		// The sparks origin must lie on the plane's right side (local x above 0), matching the
		// damaged right wing.
		Assert.True(pb.transform.InverseTransformPoint(GameObject.Find("Wing Hit Sparks SFX - Origin").transform.position).x > 0);
		Play.NoErrors();
	}

	[Fact]
	public void CameraModes()
	{
		Play.Fly();
		var seen = new System.Collections.Generic.List<CameraMode>();
		// Five C presses must visit the modes in this fixed order, leaving the camera in Chase,
		// where the cycle wraps.
		for (int i = 0; i < 5; i++) { Play.Do("key C 1", "run 10"); seen.Add(CameraController.cc.cameraMode); }
		Assert.Equal(new[] { CameraMode.Manual, CameraMode.Cockpit, CameraMode.Tower, CameraMode.FlyBy, CameraMode.Chase }, seen);
		CameraController cc = CameraController.cc;
		// The sixth press wraps to Manual, where the Camera Overlay GUI must be drawn.
		Play.Do("key C 1", "run 40");
		Assert.Contains(Host.gui, g => g.Contains("Camera Overlay"));
		float fov = cc.cam.fieldOfView;
		// A two-finger touch spreading apart must narrow the field of view; a wheel input of 2
		// must then narrow it by exactly 5.
		Play.Do("touch 400 270 -20 0 560 270 20 0");
		Assert.True(cc.cam.fieldOfView < fov);
		fov = cc.cam.fieldOfView;
		Play.Do("wheel 2");
		Assert.Equal(fov - 5, cc.cam.fieldOfView, 3);
		Vector3 manual = cc.targets.chaseManual.localPosition;
		// Ten one-finger drags must move the manual chase target.
		for (int i = 0; i < 10; i++) Play.Do("touch 480 270 30 10");
		Assert.NotEqual(manual, cc.targets.chaseManual.localPosition);
		// Cockpit mode must show the interior, enable the propeller low-pass filter and hide the
		// red left nav light.
		Play.Do("key C 1", "run 10");
		Assert.True(PlaneBody.com.parts.interiorGroup.activeSelf && PlaneBody.com.soundEffects.prop.lowPass.enabled);
		Assert.False(PlaneBody.com.lightsAndFlares.redNavLightL.enabled);
		cc.targets.cockpit.localRotation = Quaternion.Euler(20, 40, 0);
		// With the cockpit turned to (20, 40, 0), a triple tap must reset it to within 1 degree of
		// identity.
		Play.Do("tap 480 270 3");
		Assert.True(Quaternion.Angle(Quaternion.identity, cc.targets.cockpit.localRotation) < 1);
		Play.Do("key Escape 1", "send InputGUI _PauseTransitionMainMenuToSettings", "run 60", "send InputGUI _PauseTransitionSettingsToInputKeys", "run 60");
		// Clicking the binding starts a cInput rebind; the next Tick stores the first key pressed,
		// Z, as the zoom-in key, which held after resume must bring the field of view below 30.
		Play.Do("click Camera Zoom In Primary", "key Z 1", "send InputGUI ClickedResume False", "run 5", "key Z 20");
		Assert.True(cc.cam.fieldOfView < 30);
		// Four presses from Cockpit end in Manual, so after Crash one more press and a tap must
		// still give Cockpit.
		for (int i = 0; i < 4; i++) Play.Do("key C 1", "run 10");
		CameraController.Crash();
		Play.Do("key C 1", "run 10", "tap 480 270 3");
		Assert.Equal(CameraMode.Cockpit, cc.cameraMode);
		Play.NoErrors();
		Play.Start("LOAD_MISSION=" + Content.Mission);
		Play.Do("click First Calibration OK", "run 60");
		// LockCameraLocal must stop C from changing the mission's Chase mode.
		Play.Do("send Mission LockCameraLocal", "key C 1", "run 10");
		Assert.Equal(CameraMode.Chase, CameraController.cc.cameraMode);
		// SetCameraModeLocal 3 must aim the camera at the control-tower pivot.
		Play.Do("send Mission SetCameraModeLocal 3", "run 10");
		Assert.Same(ControlTowerCam.pivot, CameraController.cc.targets.pivot);
		Play.NoErrors();
	}

	[Fact]
	public void PauseMenuAndSettings()
	{
		PlaneBody pb = TakeOff();
		Assert.True(pb.soundEffects.prop.aSource.isPlaying);
		// Escape must freeze time (timeScale 0) and stop the propeller sound.
		Play.Do("key Escape 1", "run 30");
		Assert.Equal(0, Time.timeScale);
		Assert.False(pb.soundEffects.prop.aSource.isPlaying);
		Assert.Contains("text Pause Panel Title", Player.Print());
		Play.Do("click Settings", "run 60");
		Assert.DoesNotContain("text Pause Panel Title", Player.Print());
		Assert.Contains("text Settings Panel Title", Player.Print());
		// Each pair clicks a button and then expects that panel title at the start of a printed
		// line; the walk ends back on Settings, which the next two asserts check.
		foreach (var (click, title) in new[] { ("Calibrate", "Calibration"), ("Calibration Back", "Settings"), ("Settings Back", "Pause"), ("Stats", "Stats"),
			("Stats Back", "Pause"), ("End Flight", "End Flight"), ("Restart Flight", "Confirm Restart"), ("Cancel Restart", "End Flight"),
			("Back To Main Menu", "Confirm End Flight"), ("Cancel End Flight", "End Flight"), ("End Flight Back", "Pause"), ("Settings", "Settings") })
		{
			Play.Do("click " + click, "run 60");
			Assert.Matches("(?m)^text " + title + " Panel Title", Player.Print());
		}
		Assert.False(InputGUI.com.pausePanel.gameObject.activeSelf);
		Assert.True(InputGUI.com.settingsPanel.gameObject.activeSelf);
		// The slider is set directly; clicking Invert Y must then save both the sensitivity and
		// the invert flag.
		InputGUI.com.inputSensitivityButton.value = 0.3f;
		Play.Do("click Invert Y Axis");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("userInputSensitivity"));
		Assert.Equal(1, PlayerPrefs.GetInt("userInputInvertYAxis"));
		Play.Do("send InputGUI ClickedResume False", "run 5");
		Assert.Equal(1, Time.timeScale);
		Assert.True(pb.soundEffects.prop.aSource.isPlaying);
		// Calibrating with the device tilted must store the tilt, so z -0.4 becomes the
		// accelerometer offset.
		Play.Do("tilt 0 0 -0.4", "send InputGUI CalibrateAccelerometerNow");
		Assert.Equal(-0.4f, pb.input.accelerometerOffset.z);
		// ResetCInput must restore the default sensitivity 0.9 and turn Y inversion off.
		Play.Do("send InputGUI ResetCInput");
		Assert.Equal(0.9f, InputGUI.com.userInputSensitivity);
		Assert.False(InputGUI.com.inputInvertYAxisButton.isOn);
		Play.NoErrors();
	}

	[Fact]
	public void Map()
	{
		PlaneBody pb = Play.Fly();
		Play.Do("key M 2", "run 30");
		// The lake offset is sampled after the map opens and compared 5 runs later, so the water
		// must keep animating while timeScale is 0.
		Vector2 water = GameObject.Find("Lake").GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
		Play.Do("run 5");
		Assert.Equal(0, Time.timeScale);
		// Inside a member named Map, the plain name Map means this method, so the class is reached
		// through global::.
		Assert.True(global::Map.com.cam.enabled && InputGUI.com.mapGameObject.activeSelf);
		// The map camera must follow the plane in x and z, as Map.DoMap sets them.
		Assert.Equal(pb.transform.position.x, global::Map.com.cam.transform.position.x, 3);
		Assert.Equal(pb.transform.position.z, global::Map.com.cam.transform.position.z, 3);
		// Open map tiles use the lod4 texture; after Escape they must return to lod1.
		Assert.Equal("tile_near_lod4", GameObject.Find("tile_near").GetComponent<Renderer>().material.mainTexture.name);
		Assert.NotEqual(water, GameObject.Find("Lake").GetComponent<Renderer>().material.GetTextureOffset("_MainTex"));
		Play.Do("key Escape 1", "run 30");
		Assert.Equal(1, Time.timeScale);
		Assert.False(global::Map.com.cam.enabled);
		Assert.Equal("tile_near_lod1", GameObject.Find("tile_near").GetComponent<Renderer>().material.mainTexture.name);
		Play.NoErrors();
	}

	[Fact]
	public void LoadingAndNavigation()
	{
		Player.Boot("LEVEL_TO_LOAD=Toy Land", "LEVEL_START_LOCATION=LAKE");
		var loader = Object.FindObjectOfType<FlightUnlimitedLevelLoader>();
		var stages = new System.Collections.Generic.SortedSet<int>();
		string loading = "";
		// Polls until the loader is gone or 400 steps pass, recording each stage and the
		// description shown at stage 1; exactly stages 0, 1 and 8 must be seen.
		for (int i = 0; i < 400 && loader; i++) { stages.Add(loader.stage); if (loader.stage == 1) loading = loader.stageDescription; Host.Step(1); }
		Assert.Equal(new[] { 0, 1, 8 }, stages);
		Assert.Contains("Loading Toy Land...", loading);
		Assert.Equal(Content.ToyLand, Host.loadedScene);
		Play.Do("click First Calibration OK", "run 60");
		Assert.True(PlaneBody.com.engine.is_ok, "the LAKE start is on land");
		Vector3 start = GameObject.Find("Start LAKE").transform.position;
		// The plane spawns at the start marker plus the size tool's offset, with y a further 0.01
		// higher, checked to 1 decimal.
		Assert.Equal(start.x + FlightUnlimitedPlaneSizeTools.com.offset.x, PlaneBody.com.transform.position.x, 2);
		Assert.Equal(start.y + FlightUnlimitedPlaneSizeTools.com.offset.y + 0.01f, PlaneBody.com.transform.position.y, 1);
		// An object without a renderer that gets the size tool must keep its position.
		Transform bare = new GameObject("No Renderer").transform;
		bare.position = start;
		bare.gameObject.AddComponent<FlightUnlimitedPlaneSizeTools>();
		Assert.Equal(start, bare.position);
		Play.Do("send InputGUI ClickedBackToMainMenu", "run 300");
		Assert.Equal("Main Menu", Host.loadedScene);
		// Assert.True with == is used because Unity's overloaded == treats a destroyed object as
		// null, which Assert.Null would not.
		Assert.True(PlaneBody.com == null);
		// Starting with only a quality option must stay on the main menu.
		Play.Start("QUALITY=1");
		Assert.Equal("Main Menu", Host.loadedScene);
		Play.Fly(Content.ToyLand, "QUALITY=1");
		// Quality level 1 must switch the camera to its hard motion mode.
		Assert.True(CameraController.cc.transitions.useHardMotionCam);
		Play.Do("send InputGUI LoadNewMissionPart " + Content.Mission, "run 400");
		Assert.Equal(Content.Mission, Host.loadedScene);
		Play.NoErrors();
	}

	[Fact]
	public void Missions()
	{
		Play.Start("LOAD_MISSION=" + Content.Mission);
		Play.Do("click First Calibration OK", "run 45");
		PlaneBody pb = PlaneBody.com;
		// The mission timer must start in its ninth minute.
		Assert.Matches(@"^Timer: 09m \d\ds$", Text("Mission Timer"));
		Assert.False(pb.landingGear.landingGearOn);
		Play.Do("key B 2", "run 60");
		// In the mission, B must switch the ignition on, and the banner must be parented to the
		// plane.
		Assert.True(pb.engine.ignitionOn);
		Assert.Equal(pb.transform, GameObject.Find("Banner").transform.parent);
		// TogglePlanePhysicsLocal flips pause state and rigidbody kinematics together; two calls
		// must restore both.
		Play.Do("send Mission TogglePlanePhysicsLocal", "run 2");
		Assert.True(global::Mission.physicsPaused && pb.GetComponent<Rigidbody>().isKinematic);
		Play.Do("send Mission TogglePlanePhysicsLocal", "run 2");
		Assert.False(global::Mission.physicsPaused || pb.GetComponent<Rigidbody>().isKinematic);
		Play.Do("run 300", "key Minus 15", "run 300", "key G 2", "run 200");
		// After climbing, throttling back and lowering the gear, the plane is airborne and no
		// outcome may exist yet.
		Assert.True(pb.landingGear.landingGearOn && !pb.dynamics.anyWheelIsColliding);
		Assert.DoesNotContain(Host.Roots(), g => g.name.StartsWith("Outcome"));
		Play.Do("run 400", "key B 2", "run 600");
		// After landing, exactly one outcome must exist: Landed Fast.
		Assert.Equal(new[] { "Outcome - Landed Fast(Clone)" }, Host.Roots().Where(g => g.name.StartsWith("Outcome")).Select(g => g.name));
		// A long Equals hold must cap throttle at 1.5.
		Play.Do("key Equals 200");
		Assert.Equal(1.5f, pb.dynamics.throttle);
		Play.Do("send Mission UnlockStarsLocal 2", "send InputGUI ClickedBackToMainMenu", "run 200");
		// Two unlocked stars must be saved under the mission's key once back at the main menu.
		Assert.Equal(2, PlayerPrefs.GetInt(Content.MissionKey));
		Play.NoErrors();
	}

	[Fact]
	public void WorldStreaming()
	{
		PlaneBody pb = Play.Fly();
		// Layer 14 must be culled at 1600 units, and tiles beyond that range must be hidden.
		Assert.Equal(1600, Camera.main.layerCullDistances[14]);
		Assert.True(Camera.main.transform.position.magnitude < 100);
		Assert.False(GameObject.Find("tile_beyond").GetComponent<Renderer>().enabled);
		Assert.Equal("tile_mid_lod3", GameObject.Find("tile_mid").GetComponent<Renderer>().material.mainTexture.name);
		Renderer bounds = GameObject.Find("Map Bounds").GetComponent<Renderer>();
		// Placing the plane 10 units past the east bound must wrap it to within 100 units of the
		// west bound, without dropping more than 20 below the minimum height.
		pb.transform.position = new Vector3(bounds.bounds.max.x + 10, 5, 0);
		Play.Do("run 30");
		Assert.True(pb.transform.position.x < bounds.bounds.min.x + 100, "wrapped to " + pb.transform.position);
		Assert.True(pb.transform.position.y >= global::MapBounds.com.minimumHeightPosition - 20);
		Play.NoErrors();
	}

	[Fact]
	public void WeatherAndSky()
	{
		Play.Fly(Content.ToyLand, "CONDITIONS_TIME=22", "CONDITIONS_WEATHER=2", "CONDITIONS_CLOUDS=3", "USER_GRAPHICS_OPTIONS_FOG=1");
		var sky = Object.FindObjectOfType<UniStormWeatherSystem_C>();
		var clouds = Object.FindObjectOfType<CloudsToy>();
		// The time, weather and cloud options must reach the sky and cloud components; cloud
		// option 3 gives 150 clouds and option 1 gives 50.
		Assert.Equal(22, sky.realStartTime);
		Assert.Equal("Main Camera", sky.cameraObject.name);
		Assert.Equal(2, sky.weatherForecaster);
		Assert.Equal(150, clouds.NumberClouds);
		Assert.True(RenderSettings.fog);
		Assert.NotNull(BakeReflectionProbe.com.probe.texture);
		// The cloud main colour tracks the ambient light, which LoadTime sets from the hour: 22
		// gives about 0.15 grey, 12 gives 0.9.
		Assert.Equal(RenderSettings.ambientLight, clouds.MainColor);
		Texture probe = BakeReflectionProbe.com.probe.texture;
		Play.Do("click Events Button", "click Hour 12", "run 20");
		Assert.Equal(12, sky.realStartTime);
		// Changing the hour must re-render the reflection probe, so its texture object changes.
		Assert.NotSame(probe, BakeReflectionProbe.com.probe.texture);
		Assert.Equal(RenderSettings.ambientLight, clouds.MainColor);
		Play.Do("click Events Button", "click Clouds 1", "run 2");
		Assert.Equal(50, clouds.NumberClouds);
		// Choosing a cloud option must close the Events panel.
		Assert.False(InputGUI.com.eventsPanel.activeSelf);
		float rotation = Object.FindObjectOfType<SkyBoxRevolver>().skyboxMat.GetFloat("_Rotation");
		Play.Do("run 10");
		Assert.NotEqual(rotation, Object.FindObjectOfType<SkyBoxRevolver>().skyboxMat.GetFloat("_Rotation"));
		Transform effects = Object.FindObjectOfType<UniStormEffectMover>().transform;
		// The weather effects must follow the plane's x position.
		Assert.Equal(PlaneBody.com.transform.position.x, effects.position.x, 3);
		Play.NoErrors();
	}

	[Fact]
	public void GraphicsOptions()
	{
		Play.Fly();
		Play.Do("key Escape 1", "send InputGUI _PauseTransitionMainMenuToSettings", "run 60", "send InputGUI _PauseTransitionSettingsToGraphics", "run 60");
		// Each click toggles one option: antialiasing to 4 samples, soft sun shadows and fog,
		// saved through PlayerPrefsBooleans.
		Play.Do("click Antialiasing", "click Dynamic Shadows", "click Fog");
		Assert.Equal(4, QualitySettings.antiAliasing);
		Assert.Equal(LightShadows.Soft, GameObject.Find("Sun").GetComponent<Light>().shadows);
		Assert.True(RenderSettings.fog && PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_FOG"));
		Play.Do("click Fog");
		Assert.False(RenderSettings.fog || PlayerPrefsBooleans.GetBool("USER_GRAPHICS_OPTIONS_FOG"));
		// The info label font must be size 13 at this quality.
		Assert.Equal(13, GameObject.Find("Info Label").GetComponent<Text>().fontSize);
		Play.Fly(Content.ToyLand, "QUALITY=1");
		// At quality 1 the fog toggle must be disabled.
		Assert.False(InputGUI.com.graphicsPanel.GetComponent<UserGraphicsOptions>().fog.interactable);
		Play.NoErrors();
	}

	[Fact]
	public void SceneryMaterials()
	{
		PlaneBody pb = Play.Fly(Content.ToyLand, "CONDITIONS_TIME=22");
		Material water = GameObject.Find("Lake").GetComponent<Renderer>().material;
		Vector2 offset = water.GetTextureOffset("_MainTex");
		Play.Do("run 10");
		Assert.NotEqual(offset, water.GetTextureOffset("_MainTex"));
		// The water tint must equal the ambient light and its reflection must be the probe's
		// texture, so both update with the time of day.
		Assert.Equal(RenderSettings.ambientLight, water.color);
		Assert.Same(BakeReflectionProbe.com.probe.texture, water.GetTexture("_Reflection"));
		Material building = GameObject.Find("Hangar").GetComponent<Renderer>().material;
		Assert.Equal("Legacy Shaders/Reflective/Diffuse", building.shader.name);
		Assert.Same(BakeReflectionProbe.com.probe.texture, building.GetTexture("_Cube"));
		// Scenery and plane textures must share the -0.75 mip bias.
		Assert.Equal(-0.75f, building.mainTexture.mipMapBias);
		Assert.Equal(0.75f, pb.materials[0].mat.GetFloat("_Glossiness"));
		Assert.Equal(0.5f, pb.materials[0].mat.GetFloat("_Metallic"));
		Assert.Same(pb.materials[0].mainTex, pb.materials[0].mat.GetTexture("_EmissionMap"));
		Assert.Equal(-0.75f, pb.materials[0].mainTex.mipMapBias);
		Assert.Equal(-0.75f, pb.materials[0].bumpTex.mipMapBias);
		Assert.Equal("Legacy Shaders/Transparent/VertexLit", pb.materials[2].mat.shader.name);
		Play.NoErrors();
	}

	[Fact]
	public void PlaneEffects()
	{
		PlaneBody pb = TakeOff();
		var burner = Object.FindObjectOfType<AfterBurnerSFX>();
		Assert.True(burner.GetComponent<ParticleSystem>().enableEmission && burner.flare.enabled);
		Assert.True(Object.FindObjectOfType<PropellerMotionSFX>().renderer1.enabled);
		// The propeller blur alpha is (lerpedThrottle - 0.1) / 0.9: a lerped throttle of 0.55
		// gives 0.5.
		Assert.Equal((pb.dynamics.lerpedThrottle - 0.1f) / 0.9f, Object.FindObjectOfType<PropellerMotionSFX>().renderer1.sharedMaterial.color.a, 2);
		Assert.True(pb.lightsAndFlares.redNavLightL.enabled);
		// The old afterburner's start speed is 0.05 + 0.1 × throttle: a throttle of 1 gives 0.15.
		Assert.Equal(0.05f + (0.25f - 0.05f) * 0.005f * pb.dynamics.throttle * 100, Object.FindObjectOfType<OldAfterBurnerSFX>().GetComponent<ParticleSystem>().startSpeed, 4);
		bool strobe = false;
		// The strobe flashes, so it is sampled over 90 runs and must have been on at least once.
		for (int i = 0; i < 90; i++) { Play.Do("run 1"); strobe |= pb.lightsAndFlares.strobeFuseTopFlare.enabled; }
		Assert.True(strobe);
		Assert.NotEqual(0, pb.soundEffects.prop.aSource.panStereo + pb.soundEffects.prop.aSource.spatialBlend);
		float volume = pb.soundEffects.prop.aSource.volume;
		// Running the fake 3D audio again must leave the volume unchanged to 4 decimals.
		pb.ProcessFake3DAudio(pb.soundEffects.prop);
		Assert.Equal(pb.soundEffects.prop.aSource.volume, volume, 4);
		Vector3 flap = pb.parts.flapl_part.transform.localPosition;
		Play.Do("key LeftBracket 40", "run 30");
		Assert.NotEqual(flap, pb.parts.flapl_part.transform.localPosition);
		Quaternion lower = GameObject.Find("Split Rudder Lower").transform.localRotation;
		Play.Do("key Q 30", "run 10");
		Assert.NotEqual(lower, GameObject.Find("Split Rudder Lower").transform.localRotation);
		// Two C presses after take-off reach Cockpit, where the afterburner flare must be hidden.
		Play.Do("key C 1", "run 5", "key C 1", "run 5");
		Assert.Equal(CameraMode.Cockpit, CameraController.cc.cameraMode);
		Assert.False(burner.flare.enabled);
		// With destroyIfEnginesHaveFailed off, the afterburner must survive an engine failure;
		// switching it on must destroy it within one run.
		burner.destroyIfEnginesHaveFailed = false;
		Play.Do("click Events Button", "click Failure 0", "run 70");
		Assert.NotNull(Object.FindObjectOfType<AfterBurnerSFX>());
		burner.destroyIfEnginesHaveFailed = true;
		Play.Do("run 1");
		Assert.Null(Object.FindObjectOfType<AfterBurnerSFX>());
		// The engine failure must also remove the afterburner flares and propeller blur and switch
		// off the landing spotlight.
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(LensFlare)), f => f.name.Contains("Afterburner"));
		Assert.Null(Object.FindObjectOfType<PropellerMotionSFX>());
		Assert.False(pb.lightsAndFlares.landingSpotlightCentral.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void DemoAndDebugTools()
	{
		Play.Fly(Content.Demo);
		// The editor-only helper must be absent in play.
		Assert.Null(GameObject.Find("Editor Only Helper"));
		// A click at (45, 45) must spawn an explosion and label it in the GUI.
		Play.Do("mouse 45 45");
		Assert.NotNull(GameObject.Find("AirExplosion02(Clone)"));
		Assert.Contains("label [10,510 300x25] AirExplosion02", Host.gui);
		Assert.False(GameObject.Find("Demo Background Button").GetComponent<VisibleBG>().myCheck);
		// A click at (500, 20) must show the demo background, and the GUI must show a speed
		// readout.
		Play.Do("mouse 500 20");
		Assert.NotNull(GameObject.Find("Demo Background"));
		Assert.Contains(Host.gui, g => g.Contains("MPH: "));
		Play.NoErrors();
	}
}
