using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test: its own PlayerPrefs file, the example's scene and the console captured.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	protected readonly string dir = Directory.CreateTempSubdirectory("game").FullName;
	protected Host host;

	protected GameTest() { Console.SetOut(output); }
	public void Dispose() { Console.SetOut(console); }

	protected string Out => output.ToString();
	protected GameScene scene => host.scene;
	protected LevelManager lm => host.scene.levelManager;
	protected PlayerFlickable flick => host.scene.flick;
	protected Rigidbody2D rb => flick.GetComponent<Rigidbody2D>();
	protected string Score => scene.root.GetComponentInChildren<UnityEngine.UI.Text>().text;
	protected string Prefs => Path.Combine(dir, "prefs.txt");

	/// <summary>A game started on a PlayerPrefs file holding the given "key=value" lines.</summary>
	protected Host Start(params string[] prefs)
	{
		File.WriteAllLines(Prefs, prefs);
		return host = new Host(Prefs);
	}

	/// <summary>Resumed at a level, after the pan and the push-up, with the ball ready to flick.</summary>
	protected Host Ready(int level, params string[] prefs)
	{
		Start(prefs.Length > 0 ? prefs : new[] { "CurrentLevel=" + level });
		host.Wait(3.5f);
		return host;
	}

	/// <summary>The ball off its surface with the given velocity, as after a bounce.</summary>
	protected void Free(Vector2 velocity)
	{
		flick.GetComponent<Collider2D>().touchingLayers = 0;
		rb.velocity = velocity;
	}

	protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

	/// <summary>The active objects with the component that the action adds, as what LoadLevel builds.</summary>
	protected static T[] Built<T>(Action build) where T : Component
	{
		var before = new System.Collections.Generic.List<T>(All<T>());
		build();
		return Array.FindAll(All<T>(), c => !before.Contains(c));
	}

	protected static T Find<T>(string name) where T : Component => Array.Find(All<T>(), c => c.name == name);

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
		=> Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
}
