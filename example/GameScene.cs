/*
 * Builds the game's whole object tree in code and hands its key objects back to the caller. Load
 * creates an inactive root and a separate inactive prefabs holder, adds each object with Make,
 * attaches components and fills their fields, and switches root on only as its last step.
 * Particles, Sound and Pool add children under a given parent, and HoleParts, Intro and Lab build
 * prefab subtrees under prefabs. Pool reads fullScroll, so fullScroll must exist before the first
 * pool is made, and LevelManager is added after everything it is given.
 */
using System.Collections.Generic;
using Fungus;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of loading the game: every object, component and prefab that the scripts look
/// up, find by tag or name in a field, wired as the Inspector would wire them. Placeholder art and
/// story lines only.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Layer indices passed to Make; Host turns Physical into the bit mask 1 &lt;&lt; 8 when it
	/// marks the ball as touching a surface.
	/// </summary>
	public const int Physical = 8, Ship = 12;

	/// <summary>
	/// Filled in by Load and read by Host; prefabs is never parented to root, so it stays inactive
	/// when root is switched on.
	/// </summary>
	public GameObject root, prefabs, ball, fullScroll;
	public Camera mainCamera;
	public LevelManager levelManager;
	public PlayerFlickable flick;

	/// <summary>
	/// Parents without keeping the world position, so x and y are local to the parent and z is
	/// always 0; callers that need depth, such as the camera at z -10 or the planets at z 5, set
	/// localPosition again afterwards.
	/// </summary>
	GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f, string tag = "Untagged", int layer = 0)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.tag = tag;
		go.layer = layer;
		return go;
	}

	/// <summary>
	/// Corners of an axis-aligned rectangle centred on (cx, cy), counter-clockwise from
	/// bottom-left; Box(2.9, 1.9, 0.8, 0.6) gives (2.5, 1.6), (3.3, 1.6), (3.3, 2.2), (2.5, 2.2).
	/// </summary>
	static Vector2[] Box(float cx, float cy, float w, float h) => new[] {
		new Vector2(cx - w / 2, cy - h / 2), new Vector2(cx + w / 2, cy - h / 2), new Vector2(cx + w / 2, cy + h / 2), new Vector2(cx - w / 2, cy + h / 2) };

	/// <summary>
	/// A straight curve over time 0 to 1; Line(2.2, 3) evaluates to 2.6 at 0.5.
	/// </summary>
	static AnimationCurve Line(float from, float to) => AnimationCurve.Linear(0f, from, 1f, to);

	/// <summary>
	/// Made under prefabs, so the system is an inactive template; autoDestroy adds
	/// ParticleSystemAutoDestroy, which only the spore particles leave out.
	/// </summary>
	ParticleSystem Particles(string name, bool autoDestroy, bool playOnAwake = true)
	{
		var ps = Make(name, prefabs).AddComponent<ParticleSystem>();
		ps.playOnAwake = playOnAwake;
		if (autoDestroy) ps.gameObject.AddComponent<ParticleSystemAutoDestroy>();
		return ps;
	}

	/// <summary>
	/// Each clip gets its own child object and AudioSource under the audio object, named after the
	/// AudioManager field it fills.
	/// </summary>
	AudioSource Sound(GameObject audio, string name) => Make(name, audio).AddComponent<AudioSource>();

	/// <summary>Builds the scene inactive, then activates it as a scene load does: Awake and OnEnable for all.</summary>
	public static GameScene Build() => new GameScene().Load();

	/// <summary>
	/// Root stays inactive throughout, so Awake and OnEnable run only at the final SetActive, after
	/// every field below is assigned; moving that call earlier would let scripts start with
	/// references still empty.
	/// </summary>
	GameScene Load()
	{
		root = new GameObject("Scene");
		root.SetActive(false);
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		// One material instance is shared by the camera's ImageEffect and the GlitchEffect on the
		// Glitch object.
		var glitchMat = new Material("Glitch");
		var ballLightMat = new Material("BallLight");

		// Cameras
		var camObj = Make("Main Camera", root, 0f, 0f, "MainCamera");
		camObj.transform.localPosition = new Vector3(0f, 0f, -10f);
		mainCamera = camObj.AddComponent<Camera>();
		camObj.AddComponent<CameraRespectWidth>();
		// The glitch and shake components start disabled; the same Screenshake is handed to
		// LevelManager at the end.
		var glitchSwitch = camObj.AddComponent<ImageEffect>();
		glitchSwitch.Material = glitchMat;
		glitchSwitch.enabled = false;
		var shake = camObj.AddComponent<Screenshake>();
		shake.shakeAmount = 0.05f;
		shake.enabled = false;
		var matrixCam = Make("Matrix Camera", root).AddComponent<MatrixImageEffect>();
		matrixCam.EffectMaterial = new Material("Matrix");
		matrixCam.MatrixMainCam = new Material("MatrixMainCam");

		// Parent of the spawn point and the ball, objectParent of every pool and parent of shards
		// and spores; it must exist before Pool is first called.
		fullScroll = Make("FullScroll", root, 0f, 0f, "FullScroll");
		var paraScroll = Make("ParaScroll", root);
		// The ball below is made at the same local point, so it starts on the spawn point.
		var spawn = Make("SpawnPoint", fullScroll, -3f, 1.5f);

		// Particle prefabs
		var ballTrail = Particles("BallTrail", true);
		var impact = Particles("Impact", true);
		var pushUpParticles = Particles("PushUpParticles", true);
		var shardBurst = Particles("ShardBurst", true);
		shardBurst.gameObject.AddComponent<Rigidbody2D>();
		shardBurst.gameObject.AddComponent<ParticleSystemRenderer>();
		var sporeParticles = Particles("SporeParticles", false);
		sporeParticles.gameObject.AddComponent<AttractToBall>();

		// Ball
		ball = Make("Ball", fullScroll, -3f, 1.5f, "Ball");
		ball.AddComponent<CircleCollider2D>().radius = 0.15f;
		flick = ball.AddComponent<PlayerFlickable>();
		ball.AddComponent<SticktionBehaviour>();
		var impactParticles = ball.AddComponent<BallImpactParticles>();
		impactParticles.particles = impact;
		Make("Light", ball).AddComponent<Light>();
		flick.flickLine1 = Make("FlickLine1", ball).AddComponent<FlickLine>();
		flick.flickLine2 = Make("FlickLine2", ball).AddComponent<FlickLine>();
		// flick.purple is the GravityAnim on this child, which in turn gets its own Purple child
		// and gravity material.
		var gravityObj = Make("Gravity", ball);
		gravityObj.AddComponent<Animator>();
		flick.purple = gravityObj.AddComponent<GravityAnim>();
		flick.purple.purple = Make("Purple", gravityObj);
		flick.purple.gravityMat = new Material("Gravity");
		flick.lightning = Make("Lightning", ball).AddComponent<ParticleSystem>();
		flick.red = Make("Red", ball);
		flick.fire = Make("Fire", ball).AddComponent<ParticleSystem>();
		// Only the fire system is kept from playing on awake; the lightning system keeps the
		// default.
		flick.fire.playOnAwake = false;
		flick.resting = new Color(0f, 1f, 1f);
		flick.inAir = new Color(1f, 1f, 1f);
		flick.disabled = new Color(0.3f, 0.3f, 0.3f);
		flick.backSwing = new Color(1f, 1f, 1f, 0.3f);
		flick.ballTrail = ballTrail;
		flick.mainCam = mainCamera;
		// An identity curve from 0 to 1, clamped outside that range.
		flick.powerCurve = Line(0f, 1f);
		flick.powerCoeff = 2.5f;
		flick.spawnPoint = spawn;
		flick.ballLightMat = ballLightMat;

		// Sounds
		var audioObj = Make("Audio", root);
		var audio = audioObj.AddComponent<AudioManager>();
		audio.outOfBounds = Sound(audioObj, "OutOfBounds");
		audio.respawn = Sound(audioObj, "Respawn");
		audio.impact = Sound(audioObj, "Impact");
		audio.hole = Sound(audioObj, "Hole");
		audio.holeInOne = Sound(audioObj, "HoleInOne");
		audio.holeInZero = Sound(audioObj, "HoleInZero");
		audio.pushUp = Sound(audioObj, "PushUp");
		audio.iceSmash = Sound(audioObj, "IceSmash");
		audio.shot = Sound(audioObj, "Shot");
		audio.greenShot1 = Sound(audioObj, "GreenShot1");
		audio.greenShot2 = Sound(audioObj, "GreenShot2");
		audio.redShot = Sound(audioObj, "RedShot");
		audio.enteringPollen0 = Sound(audioObj, "EnteringPollen0");
		audio.enteringPollen1 = Sound(audioObj, "EnteringPollen1");
		audio.enteringPollen2 = Sound(audioObj, "EnteringPollen2");
		audio.poweringDown = Sound(audioObj, "PoweringDown");
		audio.computerC = Sound(audioObj, "ComputerC");
		audio.intro = Sound(audioObj, "Intro");
		audio.countdown = Sound(audioObj, "Countdown");
		audio.launch = Sound(audioObj, "Launch");
		// The rocket object starts inactive under root.
		audio.launchObject = Make("Rocket", root);
		audio.launchObject.SetActive(false);
		flick.AudioMan = audio;

		var gravity = Make("GravityManager", root).AddComponent<GravityManager>();
		// Only the ball is listed as subject to gravity, and the list of wells starts empty.
		gravity.gravables = new List<GameObject> { ball };
		gravity.gravitators = new List<GravityWell>();

		// Score, its animations and the trajectory crosses
		var scoreObj = Make("Score", root);
		// Host.Status reads the score from the first Text under root, and this is the only Text
		// the scene adds.
		scoreObj.AddComponent<Text>();
		var score = scoreObj.AddComponent<ScoreManager>();
		score.plus1 = Make("Plus1", scoreObj).AddComponent<Animator>();
		score.plus2 = Make("Plus2", scoreObj).AddComponent<Animator>();
		score.plus0 = Make("Plus0", scoreObj).AddComponent<Animator>();
		score.celebration1 = Make("Celebration1", scoreObj).AddComponent<ParticleSystem>();
		score.celebration01 = Make("Celebration01", scoreObj).AddComponent<ParticleSystem>();
		score.celebration02 = Make("Celebration02", scoreObj).AddComponent<ParticleSystem>();
		score.celebration1.playOnAwake = score.celebration01.playOnAwake = score.celebration02.playOnAwake = false;
		var trajObj = Make("Trajectory", root);
		var traj = trajObj.AddComponent<TrajectoryIndicator>();
		// Writes crosses[0] to crosses[2] by index, so TrajectoryIndicator must already hold an
		// array with at least three slots; each cross sprite starts fully transparent.
		for (int i = 0; i < 3; i++)
		{
			var cross = Make("Cross" + i, trajObj);
			cross.AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			traj.crosses[i] = cross.transform;
		}
		// The same indicator is shared by the score manager and the ball.
		score.trajInd = traj;
		flick.trajectoryIndicator = traj;

		// Planets
		var astro = Make("Planets", root).AddComponent<AstroManager>();
		astro.saturn = Make("Saturn", astro.gameObject);
		astro.chiron = Make("Chiron", astro.gameObject);
		astro.chironLights = Make("ChironLights", astro.chiron);
		astro.chironScar = Make("ChironScar", astro.chiron);
		astro.prometheus = Make("Prometheus", astro.gameObject);
		astro.prometheusLights = Make("PrometheusLights", astro.prometheus);
		foreach (var planet in new[] { astro.saturn, astro.chiron, astro.prometheus })
		{
			// Planets sit at z 5, behind the objects at z 0 as seen from the camera at z -10;
			// their Lights and Scar children keep local z 0.
			planet.transform.localPosition = new Vector3(0f, 0f, 5f);
			planet.AddComponent<SpriteRenderer>();
		}

		// Asteroid prefabs: a plain one and one with a hole, objective, marker, catcher and push-up
		var astPrefab = Make("Asteroid", prefabs, 0f, 0f, "Ast", Physical);
		astPrefab.AddComponent<Asteroid>();
		astPrefab.AddComponent<MeshRenderer>();
		Make("Well", astPrefab).AddComponent<GravityWell>();
		var holePrefab = Make("HoleAsteroid", prefabs, 0f, 0f, "Ast", Physical);
		holePrefab.AddComponent<Asteroid>();
		holePrefab.AddComponent<MeshRenderer>();
		Make("Well", holePrefab).AddComponent<GravityWell>();
		var holePushUp = Make("PushUp", holePrefab, 0f, 0f, "Untagged", Physical).AddComponent<PushUpSegment>();
		// No path is set on this collider.
		holePushUp.gameObject.AddComponent<PolygonCollider2D>();
		holePushUp.particles = pushUpParticles.gameObject;
		// With an empty trigger path and the hole at (0, 0), the spawn point and catcher sit at
		// the objective's origin and the marker one unit above it.
		HoleParts(Make("Objective", holePrefab), holePushUp, new Vector2[0], 0f, 0f, true);

		var asteroids = Make("AsteroidManager", root);
		var astMan = asteroids.AddComponent<AsteroidManager>();
		// Twenty plain asteroids and three with holes.
		astMan.asteroidPooler = Pool(asteroids, "AsteroidPool", astPrefab, 20);
		astMan.asteroidObjPooler = Pool(asteroids, "HoleAsteroidPool", holePrefab, 3);

		// Shards and spores
		var shardPrefab = Make("Shard", prefabs, 0f, 0f, "Shard");
		shardPrefab.AddComponent<Shard>().shardParticle = shardBurst;
		var shardMan = Make("ShardManager", root).AddComponent<ShardManager>();
		shardMan.shardPool = Pool(shardMan.gameObject, "ShardPool", shardPrefab, 10);
		shardMan.shardParent = fullScroll.transform;

		var sporeMan = Make("SporeManager", root).AddComponent<SporeManager>();
		sporeMan.sporeParent = fullScroll.transform;
		// One pool per spore type, each prefab's sporeType matching its pool's index 0, 1 or 2.
		sporeMan.sporePools = new ObjectPooler[3];
		for (int type = 0; type < 3; type++)
		{
			var sporePrefab = Make("Spore" + type, prefabs, 0f, 0f, "Spore");
			var cloud = sporePrefab.AddComponent<SporeCloud>();
			cloud.sporeType = type;
			cloud.shrinkCurve = Line(1f, 0f);
			cloud.sporeParticle = sporeParticles;
			// The collider is fetched, not added, so the prefab must already have gained a
			// CircleCollider2D when SporeCloud was added.
			var circle = sporePrefab.GetComponent<CircleCollider2D>();
			circle.radius = 0.6f;
			sporeMan.sporePools[type] = Pool(sporeMan.gameObject, "SporePool" + type, sporePrefab, 3);
		}

		// Plants
		var plantPrefab = Make("Plant", prefabs, 0f, 0f, "Plant");
		var plant = plantPrefab.AddComponent<Plant>();
		// Stem templates live under prefabs, and the loop writes stemPrefabs[0] to [2] by index,
		// so that array must already hold three slots.
		plant.stemHeights = new List<int>();
		for (int i = 0; i < 3; i++)
		{
			var stem = Make("Stem" + i, prefabs);
			stem.AddComponent<Rigidbody2D>();
			stem.AddComponent<HingeJoint2D>();
			stem.AddComponent<MeshFilter>();
			stem.AddComponent<MeshRenderer>();
			stem.AddComponent<PolygonCollider2D>();
			plant.stemPrefabs[i] = stem;
		}

		var colourShift = Make("AsteroidColourShift", root).AddComponent<AsteroidColourShift>();
		colourShift.asteroidMat = new Material("Asteroid");
		// AsteroidColourShift blends by level / lastLevel; at level 994 of the default 1988 these
		// two colours give (0.425, 0.425, 0.525).
		colourShift.startColour = new Color(0.55f, 0.5f, 0.45f);
		colourShift.endColour = new Color(0.3f, 0.35f, 0.6f);
		var events = Make("EventTimingManager", root).AddComponent<EventTimingManager>();
		Make("TimeLapse", root).AddComponent<timeLapse>();
		var glitchObj = Make("Glitch", root);
		glitchObj.AddComponent<Animator>();
		glitchObj.AddComponent<GlitchEffect>().glitchMat = glitchMat;

		// Placed ten units left of the origin and given both scroll transforms.
		var destroyer = Make("Destroyer", root, -10f, 0f).AddComponent<Destroyer>();
		destroyer.fullScroll = fullScroll.transform;
		destroyer.paraScroll = paraScroll.transform;

		// The story
		var story = Make("Flowchart", root);
		var flowchart = story.AddComponent<Flowchart>();
		var panel = story.AddComponent<TapPanelControl>();
		panel.panelAnim = Make("Panel", story).AddComponent<Animator>();
		flowchart.blocks.Add(new Block("Level1",
			new Say("Level1, line 1"),
			new Say("Level1, line 2"),
			new Say("Level1, line 3"),
			new Say("Level1, line 4")));
		// For each of these levels, LightsOut is sent to the EventTimingManager's object before
		// the fourth line and WakeUpWithSound after it.
		foreach (int level in new[] { 5, 108, 583, 1001, 1057, 1509 })
		{
			flowchart.blocks.Add(new Block("Level" + level,
				new Say("Level" + level + ", line 1"),
				new Say("Level" + level + ", line 2"),
				new Say("Level" + level + ", line 3"),
				new CallMethod(events.gameObject, "LightsOut"),
				new Say("Level" + level + ", line 4"),
				new CallMethod(events.gameObject, "WakeUpWithSound")));
		}
		// PlayEnding and Launch go to the Audio object, where the AudioManager sits.
		flowchart.blocks.Add(new Block("Level1988",
			new Say("Level1988, line 1"),
			new Say("Level1988, line 2"),
			new Say("Level1988, line 3"),
			new CallMethod(audioObj, "PlayEnding"),
			new Say("Level1988, line 4"),
			new CallMethod(audioObj, "Launch")));

		var clouds = Make("Clouds", root).AddComponent<CloudScroll>();
		clouds.cloudMat = new Material("Clouds");
		var offScreen = Make("OffScreenIndicator", root).AddComponent<OffScreenIndicator>();
		offScreen.targetCamera = mainCamera;
		offScreen.target = ball.transform;
		// The arrow is a child of the indicator object and carries its sprite.
		offScreen.Indicator = Make("Arrow", offScreen.gameObject);
		offScreen.Indicator.AddComponent<SpriteRenderer>();

		// Editor tools and the older parts no manager creates
		Make("Grid", root, 30f, 0f).AddComponent<Grid>();
		// The MeshFilter and PolygonCollider2D are fetched, not added, so SporeCloudOld must bring
		// them; the mesh is one triangle and the collider a unit square from -0.5 to 0.5.
		var oldCloud = Make("OldSporeCloud", root, 2f, 3f).AddComponent<SporeCloudOld>();
		oldCloud.sporeType = 2;
		oldCloud.shrinkCurve = Line(1f, 0f);
		oldCloud.sporeParticle = sporeParticles;
		oldCloud.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(0f, 0.5f, 0f) }, triangles = new[] { 0, 1, 2 } };
		oldCloud.GetComponent<PolygonCollider2D>().SetPath(0, Box(0f, 0f, 1f, 1f));
		Make("TextParser", root).AddComponent<TextParser>();

		// The level manager comes last, so the ball, planets and managers have started before it.
		var lm = Make("LevelManager", root).AddComponent<LevelManager>();
		levelManager = lm;
		lm.panCurve = Line(0f, 1f);
		lm.fullScroll = fullScroll.transform;
		lm.paraScroll = paraScroll.transform;
		lm.backGround = new Material("Background");
		lm.holeAngleCurve = Line(0f, 1f);
		// Goal radius runs from 2.2 to 3 and asteroid count from 3 to 7, so at 0.5 these curves
		// give 2.6 and 5.
		lm.goalAstRadCurve = Line(2.2f, 3f);
		lm.normalCurve = Line(-1f, 1f);
		lm.normalCurve0t1 = Line(0f, 1f);
		lm.numAsteroidsCurve = Line(3f, 7f);
		lm.asteroidDensityCurve = Line(0.6f, 1f);
		lm.plantPrefab = plantPrefab;
		// Both are built under prefabs and share the push-up particle template.
		lm.introPrefab = Intro(pushUpParticles);
		lm.labPrefab = Lab(pushUpParticles);
		lm.shake = shake;

		// Activating root wakes everything under it; prefabs is not under root and stays inactive.
		root.SetActive(true);
		return this;
	}

	/// <summary>
	/// The pooler sits under parent, but its pooled objects go under fullScroll, which must already
	/// be set.
	/// </summary>
	ObjectPooler Pool(GameObject parent, string name, GameObject prefab, int amount)
	{
		var pool = Make(name, parent).AddComponent<ObjectPooler>();
		pool.pooledObject = prefab;
		pool.objectParent = fullScroll.transform;
		pool.pooledAmount = amount;
		return pool;
	}

	/// <summary>An objective's trigger and children: spawn point and scroll catcher, and for an asteroid's
	/// hole the sneaky gravity and the numbered marker.</summary>
	void HoleParts(GameObject objective, PushUpSegment pushUp, Vector2[] trigger, float holeX, float holeY, bool asteroidHole)
	{
		// The objective keeps its push-up in pU; the trigger path is set as given, even when
		// empty.
		var obj = objective.AddComponent<Objective>();
		obj.pU = pushUp;
		var col = objective.AddComponent<PolygonCollider2D>();
		col.SetPath(0, trigger);
		var spawn = Make("SpawnPoint", objective, holeX, holeY);
		Make("ScrollCatcher", objective, holeX, holeY, "ScrollCatcher");
		// Lab holes stop here, with no SneakyGravity and no marker; the lab root carries an
		// ObjectiveMarker instead.
		if (!asteroidHole) return;
		spawn.AddComponent<SneakyGravity>();
		var marker = Make("Marker", objective, holeX, holeY + 1f);
		marker.AddComponent<ObjectiveMarker>();
		marker.AddComponent<TextMesh>();
	}

	/// <summary>The intro: a spinning background, debris that spins away, the rising wreck and level 0's hole.</summary>
	GameObject Intro(ParticleSystem pushUpParticles)
	{
		// spinBackground turns from the first frame, while spinAway starts disabled and moveUp
		// waits for its go flag, so debris and wreck hold still until set going.
		var intro = Make("Intro", prefabs, 0f, 0f, "Intro");
		Make("Background", intro).AddComponent<spinBackground>();
		var debris = Make("Debris", intro, -2f, 2f).AddComponent<spinAway>();
		debris.enabled = false;
		Make("Wreck", intro, -5f, -2f).AddComponent<moveUp>();
		var level0 = Make("Level0", intro, 3.3f, -3.1f, "Untagged", Physical);
		level0.AddComponent<Asteroid>();
		level0.AddComponent<MeshRenderer>();
		// Asteroid requires a PolygonCollider2D, so it is fetched; the outline dips from y 2.2 to
		// 1.6 at x 2.9, the notch the hole box, x 2.5 to 3.3 and y 1.6 to 2.2, covers.
		level0.GetComponent<PolygonCollider2D>().SetPath(0, new[] {
			new Vector2(-3f, -1.5f), new Vector2(3f, -1.5f), new Vector2(3.4f, 2.2f), new Vector2(2.4f, 2.2f), new Vector2(2.9f, 1.6f), new Vector2(-3f, 1.8f) });
		var well = Make("Well", level0).AddComponent<GravityWell>();
		well.radius = 6f;
		well.seaLevel = 2f;
		well.mass = 12f;
		var pushUp = Make("PushUp", level0, 0f, 0f, "Untagged", Physical).AddComponent<PushUpSegment>();
		// The push-up collider and the objective trigger use the same box, centred on the hole at
		// (2.9, 1.9), where the spawn point and catcher also go.
		pushUp.gameObject.AddComponent<PolygonCollider2D>().SetPath(0, Box(2.9f, 1.9f, 0.8f, 0.6f));
		pushUp.pushVector = new Vector3(0f, 0.6f, 0f);
		pushUp.particles = pushUpParticles.gameObject;
		HoleParts(Make("Objective", level0), pushUp, Box(2.9f, 1.9f, 0.8f, 0.6f), 2.9f, 1.9f, true);
		return intro;
	}

	/// <summary>A lab station: its hull on the Ship layer, a lit push-up and an objective.</summary>
	GameObject Lab(ParticleSystem pushUpParticles)
	{
		// The hull is on the Ship layer, while its push-up is on Physical, the layer Host marks as
		// touched when the ball lands.
		var lab = Make("Lab", prefabs, 0f, 0f, "Untagged", Ship);
		lab.AddComponent<ObjectiveMarker>();
		lab.AddComponent<PolygonCollider2D>().SetPath(0, Box(0f, 0f, 3f, 2f));
		Make("Label", lab, 0f, 1.5f).AddComponent<TextMesh>();
		// The push-up sits 0.6 below the lab's origin with its 0.8 by 0.3 box centred on itself;
		// the objective trigger is 0.8 by 0.4 around y -0.4.
		var pushUp = Make("PushUp", lab, 0f, -0.6f, "Untagged", Physical).AddComponent<PushUpSegment>();
		pushUp.gameObject.AddComponent<PolygonCollider2D>().SetPath(0, Box(0f, 0f, 0.8f, 0.3f));
		pushUp.pushVector = new Vector3(0f, 0.5f, 0f);
		pushUp.particles = pushUpParticles.gameObject;
		// The push-up's light starts disabled.
		Make("Light", pushUp.gameObject).AddComponent<Light>().enabled = false;
		HoleParts(Make("Objective", lab), pushUp, Box(0f, -0.4f, 0.8f, 0.4f), 0f, -0.4f, false);
		return lab;
	}
}
