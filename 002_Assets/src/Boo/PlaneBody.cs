/*
 * Flies one aircraft as a Unity component. Awake and Start find the rigidbody, the wing and wheel
 * scripts and the landing gear, scale the control-surface forces, start the audio, register the
 * input bindings and set up materials and lights. Each Update reads input through HandleInput,
 * turns the control-surface meshes toward their targets and feeds those angles to the WingElement
 * scripts. FixedUpdate first calls RunHelpers to refresh the landed state and the speed, altitude
 * and heading metrics, then adds thrust through AddForce and flags stalls. ApplyDamage and
 * HitWater clear engine.is_ok, and the thrust, lighting and speed-display code all read that flag.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class PlaneBody : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the awakening instance, so when there are several instances it points at the
	/// last one that ran Awake.
	/// </summary>
	[NonSerialized]
    public static PlaneBody com;

	/// <summary>
	/// Setting groups, each created along with the component. The methods below both read their
	/// settings and store runtime state in them, for example the throttle, the angles, the metrics
	/// and the cached wheel references.
	/// </summary>
	public PlaneBodyEngine engine = new PlaneBodyEngine();
	public PlaneBodyInput input = new PlaneBodyInput();
	public PlaneBodyDynamics dynamics = new PlaneBodyDynamics();
	public PlaneBodyMetrics metrics = new PlaneBodyMetrics();
	public PlaneBodyParts parts = new PlaneBodyParts();
	public PlaneBodyLandingGear landingGear = new PlaneBodyLandingGear();
	public PlaneBodyAudio soundEffects = new PlaneBodyAudio();
	public PlaneBodyCamPositions cameraPositions = new PlaneBodyCamPositions();
	public PlaneBodyDamage damage = new PlaneBodyDamage();
	/// <summary>
	/// Defaults to an empty array, so SetupMaterials has nothing to loop over until entries are
	/// assigned.
	/// </summary>
	public PlaneBodyMaterials[] materials = new PlaneBodyMaterials[] {};
	public PlaneBodyLightsAndFlares lightsAndFlares = new PlaneBodyLightsAndFlares();
	/// <summary>
	/// Latch for HitWater so its effects run only once. Awake clears it.
	/// </summary>
	public bool hasHitWater = false;

	/// <summary>
	/// Per-frame rotation step for the left aileron mesh, in radians, since Update converts it with
	/// Rad2Deg. Update recomputes it every frame.
	/// </summary>
	[NonSerialized]
	public float aileronLeftDelta;
	[NonSerialized]
	public float aileronRightDelta;
	[NonSerialized]
	public float elevatorDelta;
	[NonSerialized]
	public float rudderDelta;
	[NonSerialized]
	public float flapsDelta;
	[NonSerialized]
	public WingElement wing;
	[NonSerialized]
	public WingElement wing1;
	/// <summary>
	/// Update fetches this again from elevator_script every frame and writes its al0.
	/// </summary>
	[NonSerialized]
	public WingElement elevatorWing;
	[NonSerialized]
	public WingElement wing3;
	
	/// <summary>
	/// Writes a fixed set of float properties to m.mat. A null entry is skipped, but m.mat itself
	/// must be set; SetupMaterials checks that before calling. The preset branches call this before
	/// their own overrides, so their values for the same properties win.
	/// </summary>
	public virtual void SetupDefaultMaterialValues( PlaneBodyMaterials m ) {
		if( m != null ) {
			m.mat.SetFloat("_Reflection", 0.25f);
			m.mat.SetFloat("_Cutoff", 0.5f);
			m.mat.SetFloat("_Shininess", 1.027089f);
			m.mat.SetFloat("_SrcBlend", 1);
			m.mat.SetFloat("_DstBlend", 0);
			m.mat.SetFloat("_Parallax", 0.02f);
			m.mat.SetFloat("_Glossiness", 0.5f);
			m.mat.SetFloat("_BumpScale", 1);
			m.mat.SetFloat("_OcclusionStrength", 1);
			m.mat.SetFloat("_DetailNormalMapScale", 1);
			m.mat.SetFloat("_UVSec", 0);
			m.mat.SetFloat("_Mode", 0);
			m.mat.SetFloat("_Metallic", 0);
			m.mat.SetFloat("_Gloss", 0.3134328f);
			m.mat.SetFloat("_FrezPow", 0.3283582f);
			m.mat.SetFloat("_FrezFalloff", 5.820896f);
			m.mat.SetFloat("_EdgeAlpha", 0 );
			m.mat.SetFloat("_Metalics", 1);
		}
	}
	
	/// <summary>
	/// For each entry that has a material, this sets the mip bias on the main and bump textures. It
	/// then switches the shader and rewrites properties according to shaderSetting. Entries with
	/// any other preset value only get the mip bias change.
	/// </summary>
	public virtual void SetupMaterials() {
		if( materials != null && materials.Length > 0 )
			foreach (PlaneBodyMaterials mat in materials)
			{
				// Null entries and entries without a material are skipped, so sparse arrays are
				// allowed.
				if( mat != null && mat.mat != null ) {
					// GENERAL MAT SETTINGS
					if( mat.mat.HasProperty("_MainTex") && mat.mat.GetTexture("_MainTex") != null ) 
					{ 
						// mipMapBias is set on the texture asset itself, so every material that
						// shares this texture is affected. A negative bias makes the sampler pick
						// sharper mip levels.
						if( mat.applyMipMapBias ) mat.mat.GetTexture("_MainTex").mipMapBias = -0.75f; 
						else mat.mat.GetTexture("_MainTex").mipMapBias = 0;
					}
					if( mat.mat.HasProperty("_BumpMap") && mat.mat.GetTexture("_BumpMap") != null ) 
					{ 
						if( mat.applyMipMapBias ) mat.mat.GetTexture("_BumpMap").mipMapBias = -0.75f; 
						else mat.mat.GetTexture("_BumpMap").mipMapBias = 0;
					}
					
					// Plane preset: Standard shader, textures taken from the entry with mainTex
					// also used as the emission map, then the defaults, then the specific values.
					// With this order _Metallic ends at 0.5 rather than the default 0, and
					// _Glossiness at 0.75 rather than 0.5.
					if( mat.shaderSetting == PBShaderPresets.Plane ) {
						// Logs in player builds only, not in the editor.
						if( !Application.isEditor ) Debug.Log("PLANE BODY: Setting Shader for: " + mat.mat.name + " - ( " + mat.description + " )" );
						mat.mat.shader = Shader.Find("Standard");
						mat.mat.SetTexture("_MainTex", mat.mainTex );
						if( mat.mat.HasProperty("_EmissionMap") ) mat.mat.SetTexture("_EmissionMap", mat.mainTex);
						mat.mat.SetTexture("_BumpMap", mat.bumpTex );
						SetupDefaultMaterialValues( mat );
						
						// SPECIFICS
						if( mat.mat.HasProperty("_Metallic") )							mat.mat.SetFloat("_Metallic", 0.5f);
						if( mat.mat.HasProperty("_Glossiness") )						mat.mat.SetFloat("_Glossiness", 0.75f);
						// White base colour, a dim specular colour and black emission.
						mat.mat.SetColor("_Color", Color.white );
						mat.mat.SetColor("_SpecColor", new Color(0.15f, 0.15f, 0.15f, 1) );
						mat.mat.SetColor("_EmissionColor", new Color(0, 0, 0, 1));
						mat.mat.SetColor("_EmissionColorUI", new Color(0, 0, 0, 1));
						
					} else if( mat.shaderSetting == PBShaderPresets.GlassExterior ) {
						if( !Application.isEditor ) Debug.Log("PLANE BODY: Setting Shader for: " + mat.mat.name + " - ( " + mat.description + " )" );
						mat.mat.shader = Shader.Find("Standard (Specular setup)");
						// COMMON SETTINGS
						SetupDefaultMaterialValues( mat );
						
						// SPECIFICS
						if( mat.mat.HasProperty("_Glossiness") )
							mat.mat.SetFloat("_Glossiness", 1);
						mat.mat.SetColor("_Color", Color.grey );
						mat.mat.SetColor("_SpecColor", Color.white );
						
					} else if( mat.shaderSetting == PBShaderPresets.GlassInterior ) {
						if( !Application.isEditor ) Debug.Log("PLANE BODY: Setting Shader for: " + mat.mat.name + " - ( " + mat.description + " )" );
						mat.mat.shader = Shader.Find("Standard (Specular setup)");
						
						// COMMON SETTINGS
						SetupDefaultMaterialValues( mat );
						// These writes are not guarded by HasProperty. The material stores them
						// whether or not the current shader declares them.
						mat.mat.SetFloat("_Glossiness", 1);
						mat.mat.SetFloat("_DstBlend", 1);
						mat.mat.SetFloat("_ZWrite", 0);
						mat.mat.SetFloat("_EmissionScaleUI", 0);
						mat.mat.SetFloat("_Mode", 3);
						
						// SPECIFICS
						mat.mat.SetColor("_Color", new Color(1, 1, 1, 0.05f) ); 
						mat.mat.SetColor("_SpecColor", new Color(0, 0, 0, 1) );
						mat.mat.SetColor("_EmissionColor", new Color(0, 0, 0, 0) );
						mat.mat.SetColor("_EmissionColorUI", new Color(1, 1, 1, 1));
						mat.mat.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 0.2f) );
						mat.mat.SetColor("_SpecColor", new Color(1, 1, 1, 1) );
						// This shader swap comes after all the property writes. The stored values
						// stay on the material and are read by whichever of them the new shader
						// declares.
						mat.mat.shader = Shader.Find("Legacy Shaders/Transparent/VertexLit");
					}
				}
			}
	}
	
	/// <summary>
	/// Runs before Start. It fills in the static reference, the rigidbody cache, the wing settings,
	/// the initial landing gear pose, the fly-by camera anchor and the physics solver iterations.
	/// </summary>
	public virtual void Awake() {
        com = this;
        // Layer 8 is in neither raycast mask in RunHelpers, so the downward rays do not stop on
        // the plane's root collider.
        this.gameObject.layer = 8;
		// Rigidbody
		if( this.GetComponent<Rigidbody>() != null ) {
			dynamics.rb = this.GetComponent<Rigidbody>();
			// Caps the rigidbody's spin rate, in radians per second, to limit how fast the plane
			// can rotate.
			dynamics.rb.maxAngularVelocity = 3f; // default is 7
		}
		
		// WingElement scripts
		Component[] elements = this.GetComponentsInChildren(typeof (WingElement));
		foreach ( Component el in elements )
			if( el != null )
				(el as WingElement).high_aoa = engine.useHighAngleOfAttackFlightModel;
		
		// Raycast water does not have an initial true state
		hasHitWater = false;
		
		// Rename
		gameObject.name = "AIRPLANE";
        
		// Stores the resting z of the joystick bars. Update eases each bar toward this value plus
		// an offset from the elevator.
		if( parts.leftJoystickBar != null )
		   	parts.leftJoystickOriginalZ = parts.leftJoystickBar.transform.localPosition.z;
		if( parts.rightJoystickBar != null )
	  		parts.rightJoystickOriginalZ = parts.rightJoystickBar.transform.localPosition.z;
		
		// Plays the clip for the starting gear state and jumps it to the one-second mark, so the
		// gear starts in that pose instead of animating from the beginning. Both clips get the
		// configured speed for the Play calls Update makes later.
		if( landingGear.thisPlaneHasLandingGear && landingGear.landingGearAnimation != null ) {
			if( landingGear.landingGearOnAtStart ) {
				landingGear.landingGearOn = true;
				landingGear.landingGearAnimation.Play(landingGear.wheelsOutClipName);
				landingGear.landingGearAnimation[landingGear.wheelsOutClipName].time = 1;
			} else {
				landingGear.landingGearOn = false;
				landingGear.landingGearAnimation.Play(landingGear.wheelsInClipName);
				landingGear.landingGearAnimation[landingGear.wheelsInClipName].time = 1;
			}
			landingGear.landingGearAnimation[landingGear.wheelsInClipName].speed = landingGear.animationSpeed;
			landingGear.landingGearAnimation[landingGear.wheelsOutClipName].speed = landingGear.animationSpeed;
		}
		
		// Fly-By Camera
		if( cameraPositions.cameraFlyBy == null ) {
			GameObject go = new GameObject("Camera (Fly-By)");
			cameraPositions.cameraFlyBy = go.transform;
			go.transform.position = transform.position;
			go.transform.Translate( -25, 1, 75 );
			if( cameraPositions.cameraChase != null )
				go.transform.parent = cameraPositions.cameraChase.parent;
			else
				go.transform.parent = transform.parent;
		}
		
		// Setup solver iterations ( for collisions on meshes for car wheels... )
		if( QualitySettings.GetQualityLevel() == 0 )
			Physics.solverIterationCount = 25;
		else if( QualitySettings.GetQualityLevel() == 1 )
			Physics.solverIterationCount = 40;
		else if( QualitySettings.GetQualityLevel() == 2 )
			Physics.solverIterationCount = 60;
		else if( QualitySettings.GetQualityLevel() == 3 )
			Physics.solverIterationCount = 80;
		else if( QualitySettings.GetQualityLevel() >= 4 )
			Physics.solverIterationCount = 100;
	}
	
	/// <summary>
	/// Coroutine that raises a source's volume from 0 by half a unit per second, so reaching 1
	/// takes about two seconds. It waits one frame before the first step. The last line removes any
	/// overshoot, and a maxVol of 0 skips the loop. ProcessFake3DAudio also writes volume every
	/// frame for four of these sources.
	/// </summary>
	public virtual IEnumerator AudioFadeIn( AudioSource a, float maxVol ) {
		float fadeVolume = 0;
		a.volume = 0;
		yield return null;
		while( fadeVolume < maxVol ) {
			fadeVolume += Time.deltaTime / 2;
			a.volume = fadeVolume;
			yield return null;
		}
		a.volume = maxVol;
	}

	/// <summary>
	/// Runs after Awake and before the first Update, so the bindings and wheel references below are
	/// ready when HandleInput and FixedUpdate first run.
	/// </summary>
	public virtual void Start()
	{
		// Fps
		Application.targetFrameRate = 30;
		
		// AUDIO ROUTINES
		if( soundEffects.prop.clip )
		{
			soundEffects.prop.aSource.clip = soundEffects.prop.clip;
			soundEffects.prop.aSource.pitch = soundEffects.prop.pitch;
			// The prop source is the only one started here. The bang, motor, gear and stall
			// sources get a clip and a fade but are played later by the damage, flaps, gear and
			// stall code.
			StartCoroutine( AudioFadeIn( soundEffects.prop.aSource, soundEffects.prop.volume ) );
            soundEffects.prop.aSource.Play();
		}
		if( soundEffects.bang.clip )
		{
			soundEffects.bang.aSource.clip = soundEffects.bang.clip;
			soundEffects.bang.aSource.pitch = soundEffects.bang.pitch;
			StartCoroutine( AudioFadeIn( soundEffects.bang.aSource, soundEffects.bang.volume ) );
		}
		if( soundEffects.motor.clip )
		{
			soundEffects.motor.aSource.clip = soundEffects.motor.clip;
			soundEffects.motor.aSource.pitch = soundEffects.motor.pitch;
			StartCoroutine( AudioFadeIn( soundEffects.motor.aSource, soundEffects.motor.volume ) );
		}
		if( soundEffects.lGear.clip )
		{
			soundEffects.lGear.aSource.clip = soundEffects.lGear.clip;
			soundEffects.lGear.aSource.pitch = soundEffects.lGear.pitch;
			StartCoroutine( AudioFadeIn( soundEffects.lGear.aSource, soundEffects.lGear.volume ) );
		}
		if( soundEffects.stall.clip )
		{
			soundEffects.stall.aSource.clip = soundEffects.stall.clip;
			soundEffects.stall.aSource.pitch = soundEffects.stall.pitch;
			StartCoroutine( AudioFadeIn( soundEffects.stall.aSource, soundEffects.stall.volume ) );
		}
		
        Debug.Log("PLANE BODY: Forcing Ignition Sound Effect To Be Null.");
		soundEffects.ignite.clip = null;
		if( soundEffects.ignite.clip )
		{
			soundEffects.ignite.aSource.clip = soundEffects.ignite.clip;
			soundEffects.ignite.aSource.pitch = soundEffects.ignite.pitch;
			StartCoroutine( AudioFadeIn( soundEffects.ignite.aSource, soundEffects.ignite.volume ) );
		}
		
		// Setup Propeller Prop SFX Low Pass
		if( soundEffects.prop.aSource != null && soundEffects.prop.aSource.gameObject.GetComponent(typeof(AudioLowPassFilter))==null ) {
			soundEffects.prop.lowPass = soundEffects.prop.aSource.gameObject.AddComponent<AudioLowPassFilter>();
			soundEffects.prop.lowPass.cutoffFrequency = 500;
			soundEffects.prop.lowPass.enabled = false;
		}
		
		// Setup aileron, elevator and rudder forces
		float area = 7.5f;
		float coeff = area * 9.81f / (0.6f * engine.typical_speed * engine.typical_speed);
		WingElement wscript;
		
		if( dynamics.aileronl_script )
		{
			// Each assigned control object must carry a WingElement, because the result of the
			// cast is used without a null check.
			wscript = (WingElement)dynamics.aileronl_script.GetComponent(typeof(WingElement));
			wscript.s = 0.5f * coeff;
		}
		
		if( dynamics.aileronr_script )
		{
			wscript = (WingElement)dynamics.aileronr_script.GetComponent(typeof(WingElement));
			wscript.s = 0.5f * coeff;
		}
		
		if( dynamics.elevator_script )
		{
			wscript = (WingElement)dynamics.elevator_script.GetComponent(typeof(WingElement));
			wscript.s = 0.2f * coeff;
		}
		
		if( dynamics.rudder_script )
		{
			wscript = (WingElement)dynamics.rudder_script.GetComponent(typeof(WingElement));
			wscript.s = 0.2f * coeff;
		}
		
		// Landing Gear
		if( dynamics.wheelf_part != null )
			dynamics.wheelf = dynamics.wheelf_part.GetComponent<Rigidbody>();
		if( dynamics.wheell_part != null )
			dynamics.wheell = dynamics.wheell_part.GetComponent<Rigidbody>();
		if( dynamics.wheelr_part != null )
			dynamics.wheelr = dynamics.wheelr_part.GetComponent<Rigidbody>();
		
		// Wheel Sync
		if( dynamics.wheelf_part != null && dynamics.wheelf_part.GetComponent(typeof(WheelElement)) )
			dynamics.wheelfWE = (WheelElement)dynamics.wheelf_part.GetComponent(typeof(WheelElement));
		if( dynamics.wheell_part != null && dynamics.wheell_part.GetComponent(typeof(WheelElement)) )
			dynamics.wheellWE = (WheelElement)dynamics.wheell_part.GetComponent(typeof(WheelElement));
		if( dynamics.wheelr_part != null && dynamics.wheelr_part.GetComponent(typeof(WheelElement)) )
			dynamics.wheelrWE = (WheelElement)dynamics.wheelr_part.GetComponent(typeof(WheelElement));
		
		// Wheel Sync Hinge Joints
		if( dynamics.wheelf_part != null && dynamics.wheelf_part.GetComponent(typeof(HingeJoint)) ) {
			dynamics.wheelFHJ = (HingeJoint)dynamics.wheelf_part.GetComponent(typeof(HingeJoint));
			JointLimits fjointLimits = dynamics.wheelFHJ.limits;
			fjointLimits.bounceMinVelocity = 0;
			dynamics.wheelFHJ.limits = fjointLimits;
		}
		if( dynamics.wheell_part != null && dynamics.wheell_part.GetComponent(typeof(HingeJoint)) ) {
			dynamics.wheelLHJ = (HingeJoint)dynamics.wheell_part.GetComponent(typeof(HingeJoint));
			JointLimits ljointLimits = dynamics.wheelLHJ.limits;
			ljointLimits.bounceMinVelocity = 0;
			dynamics.wheelLHJ.limits = ljointLimits;
		}
		if( dynamics.wheelr_part != null && dynamics.wheelr_part.GetComponent(typeof(HingeJoint)) ) {
			dynamics.wheelRHJ = (HingeJoint)dynamics.wheelr_part.GetComponent(typeof(HingeJoint));
			JointLimits rjointLimits = dynamics.wheelRHJ.limits;
			rjointLimits.bounceMinVelocity = 0;
			dynamics.wheelRHJ.limits = rjointLimits;
		}
		
		// Control Mesh Sync
		if( dynamics.aileronl_script != null && dynamics.aileronl_script.GetComponent(typeof(WingElement)) != null )
			dynamics.aileronl_scriptWE = (WingElement)dynamics.aileronl_script.GetComponent(typeof(WingElement));
		if( dynamics.aileronr_script != null && dynamics.aileronr_script.GetComponent(typeof(WingElement)) != null )
			dynamics.aileronr_scriptWE = (WingElement)dynamics.aileronr_script.GetComponent(typeof(WingElement));
		if( dynamics.rudder_script != null && dynamics.rudder_script.GetComponent(typeof(WingElement)) != null )
			dynamics.rudder_scriptWE = (WingElement)dynamics.rudder_script.GetComponent(typeof(WingElement));
		
		// Disable Certain Parts
		if( parts.disableTheseRenderersAtStart.Length > 0 )
		{
			foreach ( Renderer r in parts.disableTheseRenderersAtStart )
			{
				if( r != null )
					r.enabled = false;
			}
		}
		
		// Lights N Flares
		if( lightsAndFlares.strobeFuseTopFlare != null ) lightsAndFlares.strobeFuseTopFlare.enabled = false;
		if( lightsAndFlares.strobeFuseBottomFlare != null ) lightsAndFlares.strobeFuseBottomFlare.enabled = false;
		if( lightsAndFlares.strobeWingFlareL != null ) lightsAndFlares.strobeWingFlareL.enabled = false;
		if( lightsAndFlares.strobeWingFlareR != null ) lightsAndFlares.strobeWingFlareR.enabled = false;
		
		// Calls the light handler at once and then every 2 seconds. The call goes by method name,
		// so renaming that method would stop it without any compile error.
		InvokeRepeating("StrobeLensFlaresAndHandleLights", 0, 2);
		
		// Landing Lights
		if( lightsAndFlares.onlyUseCentralLandingLight == true ) {
			if( lightsAndFlares.landingSpotlightCentral != null ) lightsAndFlares.landingSpotlightCentral.SetActive( true );
			if( lightsAndFlares.landingSpotlightLeft != null ) lightsAndFlares.landingSpotlightLeft.SetActive( false );
			if( lightsAndFlares.landingSpotlightRight != null ) lightsAndFlares.landingSpotlightRight.SetActive( false );
		} else {
			if( lightsAndFlares.landingSpotlightCentral != null ) lightsAndFlares.landingSpotlightCentral.SetActive( false );
			if( lightsAndFlares.landingSpotlightLeft != null ) lightsAndFlares.landingSpotlightLeft.SetActive( true );
			if( lightsAndFlares.landingSpotlightRight != null ) lightsAndFlares.landingSpotlightRight.SetActive( true );
		}
		
		// Controls
		Setup_cInput();
		
		// Control Effect Sorting
		SetupMaterials();
	}
	
	/// <summary>
	/// Runs every 2 seconds through InvokeRepeating. While the engine works, it restarts the strobe
	/// pattern and lights the nav lights in every view except the cockpit, turns the exterior
	/// lights off in the cockpit, and otherwise sets the landing lights from the gear state. Once
	/// the engine fails, it switches off the landing lights and strobes and cancels its own repeat.
	/// </summary>
	public virtual void StrobeLensFlaresAndHandleLights() {
		if( engine.is_ok )
		{
			// Strobe Effect
			if( CameraController.cc == null || ( CameraController.cc != null && CameraController.cc.cameraMode != CameraMode.Cockpit ) )
			{
				// Stops the previous run of the pattern before starting a new one, so only one
				// runs at a time. StopCoroutine by name only affects coroutines that were started
				// by name, which is why StartCoroutine also uses the string.
				StopCoroutine("StrobeLensFlaresPattern");
				StartCoroutine("StrobeLensFlaresPattern");
				if( lightsAndFlares.strobeFuseTopFlare != null ) lightsAndFlares.strobeFuseTopFlare.enabled = true;
				if( lightsAndFlares.redNavLightL != null ) lightsAndFlares.redNavLightL.enabled = true;
				if( lightsAndFlares.greenNavLightR != null ) lightsAndFlares.greenNavLightR.enabled = true;
				if( lightsAndFlares.redNavLightL2 != null ) lightsAndFlares.redNavLightL2.enabled = true;
				if( lightsAndFlares.greenNavLightR2 != null ) lightsAndFlares.greenNavLightR2.enabled = true;
				if( lightsAndFlares.tailNavLightBack != null ) lightsAndFlares.tailNavLightBack.enabled = true;
			}
			
			// In the cockpit view the landing lights, strobes and nav lights are all switched off.
			if( CameraController.cc != null && CameraController.cc.cameraMode == CameraMode.Cockpit )
			{
				if( lightsAndFlares.landingLightC != null ) lightsAndFlares.landingLightC.enabled = false;
				if( lightsAndFlares.landingLightL != null ) lightsAndFlares.landingLightL.enabled = false;
				if( lightsAndFlares.landingLightR != null ) lightsAndFlares.landingLightR.enabled = false;
				
				if( lightsAndFlares.strobeFuseTopFlare != null ) lightsAndFlares.strobeFuseTopFlare.enabled = false;
				if( lightsAndFlares.strobeFuseBottomFlare != null ) lightsAndFlares.strobeFuseBottomFlare.enabled = false;
				if( lightsAndFlares.strobeWingFlareL != null ) lightsAndFlares.strobeWingFlareL.enabled = false;
				if( lightsAndFlares.strobeWingFlareR != null ) lightsAndFlares.strobeWingFlareR.enabled = false;
				
				if( lightsAndFlares.strobeFuseTopFlare != null ) lightsAndFlares.strobeFuseTopFlare.enabled = false;
				if( lightsAndFlares.redNavLightL != null ) lightsAndFlares.redNavLightL.enabled = false;
				if( lightsAndFlares.greenNavLightR != null ) lightsAndFlares.greenNavLightR.enabled = false;
				if( lightsAndFlares.redNavLightL2 != null ) lightsAndFlares.redNavLightL2.enabled = false;
				if( lightsAndFlares.greenNavLightR2 != null ) lightsAndFlares.greenNavLightR2.enabled = false;
				if( lightsAndFlares.tailNavLightBack != null ) lightsAndFlares.tailNavLightBack.enabled = false;
			}
			else if( landingGear.landingGearOn == false )
			{
				// Handle Landing Lights
				if( lightsAndFlares.landingSpotlightCentral != null ) lightsAndFlares.landingSpotlightCentral.SetActive( false );
				if( lightsAndFlares.landingSpotlightLeft != null ) lightsAndFlares.landingSpotlightLeft.SetActive( false );
				if( lightsAndFlares.landingSpotlightRight != null ) lightsAndFlares.landingSpotlightRight.SetActive( false );
				if( lightsAndFlares.landingLightC != null ) lightsAndFlares.landingLightC.enabled = false;
				if( lightsAndFlares.landingLightL != null ) lightsAndFlares.landingLightL.enabled = false;
				if( lightsAndFlares.landingLightR != null ) lightsAndFlares.landingLightR.enabled = false;
			} 
			else if( landingGear.landingGearOn == true )
			{
				// Handle Landing Lights
				if( lightsAndFlares.onlyUseCentralLandingLight == true )
				{
					if( lightsAndFlares.landingSpotlightCentral != null ) lightsAndFlares.landingSpotlightCentral.SetActive( true );
					if( lightsAndFlares.landingSpotlightLeft != null ) lightsAndFlares.landingSpotlightLeft.SetActive( false );
					if( lightsAndFlares.landingSpotlightRight != null ) lightsAndFlares.landingSpotlightRight.SetActive( false );
					if( lightsAndFlares.landingLightC != null ) lightsAndFlares.landingLightC.enabled = true;
				} else {
					if( lightsAndFlares.landingSpotlightCentral != null ) lightsAndFlares.landingSpotlightCentral.SetActive( false );
					if( lightsAndFlares.landingSpotlightLeft != null ) lightsAndFlares.landingSpotlightLeft.SetActive( true );
					if( lightsAndFlares.landingSpotlightRight != null ) lightsAndFlares.landingSpotlightRight.SetActive( true );
					if( lightsAndFlares.landingLightL != null ) lightsAndFlares.landingLightL.enabled = true;
					if( lightsAndFlares.landingLightR != null ) lightsAndFlares.landingLightR.enabled = true;
				}
			}
		} else {
			// STOP STROBE SFX
			CancelInvoke("StrobeLensFlaresAndHandleLights");
			
			// LANDING LIGHTS
			if( lightsAndFlares.landingSpotlightCentral != null ) lightsAndFlares.landingSpotlightCentral.SetActive( false );
			if( lightsAndFlares.landingSpotlightLeft != null ) lightsAndFlares.landingSpotlightLeft.SetActive( false );
			if( lightsAndFlares.landingSpotlightRight != null ) lightsAndFlares.landingSpotlightRight.SetActive( false );
			if( lightsAndFlares.landingLightC != null ) lightsAndFlares.landingLightC.enabled = false;
			if( lightsAndFlares.landingLightL != null ) lightsAndFlares.landingLightL.enabled = false;
			if( lightsAndFlares.landingLightR != null ) lightsAndFlares.landingLightR.enabled = false;
			
			if( lightsAndFlares.strobeFuseTopFlare != null ) lightsAndFlares.strobeFuseTopFlare.enabled = false;
			if( lightsAndFlares.strobeFuseBottomFlare != null ) lightsAndFlares.strobeFuseBottomFlare.enabled = false;
			if( lightsAndFlares.strobeWingFlareL != null ) lightsAndFlares.strobeWingFlareL.enabled = false;
			if( lightsAndFlares.strobeWingFlareR != null ) lightsAndFlares.strobeWingFlareR.enabled = false;
		}
	}
	
    /// <summary>
    /// One strobe cycle. Top flare on; 0.1 s later bottom on; 0.1 s later top off; 0.1 s later
    /// bottom off; then a 1 s pause, two 0.075 s wing flashes with 0.125 s between them, and off.
    /// That is about 1.575 s, within the 2 s repeat. Without a top flare the cycle begins at the
    /// pause. Each wait yields frame by frame against Time.time, so it ends on the first frame at
    /// or after the deadline.
    /// </summary>
    public virtual IEnumerator StrobeLensFlaresPattern()
	 {
		float done;
		if( lightsAndFlares.strobeFuseTopFlare != null ) {
			lightsAndFlares.strobeFuseTopFlare.enabled = true;
			done = Time.time + 0.1f;
			while( Time.time < done ) yield return null;
			if( lightsAndFlares.strobeFuseBottomFlare != null ) lightsAndFlares.strobeFuseBottomFlare.enabled = true;
			done = Time.time + 0.1f;
			while( Time.time < done ) yield return null;
			lightsAndFlares.strobeFuseTopFlare.enabled = false;
			done = Time.time + 0.1f;
			while( Time.time < done ) yield return null;
			if( lightsAndFlares.strobeFuseBottomFlare != null ) lightsAndFlares.strobeFuseBottomFlare.enabled = false;
		}
		
		done = Time.time + 1;
		while( Time.time < done ) yield return null;
		if( lightsAndFlares.strobeWingFlareL != null ) lightsAndFlares.strobeWingFlareL.enabled = true;
		if( lightsAndFlares.strobeWingFlareR != null ) lightsAndFlares.strobeWingFlareR.enabled = true;
		done = Time.time + 0.075f;
		while( Time.time < done ) yield return null;
		if( lightsAndFlares.strobeWingFlareL != null ) lightsAndFlares.strobeWingFlareL.enabled = false;
		if( lightsAndFlares.strobeWingFlareR != null ) lightsAndFlares.strobeWingFlareR.enabled = false;
		done = Time.time + 0.125f;
		while( Time.time < done ) yield return null;
		if( lightsAndFlares.strobeWingFlareL != null ) lightsAndFlares.strobeWingFlareL.enabled = true;
		if( lightsAndFlares.strobeWingFlareR != null ) lightsAndFlares.strobeWingFlareR.enabled = true;
		done = Time.time + 0.075f;
		while( Time.time < done ) yield return null;
		if( lightsAndFlares.strobeWingFlareL != null ) lightsAndFlares.strobeWingFlareL.enabled = false;
		if( lightsAndFlares.strobeWingFlareR != null ) lightsAndFlares.strobeWingFlareR.enabled = false;
	}
	
    /// <summary>
    /// Applies damage to one part once. Parts missing either transform, or already damaged, are
    /// ignored, and isDamaged is set at the end. showVisualDamage controls the mesh deformation,
    /// particles, bang sound and damage material. The engine failure, control loss and detaching
    /// happen either way.
    /// </summary>
    public virtual void ApplyDamage( PlaneBodyDamagePart p, bool showVisualDamage )
	{
		if( p.groupTransform != null && p.partTransform != null && !p.isDamaged ) {
			Debug.Log("PlaneBodyDamageData - Applying Damage to: " + p.partTransform.name );
			// Adds mesh-deforming components to the part and passes on the part's multiplier.
			if( showVisualDamage && p.addNoiseDamage ) {
				NoiseMeshDamage damageNoise = p.partTransform.gameObject.AddComponent<NoiseMeshDamage>();
				if( damageNoise != null ) damageNoise.multiplier = p.damageMultiplier;
			}
			if( showVisualDamage && p.addSphericalDamage ) {
				SpherifyMeshDamage damageSphere = p.partTransform.gameObject.AddComponent<SpherifyMeshDamage>();
				if( damageSphere != null ) damageSphere.multiplier = p.damageMultiplier;
			}
			// The engine fails only once, because of the is_ok check. It stops the prop sound,
			// adds smoke, puts drag of 10 on the rear wheels and calls InputGUI's IgniteEngine
			// when that instance exists.
			if( p.disableEngineWhenDamaged && engine.is_ok == true ) {
				engine.is_ok = false;
                soundEffects.prop.aSource.Stop();
				DoPropellerParticleEffects();
				dynamics.wheell.angularDrag = 10;
				dynamics.wheelr.angularDrag = 10;
				if( InputGUI.com != null )
					InputGUI.com.IgniteEngine();
			}
			// Control Stuff
			if( p == damage.leftWing && dynamics.aileronl_script != null && dynamics.aileronl_script.GetComponent(typeof(WingElement)) != null && ((WingElement)dynamics.aileronl_script.GetComponent(typeof(WingElement))).enabled ) {
				((WingElement)dynamics.aileronl_script.GetComponent(typeof(WingElement))).enabled = false;
				dynamics.aileronl_script.SetActive(false);
				if( showVisualDamage ) {
              	    DoWingParticleEffects( dynamics.aileronl_script );
                    soundEffects.bang.aSource.Play();
                }
			} else if( p == damage.rightWing && dynamics.aileronr_script != null && dynamics.aileronr_script.GetComponent(typeof(WingElement)) != null && ((WingElement)dynamics.aileronr_script.GetComponent(typeof(WingElement))).enabled ) {
				((WingElement)dynamics.aileronr_script.GetComponent(typeof(WingElement))).enabled = false;
				dynamics.aileronr_script.SetActive(false);
				if( showVisualDamage ) {
                    DoWingParticleEffects( dynamics.aileronr_script );
                    soundEffects.bang.aSource.Play();
                }
			} else if(  showVisualDamage && p == damage.fuselage && !p.isDamaged ) {
				DoFuselageParticleEffects();
				soundEffects.bang.aSource.Play();
            }
			
			// Detaching needs a MeshFilter on the part. The group gets a box collider from the
			// mesh bounds, scaled by the part's local scale and offset by its local position. For
			// example, bounds centre (0,0,1) and size (2,0.5,4) with scale (2,1,1) and position
			// (1,0,0) give centre (1,0,1) and size (4,0.5,4). Local rotation is not included. The
			// group then gets its own rigidbody and leaves the hierarchy.
			if( p.detachWhenDamaged && (p.partTransform.GetComponent(typeof(MeshFilter)) as MeshFilter) != null ) {
				if( dynamics.physicsWeight != null )
					Destroy( dynamics.physicsWeight );
				MeshFilter mf = p.partTransform.GetComponent(typeof(MeshFilter)) as MeshFilter;
				BoxCollider boxCol = p.groupTransform.gameObject.AddComponent<BoxCollider>();
				boxCol.center = new Vector3( (mf.mesh.bounds.center.x * p.partTransform.localScale.x) + p.partTransform.localPosition.x, (mf.mesh.bounds.center.y * p.partTransform.localScale.y) + p.partTransform.localPosition.y, (mf.mesh.bounds.center.z * p.partTransform.localScale.z) + p.partTransform.localPosition.z );
				boxCol.size = new Vector3( mf.mesh.bounds.size.x * p.partTransform.localScale.x, mf.mesh.bounds.size.y * p.partTransform.localScale.y, mf.mesh.bounds.size.z * p.partTransform.localScale.z );
				p.groupTransform.gameObject.AddComponent<Rigidbody>();
				p.groupTransform.parent = null;
			}
			// Reading .material gives this renderer its own material instance. The damage material
			// is added as a second material after it.
			if( showVisualDamage && damage.damageMaterial != null && p.partTransform.GetComponent<Renderer>() != null )
			{
				Material theMat = p.partTransform.GetComponent<Renderer>().material;
				p.partTransform.GetComponent<Renderer>().materials = new Material[] { theMat, damage.damageMaterial };
			}
			p.isDamaged = true;
		}
	}
	
	/// <summary>
	/// Fails the engine on the first water contact. It does the same steps as the engine failure in
	/// ApplyDamage and plays the bang. It does not check engine.is_ok first, so it runs these steps
	/// even after a failure caused by damage.
	/// </summary>
	public virtual void HitWater() {
		if( !hasHitWater ) {
			hasHitWater = true;
			Debug.Log("PLANEBODY - HitWater()");
			engine.is_ok = false;
            soundEffects.prop.aSource.Stop();
			DoPropellerParticleEffects();
			dynamics.wheell.angularDrag = 10;
			dynamics.wheelr.angularDrag = 10;
			soundEffects.bang.aSource.Play();
			if( InputGUI.com != null )
				InputGUI.com.IgniteEngine();
		}
	}
	
    /// <summary>
    /// Puts an origin object at the aileron, offset by half its local x scale along the world x
    /// axis, and parents it to the plane. The spark prefab is created under it at unit scale so it
    /// moves with the plane.
    /// </summary>
    public virtual void DoWingParticleEffects( GameObject aileron )
    {
        // Put wing particle effects spark place object at wing location
		if( damage.particles.wingHitSparks != null ) {
			GameObject sfxWHP = new GameObject("Wing Hit Sparks SFX - Origin");
			sfxWHP.transform.position = aileron.transform.position + new Vector3( aileron.transform.localScale.x * 0.5f, 0, 0 );
			sfxWHP.transform.parent = transform;
			sfxWHP.transform.rotation = transform.rotation;
			// The result is used without a null check, so wingHitSparks must be a GameObject
			// prefab.
			var goParticleWing = Instantiate( damage.particles.wingHitSparks, sfxWHP.transform.position, sfxWHP.transform.rotation ) as GameObject;
			goParticleWing.transform.parent = sfxWHP.transform;
			goParticleWing.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Sparks start at the nose of the capsule collider. Before parenting, localPosition is the
	/// world position, so the half-height is added along world z. A plane at the origin with centre
	/// (0,0.5,0) and height 10 gives (0,0.5,5).
	/// </summary>
	public virtual void DoFuselageParticleEffects()
	{
		// Front Collision Sparks
		if( damage.particles.frontCollision != null && this.GetComponent(typeof(CapsuleCollider)) != null )
		{
			GameObject sfxFCP = new GameObject("Front Collision SFX - Origin");
			CapsuleCollider capCol = this.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
			sfxFCP.transform.position = transform.position + capCol.center;
			Vector3 tmpFCPL = sfxFCP.transform.localPosition;
			tmpFCPL.z += ( capCol.height * 0.5f );
			sfxFCP.transform.localPosition = tmpFCPL;
			sfxFCP.transform.parent = transform;
			sfxFCP.transform.rotation = transform.rotation;
			var goParticle = Instantiate( damage.particles.frontCollision, sfxFCP.transform.position, sfxFCP.transform.rotation ) as GameObject;
			goParticle.transform.parent = sfxFCP.transform;
			goParticle.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Smoke is created on each propeller part and parented to it, so it follows that part's
	/// transform.
	/// </summary>
	public virtual void DoPropellerParticleEffects()
	{
		// Propeller - Smoke - Instantiate
		if( damage.particles.propellerSmoke != null && parts.prop_parts.Length > 0 )
		{
			foreach( GameObject p in parts.prop_parts ) {
				if( p != null ) {
					var goPSmoke = Instantiate( damage.particles.propellerSmoke, p.transform.position, p.transform.rotation ) as GameObject;
					goPSmoke.transform.parent = p.transform;
					goPSmoke.transform.localScale = Vector3.one;
				}
			}
		}
	}
	
    /// <summary>
    /// RunHelpers runs first so that planeIsLanded, the metrics and uiMPH are current for the
    /// thrust and stall checks below.
    /// </summary>
    public virtual void FixedUpdate()
    {
		RunHelpers(false);
		
		if( engine.is_ok )
		{
			// Throttle Settings
			if( !engine.ignitionOn ) dynamics.throttle = 0;
			else if( engine.ignitionOn && dynamics.throttle < 0.001f) dynamics.throttle = 0.001f;
			
			// Without acceleration routines, thrust follows the throttle right away. With them,
			// acceleratedThrottle moves toward the throttle at a rate chosen by the case below,
			// and thrust follows that.
			if( !engine.useAccelerationRoutines ) {
				// Engine force
				AddForce( engine.power * transform.forward * dynamics.throttle );
			} else {
				engine.targetForce = engine.power * transform.forward * dynamics.throttle;
				engine.accel = 1;  // Acceleration
				// Compares the current speed with the size of the target force to choose between
				// decelerating and accelerating. On the ground, decelerating uses the braking or
				// the normal ground rate. In the air, or when there is no InputGUI, it uses the
				// air rate.
				if( GetComponent<Rigidbody>().velocity.magnitude > engine.targetForce.magnitude ) {
					if( dynamics.planeIsLanded && InputGUI.com != null && InputGUI.com.isBraking ) engine.accel = engine.groundDecelerationWhenBraking;
					else if( dynamics.planeIsLanded && InputGUI.com != null && !InputGUI.com.isBraking ) engine.accel = engine.groundDeceleration;
					else engine.accel = engine.deceleration;
				} else {
					if( dynamics.planeIsLanded ) engine.accel = engine.groundAcceleration;
					else engine.accel = engine.acceleration;
				}
				// In FixedUpdate, Time.deltaTime is the fixed step. With accel 0.5 and a 0.02 s
				// step the value moves 0.01 per step, so going from 0 to 1 takes 2 seconds.
				dynamics.acceleratedThrottle = Mathf.MoveTowards( dynamics.acceleratedThrottle, dynamics.throttle, engine.accel * Time.deltaTime );
				AddForce( engine.power * transform.forward * dynamics.acceleratedThrottle );
				
				// Friction on the nose wheel only applies at low ground speed while landed, and
				// only with acceleration routines on. Otherwise its angular drag is reset to 0.
				if( metrics.groundMPH < engine.applyGroundFrictionAtSpeedsLowerThan && dynamics.planeIsLanded && InputGUI.com != null && dynamics.wheelf_part != null && dynamics.wheelf_part.GetComponent<Rigidbody>() != null )
					dynamics.wheelf_part.GetComponent<Rigidbody>().angularDrag = engine.groundFrictionValue;
				else if( dynamics.wheelf_part != null && dynamics.wheelf_part.GetComponent<Rigidbody>() != null )
					dynamics.wheelf_part.GetComponent<Rigidbody>().angularDrag = 0;
			}
		} else {
			// Engine Angular Drag
			dynamics.wheell.angularDrag = 10;
			dynamics.wheelr.angularDrag = 10;
		}
		
		// Stalling
		if( !dynamics.planeIsLanded && metrics.uiMPH < engine.stallSpeed && metrics.distanceToGround > 20 ) {
			InputGUI.com.isStalling = true;
			if( !soundEffects.stall.aSource.isPlaying ) soundEffects.stall.aSource.Play();
		} else {
			soundEffects.stall.aSource.Stop();
			InputGUI.com.isStalling = false;
		}
	}
	
    /// <summary>
    /// Ignores any vector with a NaN component and logs it, as it also does when there is no
    /// rigidbody. Otherwise it caps the length at 499. With power 300 and throttle 2 the force of
    /// 600 becomes 499, so above that limit more power or throttle adds no thrust.
    /// </summary>
    public virtual void AddForce(Vector3 f)
    {
		if( dynamics.rb != null && !float.IsNaN(f.x) && !float.IsNaN(f.y) && !float.IsNaN(f.z) )
		{
			f = Vector3.ClampMagnitude(f, 499);
			dynamics.rb.AddForce(f);
		}
		else
			Debug.Log("PLANE BODY: Add Force Value NOT valid: " + f);
	}
	
    /// <summary>
    /// Does nothing while Mission.physicsPaused is set, unless alwaysRunHelpers is true. The plane
    /// counts as landed only when every assigned wheel element is colliding, and as landed when
    /// none are assigned. Each change of that state sets landingGear.timeOut to 2.
    /// </summary>
    public virtual void RunHelpers(bool alwaysRunHelpers)
    {
		if( !Mission.physicsPaused || alwaysRunHelpers ) {
			// Checks if any wheels are colliding
			if( ( dynamics.wheelfWE == null || ( dynamics.wheelfWE != null && dynamics.wheelfWE.colliding == true ) )
				&& ( dynamics.wheellWE == null || ( dynamics.wheellWE != null && dynamics.wheellWE.colliding == true ) )
				&& ( dynamics.wheelrWE == null || ( dynamics.wheelrWE != null && dynamics.wheelrWE.colliding == true ) ) )
			{
				if( dynamics.planeIsLanded != true ) {
					dynamics.planeIsLanded = true;
					landingGear.timeOut = 2;
				}
			}
			else {
				if( dynamics.planeIsLanded )
				{
					dynamics.planeIsLanded = false;
					landingGear.timeOut = 2;
				}
			}
			
			// Unlike the landed test, a wheel without a WheelElement counts as not colliding here,
			// so this needs at least one real contact.
			if( (dynamics.wheelfWE != null && dynamics.wheelfWE.colliding ) || ( dynamics.wheellWE != null && dynamics.wheellWE.colliding ) || ( dynamics.wheelrWE != null && dynamics.wheelrWE.colliding ) )
				dynamics.anyWheelIsColliding = true;
			else
				dynamics.anyWheelIsColliding = false;
			
			// Speed from the rigidbody velocity times the two scale factors, then converted from
			// kph. With 10 m/s, scaleModel3D 3.6 and speedOffsetScale 1, that is 36 kph, 19.44
			// knots and 22.37 mph. groundMPH adds the take-off multiplier.
			metrics.kph = this.GetComponent<Rigidbody>().velocity.magnitude * metrics.scaleModel3D * metrics.speedOffsetScale;
			metrics.knots = metrics.kph * 0.539957f;
			metrics.mph = metrics.kph * 0.621371f;
			metrics.groundMPH = metrics.mph * engine.takeOffSpeedMultiplier;
			
			// First limit speed the during transition
			if( engine.is_ok == false )
				metrics.uiMPH = Mathf.MoveTowards( metrics.uiMPH, 0, 100 * Time.deltaTime ); // Causes Stalling
			else if( dynamics.anyWheelIsColliding == true ) {
				if( metrics.uiMPH <= metrics.groundMPH ) metrics.uiMPH = Mathf.MoveTowards( metrics.uiMPH, metrics.groundMPH, engine.takeOffTransitionAcceleration * Time.deltaTime );
				else metrics.uiMPH = Mathf.MoveTowards( metrics.uiMPH, metrics.groundMPH, engine.takeOffTransitionDeceleration * Time.deltaTime );
			}
			else {
				if( metrics.uiMPH <= metrics.mph ) metrics.uiMPH = Mathf.MoveTowards( metrics.uiMPH, metrics.mph, engine.takeOffTransitionAcceleration * Time.deltaTime );
				else metrics.uiMPH = Mathf.MoveTowards( metrics.uiMPH, metrics.mph, engine.takeOffTransitionDeceleration * Time.deltaTime );
			}
			
			// Altimeter
            if( Physics.Raycast( transform.position, -Vector3.up, out metrics.distanceToGroundHit, Mathf.Infinity, (1 << 10)|(1 << 14)|(1 << 15)|(1 << 16)|(1 << 17)|(1 << 18)|(1 << 19)|(1 << 28) ) )
				metrics.altitude = Mathf.MoveTowards(metrics.altitude, metrics.distanceToGroundHit.distance * metrics.scaleModel3D * metrics.altitudeOffsetScale, 100 * Time.deltaTime);
			// Proximity
            if( Physics.Raycast( transform.position, -Vector3.up, out metrics.distanceToGroundHit, Mathf.Infinity, (1 << 10)|(1 << 19) ) )
				metrics.distanceToGround = metrics.distanceToGroundHit.distance;
			
			// Compass
			metrics.compass = Mathf.Round(transform.localEulerAngles.y);
			if( metrics.compass == 360 ) metrics.compass = 0;
			if( CheckCompassCode( metrics.compass, 0 ) ) metrics.compassCode = "N";
			else if( CheckCompassCode( metrics.compass, 45 ) ) metrics.compassCode = "NE";
			else if( CheckCompassCode( metrics.compass, 90 ) ) metrics.compassCode = "E";
			else if( CheckCompassCode( metrics.compass, 135 ) ) metrics.compassCode = "SE";
			else if( CheckCompassCode( metrics.compass, 180 ) ) metrics.compassCode = "S";
			else if( CheckCompassCode( metrics.compass, 225 ) ) metrics.compassCode = "SW";
			else if( CheckCompassCode( metrics.compass, 270 ) ) metrics.compassCode = "W";
			else if( CheckCompassCode( metrics.compass, 315 ) ) metrics.compassCode = "NW";
			else metrics.compassCode = "-";
			
			// Horizon
			metrics.horizon = Mathf.Round(transform.localEulerAngles.z);
			if( metrics.horizon == 360 ) metrics.horizon = 0;
			if( metrics.horizon > 180 ) {
				metrics.horizon = 360 - metrics.horizon;
			}
			
			// Horizon Ground
			metrics.horizonGround = Mathf.Round(transform.localEulerAngles.z);
			if( metrics.horizonGround > 180 ) {
				metrics.horizonGround = 0 - ( metrics.horizonGround - 180 );
			}
		}
	}
	
    /// <summary>
    /// True when currentCompass lies within 22.5 degrees of vsDirection, edges included. North,
    /// passed as 0 or 360, is tested separately so it wraps: 340 and 10 both match, while 100
    /// matches 90.
    /// </summary>
    public virtual bool CheckCompassCode(float currentCompass, float vsDirection ) {
		if( vsDirection == 0 || vsDirection == 360 ) {
			if( currentCompass >= 337.5f || currentCompass <= 22.5f ) {
				return true;
			}
		} else if( currentCompass >= (vsDirection - 22.5f) && currentCompass <= (vsDirection + 22.5f) ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// HandleInput sets the target angles first. Each control mesh then turns by the gap between
	/// its target and its tracked angle, and that same gap is added to the tracked angle. The total
	/// rotation therefore equals the target, as long as the meshes start at the rest pose with
	/// tracked angles of zero.
	/// </summary>
	public virtual void Update()
	{
		HandleInput();
		
		// Rotate flight controls meshes database
		if( parts.aileronl_part )
		{
			// A target of 0.2 rad with a tracked 0.05 rad gives a step of 0.15 rad, or about
			// 8.59°. The tracked angle then becomes 0.2.
			aileronLeftDelta = dynamics.aileron_angle - dynamics.aileronl_angle;
			parts.aileronl_part.transform.Rotate(Vector3.right, aileronLeftDelta * Mathf.Rad2Deg, Space.Self);
			
			if( parts.aileronl_part2 )
				parts.aileronl_part2.transform.Rotate(Vector3.right, aileronLeftDelta * Mathf.Rad2Deg, Space.Self);
				
			dynamics.aileronl_angle += aileronLeftDelta;
		}
		
		// Change Angles For Rigidbody Forces
		if( dynamics.aileronl_scriptWE )
		{
			// The wing force angle is half the aileron angle plus a tenth of the left flap angle,
			// scaled by the X sensitivity. Only the left flap angle is tracked, so both ailerons
			// use it.
			dynamics.aileronl_scriptWE.al0 = 0.5f * dynamics.aileronl_angle + 0.1f * dynamics.flapsl_angle;
			dynamics.aileronl_scriptWE.al0 = dynamics.aileronl_scriptWE.al0 * input.planeSensitivityX;
		}

		if( parts.aileronr_part )
		{
			// The right aileron's target has the opposite sign, so the two ailerons deflect
			// opposite ways.
			aileronRightDelta = -dynamics.aileron_angle - dynamics.aileronr_angle;
			parts.aileronr_part.transform.Rotate(Vector3.right, aileronRightDelta * Mathf.Rad2Deg, Space.Self);
			
			if( parts.aileronr_part2 )
				parts.aileronr_part2.transform.Rotate(Vector3.right, aileronRightDelta * Mathf.Rad2Deg, Space.Self);

			dynamics.aileronr_angle += aileronRightDelta;
		}
		
		// Change Angles For Rigidbody Forces
		if( dynamics.aileronr_scriptWE )
		{
			dynamics.aileronr_scriptWE.al0 = 0.5f * dynamics.aileronr_angle + 0.1f * dynamics.flapsl_angle;
			dynamics.aileronr_scriptWE.al0 = dynamics.aileronr_scriptWE.al0 * input.planeSensitivityX;
		}
		
		// Control Mesh
		if( parts.elevator_part )
		{
			// The target includes trim: trim 0.05 with elevator_angle 0.2 aims at -0.15 rad.
			elevatorDelta = engine.trim - dynamics.elevator_angle - dynamics.elevatorl_angle;
			parts.elevator_part.transform.Rotate(Vector3.right, elevatorDelta * Mathf.Rad2Deg, Space.Self);
			
			if( parts.elevator_part2 )
				parts.elevator_part2.transform.Rotate(Vector3.right, elevatorDelta * Mathf.Rad2Deg, Space.Self);
			
			dynamics.elevatorl_angle += elevatorDelta;
		}
		
		// Change Angles For Rigidbody Forces
		if( dynamics.elevator_script )
		{
			// elevator_script must carry a WingElement, because the cast result is used right
			// away.
			elevatorWing = (WingElement)dynamics.elevator_script.GetComponent(typeof(WingElement));
			elevatorWing.al0 = dynamics.elevatorl_angle;
			elevatorWing.al0 = elevatorWing.al0 * input.planeSensitivityY;
		}
		
		if( parts.rudder_part )
		{
			// The rudder turns about its local up axis, and its WingElement gets the tracked angle
			// negated.
			rudderDelta = dynamics.rudder_angle - dynamics.rudderl_angle;
			parts.rudder_part.transform.Rotate(Vector3.up, rudderDelta * Mathf.Rad2Deg, Space.Self);
			
			if( parts.rudder_part2 )
				parts.rudder_part2.transform.Rotate(Vector3.up, rudderDelta * Mathf.Rad2Deg, Space.Self);
			
			dynamics.rudderl_angle += rudderDelta;
		}
		
		// Change Angles For Rigidbody Forces
		if( dynamics.rudder_scriptWE )
		{
			dynamics.rudder_scriptWE.al0 = -dynamics.rudderl_angle;
		}
		
		// Flaps
		if( parts.flapl_part && parts.flapr_part )
		{
			// The flap step is limited to ±deltaTime radians, that is 1 rad per second. With a
			// 0.016 s frame, a target of 0.5 and a tracked 0, each frame turns 0.016 rad. Both
			// main flap parts must be assigned.
			flapsDelta = Mathf.Min( Time.deltaTime, Mathf.Max(-Time.deltaTime, (dynamics.flaps_angle - dynamics.flapsl_angle)) );
			parts.flapl_part.transform.Rotate(Vector3.right, flapsDelta * Mathf.Rad2Deg, Space.Self);
			parts.flapr_part.transform.Rotate(Vector3.right, flapsDelta * Mathf.Rad2Deg, Space.Self);
			
			if( parts.flapl_part2 )
				parts.flapl_part2.transform.Rotate(Vector3.right, flapsDelta * Mathf.Rad2Deg, Space.Self);
			if( parts.flapr_part2 )
				parts.flapr_part2.transform.Rotate(Vector3.right, flapsDelta * Mathf.Rad2Deg, Space.Self);
			if( parts.flapl_part3 )
				parts.flapl_part3.transform.Rotate(Vector3.right, flapsDelta * Mathf.Rad2Deg, Space.Self);
			if( parts.flapr_part3 )
				parts.flapr_part3.transform.Rotate(Vector3.right, flapsDelta * Mathf.Rad2Deg, Space.Self);
			
			dynamics.flapsl_angle += flapsDelta;
		}
		
		// lerpedThrottle eases toward the throttle at a rate that depends on the frame time. With
		// the ignition on, prop pitch does not go below 0.2 times the base pitch, and the value is
		// nudged toward a 0.1 idle.
		if( engine.is_ok ) {
			dynamics.lerpedThrottle = Mathf.Lerp(dynamics.lerpedThrottle, dynamics.throttle, Time.deltaTime);
			if ( engine.ignitionOn && dynamics.lerpedThrottle < 0.2f ) soundEffects.prop.aSource.pitch = 0.2f * soundEffects.prop.pitch;
			else soundEffects.prop.aSource.pitch = dynamics.lerpedThrottle * soundEffects.prop.pitch;
			if( engine.ignitionOn && dynamics.lerpedThrottle < 0.1f ) dynamics.lerpedThrottle = Mathf.Lerp( dynamics.lerpedThrottle, 0.1f, Time.deltaTime * 0.25f );
			
			// Prop torque
			if( parts.prop_parts.Length > 0 )
			{
				foreach( GameObject p in parts.prop_parts ) {
					if( p != null ) // Fixed Empty Propeller Object's Null Error
						p.transform.Rotate(new Vector3(0, 0, 1), Mathf.Clamp(dynamics.lerpedThrottle * (7200 * Time.deltaTime), 0, 2000 * Time.deltaTime));
				}
			}
		}
		
		// Landing Gear Animation Updates
		if( landingGear.thisPlaneHasLandingGear ) {
			if( landingGear.landingGearOn == true ) {
				if( landingGear.landingGearAnimation != null && landingGear.wheelsOutClipName != string.Empty )
				{
					// Play out animation if it hasn't already been played
					if( !landingGear.landingGearAnimation.IsPlaying(landingGear.wheelsOutClipName) ) {
						landingGear.landingGearAnimation.Play(landingGear.wheelsOutClipName);
						landingGear.landingGearAnimation.Stop(landingGear.wheelsInClipName);
						soundEffects.lGear.aSource.Play();
					}
					landingGear.normalizedTime = landingGear.landingGearAnimation[landingGear.wheelsOutClipName].normalizedTime;
				}
				
				// Turn On Wheel Colliders
				if( dynamics.wheell_part.GetComponent<Collider>().enabled == false || dynamics.wheelr_part.GetComponent<Collider>().enabled == false || dynamics.wheelf_part.GetComponent<Collider>().enabled == false ) {
					dynamics.wheell_part.GetComponent<Collider>().enabled = true;
					dynamics.wheelr_part.GetComponent<Collider>().enabled = true;
					dynamics.wheelf_part.GetComponent<Collider>().enabled = true;
				}
			} else if( landingGear.landingGearOn == false ) {
				if( landingGear.landingGearAnimation != null && landingGear.wheelsInClipName != string.Empty )
				{
					// Play in animation if it hasn't already been played
					if( !landingGear.landingGearAnimation.IsPlaying(landingGear.wheelsInClipName) ) {
						landingGear.landingGearAnimation.Play(landingGear.wheelsInClipName);
						landingGear.landingGearAnimation.Stop(landingGear.wheelsOutClipName);
						soundEffects.lGear.aSource.Play();
					}
					landingGear.normalizedTime = landingGear.landingGearAnimation[landingGear.wheelsInClipName].normalizedTime;
				}
				
				// Turn Off Wheel Colliders To Allow Up On The Ground
				if( dynamics.wheell_part.GetComponent<Collider>().enabled == true || dynamics.wheelr_part.GetComponent<Collider>().enabled == true || dynamics.wheelf_part.GetComponent<Collider>().enabled == true ) {
					dynamics.wheell_part.GetComponent<Collider>().enabled = false;
					dynamics.wheelr_part.GetComponent<Collider>().enabled = false;
					dynamics.wheelf_part.GetComponent<Collider>().enabled = false;
				}
			}
		}
		
		// Wing Joysticks
		if( parts.leftJoystickBar != null && parts.leftJoystickWheel != null ) {
			parts.leftJoystickWheel.transform.localRotation = Quaternion.Lerp( parts.leftJoystickWheel.transform.localRotation, Quaternion.AngleAxis( dynamics.aileron_angle * ( -180 *  parts.joystickMovementMultiplierX ), Vector3.forward ), Time.deltaTime * 4 );
			float leftJoystickPosition = Mathf.Lerp( parts.leftJoystickBar.transform.localPosition.z, parts.leftJoystickOriginalZ + (dynamics.elevator_angle * -parts.joystickMovementMultiplier), Time.deltaTime * 4 );
			Vector3 tmpLJPL = parts.leftJoystickBar.transform.localPosition;
			tmpLJPL.z = leftJoystickPosition;
		    parts.leftJoystickBar.transform.localPosition = tmpLJPL;
		}
		
		if( parts.rightJoystickBar != null && parts.rightJoystickWheel != null ) {
			parts.rightJoystickWheel.transform.localRotation = Quaternion.Lerp( parts.rightJoystickWheel.transform.localRotation, Quaternion.AngleAxis( dynamics.aileron_angle * ( -180 * parts.joystickMovementMultiplierX ), Vector3.forward ), Time.deltaTime * 4 );
			float rightJoystickPosition = Mathf.Lerp( parts.rightJoystickBar.transform.localPosition.z, parts.rightJoystickOriginalZ + (dynamics.elevator_angle * -parts.joystickMovementMultiplier), Time.deltaTime * 4 );
			Vector3 tmpRJPL = parts.rightJoystickBar.transform.localPosition;
			tmpRJPL.z = rightJoystickPosition;
		    parts.rightJoystickBar.transform.localPosition = tmpRJPL;
		}
		
		// Handle 3D Audio Sources
		Fake3DAudio();
	}
	
	/// <summary>
	/// Only runs when a camera controller exists. The stall source is not included.
	/// </summary>
	public virtual void Fake3DAudio() {
		if( CameraController.cc != null && CameraController.cc.transform != null ) {
			ProcessFake3DAudio( soundEffects.prop );
			ProcessFake3DAudio( soundEffects.bang );
			ProcessFake3DAudio( soundEffects.motor );
			ProcessFake3DAudio( soundEffects.lGear );
		}
	}
	
	/// <summary>
	/// Pan is the dot product of the source's right axis (its forward axis in Tower mode) and the
	/// direction to the camera, divided by the distance. That is the cosine between the two, from
	/// -1 to 1. Volume falls off linearly to zero at 30 units, so 15 units gives half of the
	/// configured volume.
	/// </summary>
	public virtual void ProcessFake3DAudio( PlaneBodyAudioSFX theAudioSource )
	{
		if( theAudioSource != null )
		{
			Transform cam = CameraController.cc.transform;	

			float influenceDistance = Vector3.Distance(cam.position, theAudioSource.aSource.transform.position);
			Vector3 audioSourceRight = theAudioSource.aSource.transform.TransformDirection(Vector3.right);
			if( CameraController.cc.cameraMode == CameraMode.Tower ) audioSourceRight = theAudioSource.aSource.transform.TransformDirection(Vector3.forward);
			Vector3 aux = cam.position - (theAudioSource.aSource.transform.position);
			float dot = Vector3.Dot(audioSourceRight, aux);
			float influenceOffset = dot / influenceDistance;
			
			// Set cutoff distance
			float camDistance = influenceDistance;
			if( Camera.main != null && Camera.main.transform != null ) {
				camDistance = Vector3.Distance(cam.position, theAudioSource.aSource.transform.position);
				camDistance = Mathf.Clamp(camDistance, 0, 30);
				// A distance of zero is replaced by 0.001, which maps to almost full volume.
				if( camDistance == 0 ) camDistance = 0.001f;
				camDistance = (camDistance / -30) + 1;
			}
			
			// A spatial blend of 0.2 keeps the source mostly 2D, so the pan and volume set here
			// have the main effect.
			theAudioSource.aSource.spatialBlend = 0.2f;
			theAudioSource.aSource.panStereo = influenceOffset;
			theAudioSource.aSource.volume = camDistance * theAudioSource.volume;
		}
		
	}
	
	// Input bindings for cInput

   public virtual void Setup_cInput(){
		// Each action gets a keyboard key and a joystick input. Aileron, Elevator, Camera Zoom and
		// Camera Pan combine two actions into an axis. HandleInput reads these names, so renaming
		// one here means changing the same name there.
		cInput.SetKey("Aileron Left", "A", "Joy1 Axis 1-");
		cInput.SetKey("Aileron Right", "D", "Joy1 Axis 1+");
		cInput.SetAxis("Aileron", "Aileron Left", "Aileron Right", 1, 3, 0.1f);
		cInput.SetKey("Elevator Down", "W", "Joy1 Axis 2-");
		cInput.SetKey("Elevator Up", "S", "Joy1 Axis 2+");
		cInput.SetAxis("Elevator","Elevator Down", "Elevator Up", 1, 3, 0.1f);
		
		cInput.SetKey("Rudder Left","Q","JoystickButton7");
		cInput.SetKey("Rudder Right","E","JoystickButton5");
		
		cInput.SetKey("Decrease Throttle","Minus","JoystickButton10");
		cInput.SetKey("Increase Throttle","Equals","JoystickButton11");
		cInput.SetKey("Flaps Down","LeftBracket","JoystickButton6");
		cInput.SetKey("Flaps Up","RightBracket","JoystickButton4");
		
		// The camera-switch key is not bound while Mission.lockCameraMode is set.
		if( !Mission.lockCameraMode ) cInput.SetKey("Camera","C","JoystickButton8");
		
		cInput.SetKey("Camera Zoom Out", "Mouse Wheel Down");
		cInput.SetKey("Camera Zoom In", "Mouse Wheel Up");
		cInput.SetAxis("Camera Zoom","Camera Zoom Out", "Camera Zoom In", 10, 3, 0.1f);
		cInput.SetKey("Camera Pan Left", "Mouse Left", "Joy1 Axis 3-");
		cInput.SetKey("Camera Pan Right", "Mouse Right", "Joy1 Axis 3+");
		cInput.SetAxis("Camera Pan X","Camera Pan Left","Camera Pan Right", 0.5f, 1, 0.1f);
		cInput.SetKey("Camera Pan Down", "Mouse Down", "Joy1 Axis 4+");
		cInput.SetKey("Camera Pan Up", "Mouse Up", "Joy1 Axis 4-");
		cInput.SetAxis("Camera Pan Y","Camera Pan Down","Camera Pan Up", 0.2f, 1, 0.1f);
		
		cInput.SetKey("Engine","N","JoystickButton14");
		cInput.SetKey("Map","M","JoystickButton12");
		cInput.SetKey("Brake","B","JoystickButton13");
		cInput.SetKey("Gear","G","JoystickButton15");
		cInput.SetKey("Drop Item","Return","JoystickButton16");
		cInput.SetKey("Pause","Escape","JoystickButton0");
    }
		
    /// <summary>
    /// Holding a throttle key moves the throttle 0.5 per second toward 2.0 or toward 0, so one
    /// second from 0.5 reaches 1.0. If both keys are held, increase wins.
    /// </summary>
    public virtual void HandleInput()
    {
		if( cInput.GetButton("Increase Throttle") ) 
			dynamics.throttle = Mathf.MoveTowards( dynamics.throttle, 2.0f, Time.deltaTime * 0.5f );
		else if( cInput.GetButton("Decrease Throttle") )
			dynamics.throttle = Mathf.MoveTowards( dynamics.throttle, 0, Time.deltaTime * 0.5f );
		
		// Aileron & Elevator Controls
		if( cInput.GetAxis("Aileron") != 0 || cInput.GetAxis("Elevator") != 0 )
		{
			dynamics.aileron_angle = cInput.GetAxis("Aileron") * input.keyboardSensitivity;
			dynamics.elevator_angle = cInput.GetAxis("Elevator") * input.keyboardSensitivity;
			if( InputGUI.com != null && InputGUI.com.userInputInvertYAxis ) dynamics.elevator_angle *= -1;
		}
		else if( Input.GetJoystickNames().Length == 0 && Input.acceleration != Vector3.zero - input.accelerometerOffset )
		{
			dynamics.processed_aileron_angle = Input.acceleration.x * input.accelerometerSensitivity;
			dynamics.processed_elevator_angle = Mathf.Clamp((Input.acceleration.z-input.accelerometerOffset.z)*2*input.accelerometerSensitivity,-0.5f,0.5f);
			if( InputGUI.com != null && InputGUI.com.userInputInvertYAxis ) dynamics.processed_elevator_angle *= -1;
			
			if( InputGUI.com != null ) {
				dynamics.processed_aileron_angle *= ( 0.25f + InputGUI.com.userInputSensitivity );
				dynamics.processed_elevator_angle *= ( 0.25f + InputGUI.com.userInputSensitivity );
			}
			dynamics.aileron_angle = Mathf.Lerp( dynamics.aileron_angle, dynamics.processed_aileron_angle, Time.deltaTime * 10 );
			dynamics.elevator_angle = Mathf.Lerp( dynamics.elevator_angle, dynamics.processed_elevator_angle, Time.deltaTime * 5 );
		} else {
			dynamics.aileron_angle = Mathf.Lerp( dynamics.aileron_angle, 0, Time.deltaTime );
			dynamics.elevator_angle = Mathf.Lerp( dynamics.elevator_angle, 0, Time.deltaTime );
		}
		
		// Rudder
		if( dynamics.rudder_angle != dynamics.rudder_angle_OnScrollbar )
			dynamics.rudder_angle = Mathf.MoveTowards( dynamics.rudder_angle, dynamics.rudder_angle_OnScrollbar, Time.deltaTime * 0.25f );
		if( cInput.GetButton("Rudder Right") ) InputGUI.com.MoveRudderRightViaKeys();
		else if( cInput.GetButton("Rudder Left") ) InputGUI.com.MoveRudderLeftViaKeys();
		
		// Flaps
		if( dynamics.flaps_angle != dynamics.flaps_angle_OnScrollbar ) {
			// The flap motor sound plays while the flaps move and stops when they reach their
			// target or when a flap key is released.
			dynamics.flaps_angle = Mathf.MoveTowards( dynamics.flaps_angle, dynamics.flaps_angle_OnScrollbar, Time.deltaTime * 0.25f );
			if( !soundEffects.motor.aSource.isPlaying ) soundEffects.motor.aSource.Play();
		} else if( dynamics.flaps_angle == dynamics.flaps_angle_OnScrollbar && soundEffects.motor.aSource.isPlaying ) soundEffects.motor.aSource.Stop();
		
		if( cInput.GetButton("Flaps Up") ) InputGUI.com.MoveFlapsUpViaKeys();
		else if( cInput.GetButtonUp("Flaps Up") ) soundEffects.motor.aSource.Stop();
		
		if( cInput.GetButton("Flaps Down") ) InputGUI.com.MoveFlapsDownViaKeys();
		else if( cInput.GetButtonUp("Flaps Down") ) soundEffects.motor.aSource.Stop();
	}
}
