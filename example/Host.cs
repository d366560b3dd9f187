using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Turns the example's commands into what the engine would deliver: frames, mouse input, trigger
/// and collision messages, contacts and Inspector edits. Each command ends with one status line.
/// </summary>
public class Host
{
	public readonly GameScene scene;

	/// <summary>A new scene, with its PlayerPrefs in the given file, after its first frame.</summary>
	public Host(string prefsPath)
	{
		PlayerLoop.Reset();
		PlayerPrefs.path = prefsPath;
		scene = GameScene.Build();
		Frame();
	}

	/// <summary>
	/// One frame. A ball that the game has put still at a hole's spawn point, parked on a resume or
	/// respawned, lies against the hole's surface: the host hands in that contact.
	/// </summary>
	void Frame()
	{
		PlayerLoop.Frame();
		Transform spawn = scene.flick.spawnPoint.transform;
		var rb = scene.ball.GetComponent<Rigidbody2D>();
		if (spawn.parent && spawn.parent.GetComponent<Objective>() && rb.velocity == Vector2.zero && (scene.ball.transform.position - spawn.position).magnitude < 0.01f)
		{
			scene.ball.GetComponent<Collider2D>().touchingLayers |= 1 << GameScene.Physical;
		}
	}

	public void Wait(float seconds)
	{
		for (int i = Mathf.Max(1, (int)Math.Round(seconds / Time.frameTime)); i > 0; i--) Frame();
	}

	/// <summary>Pressed at one screen pixel, moved to the other over a few frames, held there one frame, released.</summary>
	public void Drag(float x0, float y0, float x1, float y1)
	{
		Input.PressMouse(new Vector3(x0, y0, 0f));
		Frame();
		for (int i = 1; i <= 4; i++)
		{
			float t = i / 4f;
			Input.MoveMouse(new Vector3(x0 + (x1 - x0) * t, y0 + (y1 - y0) * t, 0f));
			Frame();
		}
		Input.ReleaseMouse(new Vector3(x1, y1, 0f));
		Frame();
	}

	/// <summary>The ball reaches the nearest active object with the component; its trigger gets the ball's collider.</summary>
	public Component Enter(string type)
	{
		Component target = Nearest(type);
		scene.ball.transform.position = Centre(target);
		target.SendMessage("OnTriggerEnter2D", scene.ball.GetComponent<Collider2D>());
		Frame();
		return target;
	}

	/// <summary>The ball strikes the nearest active object with the component at the given speed.</summary>
	public Component Hit(string type, float speed)
	{
		Component target = Nearest(type);
		Collider2D collider = target.GetComponent<Collider2D>();
		if (collider == null) throw new ArgumentException(target.name + " has no collider");
		Vector2 at = scene.ball.transform.position;
		Vector2 normal = (at - (Vector2)Centre(target)).normalized;
		if (normal == Vector2.zero) normal = Vector2.up;
		scene.ball.SendMessage("OnCollisionEnter2D", new Collision2D(collider, -normal * speed, new[] { new ContactPoint2D(at, normal) }));
		Frame();
		return target;
	}

	/// <summary>The ball comes to rest against the surface it is at.</summary>
	public void Land()
	{
		scene.ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		scene.ball.GetComponent<Collider2D>().touchingLayers |= 1 << GameScene.Physical;
		Frame();
	}

	/// <summary>The Inspector: sets a public field of the first object with the component, then OnValidate and a repaint.</summary>
	public Component Set(string type, string field, string value)
	{
		Type t = FindType(type);
		Component target = null;
		foreach (var c in UnityEngine.Object.FindObjectsOfType<Component>())
		{
			if (t.IsInstanceOfType(c)) { target = c; break; }
		}
		if (target == null) throw new ArgumentException("no active " + type);
		FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.Instance) ?? throw new ArgumentException("no public field " + field);
		object parsed = f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture);
		f.SetValue(target, parsed);
		t.GetMethod("OnValidate", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(target, null);
		PlayerLoop.DrawGizmos();
		Console.WriteLine("set " + type + "." + field + " = " + value + "; gizmos: " + Gizmos.lines + " lines, " + Gizmos.spheres + " spheres, " + Gizmos.rays + " rays");
		return target;
	}

	public string Status()
	{
		var lm = scene.levelManager;
		var rb = scene.ball.GetComponent<Rigidbody2D>();
		string score = scene.root.GetComponentInChildren<UnityEngine.UI.Text>().text;
		return "level " + lm.currLevel + " | score " + score + " | ball " + scene.ball.transform.position + " vel " + rb.velocity
			+ " | resting " + scene.flick.isResting + " | canFlick " + scene.flick.canFlick;
	}

	/// <summary>Runs one command line; a wrong one gets a one-line error and the program goes on.</summary>
	public void Execute(string line)
	{
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		try
		{
			switch (a[0])
			{
				case "wait": Need(a, 2); Wait(Num(a[1])); break;
				case "drag": Need(a, 5); Drag(Num(a[1]), Num(a[2]), Num(a[3]), Num(a[4])); break;
				case "enter": Need(a, 2); Console.WriteLine("ball enters " + Enter(a[1]).name); break;
				case "hit": Need(a, 3); Console.WriteLine("ball hits " + Hit(a[1], Num(a[2])).name); break;
				case "land": Land(); break;
				case "set": Need(a, 4); Set(a[1], a[2], a[3]); break;
				default: throw new ArgumentException("unknown command " + a[0] + " (wait, drag, enter, hit, land, set)");
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException)
		{
			Console.WriteLine("error: " + e.Message);
		}
		Console.WriteLine(Status());
	}

	static void Need(string[] a, int count)
	{
		if (a.Length != count) throw new ArgumentException(a[0] + " takes " + (count - 1) + " argument(s)");
	}

	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static Type FindType(string name)
	{
		foreach (var asm in new[] { typeof(LevelManager).Assembly, typeof(GameObject).Assembly, typeof(Fungus.Flowchart).Assembly })
		{
			foreach (var t in asm.GetTypes())
			{
				if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
			}
		}
		throw new ArgumentException("no component type " + name);
	}

	Component Nearest(string type)
	{
		Type t = FindType(type);
		Vector3 from = scene.ball.transform.position;
		Component best = null;
		float bestDist = float.MaxValue;
		foreach (var c in UnityEngine.Object.FindObjectsOfType<Component>())
		{
			if (!t.IsInstanceOfType(c) || c.transform == scene.ball.transform || IsBallPart(c.transform)) continue;
			float d = ((Vector2)(Centre(c) - from)).magnitude;
			if (d < bestDist) { best = c; bestDist = d; }
		}
		return best ?? throw new ArgumentException("no active " + type);
	}

	bool IsBallPart(Transform t)
	{
		for (; t != null; t = t.parent) if (t == scene.ball.transform) return true;
		return false;
	}

	/// <summary>The middle of the object's polygon collider, else its position.</summary>
	static Vector3 Centre(Component c)
	{
		var poly = c.GetComponent<PolygonCollider2D>();
		Vector2[] points = poly != null ? poly.GetPath(0) : null;
		if (points == null || points.Length == 0) return new Vector3(c.transform.position.x, c.transform.position.y, 0f);
		Vector3 sum = Vector3.zero;
		foreach (var p in points) sum += c.transform.TransformPoint(p);
		sum /= points.Length;
		return new Vector3(sum.x, sum.y, 0f);
	}
}
