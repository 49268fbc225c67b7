// The game's scenes and Resources prefabs, built in code from the game's own classes as Unity would load
// them from the project (no engine scene files: art and sound are blank placeholders).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and Resources prefab of the game in code and registers them with Host, scenes
/// by name and prefabs by Resources path. Register hands Host a builder delegate for each scene and
/// a prefab made by Host.Prefab from a builder method for each path, plus 24 one-pixel tile
/// textures. The small helpers create objects placed relative to a parent, cube models, colliders,
/// audio and uGUI elements, and wire UI events to component methods by method name. Plane,
/// CameraRig, UICamera and Sky assemble prefabs by filling the fields of the game's components.
/// BuildMission first runs BuildToyLand, then replaces its start point, instantiates four of the
/// registered prefabs through Resources.Load and adds the mission components.
/// </summary>
public static class Content
{
	/// <summary>
	/// Scene names used both as Register keys and, for Mission, as a name that hides the Mission
	/// type inside this class.
	/// </summary>
	public const string ToyLand = "Toy Land", Mission = "Toy Land Mission 1", Demo = "Demo";
	/// <summary>
	/// Written into Mission.currentMissionKey by BuildMission.
	/// </summary>
	public const string MissionKey = "MISSION_TOY_LAND_1";
	/// <summary>
	/// Register combines these six suffixes with each of the four tile names, giving 24 paths such
	/// as "Tiles/tile_mid_lod2".
	/// </summary>
	public static readonly string[] LodSuffixes = { "", "_lod1", "_lod2", "_lod3", "_lod4", "_lod5" };
	/// <summary>
	/// Looked up once when the class is first used; every material made by Mat shares it.
	/// </summary>
	static readonly Shader standard = Shader.Find("Standard");

	public static void Register()
	{
		// The main menu is a single empty object, and the loading scene builds nothing.
		Host.RegisterScene("Main Menu", () => new GameObject("Main Menu"));
		Host.RegisterScene("Load Level", () => { });
		Host.RegisterScene(ToyLand, BuildToyLand);
		Host.RegisterScene(Mission, BuildMission);
		Host.RegisterScene(Demo, BuildDemo);
		// Each resource is a prefab that Host.Prefab builds from the given delegate; the two
		// camera rigs share one builder and differ only in the flag passed through the lambda.
		Host.RegisterResource("Load/LoadLevel", Host.Prefab(LoadLevel));
		Host.RegisterResource("Prefabs/Planes/AIRPLANE - Lancer H5", Host.Prefab(Plane));
		Host.RegisterResource("Prefabs/Core/Camera Controller", Host.Prefab(() => CameraRig("Camera Controller", false)));
		Host.RegisterResource("Prefabs/Core/Camera Controller Fastest", Host.Prefab(() => CameraRig("Camera Controller Fastest", true)));
		Host.RegisterResource("Prefabs/Core/UI Camera", Host.Prefab(UICamera));
		Host.RegisterResource("Prefabs/Core/UniStorm FU2K16", Host.Prefab(Sky));
		// Each texture is 1×1 and named after its path tail. The main camera's UpdateEvent is
		// given "Tiles" as its resource directory.
		foreach (string tile in new[] { "tile_near", "tile_mid", "tile_far", "tile_beyond" })
			foreach (string suffix in LodSuffixes)
				Host.RegisterResource("Tiles/" + tile + suffix, new Texture2D(1, 1) { name = tile + suffix });
	}

