/*
 * Runs each game feature end to end through GameTest's Host. A test starts or resumes a game from
 * PlayerPrefs lines and advances time with Wait. It feeds input through Drag, Enter, Land, Hit and
 * Set, then checks scene objects, saved prefs and the captured console, where sounds appear as
 * "[sound] name" and dialogue as "Say:" lines. Ready resumes a level and waits 3.5 s so the pan
 * and push-up are over. A test that calls Start or Ready twice gets a fresh game each time, and
 * the times asserted are sums of these waits.
 */
using System.IO;
using Fungus;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, driven through the example's scene and commands.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void NewGamePlaysTheIntroAndBuildsLevelOneAtScroll13()
	{
		// With no CurrentLevel key a new game begins: the intro sound plays, the shake runs and
		// flicking stays locked while the intro level sits at scroll 13.
		Start();
		Assert.Contains("[sound] Intro", Out);
		Assert.True(lm.shake.enabled);
		Assert.False(flick.canFlick);
		Assert.Equal(13f, lm.thisScroll);
		Assert.Contains(All<Asteroid>(), a => (a.transform.position - new Vector3(18.844445f, 0.8055556f, 0f)).magnitude < 0.01f);

		// After 4.1 s flicking unlocks. A drag that starts and ends on the same pixel is a tap,
		// which ends the first intro wait and starts the spin-away.
		host.Wait(4.1f);
		Assert.True(flick.canFlick);
		host.Drag(960, 540, 960, 540);
		Assert.False(lm.introWaiting);
		Assert.True(UnityEngine.Object.FindObjectOfType<spinAway>().enabled);
		// Another 4.1 s brings the second intro wait. The asteroid hit then stops the shake and
		// leaves the ball moving up faster than 3.9.
		host.Wait(4.1f);
		Assert.True(lm.introWaiting2);
		host.Hit("Asteroid", 1f);
		Assert.False(lm.shake.enabled);
		Assert.True(rb.velocity.y > 3.9f);
	}

	[Fact]
	public void ResumeParksTheBallReplaysTheLastDialogueAndPansIn()
	{
		// Resuming at level 6 starts with currLevel one lower, 5, replays the dialogue stored as
		// LastText=1 and parks the ball at its spawn point.
		Start("CurrentLevel=6", "LastText=1");
		Assert.Equal(5, lm.currLevel);
		Assert.Contains("Say: Level1, line 1", Out);
		Near(flick.spawnPoint.transform.position, flick.transform.position);
		// By 2.2 s the pan has reached level 6 and saved it. The half-width is 5 × 1920 / 1080 ≈
		// 8.89 world units, so 8.93 puts marker 6 on screen and marker 7 just past the right edge.
		host.Wait(2.2f);
		Assert.Equal(6, lm.currLevel);
		Assert.Equal(6, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Contains(All<ObjectiveMarker>(), m => m.levelNumber == 6 && Mathf.Abs(m.transform.position.x) < 8.93f);
		Assert.Contains(All<ObjectiveMarker>(), m => m.levelNumber == 7 && m.transform.position.x > 8.93f);
	}

	[Fact]
	public void FlickGivesAnImpulseAndCountsTheShot()
	{
		// A drag 200 pixels left and 200 down from the centre sends the ball the opposite way, up
		// and right.
		Ready(6);
		host.Drag(960, 540, 760, 340);
		// Drag length is measured in screen widths: √2 × 200 / 1920 ≈ 0.147. Power grows linearly
		// from the dead zone to the cap, where it reaches 2.5 × 2.5 = 6.25.
		float length = Mathf.Sqrt(2f) * 200f / 1920f;
		float power = 2.5f * 2.5f * (length - flick.flickDeadZone) / (flick.flickCap - flick.flickDeadZone);
		Near(new Vector2(1f, 1f).normalized * power, rb.velocity);
		// Score reads total | current shots, so this flick made the current count 1, and that
		// count is saved at once.
		Assert.Equal("0 | 1", Score);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentShots"));
		Assert.Contains("[sound] Shot", Out);
		// The trail is parented to the ball. The aim line is hidden after release but keeps the
		// endpoint it was given.
		Assert.NotNull(flick.transform.Find("BallTrail(Clone)"));
		var aim = flick.flickLine2.GetComponent<LineRenderer>();
		Assert.False(aim.enabled);
		Assert.NotEqual(Vector3.zero, aim.GetPosition(1));

		// A second drag 0.1 s later, with the ball in flight, takes the current count from 1 to 3.
		host.Wait(0.1f);
		host.Drag(960, 540, 760, 340);
		Assert.Equal("0 | 3", Score);
	}

	[Fact]
	public void TrajectoryCrossesFadeInFromFiveShotsAndOutBelow()
	{
		// Ready uses the given prefs in place of its own, so the level is repeated here. With five
		// shots already taken, the trajectory crosses start fully visible.
		Ready(6, "CurrentLevel=6", "CurrentShots=5");
		TrajectoryIndicator traj = flick.trajectoryIndicator;
		Assert.Equal(1f, traj.crosses[2].GetComponent<SpriteRenderer>().color.a);
		// Pressing and moving without releasing updates the predicted path: its first point then
		// differs from Vector3.one × 50, and each cross stays within 0.7 of its point.
		Input.PressMouse(new Vector3(960, 540, 0));
		host.Wait(0.05f);
		Input.MoveMouse(new Vector3(760, 340, 0));
		host.Wait(0.05f);
		Assert.NotEqual(Vector3.one * 50f, traj.positions[0]);
		Near(traj.positions[2], traj.crosses[2].position, 0.7f);
		Input.ReleaseMouse(new Vector3(760, 340, 0));
		host.Wait(0.05f);

		// The sink resets the shot count for the next level, so 2.2 s later the crosses have faded
		// to zero alpha.
		host.Enter("Objective");
		host.Land();
		host.Wait(2.2f);
		Assert.Equal(0f, traj.crosses[0].GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void GravityWellsPullTheBallAndShardBursts()
	{
		// Level 30 has a well wider than 2 units. A ball set at rest half its radius to the right
		// is pulled left within 0.1 s.
		Ready(30);
		GravityWell well = System.Array.Find(All<GravityWell>(), w => w.radius > 2f);
		flick.transform.position = well.transform.position + new Vector3(well.radius * 0.5f, 0f, 0f);
		Free(Vector2.zero);
		host.Wait(0.1f);
		Assert.True(rb.velocity.x < 0f);

		// A shard hit registers its burst among GravityManager's gravables.
		var shard = All<Shard>()[0];
		shard.SendMessage("OnTriggerEnter2D", flick.GetComponent<Collider2D>());
		GameObject burst = UnityEngine.Object.FindObjectOfType<GravityManager>().gravables.Find(g => g.name == "ShardBurst(Clone)");
		Assert.NotNull(burst);
	}

	[Fact]
	public void SlowBallTouchingASurfaceRestsAndMovingAgainUndoesIt()
	{
		Ready(6);
		host.Drag(960, 540, 760, 340);
		host.Wait(0.1f);
		Assert.False(flick.isResting);
		// Landing the moving ball makes it rest within 0.05 s: gravity scale 0 and the ball light
		// set to the resting colour. A new flick restores gravity scale 1.
		host.Land();
		host.Wait(0.05f);
		Assert.True(flick.isResting);
		Assert.Equal(0f, rb.gravityScale);
		Assert.Equal(flick.resting, flick.ballLightMat.GetColor("_Color"));
		host.Drag(960, 540, 760, 340);
		host.Wait(0.05f);
		Assert.False(flick.isResting);
		Assert.Equal(1f, rb.gravityScale);
	}

	[Fact]
	public void SinkingEndsTheLevelAndStartsTheNext()
	{
		// The flick counts one shot, so the sink plays HoleInOne and moves that shot into the
		// total, giving 1 | 0. CurrentLevel is saved as 7 before the pan ends.
		Ready(6);
		host.Drag(960, 540, 760, 340);
		Objective hole = (Objective)host.Enter("Objective");
		host.Land();
		host.Wait(0.1f);
		Assert.Equal(7, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Contains("[sound] HoleInOne", Out);
		Assert.Equal("1 | 0", Score);
		Assert.True(lm.panning);
		// At 2.1 s the pan is over. The asteroid colour is lerped by level over 1988 levels (7 /
		// 1988 ≈ 0.0035 here), and marker 8 is already built.
		host.Wait(2.1f);
		Assert.Equal(7, lm.currLevel);
		var shift = UnityEngine.Object.FindObjectOfType<AsteroidColourShift>();
		Assert.Equal(Color.Lerp(shift.startColour, shift.endColour, 7f / 1988f), shift.asteroidMat.GetColor("_Color"));
		Assert.Contains(All<ObjectiveMarker>(), m => m.levelNumber == 8);
		// At 3.3 s in all, the push-up segment has reached its push vector and flicking is
		// unlocked again.
		host.Wait(1.2f);
		Near(hole.pU.pushVector, hole.pU.transform.localPosition);
		Assert.True(flick.canFlick);
	}

	[Fact]
	public void LeavingTheScreenRespawnsAfterThreeSeconds()
	{
		Ready(6);
		// Set at y = 20, far above the top edge, and moving up, the ball is out of bounds within
		// 0.5 s.
		flick.transform.position = new Vector3(0f, 20f, 0f);
		Free(new Vector2(0f, 3f));
		host.Wait(0.5f);
		Assert.True(flick.outOfBounds);
		Assert.Contains("[sound] OutOfBounds", Out);
		Assert.True(UnityEngine.Object.FindObjectOfType<GlitchEffect>().GetComponent<Animator>().GetBool("OutOfBounds"));
		// At 3.1 s in all, past the three-second limit, the ball respawns at the spawn point with
		// zero velocity.
		host.Wait(2.6f);
		Near(flick.spawnPoint.transform.position, flick.transform.position);
		Assert.Equal(Vector2.zero, rb.velocity);
		Assert.Contains("[sound] Respawn", Out);
	}

	[Fact]
	public void ALevelBuildsTheSameTwiceWithAllItsParts()
	{
		// Built keeps only objects that are active after the build and were not active before, so
		// deactivating the first set lets the second build be seen.
		Ready(6);
		var first = Built<Asteroid>(() => lm.LoadLevel(40));
		var built = new System.Collections.Generic.Dictionary<Asteroid, Vector3[]>();
		foreach (var a in first)
		{
			built[a] = (Vector3[])a.vertices.Clone();
			a.gameObject.SetActive(false);
		}
		// built[a] throws for an Asteroid the first build did not make, so this also asserts that
		// the second LoadLevel reuses the deactivated asteroids with the same vertices.
		var second = Built<Asteroid>(() => lm.LoadLevel(40));
		Assert.Equal(first.Length, second.Length);
		foreach (var a in second) Assert.Equal(built[a], a.vertices);
		// The goal asteroid carries the hole with its push-up, marker, ScrollCatcher and a well of
		// radius 2.5 × seaLevel, compared to three decimals.
		Asteroid goal = System.Array.Find(second, a => a.GetComponentInChildren<Objective>());
		Assert.NotNull(goal.GetComponentInChildren<PushUpSegment>());
		Assert.NotNull(goal.GetComponentInChildren<ObjectiveMarker>());
		Assert.NotNull(goal.GetComponentInChildren<Objective>().transform.Find("ScrollCatcher"));
		GravityWell well = goal.GetComponentInChildren<GravityWell>();
		Assert.Equal(goal.seaLevel * 2.5f, well.radius, 3);
		Assert.True(second.Length > 1);
	}

	[Fact]
	public void TutorialsAndLabsAreBuiltByHand()
	{
		// At level 5 the level-4 tutorial is already in the scene; its marker may be inactive,
		// hence the true. An exact vertex pins its hand-made shape.
		Start("CurrentLevel=5");
		Asteroid level4 = System.Array.Find(All<Asteroid>(), a => a.GetComponentInChildren<ObjectiveMarker>(true)?.levelNumber == 4);
		Assert.Equal(new Vector3(-0.6666665f, 1.842592f, 0f), level4.vertices[1]);

		// Resuming at 108 builds the level-107 lab: its push-up is flagged labLevel and the lab
		// sits at y = -1.8.
		Start("CurrentLevel=108");
		PushUpSegment lab = System.Array.Find(All<PushUpSegment>(), p => p.transform.parent.name == "Lab(Clone)");
		Assert.True(lab.labLevel);
		Assert.Equal(107, lab.transform.parent.GetComponent<ObjectiveMarker>().levelNumber);
		Assert.Equal(-1.8f, lab.transform.parent.position.y, 3);
	}

	[Fact]
	public void HittingAShardSmashesItAndCutsPower()
	{
		// Hitting a shard at speed 4 halves the speed to 2, locks flicking, deactivates the shard
		// and plays the smash.
		Ready(30);
		Shard shard = All<Shard>()[0];
		Free(new Vector2(4f, 0f));
		shard.SendMessage("OnTriggerEnter2D", flick.GetComponent<Collider2D>());
		Assert.Equal(new Vector2(2f, 0f), rb.velocity);
		Assert.False(flick.canFlick);
		Assert.False(shard.gameObject.activeSelf);
		Assert.Contains("[sound] IceSmash", Out);
		// The lock lasts 3 s per unit of sizeMultiplier; the extra 0.1 s gets past it.
		host.Wait(3f * shard.sizeMultiplier + 0.1f);
		Assert.True(flick.canFlick);
	}

	[Fact]
	public void EnteringASporeCloudSetsItsSporeAndShrinksIt()
	{
		// Level 500 has spore clouds. Entering the first one sets spore 0 and plays its pollen
		// sound.
		Ready(500);
		SporeCloud cloud = All<SporeCloud>()[0];
		cloud.SendMessage("OnTriggerEnter2D", flick.GetComponent<Collider2D>());
		Assert.True(flick.spores[0]);
		Assert.Contains("[sound] EnteringPollen0", Out);
		// After one 0.02 s step, the particles' x force equals the ball's x offset from them,
		// which draws them toward the ball.
		ParticleSystem particles = Find<ParticleSystem>("SporeParticles(Clone)");
		host.Wait(0.02f);
		Assert.Equal(flick.transform.position.x - particles.transform.position.x, particles.forceOverLifetime.x.constant, 3);
		// 2.1 s later the cloud has shrunk away and is inactive. An old-style cloud does the same
		// but sets spore 2.
		host.Wait(2.1f);
		Assert.False(cloud.gameObject.activeSelf);

		var old = UnityEngine.Object.FindObjectOfType<SporeCloudOld>();
		old.SendMessage("OnTriggerEnter2D", flick.GetComponent<Collider2D>());
		Assert.True(flick.spores[2]);
		host.Wait(2.1f);
		Assert.False(old.gameObject.activeSelf);
	}

	[Fact]
	public void ImpactsGiveParticlesGlitchesAndSound()
	{
		// A hit at 5 on level 6 plays the impact, runs the medium glitch, leaves an Impact effect
		// on the asteroid and pitches the sound within 0.85–1.15.
		Ready(6);
		Free(new Vector2(1f, 0f));
		var asteroid = (Asteroid)host.Hit("Asteroid", 5f);
		Assert.Contains("[sound] Impact", Out);
		Assert.Equal("GlitchEffectMedium", UnityEngine.Object.FindObjectOfType<GlitchEffect>().GetComponent<Animator>().currentState);
		Assert.NotNull(asteroid.transform.Find("Impact(Clone)"));
		float Pitch() => UnityEngine.Object.FindObjectOfType<AudioManager>().impact.pitch;
		Assert.InRange(Pitch(), 0.85f, 1.15f);

		// A fresh game at 108 and a hit at 3 on an ObjectiveMarker give a pitch of 1.65–1.95
		// instead.
		Ready(108);
		host.Hit("ObjectiveMarker", 3f);
		Assert.InRange(Pitch(), 1.65f, 1.95f);
	}

	[Fact]
	public void ScoreIsSavedOnEveryChangeAndResetAtLevelsThreeAndFour()
	{
		// The saved 7 | 2 shows on load. Arriving at level 4 resets both counts and saves
		// TotalShots as 0; the -1 default shows that the key was written.
		Start("CurrentLevel=4", "TotalShots=7", "CurrentShots=2");
		Assert.Equal("7 | 2", Score);
		host.Wait(3.5f);
		Assert.Equal("0 | 0", Score);
		Assert.Equal(0, PlayerPrefs.GetInt("TotalShots", -1));
		// A shot is saved to CurrentShots right away. Sinking it still leaves 0 | 0, so this level
		// keeps no total.
		host.Drag(960, 540, 760, 340);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentShots"));
		host.Enter("Objective");
		host.Land();
		host.Wait(0.1f);
		Assert.Equal("0 | 0", Score);
		Assert.Contains("[sound] HoleInOne", Out);
	}

	[Fact]
	public void PlanetsShowInTheirBandsAndSlideDuringThePan()
	{
		// Level 100 lies in Saturn's band. Saturn starts at its level-99 spot, after 1 s sits
		// between that and the level-100 spot to its left, and at 2.2 s reaches the level-100
		// spot.
		Start("CurrentLevel=100");
		var astro = UnityEngine.Object.FindObjectOfType<AstroManager>();
		Assert.True(astro.saturn.activeSelf);
		Assert.False(astro.chiron.activeSelf);
		Near(astro.SaturnPos(99), astro.saturn.transform.position);
		host.Wait(1f);
		float x = astro.saturn.transform.position.x;
		Assert.True(x < astro.SaturnPos(99).x && x > astro.SaturnPos(100).x);
		host.Wait(1.2f);
		Near(astro.SaturnPos(100), astro.saturn.transform.position);
	}

	[Fact]
	public void PowerDownLevelsPutTheLightsOutAndWakeTheBall()
	{
		// Level 5 powers down: at 3.5 s flicking is locked. 12 s later the time lapse has been
		// logged and triggered, flicking is back and ComputerC is the last line printed.
		Start("CurrentLevel=5");
		host.Wait(3.5f);
		Assert.False(flick.canFlick);
		Assert.Contains("[sound] PoweringDown", Out);
		host.Wait(12f);
		Assert.Contains("Time lapse", Out);
		Assert.True(UnityEngine.Object.FindObjectOfType<timeLapse>().GetComponent<Animator>().WasTriggered("Lapse"));
		Assert.True(flick.canFlick);
		Assert.EndsWith("[sound] ComputerC", Out.TrimEnd());

		// At the last level, 1988, the countdown and launch have run by 16 s and flicking is still
		// locked.
		Start("CurrentLevel=1988");
		host.Wait(16f);
		Assert.Contains("[sound] Countdown", Out);
		Assert.Contains("[sound] Launch", Out);
		Assert.True(UnityEngine.Object.FindObjectOfType<AudioManager>().launchObject.activeSelf);
		Assert.False(flick.canFlick);
	}

	[Fact]
	public void StoryBlockPlaysAtItsLevelAndIsRemembered()
	{
		// At 2.5 s the level-5 story block has printed its first line and saved 5 as LastText, the
		// value a resume replays.
		Start("CurrentLevel=5");
		host.Wait(2.5f);
		Assert.Contains("Say: Level5, line 1", Out);
		Assert.Equal(5, PlayerPrefs.GetInt("LastText"));
	}

	[Fact]
	public void AShortStillTapTogglesThePanelAndSetsTheFlag()
	{
		// A tap at (100, 100) makes the panel small and sets the flowchart flag, which clears
		// within 5.1 s. The panel is still small after a 300-pixel drag, so a drag does not toggle
		// it.
		Start();
		var flowchart = UnityEngine.Object.FindObjectOfType<Flowchart>();
		var panel = flowchart.GetComponent<TapPanelControl>().panelAnim;
		host.Drag(100, 100, 100, 100);
		Assert.True(panel.GetBool("Small"));
		Assert.True(flowchart.GetBooleanVariable("InteractedWithPanelRecently"));
		host.Wait(5.1f);
		Assert.False(flowchart.GetBooleanVariable("InteractedWithPanelRecently"));
		host.Drag(100, 100, 400, 100);
		Assert.True(panel.GetBool("Small"));
	}

	[Fact]
	public void TextParserTurnsDialogueIntoFungusMarkup()
	{
		// The parser reads dialogueInPath and writes dialogueOutPath once doEet is set, all within
		// one 0.02 s step.
		Start();
		string input = Path.Combine(dir, "in.txt"), output = Path.Combine(dir, "out.txt");
		File.WriteAllLines(input, new[] { "Lvl1", "1|Hello", "2|World" });
		host.Set("TextParser", "dialogueInPath", input);
		host.Set("TextParser", "dialogueOutPath", output);
		host.Set("TextParser", "doEet", "true");
		host.Wait(0.02f);
		// Each speaker's line gets its colour and a {w=2} wait. Before the next line, the previous
		// one is repeated at speed 60000 with no punctuation wait, and blank lines pad the header
		// and each line.
		Assert.Equal(new[] { " ", "Lvl1", " ",
			"{color=#00ffffff}Hello{/color}{w=2}", " ",
			"{s=60000}{wp=0}{color=#00ffffff}Hello{/color}{/s}{/wp}", "{color=#ffff00ff}World{/color}{w=2}", " " }, File.ReadAllLines(output));
		// Opening with FileShare.None throws while another handle holds the file, so this asserts
		// that the parser closed it.
		File.Open(output, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
	}

	[Fact]
	public void ScreenEffectsFollowTheirSettings()
	{
		// Setting intensity and glitching through Set enables the camera's ImageEffect and blits
		// the glitch material with _Intensity 0.5; the matrix effect's material is blitted too.
		Start("CurrentLevel=6");
		var glitch = UnityEngine.Object.FindObjectOfType<GlitchEffect>();
		host.Set("GlitchEffect", "intensity", "0.5");
		host.Set("GlitchEffect", "glitching", "true");
		host.Wait(0.02f);
		Assert.True(scene.mainCamera.GetComponent<ImageEffect>().enabled);
		Assert.Contains(glitch.glitchMat, Graphics.blitMaterials);
		Assert.Equal(0.5f, glitch.glitchMat.GetFloat("_Intensity"));
		var matrix = UnityEngine.Object.FindObjectOfType<MatrixImageEffect>();
		Assert.Contains(matrix.EffectMaterial, Graphics.blitMaterials);
		// The cloud offset moves within one step; the background offset has moved after 1 s.
		Assert.NotEqual(0f, UnityEngine.Object.FindObjectOfType<CloudScroll>().cloudMat.GetTextureOffset("_MainTex").x);
		host.Wait(1f);
		Assert.NotEqual(0f, lm.backGround.GetTextureOffset("_MainTex").x);

		var arrow = UnityEngine.Object.FindObjectOfType<OffScreenIndicator>();
		Assert.False(arrow.Indicator.activeSelf);
		// x = 12 is past the half-width of about 8.89, so the arrow shows, held at viewport x 0.97
		// and at the ball's depth.
		flick.transform.position = new Vector3(12f, 0f, 0f);
		host.Wait(0.02f);
		Assert.True(arrow.Indicator.activeSelf);
		Assert.Equal(0.97f, scene.mainCamera.WorldToViewportPoint(arrow.Indicator.transform.position).x, 3);
		Assert.Equal(flick.transform.position.z, arrow.Indicator.transform.position.z);
	}

	[Fact]
	public void CleanUpDisablesWhatScrolledOffTheLeft()
	{
		// After a sink and 3.2 s, the scroll has carried level-30 parts past the Destroyer. Each
		// asteroid and each fullScroll child left of it is inactive, except a Ball-tagged one.
		Ready(30);
		Asteroid[] shown = All<Asteroid>();
		host.Enter("Objective");
		host.Land();
		host.Wait(3.2f);
		float edge = UnityEngine.Object.FindObjectOfType<Destroyer>().transform.position.x;
		Asteroid[] gone = System.Array.FindAll(shown, a => a.transform.position.x < edge);
		Assert.NotEmpty(gone);
		Assert.All(gone, a => Assert.False(a.gameObject.activeSelf));
		for (int i = 0; i < scene.fullScroll.transform.childCount; i++)
		{
			Transform child = scene.fullScroll.transform.GetChild(i);
			if (child.position.x < edge && !child.CompareTag("Ball")) Assert.False(child.gameObject.activeSelf);
		}
	}

	[Fact]
	public void InspectorChangeRegeneratesThePreviewAndRepaintsGizmos()
	{
		Ready(30);
		Asteroid[] before = All<Asteroid>();
		// Setting currLevel in the inspector repaints gizmos at once and prints their counts. The
		// preview is rebuilt on the next step, after which the old asteroids compare equal to
		// null.
		host.Set("LevelManager", "currLevel", "40");
		Assert.Contains("gizmos: 8 lines, 13 spheres, 13 rays", Out);
		host.Wait(0.02f);
		Assert.All(before, a => Assert.True(a == null));
		int count = All<Asteroid>().Length;
		Assert.NotEqual(0, count);
		// Setting the same level again replaces the preview instead of adding to it, so the count
		// holds.
		host.Set("LevelManager", "currLevel", "40");
		host.Wait(0.02f);
		Assert.Equal(count, All<Asteroid>().Length);
		var grid = UnityEngine.Object.FindObjectOfType<Grid>();
		Assert.Equal(13, grid.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Equal(6, grid.GetComponent<PolygonCollider2D>().GetPath(0).Length);
	}
}
