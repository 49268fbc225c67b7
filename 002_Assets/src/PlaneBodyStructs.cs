/*
 * Serializable groups of aircraft settings and runtime state, which show up as foldout sections in
 * the Unity inspector when held by a component. Fields such as is_ok, ignitionOn,
 * wheelMaxAngularVelocity, throttle, flaps_angle, rudder_angle and wheell are the ones that the
 * effect, flap, rudder and wheel components in this document read through PlaneBody.com.engine and
 * PlaneBody.com.dynamics.
 */
using UnityEngine;

[System.Serializable]
public class PlaneBodyEngine
{
	public float trim = -0.1f;
	public float power = 25;
	public float typical_speed = 10;
	/// <summary>
	/// AfterBurnerSFX reads is_ok; when it is false, the afterburner objects can be destroyed.
	/// </summary>
	public bool useHighAngleOfAttackFlightModel=true,is_ok=true;
	/// <summary>
	/// AfterBurnerSFX switches between the running effect and a shrinking flame on this flag.
	/// </summary>
	public bool ignitionOn;
	/// <summary>
	/// WheelElement.Start copies this into each wheel Rigidbody's maxAngularVelocity, raising
	/// Unity's default cap of 7 rad/s so the wheels can spin faster.
	/// </summary>
	public float wheelMaxAngularVelocity = 100;
	public bool useAccelerationRoutines;
	public float acceleration = 12.5f;
	public float deceleration = 12.5f;
	public float groundAcceleration = 6;
	public float groundDeceleration = 24;
	public float groundDecelerationWhenBraking = 66;
	/// <summary>
	/// NonSerialized fields are not saved with the scene, so each play session starts from the
	/// initializer value.
	/// </summary>
	[System.NonSerialized()]
	public Vector3 targetForce = Vector3.zero;
	[System.NonSerialized()]
	public float accel = 1;
	public float takeOffSpeedMultiplier = 0.75f;
	public float takeOffTransitionAcceleration = 15;
	public float takeOffTransitionDeceleration = 15;

	public bool useInstantBrakes;
	public float brakeStrength = 1000;
	public float brakeStrengthTransition = 0.0025f;

	public float applyGroundFrictionAtSpeedsLowerThan = 65;
	public float groundFrictionValue = 12.5f;

	public float stallSpeed = 65;
}

[System.Serializable]
public class PlaneBodyInput
{
	public float keyboardSensitivity = 0.5f;
	public float accelerometerSensitivity = 1;
	public Vector3 accelerometerOffset = Vector3.zero;
	public float planeSensitivityX = 0.25f;
	public float planeSensitivityY = 0.75f;
}

[System.Serializable]
public class PlaneBodyDynamics
{
	/// <summary>
	/// These references are not serialized and start empty, so they must be filled at runtime; the
	/// GameObjects below are the ones assigned in the inspector.
	/// </summary>
	[System.NonSerialized()]
	public Rigidbody rb;
	public GameObject elevator_script,aileronl_script,aileronr_script,rudder_script,wheelf_part,wheell_part,wheelr_part,physicsWeight;
	[System.NonSerialized()]
	public WingElement aileronl_scriptWE,aileronr_scriptWE,rudder_scriptWE;

	/// <summary>
	/// SplitRudderLower converts rudder_angle with Rad2Deg, so it treats that value as radians,
	/// while PlaneFlapsExtender uses flaps_angle as a linear offset factor.
	/// </summary>
	[System.NonSerialized()]
	public float elevator_angle,aileron_angle,processed_elevator_angle,processed_aileron_angle,flaps_angle_OnScrollbar,flaps_angle,rudder_angle_OnScrollbar,rudder_angle,aileronl_angle,aileronr_angle,elevatorl_angle,flapsl_angle,rudderl_angle;

	/// <summary>
	/// WheelSimulation reads wheell's angular velocity to spin the visual wheels.
	/// </summary>
	[System.NonSerialized()]
	public Rigidbody wheelf,wheell,wheelr;
	[System.NonSerialized()]
	public WheelElement wheelfWE,wheellWE,wheelrWE;
	[System.NonSerialized()]
	public HingeJoint wheelLHJ,wheelRHJ,wheelFHJ;

	/// <summary>
	/// AfterBurnerSFX scales particle speed, flame length and flare brightness from throttle; for
	/// example, a throttle of 1 gives a flare brightness of 0.5.
	/// </summary>
	public float throttle,acceleratedThrottle,lerpedThrottle;
	public bool planeIsLanded=true,anyWheelIsColliding=true;
}

[System.Serializable]
public class PlaneBodyMetrics
{
	/// <summary>
	/// HideInInspector keeps the value serialized but hides it from the inspector, so it keeps its
	/// initializer unless changed in code or data.
	/// </summary>
	[HideInInspector()]
	public float scaleModel3D = 0.3f;
	[HideInInspector()]
	public float speedOffsetScale = 60;
	public float altitudeOffsetScale = 30;
	public float kph,mph,groundMPH,uiMPH,knots,altitude;
	[HideInInspector()]
	public RaycastHit distanceToGroundHit;
	public float distanceToGround;
	public float compass;
	/// <summary>
	/// Starts as "N" so the code is never empty before it is first computed.
	/// </summary>
	public string compassCode="N";
	public float horizon,horizonGround;
}