	// ---- helpers ----
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0, params Type[] components)
	{
		// SetParent with worldPositionStays false makes the coordinates local to the parent; with
		// a null parent the object stays at the root, so they become world coordinates.
		var go = new GameObject(name, components);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	static Material Mat(string name, string texture = null)
	{
		var m = new Material(standard) { name = name };
		if (texture != null) m.mainTexture = new Texture2D(1, 1) { name = texture };
		return m;
	}
	static Mesh Cube()
	{
		var mesh = new Mesh { name = "Cube" };
		// Bits 0, 1 and 2 of i pick the x, y and z sign of each corner. For example, i = 5 (binary
		// 101) gives (0.5, -0.5, 0.5). The result is the eight corners of a unit cube centred on
		// the origin.
		mesh.vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f)).ToArray();
		// Bounds are recalculated so they span the unit cube; the mesh damage scripts read
		// bounds.center and bounds.extents.
		mesh.RecalculateBounds();
		return mesh;
	}
	/// <summary>A visible part: a cube mesh with a material, scaled.</summary>
	static GameObject Model(string name, Transform parent, Vector3 position, Vector3 scale, Material material, int layer = 8)
	{
		// Layer defaults to 8, the layer the plane's size tools measure. A fresh cube mesh is made
		// per call, and the scale sets the visible size.
		GameObject go = Obj(name, parent, position.x, position.y, position.z, typeof(MeshFilter), typeof(MeshRenderer));
		go.layer = layer;
		go.transform.localScale = scale;
		go.GetComponent<MeshFilter>().sharedMesh = Cube();
		go.GetComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}
	/// <summary>
	/// The size is in the object's local space, so it grows with the transform's scale; the centre
	/// defaults to the local origin.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size; box.center = center;
		return box;
	}
	static AudioSource Audio(string name, Transform parent, PlaneBodyAudioSFX sfx, float length, bool loop = false)
	{
		// playOnAwake is off, so nothing sounds until code plays the source. The SFX entry gets
		// both this source and a named placeholder clip of the given length.
		var a = Obj(name, parent, 0, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
		a.playOnAwake = false; a.loop = loop;
		sfx.aSource = a;
		sfx.clip = new AudioClip { name = name, length = length };
		return a;
	}
	static GameObject Effect(string name) => Host.Prefab(() => new GameObject(name, typeof(ParticleSystem)));
	static RectTransform UI(string name, Transform parent, float w = 100, float h = 30)
	{
		// Creating the GameObject with a RectTransform makes its transform that RectTransform,
		// which is why the cast holds.
		var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
		rt.SetParent(parent, false);
		rt.sizeDelta = new Vector2(w, h);
		return rt;
	}
	static Text Label(string name, Transform parent, string text = "")
	{
		var t = UI(name, parent).gameObject.AddComponent<Text>();
		t.text = text;
		return t;
	}
	/// <summary>
	/// The listener refers to the method by its name string, so renaming a target method means
	/// changing the string here as well. The optional argument is passed on the listener, and a
	/// null target leaves the button with no listener.
	/// </summary>
	static Button Button(string name, Transform parent, UnityEngine.Object target, string method, object argument = null)
	{
		GameObject go = UI(name, parent).gameObject;
		go.AddComponent<Image>();
		var b = go.AddComponent<Button>();
		if (target != null) b.onClick.AddPersistentListener(target, method, argument);
		return b;
	}
	/// <summary>
	/// Scrollbars are 30×200 and start at the given value. Their listener takes no argument of its
	/// own.
	/// </summary>
	static Scrollbar Scroll(string name, Transform parent, InputGUI gui, string method, float value)
	{
		GameObject go = UI(name, parent, 30, 200).gameObject;
		go.AddComponent<Image>();
		var s = go.AddComponent<Scrollbar>();
		s.value = value;
		s.onValueChanged.AddPersistentListener(gui, method);
		return s;
	}

	// ---- Resources "Load/LoadLevel" ----
	static GameObject LoadLevel()
	{
		// The root carries a RectTransform so the panel, text and loader image lay out as UI
		// children of it.
		var root = new GameObject("LoadLevel", typeof(RectTransform));
		var loader = root.AddComponent<FlightUnlimitedLevelLoader>();
		loader.panel = UI("Loading Panel", root.transform).gameObject.AddComponent<Image>();
		loader.text = Label("Loading Text", root.transform);
		loader.loader = UI("Loader Image", root.transform).gameObject.AddComponent<Image>();
		return root;
	}

	// ---- Resources "Prefabs/Planes/AIRPLANE - Lancer H5" ----
	static GameObject Plane()
	{
		var root = new GameObject("AIRPLANE - Lancer H5");
		// Starts the root 0.75 above the origin, which is higher than the wheel bodies' local
		// offset of 0.55 below it.
		root.transform.position = new Vector3(0, 0.75f, 0);
		Transform t = root.transform;
		var rb = root.AddComponent<Rigidbody>();
		// The 3-unit root mass is far heavier than the 0.05 mass given to each wing element and
		// wheel body.
		rb.mass = 3; rb.drag = 0.05f; rb.angularDrag = 2;
		var capsule = root.AddComponent<CapsuleCollider>();
		// Direction 2 lays the capsule along Z, matching the 2.6-long fuselage model.
		capsule.direction = 2; capsule.radius = 0.3f; capsule.height = 2.6f;
		var pb = root.AddComponent<PlaneBody>();
		root.AddComponent<FlightUnlimitedPlaneSizeTools>();

		// model (layer 8, measured by the size tools)
		Material body = Mat("Lancer Body", "lancer_body"), glass = Mat("Lancer Glass"), inner = Mat("Lancer Interior Glass");
		var bump = new Texture2D(1, 1) { name = "lancer_bump" };
		body.SetTexture("_BumpMap", bump);
		Transform model = Obj("1) 3D Model", t).transform;
		model.gameObject.layer = 8;
		GameObject fuselage = Model("Fuselage", model, Vector3.zero, new Vector3(0.6f, 0.6f, 2.6f), body);
		// Wings sit in their own groups, so ailerons and flaps are children of a wing group and
		// follow it. The damage parts later name these groups as groupTransform.
		Transform leftGroup = Obj("Left Wing Group", model).transform, rightGroup = Obj("Right Wing Group", model).transform;
		GameObject leftWing = Model("Left Wing", leftGroup, new Vector3(-1.3f, 0, 0), new Vector3(2, 0.1f, 0.8f), body);
		GameObject rightWing = Model("Right Wing", rightGroup, new Vector3(1.3f, 0, 0), new Vector3(2, 0.1f, 0.8f), body);
		Model("Canopy", model, new Vector3(0, 0.35f, 0.3f), new Vector3(0.4f, 0.2f, 0.6f), glass);
		pb.parts.aileronl_part = Model("Aileron L", leftGroup, new Vector3(-1.9f, 0, -0.45f), new Vector3(0.8f, 0.05f, 0.2f), body);
		pb.parts.aileronr_part = Model("Aileron R", rightGroup, new Vector3(1.9f, 0, -0.45f), new Vector3(0.8f, 0.05f, 0.2f), body);
		pb.parts.flapl_part = Model("Flap L", leftGroup, new Vector3(-0.8f, 0, -0.45f), new Vector3(0.8f, 0.05f, 0.2f), body);
		pb.parts.flapr_part = Model("Flap R", rightGroup, new Vector3(0.8f, 0, -0.45f), new Vector3(0.8f, 0.05f, 0.2f), body);
		pb.parts.flapl_part.AddComponent<PlaneFlapsExtender>().verticalOffset = -0.1f;
		pb.parts.elevator_part = Model("Elevator", model, new Vector3(0, 0, -1.4f), new Vector3(1.2f, 0.05f, 0.3f), body);
		pb.parts.rudder_part = Model("Rudder", model, new Vector3(0, 0.4f, -1.4f), new Vector3(0.05f, 0.5f, 0.3f), body);
		Model("Split Rudder Lower", model, new Vector3(0, -0.2f, -1.4f), new Vector3(0.05f, 0.2f, 0.3f), body).AddComponent<SplitRudderLower>();
		GameObject prop = Model("Propeller", model, new Vector3(0, 0, 1.35f), new Vector3(1, 0.1f, 0.05f), body);
		// The propeller model is the only entry of prop_parts.
		pb.parts.prop_parts = new[] { prop };
		var blur = Obj("Propeller Blur", model, 0, 0, 1.36f).AddComponent<PropellerMotionSFX>();
		// The blur quads and the interior glass use layer 0 instead of the default 8, keeping them
		// off the layer the size tools measure.
		blur.renderer1 = Model("Blur Front", blur.transform, Vector3.zero, Vector3.one, Mat("Propeller Blur"), 0).GetComponent<Renderer>();
		blur.renderer2 = Model("Blur Back", blur.transform, Vector3.zero, Vector3.one, Mat("Propeller Blur"), 0).GetComponent<Renderer>();
		GameObject interior = Obj("Interior", model);
		pb.parts.interiorGroup = interior;
		Model("Interior Glass", interior.transform, new Vector3(0, 0.3f, 0.5f), new Vector3(0.3f, 0.1f, 0.05f), inner, 0);
		pb.parts.leftJoystickBar = Obj("Joystick Bar", interior.transform, 0, 0, 0.2f);
		pb.parts.leftJoystickWheel = Obj("Joystick Wheel", pb.parts.leftJoystickBar.transform);
		// Only the body entry carries main and bump textures; the canopy and interior glass get
		// their own shader presets.
		pb.materials = new[]
		{
			new PlaneBodyMaterials { mat = body, description = "Body", shaderSetting = PBShaderPresets.Plane, mainTex = (Texture2D)body.mainTexture, bumpTex = bump },
			new PlaneBodyMaterials { mat = glass, description = "Canopy", shaderSetting = PBShaderPresets.GlassExterior },
			new PlaneBodyMaterials { mat = inner, description = "Interior Glass", shaderSetting = PBShaderPresets.GlassInterior },
		};

		// wing elements, joined to the fuselage body
		GameObject Element(string name, float x, float y, float z, float zRoll = 0)
		{
			// Each aerodynamic element is a child of the root with a 0.05-mass Rigidbody and a
			// WingElement, rolled about Z by zRoll degrees.
			GameObject e = Obj(name, t, x, y, z);
			e.transform.localRotation = Quaternion.Euler(0, 0, zRoll);
			e.AddComponent<Rigidbody>().mass = 0.05f;
			e.AddComponent<WingElement>();
			return e;
		}
		// The outer wing elements sit one unit either side, tilted 5 degrees in opposite
		// directions, and both get s = 1.5.
		Element("Wing Element L", -1, 0, 0, -5).GetComponent<WingElement>().s = 1.5f;
		Element("Wing Element R", 1, 0, 0, 5).GetComponent<WingElement>().s = 1.5f;
		GameObject wingC = Element("Wing Element C", 0, 0, 0);
		var aerofoil = wingC.AddComponent<Aerofoil>();
		// The lift curve runs through 0.25 at key 0, peaks at 1.4 at key 15, and falls to -1 at
		// -15 and to 0 at ±90. Drag is lowest, 0.02, at 0 and reaches 1.2 at ±90.
		aerofoil.CL = new AnimationCurve(new Keyframe(-90, 0), new Keyframe(-15, -1), new Keyframe(0, 0.25f), new Keyframe(15, 1.4f), new Keyframe(90, 0));
		aerofoil.CD = new AnimationCurve(new Keyframe(-90, 1.2f), new Keyframe(0, 0.02f), new Keyframe(90, 1.2f));
		aerofoil.CM = new AnimationCurve(new Keyframe(-90, 0.1f), new Keyframe(90, -0.1f));
		// Of the seven elements, only the centre one is switched to use this aerofoil.
		wingC.GetComponent<WingElement>().use_airfoil = true;
		wingC.GetComponent<WingElement>().aerofoil = aerofoil;
		wingC.GetComponent<WingElement>().s = 0.6f;
		pb.dynamics.aileronl_script = Element("Aileron Element L", -1.9f, 0, -0.4f);
		pb.dynamics.aileronr_script = Element("Aileron Element R", 1.9f, 0, -0.4f);
		pb.dynamics.elevator_script = Element("Elevator Element", 0, 0, -1.4f);
		// The 90-degree roll turns the rudder element upright, unlike the flat aileron and
		// elevator elements.
		pb.dynamics.rudder_script = Element("Rudder Element", 0, 0.4f, -1.4f, 90);
		// An empty marker below and ahead of the root origin.
		pb.dynamics.physicsWeight = Obj("Physics Weight", t, 0, -0.2f, 0.2f);

		// landing gear: wheel bodies and wheel meshes
		var bounce = new AudioClip { name = "bounce", length = 0.5f };
		// One bounce clip and one smoke prefab are shared by all three wheels.
		GameObject smoke = Effect("Wheel Smoke");
		GameObject Wheel(string name, float x, float z)
		{
			// Wheel bodies are physics children of the root at y = -0.55. Each has a matching box
			// collider and a HingeJoint.
			GameObject w = Obj(name, t, x, -0.55f, z);
			w.AddComponent<Rigidbody>().mass = 0.05f;
			Box(w, new Vector3(0.1f, 0.3f, 0.3f));
			var we = w.AddComponent<WheelElement>();
			we.bounceClip = bounce; we.smokePrefab = smoke;
			w.AddComponent<HingeJoint>();
			// The visible wheel goes under the model group at the same local coordinates; the
			// model group sits at the root origin, so mesh and body line up.
			Model(name + " Mesh", model, new Vector3(x, -0.55f, z), new Vector3(0.1f, 0.3f, 0.3f), body).AddComponent<WheelSimulation>();
			return w;
		}
		pb.dynamics.wheelf_part = Wheel("Wheel F", 0, 0.9f);
		pb.dynamics.wheell_part = Wheel("Wheel L", -0.6f, -0.2f);
		pb.dynamics.wheelr_part = Wheel("Wheel R", 0.6f, -0.2f);
		// wheel_parts holds the wheel bodies, not the meshes made inside Wheel.
		pb.parts.wheel_parts = new[] { pb.dynamics.wheelf_part, pb.dynamics.wheell_part, pb.dynamics.wheelr_part };
		var gear = Obj("Landing Gear", t).AddComponent<Animation>();
		// Both clips are registered under the same names they carry.
		gear.AddClip(new AnimationClip { name = "Wheels In", length = 1 }, "Wheels In");
		gear.AddClip(new AnimationClip { name = "Wheels Out", length = 1 }, "Wheels Out");
		pb.landingGear.thisPlaneHasLandingGear = true;
		pb.landingGear.landingGearAnimation = gear;

		// cameras
		pb.cameraPositions.cameraChaseOrigin = Obj("Camera (Chase Origin)", t, 0, 1.5f, -6).transform;
		pb.cameraPositions.cameraChase = Obj("Camera (Chase)", t, 0, 2, -7).transform;
		pb.cameraPositions.cameraCockpit = Obj("Camera (Cockpit)", t, 0, 0.4f, 0.3f).transform;
		pb.cameraPositions.cameraPlaneMiddle = Obj("Camera (Plane Middle)", t).transform;

		// sound
		Transform sounds = Obj("Sounds", t).transform;
		// Prop, motor and stall sounds loop, while bang, gear and ignite are one-shots.
		Audio("Prop", sounds, pb.soundEffects.prop, 2, true);
		Audio("Bang", sounds, pb.soundEffects.bang, 1);
		Audio("Motor", sounds, pb.soundEffects.motor, 1, true);
		Audio("Gear", sounds, pb.soundEffects.lGear, 1);
		Audio("Stall", sounds, pb.soundEffects.stall, 1, true);
		Audio("Ignite", sounds, pb.soundEffects.ignite, 1);

		// lights and flares
		var lf = pb.lightsAndFlares;
		// Flares default to the root as parent; the afterburner flares pass their own burner
		// transform instead.
		LensFlare Flare(string name, float x, float y, float z, Transform parent = null) => Obj(name, parent ?? t, x, y, z, typeof(LensFlare)).GetComponent<LensFlare>();
		// Landing spotlights are stored as GameObjects carrying a Light, while the flares are
		// stored as LensFlare components.
		lf.landingSpotlightCentral = Obj("Landing Spotlight Central", t, 0, -0.2f, 1, typeof(Light));
		lf.landingSpotlightLeft = Obj("Landing Spotlight Left", t, -1, 0, 0.3f, typeof(Light));
		lf.landingSpotlightRight = Obj("Landing Spotlight Right", t, 1, 0, 0.3f, typeof(Light));
		lf.landingLightC = Flare("Landing Light C", 0, -0.2f, 1); lf.landingLightL = Flare("Landing Light L", -1, 0, 0.3f); lf.landingLightR = Flare("Landing Light R", 1, 0, 0.3f);
		lf.redNavLightL = Flare("Nav Light Red", -2.3f, 0, 0); lf.greenNavLightR = Flare("Nav Light Green", 2.3f, 0, 0); lf.tailNavLightBack = Flare("Nav Light Tail", 0, 0.6f, -1.5f);
		lf.strobeWingFlareL = Flare("Strobe Wing L", -2.3f, 0, -0.1f); lf.strobeWingFlareR = Flare("Strobe Wing R", 2.3f, 0, -0.1f);
		lf.strobeFuseTopFlare = Flare("Strobe Top", 0, 0.35f, 0); lf.strobeFuseBottomFlare = Flare("Strobe Bottom", 0, -0.35f, 0);

		// damage: the parts, the hit zones that report them, particles
		pb.damage.damageMaterial = Mat("Damage");
		pb.damage.particles.frontCollision = Effect("Front Collision Sparks");
		pb.damage.particles.wingHitSparks = Effect("Wing Hit Sparks");
		pb.damage.particles.propellerSmoke = Effect("Propeller Smoke");
		// The left wing gets noise damage and detaches, the right wing gets spherical damage, and
		// the fuselage gets both and also disables the engine.
		pb.damage.leftWing = new PlaneBodyDamagePart { groupTransform = leftGroup, partTransform = leftWing.transform, addNoiseDamage = true, detachWhenDamaged = true };
		pb.damage.rightWing = new PlaneBodyDamagePart { groupTransform = rightGroup, partTransform = rightWing.transform, addSphericalDamage = true };
		pb.damage.fuselage = new PlaneBodyDamagePart { groupTransform = model, partTransform = fuselage.transform, addNoiseDamage = true, addSphericalDamage = true, disableEngineWhenDamaged = true };
		// Each hit zone is a 0.2 box collider on the root with a PhysicsDamageHit naming the part
		// it reports.
		void HitZone(string name, float x, float z, PhysicsDamageType type)
		{
			GameObject zone = Obj(name, t, x, 0, z);
			Box(zone, new Vector3(0.2f, 0.2f, 0.2f));
			zone.AddComponent<PhysicsDamageHit>().damage = type;
		}
		HitZone("Left Wing Tip", -2.3f, 0, PhysicsDamageType.LeftWing);
		HitZone("Right Wing Tip", 2.3f, 0, PhysicsDamageType.RightWing);
		HitZone("Nose", 0, 1.4f, PhysicsDamageType.Fuselage);

		// engine effects
		GameObject burner = Obj("Afterburner", t, 0, 0, -1.4f);
		var ab = burner.AddComponent<AfterBurnerSFX>();
		ab.flare = Flare("Afterburner Flare", 0, 0, -0.1f, burner.transform);
		ab.engineFlameTransform = Obj("Engine Flame", t, 0, 0, -1.45f).transform;
		GameObject oldBurner = Obj("Old Afterburner", t, 0, 0, -1.4f);
		oldBurner.AddComponent<OldAfterBurnerSFX>().flare = Flare("Old Afterburner Flare", 0, 0, -0.1f, oldBurner.transform);
		return root;
	}

	// ---- Resources "Prefabs/Core/Camera Controller" (and "... Fastest") ----
	static GameObject CameraRig(string name, bool fastest)
	{
		// The fastest flag only sets useHardMotionCam; every other part of both rigs is identical.
		var root = new GameObject(name);
		var cc = root.AddComponent<CameraController>();
		GameObject main = Obj("Main Camera", root.transform);
		// The MainCamera tag lets Unity's Camera.main return this camera.
		main.tag = "MainCamera";
		cc.cam = main.AddComponent<Camera>();
		main.AddComponent<DynamicOrigin>();
		main.AddComponent<UpdateEvent>().resourceDirectory = "Tiles";
		main.AddComponent<camLayerCullDistances>();
		main.AddComponent<CurrentCameras>().mainCamera = cc.cam;
		cc.overlay.tex = new Texture2D(1, 1) { name = "Camera Overlay" };
		cc.transitions.useHardMotionCam = fastest;
		return root;
	}

	// ---- Resources "Prefabs/Core/UI Camera" ----
	static GameObject UICamera()
	{
		var root = new GameObject("UI Camera", typeof(RectTransform));
		Transform r = root.transform;
		// InputGUI and GUITransitions share the root. The panels below are wired into both, so the
		// transitions animate the same elements the GUI updates.
		var gui = root.AddComponent<InputGUI>();
		var fades = root.AddComponent<GUITransitions>();
		gui.buttonOnImage = new Sprite { name = "Button On" };
		gui.buttonOffImage = new Sprite { name = "Button Off" };
		gui.cGUISkin = new GUISkin { name = "cInput Skin" };
		Label("Info Label", r).gameObject.AddComponent<ScaleUIText>();

		RectTransform top = UI("Top Panel", r, 960, 64);
		top.gameObject.AddComponent<Image>();
		fades.topPanel = top;
		gui.cockpitSpeedText = Label("Speed Text", top);
		gui.cockpitAltitudeText = Label("Altitude Text", top);
		gui.cockpitCompassText = Label("Compass Text", top);
		gui.cockpitHorizonText = Label("Horizon Text", top);
		gui.cockpitCompassIcon = UI("Compass Icon", top);
		gui.cockpitHorizonGround = UI("Horizon Ground", top);

		GameObject bottom = UI("Bottom Panel", r, 960, 64).gameObject;
		fades.bottomPanel = bottom;
		// Each bottom button calls an InputGUI method by name; the pause button passes false as
		// its argument.
		Button("Engine Button", bottom.transform, gui, "IgniteEngine");
		Button("Brake Button", bottom.transform, gui, "BrakeButtonPressed");
		Label("Gear Label", Button("Gear Button", bottom.transform, gui, "GearButtonPressed").transform, "Gear");
		Button("Camera Button", bottom.transform, gui, "CameraButtonPressed");
		Button("Events Button", bottom.transform, gui, "ToggleEventsPanel");
		Button("Pause Button", bottom.transform, gui, "ClickedPause", false);

		// The out parameters let one call fill five fields across GUITransitions and InputGUI at
		// once. The throttle call discards its Scrollbar.
		void Bar(string name, string method, float value, string text, out RectTransform rt, out Image image, out Image thumb, out Text label, out Scrollbar bar)
		{
			bar = Scroll(name, r, gui, method, value);
			rt = (RectTransform)bar.transform; image = bar.GetComponent<Image>();
			thumb = UI(name + " Thumb", rt).gameObject.AddComponent<Image>();
			label = Label(name + " Text", rt, text);
		}
		// Starting values are 0 for throttle, 1 for flaps, and 0.5 for rudder, which is the middle
		// of the bar.
		Bar("Right Scrollbar - Throttle", "SetThrottleFromScrollbar", 0, "Throttle", out fades.throttleScrollbar, out fades.throttleScrollbarImage, out fades.throttleScrollbarThumb, out fades.throttleScrollbarText, out _);
		Bar("Flaps Scrollbar", "SetFlapsFromScrollbar", 1, "Flaps", out fades.flapsScrollbar, out fades.flapsScrollbarImage, out fades.flapsScrollbarThumb, out fades.flapsScrollbarText, out gui.flapsScrollbar);
		Bar("Rudder Scrollbar", "SetRudderFromScrollbar", 0.5f, "Rudder", out fades.rudderScrollbar, out fades.rudderScrollbarImage, out fades.rudderScrollbarThumb, out fades.rudderScrollbarText, out gui.rudderScrollbar);
		gui.blackBackground = UI("Black Background", r, 960, 540).gameObject.AddComponent<Image>();

		// events panel: time of day, weather, clouds, failures
		GameObject events = UI("Events Panel", r, 400, 300).gameObject;
		// The time, weather and cloud buttons call the bridge, and the failure buttons call
		// InputGUI.
		var bridge = events.AddComponent<UniStormEventBridge>();
		// The same panel object is shared by the GUI toggle and the transitions.
		gui.eventsPanel = fades.eventsPanel = events;
		// Each button passes its number as the argument, so "Hour 18" calls SetHour with 18.
		foreach (int hour in new[] { 6, 12, 18, 0 }) Button("Hour " + hour, events.transform, bridge, "SetHour", hour);
		foreach (int weather in new[] { 0, 1, 2 }) Button("Weather " + weather, events.transform, bridge, "SetWeather", weather);
		foreach (int clouds in new[] { 0, 1, 2, 3 }) Button("Clouds " + clouds, events.transform, bridge, "SetClouds", clouds);
		// The inclusive bound gives four failure buttons, 0 to 3.
		for (int failure = 0; failure <= 3; failure++) Button("Failure " + failure, events.transform, gui, "TriggerPlaneFailure", failure);

		// pause screens
		RectTransform Page(string name) { RectTransform p = UI(name, r, 400, 300); Label(name + " Title", p, name); return p; }
		gui.pausePanel = Page("Pause Panel");
		Button resume = Button("Resume", gui.pausePanel, gui, "ClickedResume", false);
		// When the pause panel is enabled, this component is given the Resume button.
		gui.pausePanel.gameObject.AddComponent<GiveFocusToButtonOnEnable>().giveFocusToButton = resume;
		Button("Settings", gui.pausePanel, gui, "_PauseTransitionMainMenuToSettings");
		Button("End Flight", gui.pausePanel, gui, "_PauseTransitionMainMenuToEndFlight");
		Button("Stats", gui.pausePanel, gui, "_PauseTransitionMainMenuToStats");
		gui.settingsPanel = Page("Settings Panel");
		var slider = UI("Input Sensitivity", gui.settingsPanel).gameObject.AddComponent<Slider>();
		// The slider takes the sensitivity that InputGUI holds when the prefab is built.
		slider.value = gui.userInputSensitivity;
		slider.onValueChanged.AddPersistentListener(gui, "SetInputSensitivity");
		gui.inputSensitivityButton = slider;
		var invert = UI("Invert Y Axis", gui.settingsPanel).gameObject.AddComponent<Toggle>();
		invert.onValueChanged.AddPersistentListener(gui, "SetInputInvertYAxis");
		gui.inputInvertYAxisButton = invert;
		Button("Calibrate", gui.settingsPanel, gui, "_PauseTransitionSettingsToCalibration");
		Button("Input Keys", gui.settingsPanel, gui, "_PauseTransitionSettingsToInputKeys");
		Button("Graphics", gui.settingsPanel, gui, "_PauseTransitionSettingsToGraphics");
		Button("Reset Input", gui.settingsPanel, gui, "ResetCInput");
		Button("Settings Back", gui.settingsPanel, gui, "_PauseTransitionSettingsToMainMenu");
		gui.calibrationPanel = Page("Calibration Panel");
		Button("Calibrate Now", gui.calibrationPanel, gui, "CalibrateAccelerometerNow");
		Button("Calibration Back", gui.calibrationPanel, gui, "_PauseTransitionCalibrationToSettings");
		gui.firstCalibrationPanel = Page("First Calibration Panel");
		// Unlike Resume, this passes true. Its two further listeners, map bounds and the
		// black-background fade, are added after it in this order.
		Button ok = Button("First Calibration OK", gui.firstCalibrationPanel, gui, "ClickedResume", true);
		ok.onClick.AddPersistentListener(gui, "EnableMapBounds");
		ok.onClick.AddPersistentListener(gui, "FadeOutBlackBackground");
		gui.inputKeysPanel = Page("Input Keys Panel");
		// Eighteen rows, each with a cInputKeySetupUI whose key name is the action string itself.
		// Each row's primary and secondary buttons call that row's setup.
		foreach (string action in new[] { "Increase Throttle", "Decrease Throttle", "Aileron Left", "Aileron Right", "Elevator Up", "Elevator Down", "Rudder Left", "Rudder Right", "Flaps Up", "Flaps Down", "Camera", "Camera Zoom In", "Camera Zoom Out", "Engine", "Brake", "Gear", "Map", "Pause" })
		{
			RectTransform row = UI("Keys " + action, gui.inputKeysPanel);
			var setup = row.gameObject.AddComponent<cInputKeySetupUI>();
			setup.cInputKeyName = action;
			setup.primaryButtonLabel = Label("Primary Label", Button(action + " Primary", row, setup, "ChangePrimaryKey").transform);
			setup.secondaryButtonLabel = Label("Secondary Label", Button(action + " Secondary", row, setup, "ChangeSecondaryKey").transform);
		}
		Button("Input Keys Back", gui.inputKeysPanel, gui, "_PauseTransitionInputKeysToSettings");
		gui.endFlightPanel = Page("End Flight Panel");
		Button("Restart Flight", gui.endFlightPanel, gui, "_PauseTransitionEndFlightToConfirmRestart");
		Button("Back To Main Menu", gui.endFlightPanel, gui, "_PauseTransitionEndFlightToConfirmEndFlight");
		Button("End Flight Back", gui.endFlightPanel, gui, "_PauseTransitionEndFlightToMainMenu");
		gui.confirmRestartPanel = Page("Confirm Restart Panel");
		Button("Confirm Restart", gui.confirmRestartPanel, gui, "ClickedRestartLevel");
		Button("Cancel Restart", gui.confirmRestartPanel, gui, "_PauseTransitionConfirmRestartToEndFlight");
		gui.confirmEndFlightPanel = Page("Confirm End Flight Panel");
		Button("Confirm End Flight", gui.confirmEndFlightPanel, gui, "ClickedBackToMainMenu");
		Button("Cancel End Flight", gui.confirmEndFlightPanel, gui, "_PauseTransitionConfirmEndFlightToEndFlight");
		gui.statsPanel = Page("Stats Panel");
		Button("Stats Back", gui.statsPanel, gui, "_PauseTransitionStatsToMainMenu");
		gui.graphicsPanel = Page("Graphics Panel");
		// The graphics toggles call UserGraphicsOptions, not InputGUI.
		var options = gui.graphicsPanel.gameObject.AddComponent<UserGraphicsOptions>();
		Toggle Option(string name, string method)
		{
			GameObject go = UI(name, gui.graphicsPanel).gameObject;
			var toggle = go.AddComponent<Toggle>();
			toggle.onValueChanged.AddPersistentListener(options, method);
			// Each toggle is given 1 as the quality level at or below which it is disabled.
			go.AddComponent<DisableToggleDependingOnQuality>().disableToggleIfQualityIsEqualOrLessThan = 1;
			return toggle;
		}
		options.antialiasing = Option("Antialiasing", "SetAntialiasing");
		options.dynamicShadows = Option("Dynamic Shadows", "SetDynamicShadows");
		options.fog = Option("Fog", "SetFog");
		Button("Graphics Back", gui.graphicsPanel, gui, "_PauseTransitionGraphicsToSettings");

		gui.mapGameObject = UI("Map Overlay", r, 960, 540).gameObject;
		Label("Map Label", gui.mapGameObject.transform, "Map - press M or Escape to close");
		return root;
	}

	// ---- Resources "Prefabs/Core/UniStorm FU2K16" ----
	static GameObject Sky()
	{
		// One skybox material is shared by the default environment settings and the skybox
		// revolver.
		var root = new GameObject("UniStorm FU2K16");
		var mover = root.AddComponent<UniStormEffectMover>();
		var settings = root.AddComponent<DefaultEnvironmentSettings>();
		var skybox = Mat("Skybox");
		settings.skyMaterial = skybox;
		root.AddComponent<SkyBoxRevolver>().skyboxMat = skybox;
		Obj("UniStormSystemEditor", root.transform).AddComponent<UniStormWeatherSystem_C>();
		// Rain and snow start 10 units above the root, where the effect mover holds them.
		mover.rain = Obj("Rain", root.transform, 0, 10, 0).transform;
		mover.snow = Obj("Snow", root.transform, 0, 10, 0).transform;
		return root;
	}

	// ---- scenes ----
	static void BuildToyLand()
	{
		// The 8000-wide ground box is centred at -0.5, so its top face is at y = 0. The runway's
		// 0.02-thick box centred at -0.01 also tops out at 0, spanning z from -200 to 200.
		GameObject ground = new GameObject("Ground") { layer = 10 };
		Box(ground, new Vector3(8000, 1, 8000), new Vector3(0, -0.5f, 0));
		GameObject runway = new GameObject("Runway") { layer = 10 };
		Box(runway, new Vector3(20, 0.02f, 400), new Vector3(0, -0.01f, 0));

		// The lake cube is centred at -0.45 with height 1, so its top is at 0.05. Its unit box
		// collider is scaled with it to 200×1×200, covering z 200 to 400.
		GameObject lake = Model("Lake", null, new Vector3(300, -0.45f, 300), new Vector3(200, 1, 200), Mat("Water", "water"), 28);
		Box(lake, Vector3.one);
		lake.AddComponent<FlightUnlimited_AnimateWater>();
		lake.AddComponent<WaterReflectionUpdater>();

		// Centred at y = 5 with scale 10, the hangar spans y from 0 to 10.
		GameObject hangar = Model("Hangar", null, new Vector3(40, 5, 0), new Vector3(10, 10, 10), Mat("Hangar", "hangar"), 10);
		Box(hangar, Vector3.one);
		hangar.AddComponent<BuildingReflectionEffects>();
		hangar.AddComponent<MaterialSharpener>();

		Transform tiles = new GameObject("Terrain Tiles").transform;
		// Four flat tiles on layer 14, placed at z 0, 2000, 5000 and 10000. Each material is named
		// like its tile, and the resulting TileStream array becomes map.tileStreams.
		var streams = new[] { ("tile_near", 0f), ("tile_mid", 2000f), ("tile_far", 5000f), ("tile_beyond", 10000f) }
			.Select(p => Model(p.Item1, tiles, new Vector3(0, -1, p.Item2), new Vector3(100, 0.1f, 100), Mat(p.Item1), 14).AddComponent<TileStream>()).ToArray();

		// Centred at y = 1000 with scale 2000 and 3000 wide, the bounds volume spans y 0 to 2000
		// and ±1500 in x and z. It sits on layer 2 and is made a trigger.
		GameObject bounds = Model("Map Bounds", null, new Vector3(0, 1000, 0), new Vector3(3000, 2000, 3000), Mat("Map Bounds"), 2);
		bounds.AddComponent<MapBounds>().GetComponent<BoxCollider>().isTrigger = true;

		var map = new GameObject("Map").AddComponent<Map>();
		// The map camera sits 1500 up and is pitched 90 degrees to look straight down. It starts
		// disabled; Map.DoMap moves it in x and z over the plane and keeps this height.
		GameObject mapCam = Obj("Map Camera", map.transform, 0, 1500, 0, typeof(Camera));
		mapCam.transform.localRotation = Quaternion.Euler(90, 0, 0);
		map.cam = mapCam.GetComponent<Camera>();
		map.cam.enabled = false;
		map.tileStreams = streams;

		// Its Awake stores this transform in ControlTowerCam.pivot.
		Obj("Control Tower Camera", null, 60, 20, 60).AddComponent<ControlTowerCam>();
		GameObject clouds = new GameObject("CloudsToy Mngr");
		clouds.AddComponent<CloudsToy>();
		clouds.AddComponent<CloudsToyCloudsBridge>().maxCloudMultiplier = 50;
		// BakeReflectionProbe's Awake picks up the ReflectionProbe on this same object, because
		// its probe field is left empty here.
		Obj("Reflection Probe", null, 0, 10, 0, typeof(ReflectionProbe)).AddComponent<BakeReflectionProbe>();
		GameObject sun = Obj("Sun", null, 0, 100, 0, typeof(Light));
		sun.GetComponent<Light>().type = LightType.Directional;
		sun.AddComponent<LightingLayers>();

		var mover = new GameObject("Plane Mover").AddComponent<PlaneMover>();
		// Each start spot is a child of the mover, turned to the given heading about Y and tagged
		// with its code.
		PlaneMoverStartLocations Start(string code, float x, float y, float z, float heading)
		{
			GameObject spot = Obj("Start " + code, mover.transform, x, y, z);
			spot.transform.rotation = Quaternion.Euler(0, heading, 0);
			return new PlaneMoverStartLocations { levelStartLocationCode = code, transform = spot.transform };
		}
		// The runway start at z = -150 lies inside the runway, which spans -200 to 200, and it is
		// chosen as the current start.
		mover.startLocations = new[] { Start("RUNWAY", 0, 0, -150, 0), Start("HANGAR", 30, 0, 20, 90), Start("LAKE", 300, 0, 185, 90) };
		mover.currentTransform = mover.startLocations[0].transform;
	}

	static void BuildMission()
	{
		// The mission reuses the whole Toy Land layout; FindObjectOfType then returns the one
		// PlaneMover that BuildToyLand created.
		BuildToyLand();
		// the mission's own start: aloft, on the approach to the runway
		var mover = UnityEngine.Object.FindObjectOfType<PlaneMover>();
		// With no start locations left, the only start is this point 30 up at z = -350, which is
		// 150 short of the runway's end at -200.
		mover.startLocations = new PlaneMoverStartLocations[0];
		mover.currentTransform = Obj("Start APPROACH", mover.transform, 0, 30, -350).transform;
		// Loads four of the paths that Register registers and instantiates each one into the
		// mission scene.
		foreach (string path in new[] { "Prefabs/Planes/AIRPLANE - Lancer H5", "Prefabs/Core/Camera Controller", "Prefabs/Core/UI Camera", "Prefabs/Core/UniStorm FU2K16" })
			UnityEngine.Object.Instantiate(Resources.Load(path));
		// Every outcome is its own empty prefab, named after the result it stands for.
		GameObject Outcome(string name) => Host.Prefab(() => new GameObject("Outcome - " + name));
		// A zone is 30 wide and 2 high, centred at y = 1 so it spans the ground up to 2, with the
		// given length along z.
		IsPlaneInBoxCollider Zone(string name, float z, float length)
		{
			GameObject go = Obj(name, null, 0, 1, z);
			go.AddComponent<IsPlaneInBoxCollider>().GetComponent<BoxCollider>().size = new Vector3(30, 2, length);
			return go.GetComponent<IsPlaneInBoxCollider>();
		}
		// Inside Content, the name Mission refers to the string constant, so the component type
		// needs global::.
		var m = new GameObject("Mission").AddComponent<global::Mission>();
		m.currentMissionKey = MissionKey;
		m.uiTimer = Label("Mission Timer", null);
		m.uiTimerGO = m.uiTimer.gameObject;
		var timer = m.gameObject.AddComponent<MissionTimer>();
		// Both the timer and the landing objective use the same 600 start. The landing thresholds
		// below compare against it: a reading of 500 exceeds the B mark of 420 but not the A mark
		// of 540.
		timer.setTimerAtStart = 600;
		timer.timerObjectA = Outcome("Timer A"); timer.timerObjectB = Outcome("Timer B"); timer.timerObjectC = Outcome("Timer C");
		timer.createIfTimerRunsOut = Outcome("Timer Ran Out"); timer.createIfPlaneCrashes = Outcome("Timer Crash");
		var landing = m.gameObject.AddComponent<MissionLandingObjective>();
		// Zone A, 400 long at z = 0, covers the runway. Zone B, 200 long at z = 300, covers the
		// lake's z range of 200 to 400.
		landing.bc = Zone("Landing Zone A", 0, 400);
		landing.otherBCs = new[] { Zone("Landing Zone B", 300, 200) };
		landing.createIfPlaneLandsInPrimaryBC = Outcome("Landed In Primary Zone");
		landing.createIfPlaneLandsInSecondayBC = Outcome("Landed In Secondary Zone");
		landing.createIfPlaneLandsOutsideAllBCs = Outcome("Landed Outside All Zones");
		landing.createIfPlaneCrashes = Outcome("Crashed");
		landing.timerObjectA = Outcome("Landed Fast"); landing.timerObjectB = Outcome("Landed In Time"); landing.timerObjectC = Outcome("Landed Late");
		landing.createIfTimerRunsOut = Outcome("Landing Timer Ran Out");
		landing.useOutcomesBasedOnTimer = true;
		landing.createAIfTimerIsGreaterThan = 540; landing.createBIfTimerIsGreaterThan = 420; landing.createCIfTimerIsGreaterThan = 0;
		var limiter = m.gameObject.AddComponent<MissionAltitudeLimiter>();
		// 3000 is above the top of the map bounds volume at 2000.
		limiter.maxAltitude = 3000;
		limiter.createIfPlaneExceedsAltitude = Outcome("Too High");
		var setup = m.gameObject.AddComponent<MissionPlaneSetup>();
		setup.toggleGearAtStart = true;
		setup.waitForSeconds = 2;
		setup.initionOnAfterWait = true;
		setup.throttleAfterWait = 0.2f;
		setup.overrideMaxThrottle = true;
		setup.overrideMaxThrottleTo = 1.5f;
		// The banner is created at the world point (0, 0, -3) and handed to the setup to attach to
		// the plane.
		setup.attachGameObjectToPlane = Obj("Banner", null, 0, 0, -3);
	}

	static void BuildDemo()
	{
		GameObject ground = new GameObject("Ground") { layer = 10 };
		Box(ground, new Vector3(4000, 1, 4000), new Vector3(0, -0.5f, 0));
		var sample = new GameObject("Sample Scene GUI").AddComponent<SampleSceneGUI>();
		string[] effects = { "AirExplosion01", "AirExplosion02", "AirExplosion_Smoke01", "Explosion01", "Explosion02", "Explosion03", "Explosion04",
			"Explosion05", "Explosion06", "Explosion07", "Explosion_Side01", "Explosion_Side02", "ExplosionSmoke_Side01", "Explosion_Smoke01",
			"Explosion_Smoke02", "Explosion_Smoke03", "Explosion_Smoke04", "Explosion_Smoke05", "Explosion_Smoke06", "Explosion_Smoke07" };
		// Fills the fields effect01 to effect20 by reflection; ToString("00") pads the index, so i
		// = 0 gives "effect01". A name with no matching public field makes GetField return null,
		// and SetValue then throws.
		for (int i = 0; i < effects.Length; i++)
			typeof(SampleSceneGUI).GetField("effect" + (i + 1).ToString("00")).SetValue(sample, Effect(effects[i]));
		GameObject background = new GameObject("Demo Background");
		// The 1000-wide box at height 60 is tied, through VisibleBG, to the background object
		// created just before it.
		GameObject button = Obj("Demo Background Button", null, 0, 60, 0);
		Box(button, new Vector3(1000, 1, 1000));
		button.AddComponent<VisibleBG>().BG = background;
		new GameObject("Editor Only Helper").AddComponent<DestroyAtStart>();
		new GameObject("Debug Engine Speed").AddComponent<DebugEngineSpeed>().doGUI = true;
	}
}
