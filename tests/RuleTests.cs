/*
 * Pins down the thresholds and branches the game's features rest on: level bands for shards,
 * spores, plant types and planets, mesh counts from GenerateAsteroid, sounds by shot count, spore
 * effects on a flick, the flick dead zone and cap, out-of-bounds timing, resting, sneaky gravity,
 * clean-up by tag, camera sizing and the hole's rules. Most tests call a game method or set a
 * field directly, then check after a short Wait. Band edges are checked on both sides, as 485
 * against 486.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, related cases grouped.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void LevelRangesDecideShardsSporesAndPlantTypes()
	{
		// LoadLevel can be called repeatedly, and Built isolates what each call adds. Shards
		// appear at 999 but not at 20 or at 1000.
		Ready(6);
		Assert.Empty(Built<Shard>(() => lm.LoadLevel(20)));
		Assert.Empty(Built<Shard>(() => lm.LoadLevel(1000)));
		Assert.NotEmpty(Built<Shard>(() => lm.LoadLevel(999)));

		// Tallies the clouds a build adds by sporeType into three slots. The cases below sit on
		// the edges of each type's band.
		int[] Spores(int level)
		{
			var counts = new int[3];
			foreach (var s in Built<SporeCloud>(() => lm.LoadLevel(level))) counts[s.sporeType]++;
			return counts;
		}
		Assert.Equal(new[] { 0, 0, 0 }, Spores(485));
		Assert.Equal(new[] { 5, 0, 0 }, Spores(486));
		Assert.Equal(new[] { 0, 3, 0 }, Spores(951));
		Assert.Equal(new[] { 0, 0, 5 }, Spores(1543));
		Assert.Equal(new[] { 0, 1, 0 }, Spores(1545));
		Assert.Equal(new[] { 0, 0, 0 }, Spores(1987));

		// plantType switches from 0 to 1 at 950, back to 0 at 1542 and to 2 at 1543.
		var types = new Dictionary<int, int> { { 949, 0 }, { 950, 1 }, { 1541, 1 }, { 1542, 0 }, { 1543, 2 }, { 1545, 2 } };
		foreach (var pair in types)
		{
			lm.LoadLevel(pair.Key);
			Assert.Equal(pair.Value, lm.plantType);
		}
		// One step lets a plant grow: each stem height adds that many children, so the child count
		// equals the sum of the heights.
		host.Wait(0.05f);
		Plant plant = All<Plant>()[0];
		Assert.InRange(plant.stemCount, 1, 4);
		Assert.Equal(plant.stemCount, plant.stemHeights.Count);
		Assert.Equal(plant.stemHeights.Sum(), plant.transform.childCount);
	}

	[Fact]
	public void GenerateAsteroidCountsVerticesAndColliderPointsForAHole()
	{
		Start();
		var astMan = Object.FindObjectOfType<AsteroidManager>();
		// The origin followed by five rim points.
		var rim = new Vector2[] { Vector2.zero, new Vector2(0f, 2f), new Vector2(2f, 0.5f), new Vector2(1.2f, -1.5f), new Vector2(-1.2f, -1.5f), new Vector2(-2f, 0.5f) };
		var counts = new List<int[]>();
		foreach (int isHole in new[] { 0, 3, 5 })
		{
			Asteroid ast = Built<Asteroid>(() => astMan.GenerateAsteroid(rim, new Vector3(40f, 0f, 0f), isHole)).Single();
			counts.Add(new[] { ast.vertices.Length, ast.GetComponent<PolygonCollider2D>().GetPath(0).Length, ast.mesh.triangles.Length, ast.normals.Length });
			// Every triangle index must name an existing vertex, for each hole setting.
			foreach (int index in ast.mesh.triangles) Assert.InRange(index, 0, ast.vertices.Length - 1);
		}
		// Without a hole: 11 vertices, 5 collider points and 45 indices, or 15 triangles. Sizes 3
		// and 5 each add 5 vertices, 5 collider points and 5 triangles (60 − 45 = 15 indices).
		Assert.Equal(new[] { 11, 5, 45, 11 }, counts[0]);
		Assert.Equal(new[] { 16, 10, 60, 16 }, counts[1]);
		Assert.Equal(new[] { 16, 10, 60, 16 }, counts[2]);

		// isHole 6 is rejected with a logged message.
		astMan.GenerateAsteroid(rim, new Vector3(40f, 0f, 0f), 6);
		Assert.Contains("isHole out of range", Out);
	}

	[Fact]
	public void PlanetsFollowTheirBands()
	{
		Start();
		var astro = Object.FindObjectOfType<AstroManager>();
		// At sets currLevel and calls updateAstros directly, with no pan, then returns the shown
		// state of Saturn, Chiron, its lights, its scar, Prometheus and its lights.
		bool[] At(int level)
		{
			lm.currLevel = level;
			astro.updateAstros();
			return new[] { astro.saturn.activeSelf, astro.chiron.activeSelf, astro.chironLights.activeSelf, astro.chironScar.activeSelf, astro.prometheus.activeSelf, astro.prometheusLights.activeSelf };
		}
		// Saturn shows from 91 to 114 inclusive. Chiron shows its scar at 669 and its lights at
		// 1000, where it sits at (10.07, 2, 5).
		Assert.Equal(new[] { false, false, false, false, false, false }, At(90));
		Assert.Equal(new[] { true, false, false, false, false, false }, At(91));
		Assert.Equal(new[] { true, false, false, false, false, false }, At(114));
		Assert.Equal(new[] { false, false, false, false, false, false }, At(115));
		Assert.Equal(new[] { false, true, false, false, false, false }, At(279));
		Assert.Equal(new[] { false, true, false, true, false, false }, At(669));
		Assert.Equal(new[] { false, true, true, false, false, false }, At(1000));
		Near(new Vector3(10.07f, 2f, 5f), astro.chiron.transform.position);
		Assert.Equal(new[] { false, true, true, false, false, false }, At(1457));
		Assert.Equal(0.6f, astro.chironLights.transform.localScale.x, 3);
		// Prometheus has its lights at 371 but not at 845. SaturnPos holds at -12.8 past 114, so
		// 130 gives the same x.
		Assert.Equal(new[] { false, false, false, false, true, true }, At(371));
		Assert.Equal(new[] { false, false, false, false, true, false }, At(845));
		Assert.Equal(-12.8f, astro.SaturnPos(114).x, 3);
		Assert.Equal(-12.8f, astro.SaturnPos(130).x, 3);
	}

	[Fact]
	public void SinkSoundsAndCelebrationsFollowTheShotCount()
	{
		// With no shot taken, the sink plays HoleInZero and starts both celebration particle
		// systems.
		Ready(6);
		host.Enter("Objective");
		host.Land();
		Assert.Contains("[sound] HoleInZero", Out);
		var score = Object.FindObjectOfType<ScoreManager>();
		Assert.True(score.celebration01.IsAlive() && score.celebration02.IsAlive());

		// Three shots play plain Hole. Dropping \r and matching the newline keeps HoleInOne or
		// HoleInZero from passing, and the total becomes 4 + 3 = 7.
		Ready(6, "CurrentLevel=6", "TotalShots=4", "CurrentShots=3");
		host.Enter("Objective");
		host.Land();
		Assert.Contains("[sound] Hole\n", Out.Replace("\r", ""));
		Assert.Equal("7 | 0", Score);
		Assert.Equal(7, PlayerPrefs.GetInt("TotalShots"));
	}

	[Fact]
	public void GreenRedAndPurpleSporesChangeTheShot()
	{
		Ready(6);
		// A green spore makes the shot free: the count stays 0 | 0, the +0 animation fires and the
		// spore is used up.
		flick.spores[0] = true;
		host.Drag(960, 540, 760, 340);
		Assert.Equal("0 | 0", Score);
		Assert.True(Object.FindObjectOfType<ScoreManager>().plus0.WasTriggered("increment"));
		Assert.Contains("[sound] GreenShot", Out);
		Assert.False(flick.spores[0]);

		Ready(6);
		flick.spores[1] = true;
		// A red spore on a 40-pixel drag gives speed 2.5 × 2.5 × 1.2 = 7.5, which is 1.2 times the
		// 6.25 cap, and the spore is used up.
		host.Drag(960, 540, 960, 500);
		Assert.Equal(2.5f * 2.5f * 1.2f, rb.velocity.magnitude, 3);
		Assert.True(flick.fire.IsAlive());
		Assert.Contains("[sound] RedShot", Out);
		Assert.False(flick.spores[1]);

		// A purple spore raises the gravity scale to 8 within a step. The next asteroid hit clears
		// it and restores 1.
		flick.spores[2] = true;
		host.Wait(0.1f);
		Assert.Equal(8f, rb.gravityScale);
		Assert.True(flick.purple.GetComponent<Animator>().GetBool("grav"));
		host.Hit("Asteroid", 2f);
		host.Wait(0.2f);
		Assert.False(flick.spores[2]);
		Assert.Equal(1f, rb.gravityScale);
	}

	[Fact]
	public void FlickIgnoresDragsInsideTheDeadZoneAndCapsLongOnes()
	{
		Ready(6);
		// 20 pixels is inside the dead zone: no impulse and no shot. 500 pixels is past the cap,
		// so the speed is the full 6.25.
		host.Drag(960, 540, 960, 520);
		Assert.Equal(Vector2.zero, rb.velocity);
		Assert.Equal("0 | 0", Score);

		host.Drag(960, 540, 960, 40);
		Assert.Equal(2.5f * 2.5f, rb.velocity.magnitude, 3);

		// With power cut to 0, a full drag leaves the ball still, and the count stays at the 1
		// from the capped flick.
		flick.PowerCut(0f);
		host.Land();
		host.Drag(960, 540, 960, 40);
		Assert.Equal(Vector2.zero, rb.velocity);
		Assert.Equal("0 | 1", Score);
	}

	[Fact]
	public void ReturningWithinThreeSecondsCancelsTheRespawn()
	{
		Ready(6);
		// The half-height is 8.89 × 1080 / 1920 = 5, so y = 5.2 is just outside the top edge and
		// 4.9 just inside.
		Vector3 inside = new Vector3(-7f, 4.9f, 0f);
		flick.transform.position = new Vector3(-7f, 5.2f, 0f);
		Free(Vector2.zero);
		host.Wait(0.05f);
		Assert.True(flick.outOfBounds);
		flick.transform.position = inside;
		host.Wait(0.05f);
		Assert.False(flick.outOfBounds);
		Assert.False(Object.FindObjectOfType<GlitchEffect>().GetComponent<Animator>().GetBool("OutOfBounds"));
		// Staying inside for another 3.1 s must not set off the respawn that leaving started.
		flick.transform.position = inside;
		Free(Vector2.zero);
		host.Wait(3.1f);
		Assert.DoesNotContain("[sound] Respawn", Out);
	}

	[Fact]
	public void RestNeedsASlowBallOnAPhysicalOrShipSurface()
	{
		Ready(6);
		// A still ball touching layer 0 does not rest, but one touching the Ship layer does.
		foreach (int layer in new[] { 0, GameScene.Ship })
		{
			host.Drag(960, 540, 760, 340);
			host.Wait(0.05f);
			rb.velocity = Vector2.zero;
			flick.GetComponent<Collider2D>().touchingLayers = 1 << layer;
			host.Wait(0.1f);
			Assert.Equal(layer == GameScene.Ship, flick.isResting);
		}
		// A ball crawling at 0.04 on a Physical surface is flicked again and is not resting 0.05 s
		// later.
		Free(new Vector2(0.04f, 0f));
		flick.GetComponent<Collider2D>().touchingLayers = 1 << GameScene.Physical;
		host.Drag(960, 540, 760, 340);
		host.Wait(0.05f);
		Assert.False(flick.isResting);
	}

	[Fact]
	public void SneakyGravityPullsAFreeBallNearTheHoleOnly()
	{
		Ready(30);
		SneakyGravity sneaky = System.Array.Find(All<SneakyGravity>(), s => s.transform.position.x > 0f);
		// Puts the ball at rest at an offset right of the field, runs one 0.02 s step and reads
		// its velocity. At 0.3 the field adds more than 0.9 of leftward speed; at 0.5 it adds
		// nothing, so its reach ends in between.
		Vector2 Pull(bool on, float offset)
		{
			sneaky.enabled = on;
			flick.transform.position = sneaky.transform.position + new Vector3(offset, 0f, 0f);
			Free(Vector2.zero);
			host.Wait(0.02f);
			return rb.velocity;
		}
		Vector2 extra = Pull(true, 0.3f) - Pull(false, 0.3f);
		Assert.True(extra.x < -0.9f);
		Assert.Equal(Pull(true, 0.5f), Pull(false, 0.5f));
	}

	[Fact]
	public void CleanUpTreatsEachTagItsOwnWay()
	{
		Start();
		var gm = Object.FindObjectOfType<GravityManager>();
		GameObject intro = GameObject.FindGameObjectsWithTag("Intro")[0];
		intro.transform.position = new Vector3(-25f, 0f, 0f);
		// A plant with one stem of height 2 registers one gravable parented to it after a step.
		var plant = Object.Instantiate(lm.plantPrefab, scene.fullScroll.transform);
		plant.GetComponent<Plant>().stemHeights.Add(2);
		host.Wait(0.05f);
		Assert.Single(gm.gravables.FindAll(g => g.transform.parent == plant.transform));
		// A plant at x = -13 is destroyed within 1.05 s and its gravable leaves the list, while
		// the intro at -25 survives.
		plant.transform.position = new Vector3(-13f, 0f, 0f);
		host.Wait(1.05f);
		Assert.True(plant == null);
		Assert.True(intro != null);
		Assert.DoesNotContain(gm.gravables, g => g == null);
		// At -33 the intro goes too, and its well leaves the gravitators.
		intro.transform.position = new Vector3(-33f, 0f, 0f);
		GravityWell well = intro.GetComponentInChildren<GravityWell>();
		host.Wait(1.05f);
		Assert.True(intro == null);
		Assert.DoesNotContain(well, gm.gravitators);
	}

	[Fact]
	public void CameraKeepsTheWidthOfA1920By1080Layout()
	{
		// Screen.width is static, so finally restores it for later tests. Size 4 gives a
		// half-width of 4 × 2400 / 1080 ≈ 8.89, the same as 5 × 1920 / 1080.
		Screen.width = 2400;
		try
		{
			Start();
			Assert.Equal(4f, scene.mainCamera.orthographicSize, 3);
		}
		finally
		{
			Screen.width = 1920;
		}
	}

	[Fact]
	public void TheHoleCountsOnlyARestingBallThatStayedIn()
	{
		Ready(6);
		host.Drag(960, 540, 760, 340);
		// Entering the hole while moving sets inHole but does not finish the level. Leaving before
		// the ball lands means the landing does not count.
		Objective hole = (Objective)host.Enter("Objective");
		host.Wait(0.5f);
		Assert.Equal(6, lm.currLevel);
		Assert.True(hole.inHole);
		hole.SendMessage("OnTriggerExit2D", flick.GetComponent<Collider2D>());
		host.Land();
		host.Wait(0.1f);
		Assert.False(lm.panning);
		Assert.Equal(6, PlayerPrefs.GetInt("CurrentLevel"));
	}
}