[System.Serializable]
public class PlaneBodyParts
{
	public GameObject aileronl_part,aileronr_part,aileronl_part2,aileronr_part2,elevator_part,elevator_part2,rudder_part,rudder_part2,flapl_part,flapr_part,flapl_part2,flapr_part2,flapl_part3,flapr_part3;
	/// <summary>
	/// The arrays start empty rather than null, so a fresh instance can be looped over without a
	/// null check.
	/// </summary>
	public GameObject[] prop_parts = new GameObject[0];
	public GameObject[] wheel_parts = new GameObject[0];
	public GameObject leftJoystickBar,leftJoystickWheel;
	[System.NonSerialized()]
	public float leftJoystickOriginalZ;
	public GameObject rightJoystickBar,rightJoystickWheel;
	[System.NonSerialized()]
	public float rightJoystickOriginalZ;
	public float joystickMovementMultiplier = 1;
	public float joystickMovementMultiplierX = 1;
	public GameObject interiorGroup;

	public GameObject layerModelParentObject;
	public GameObject layerFuselage,layerLeftWing,layerRightWing;

	/// <summary>
	/// Starts empty, so nothing is disabled unless renderers are assigned.
	/// </summary>
	public Renderer[] disableTheseRenderersAtStart = new Renderer[0];
}

[System.Serializable]
public class PlaneBodyLightsAndFlares
{
	public bool onlyUseCentralLandingLight = true;
	public GameObject landingSpotlightCentral,landingSpotlightLeft,landingSpotlightRight;
	public LensFlare landingLightC,landingLightL,landingLightR,redNavLightL,greenNavLightR,redNavLightL2,greenNavLightR2,tailNavLightBack,strobeWingFlareL,strobeWingFlareR,strobeFuseTopFlare,strobeFuseBottomFlare;
}

[System.Serializable]
public class PlaneBodyLandingGear
{
	public bool thisPlaneHasLandingGear;
	public bool landingGearOnAtStart = true, landingGearOn = true;
	public Animation landingGearAnimation;
	public string wheelsInClipName = "Wheels In", wheelsOutClipName = "Wheels Out";
	public float animationSpeed = 0.333f, normalizedTime, timeOut;
}

[System.Serializable]
public class PlaneBodyAudio
{
	/// <summary>
	/// Each sound group is created eagerly, so its members exist even when nothing is set in the
	/// inspector.
	/// </summary>
	public PlaneBodyAudioSFX prop = new PlaneBodyAudioSFX();
	public PlaneBodyAudioSFX bang = new PlaneBodyAudioSFX();
	public PlaneBodyAudioSFX motor = new PlaneBodyAudioSFX();
	public PlaneBodyAudioSFX lGear = new PlaneBodyAudioSFX();
	public PlaneBodyAudioSFX stall = new PlaneBodyAudioSFX();
	public PlaneBodyAudioSFX ignite = new PlaneBodyAudioSFX();
}

[System.Serializable]
public class PlaneBodyAudioSFX
{
	public AudioSource aSource;
	public AudioClip clip;
	public float pitch = 1;
	public float volume = 1;
	public AudioLowPassFilter lowPass;
}

[System.Serializable]
public class PlaneBodyCamPositions
{
	public Transform cameraCockpit,cameraChaseOrigin,cameraChase,cameraPlaneMiddle,cameraFlyBy;
	public float cameraFlyByResetAtDistance = 90;
}

[System.Serializable]
public class PlaneBodyDamage
{
	public Material damageMaterial;
	public float velocityTrigger = 26;
	/// <summary>
	/// Each of the three regions has its own damage flags and multiplier.
	/// </summary>
	public PlaneBodyDamagePart leftWing = new PlaneBodyDamagePart(),rightWing = new PlaneBodyDamagePart(),fuselage = new PlaneBodyDamagePart();
	public PlaneBodyDamageParticles particles = new PlaneBodyDamageParticles();
}

[System.Serializable]
public class PlaneBodyDamagePart
{
	public bool isDamaged;
	public Transform groupTransform,partTransform;
	public bool addNoiseDamage,addSphericalDamage;
	public float damageMultiplier = 1;
	public bool disableEngineWhenDamaged,detachWhenDamaged;

}

[System.Serializable]
public class PlaneBodyDamageParticles
{
	public GameObject frontCollision,wingHitSparks,propellerSmoke;
}

[System.Serializable]
public class PlaneBodyMaterials
{
	public Material mat;
	public string description="<Enter Description Here>";
	public PBShaderPresets shaderSetting=PBShaderPresets.None;
	public Texture2D mainTex,bumpTex;
	public bool applyMipMapBias = true;
}
