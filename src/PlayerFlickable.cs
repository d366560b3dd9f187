/*
 * Drives the player ball. Dragging back from a start point previews a flick, and releasing the
 * button launches it. While the button is held, Update tracks the drag and UpdateTouch draws two
 * flick lines and a predicted path. OnTouchEnd applies the velocity change, plays audio and counts
 * the shot with ScoreManager. Each frame the ball is also checked against LevelManager.bounds for
 * the timed respawn, and its three spore flags are mirrored into effects and gravity scale.
 * canFlick and isResting, set here and through the public colour and power methods, decide whether
 * a flick is accepted and which colour and score counter it uses.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerFlickable : MonoBehaviour
{

	public Vector2 dragStartPoint;
	public Vector2 dragEndPoint;
	public FlickLine flickLine1;
	public FlickLine flickLine2;
	public Color resting;
	public Color inAir;
	public Color disabled;
	public Color backSwing;
	/// <summary>
	/// Both thresholds are drag lengths in screen widths. Drags no longer than the dead zone do
	/// nothing, and longer drags are clamped to the cap.
	/// </summary>
	public float flickDeadZone = 0.015625f;
	public float flickCap = 0.26041666f;
	public bool canFlick = true;
	public bool isResting = true;
	public float powerCoeff = 1f;
	/// <summary>
	/// Index 0 shows lightning and gives the green shot on score counter 0. Index 1 shows red and
	/// gives a full-power boosted shot. Index 2 switches on purple and raises gravity scale to 8.
	/// </summary>
	public bool[] spores = new bool[3];
	public ParticleSystem ballTrail;
	public TrajectoryIndicator trajectoryIndicator;
	public float respawnTime = 3f;
	public Camera mainCam;
	/// <summary>
	/// Maps how far the drag goes past the dead zone, as a 0..1 fraction of the usable range, onto
	/// flick strength.
	/// </summary>
	public AnimationCurve powerCurve;
	public int trajectoryWaitFor = 30;
	public ParticleSystem lightning;
	public GameObject red;
	public ParticleSystem fire;
	public GravityAnim purple;
	/// <summary>
	/// Half-extents of the play area; the ball is out of bounds when x or y goes past them in
	/// either direction.
	/// </summary>
	public Vector2 oOB;
	public bool outOfBounds;
	public GameObject spawnPoint;
	public GlitchEffect glitchEffect;

	public AudioManager AudioMan;

	private LevelManager levelMan;
	private bool mouseIsDown = false;
	private Rigidbody2D rigidBody;
	private ScoreManager SM;
	private Light ballLight;
	private GravityManager GM;
    public Material ballLightMat;


    // Use this for initialization
    void Start()
	{
		
		rigidBody = GetComponent<Rigidbody2D>();
		SM = FindObjectOfType<ScoreManager>();
		ballLight = GetComponentInChildren<Light>();
		AudioMan = FindObjectOfType<AudioManager>();
		glitchEffect = FindObjectOfType<GlitchEffect>();
		levelMan = FindObjectOfType<LevelManager>();
		oOB = levelMan.bounds;
		GM = FindObjectOfType<GravityManager>();

		// Clears any spores set in the Inspector, so play starts with none.
		spores[0] = spores[1] = spores[2] = false;

	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			OnTouchBegin();
		}

		if (Input.GetMouseButtonUp(0))
		{
			OnTouchEnd();
		}

		if (mouseIsDown)
		{
			// Both axes are divided by Screen.width, so x and y share one unit and drag lengths
			// ignore aspect ratio. Multiplying by Screen.width later turns them back into pixels.
			dragEndPoint = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.width);
			UpdateTouch();
		}

		// The outOfBounds flag stops the respawn timer from being restarted every frame while the
		// ball stays outside.
		if (transform.position.y > oOB.y || transform.position.y < -oOB.y || transform.position.x < -oOB.x || transform.position.x > oOB.x)
		{
			if (!outOfBounds)
			{
				OutOfBoundsBegin();
			}
		}
		else if (outOfBounds)
		{
			// Recovery needs strict inequalities on every side, so a ball exactly on a boundary
			// does not end the out-of-bounds state.
			if (transform.position.y < oOB.y && transform.position.y > -oOB.y && transform.position.x > -oOB.x)
			{
				if (transform.position.x < oOB.x)
				{
					OutOfBoundsEnd();
				}
			}
		}

		if (spores[0])
		{
			lightning.gameObject.SetActive(true);
		}
		else
		{
			lightning.gameObject.SetActive(false);
		}

		if (spores[1])
		{
			red.SetActive(true);
		}
		else
		{
			red.SetActive(false);
		}

		if (spores[2])
		{
			purple.GravityOn();
			// Switching only between 1 and 8 leaves alone any other gravity scale set elsewhere.
			if(rigidBody.gravityScale == 1)
			{
				rigidBody.gravityScale = 8;
			}
		}
		else
		{
			purple.GravityOff();
			if (rigidBody.gravityScale == 8)
			{
				rigidBody.gravityScale = 1;
			}
		}
	}

	void OnTouchBegin()
	{
		dragStartPoint = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.width);
		dragEndPoint = dragStartPoint;
		mouseIsDown = true;
	}

	void UpdateTouch()
	{
		// Euclidean drag distance. The direction points from the current point back toward the
		// start, which is the way the ball is flicked.
		float dragLength = Mathf.Sqrt(Mathf.Pow(dragStartPoint.x - dragEndPoint.x, 2) + Mathf.Pow(dragStartPoint.y - dragEndPoint.y, 2));
		Vector2 dragDirection = (dragStartPoint - dragEndPoint).normalized;
		// An overlong drag keeps its direction, but its end point is pulled in so that it lies
		// exactly flickCap from the start.
		if (dragLength > flickCap)
		{
			dragEndPoint = dragStartPoint - (dragDirection * flickCap);
			dragLength = flickCap;
		}


		// flickLine1 is the pull-back line, drawn from the drag end back to the start point in the
		// backSwing colour.
		flickLine1.DrawLine(mainCam.ScreenToWorldPoint(dragEndPoint * Screen.width), mainCam.ScreenToWorldPoint((dragEndPoint + dragDirection * dragLength) * Screen.width), backSwing);
		if (dragLength > flickDeadZone)
		{
			if (canFlick)
			{
				// The constant factor is 0.01 × 250 = 2.5, scaled by powerCoeff and by powerCurve
				// at the drag fraction. A drag halfway between dead zone and cap evaluates the
				// curve at 0.5.
				Vector2 meanderVect = dragDirection * 0.01f * 250 * powerCoeff * powerCurve.Evaluate((dragLength - flickDeadZone) / (flickCap - flickDeadZone));
				// The preview adds the impulse to the current velocity exactly as OnTouchEnd does,
				// so the predicted path starts from the same velocity.
				UpdateTrajectory(transform.position,
					(rigidBody.velocity + meanderVect / rigidBody.mass), rigidBody.mass);

				if (spores[0])
				{
					// flickLine2 runs forward from the start, offset by two dead-zone lengths. Its
					// colour shows the shot type: green spore, resting, in the air, or disabled in
					// the last branch.
					flickLine2.DrawLine(mainCam.ScreenToWorldPoint((dragStartPoint + dragDirection * 2 * flickDeadZone) * Screen.width), mainCam.ScreenToWorldPoint((dragStartPoint + dragDirection * (dragLength + flickDeadZone)) * Screen.width), Color.green);
				}
				else if (isResting)
				{
					flickLine2.DrawLine(mainCam.ScreenToWorldPoint((dragStartPoint + dragDirection * 2 * flickDeadZone) * Screen.width), mainCam.ScreenToWorldPoint((dragStartPoint + dragDirection * (dragLength + flickDeadZone)) * Screen.width), resting);
				}
				else
				{
					flickLine2.DrawLine(mainCam.ScreenToWorldPoint((dragStartPoint + dragDirection * 2 * flickDeadZone) * Screen.width), mainCam.ScreenToWorldPoint((dragStartPoint + dragDirection * (dragLength + flickDeadZone)) * Screen.width), inAir);
				}
			}
			else
			{
				flickLine2.DrawLine(mainCam.ScreenToWorldPoint((dragStartPoint + dragDirection * 2 * flickDeadZone) * Screen.width), mainCam.ScreenToWorldPoint((dragStartPoint + dragDirection * (dragLength + flickDeadZone)) * Screen.width), disabled);
			}
		}
		else
		{
			flickLine2.DisableLine();
		}
	}

	void OnTouchEnd()
	{
        // While the intro is waiting, a release advances the intro and gives the ball a small
        // downward velocity instead of flicking.
        if (levelMan.introWaiting)
        {
            levelMan.RunIntro3();
            flickLine1.DisableLine();
            flickLine2.DisableLine();
            mouseIsDown = false;
            rigidBody.velocity = new Vector2(0f, -0.16f);
            AudioMan.PlayShot();

            return;


        }


        float dragLength = Mathf.Sqrt(Mathf.Pow(dragStartPoint.x - dragEndPoint.x, 2) + Mathf.Pow(dragStartPoint.y - dragEndPoint.y, 2));
		Vector2 dragDirection = (dragStartPoint - dragEndPoint).normalized;
		if (dragLength > flickCap)
		{
			dragEndPoint = dragStartPoint - (dragDirection * flickCap);
			dragLength = flickCap;
		}
		if (canFlick)
		{
			if (dragLength > flickDeadZone)
			{
				Vector2 meanderVect = dragDirection * 0.01f * 250 * powerCoeff * powerCurve.Evaluate((dragLength - flickDeadZone) / (flickCap - flickDeadZone));
				// A red spore ignores drag length: it uses the curve at full strength times 1.2
				// and plays fire in place of a trail burst.
				if (spores[1])
				{
					meanderVect = dragDirection * 0.01f * 250 * powerCoeff * powerCurve.Evaluate(1);
					meanderVect *= 1.2f;
					AudioMan.PlayRedShot();
					fire.Play();
				}
				else
				{
					
					TrailBurst(meanderVect);
				}
				// The velocity change is impulse divided by mass, so a heavier body moves slower
				// for the same drag.
				rigidBody.velocity += meanderVect / rigidBody.mass;
				// Shots from rest count on counter 1 and airborne shots on counter 2. With the
				// green spore active, either kind counts on counter 0.
				if (isResting)
				{
					SetColourInAir();

					if (!spores[0])
					{
						AudioMan.PlayShot();
						SM.IncrementCurrent1();
					}
					else
					{
						AudioMan.PlayGreenShot();
						SM.IncrementCurrent0();
					}
				}
				else
				{
					if (!spores[0])
					{
						AudioMan.PlayShot();
						SM.IncrementCurrent2();
					}
					else
					{
						AudioMan.PlayGreenShot();
						SM.IncrementCurrent0();
					}
				}
				// Green and red spores are used up by one accepted flick; the purple flag is not
				// cleared here.
				if (spores[0])
				{
					spores[0] = false;
				}

				if (spores[1])
				{
					spores[1] = false;
				}
			}


		}

		// Runs on every release, whether or not a flick was applied, so both lines always
		// disappear.
		flickLine1.DisableLine();
		flickLine2.DisableLine();
		mouseIsDown = false;
	}

	public void SetColourInAir()
	{
		ballLight.color = inAir;
		ballLightMat.SetColor("_Color", inAir);
	}

	public void SetColourResting()
	{
		ballLight.color = resting;
		ballLightMat.SetColor("_Color", resting);
	}

	public void SetColourDisabled()
	{
		ballLight.color = disabled;
		ballLightMat.SetColor("_Color", disabled);
	}

	public void SetColourOff()
	{
		ballLight.color = Color.black;
		ballLightMat.SetColor("_Color", Color.black);
	}

	public void PowerCut(float seconds)
	{
		// Any duration up to 0.01 cuts power with no scheduled restore, leaving the ball off until
		// ReenableBall is called. A longer duration restores it after that many seconds.
		if (seconds <= 0.01)
		{
			canFlick = false;
			SetColourOff();
			// Cancelling first means a new cut replaces any restore that is still pending.
			CancelInvoke("ReenableBall");
		}
		else
		{
			canFlick = false;
			SetColourOff();
			CancelInvoke("ReenableBall");
			Invoke("ReenableBall", seconds);
		}
	}

	public void DisableBall()
	{
		canFlick = false;
		SetColourDisabled();
	}

	public void ReenableBall()
	{
		canFlick = true;
		isResting = true;
		SetColourResting();
	}

	public void ReenableBallWithSound()
	{
		Debug.Log("reenableballwithsound");
		canFlick = true;
		isResting = true;
		SetColourResting();
		AudioMan.PlayComputerC();

	}

	void OutOfBoundsBegin()
	{
		// Respawns after respawnTime seconds unless OutOfBoundsEnd cancels the timer because the
		// ball returned first.
		Invoke("RespawnBall", respawnTime);
		outOfBounds = true;
		glitchEffect.OOBT();
		SetColourDisabled();
		AudioMan.PlayOutofBounds();
	}

	void OutOfBoundsEnd()
	{
		CancelInvoke("RespawnBall");
		outOfBounds = false;
		glitchEffect.OOBF();
		SetColourInAir();
		AudioMan.StopOutofBounds();
	}

	void RespawnBall()
	{
		// OutOfBoundsEnd clears the flag and the effects. It also sets the in-air colour, which
		// SetColourResting below then replaces.
		OutOfBoundsEnd();
		glitchEffect.RespawnT();
		spores[0] = spores[1] = spores[2] = false;
		isResting = true;
		SetColourResting();
		transform.position = spawnPoint.transform.position;
		rigidBody.velocity = Vector2.zero;
		AudioMan.PlayRespawn();
		
	}

	void UpdateTrajectory(Vector3 initialPosition, Vector3 initialVelocity, float mass)
	{
		// 150 steps of 1/30 s cover about 5 seconds. The positions after 49, 99 and 149 steps fill
		// the three indicator points.
		int numSteps = 150;
		float timeDelta = 1.0f / 30f;

		Vector3 gravity;
		Vector3 position = initialPosition;
		Vector3 velocity = initialVelocity;
		for (int i = 0; i < numSteps; ++i)
		{
			if (i == (numSteps / 3) - 1)
			{
				trajectoryIndicator.positions[0] = position;
            }
            if (i == (numSteps * 2 / 3) - 1)
            {
                trajectoryIndicator.positions[1] = position;
            }
            if (i == numSteps - 1)
            {
                trajectoryIndicator.positions[2] = position;
            }

            gravity = Vector3.zero;
            foreach (GravityWell well in GM.gravitators)
            {
                if (well.gameObject.activeInHierarchy)
                {
                    // Each well active in the hierarchy adds its HypotheticalGravity at the
                    // predicted point for unit mass; inactive wells add nothing.
                    gravity += (Vector3)well.HypotheticalGravity(position, 1f);
                }

            }

            gravity /= Time.fixedDeltaTime;

            // Constant-acceleration step: position gains v·dt + a·dt²/2, then velocity gains a·dt.
            position += velocity * timeDelta + 0.5f * gravity * timeDelta * timeDelta;
			velocity += gravity * timeDelta;
		}
	}

	void TrailBurst(Vector2 impulse)
	{
		ParticleSystem ts = Instantiate(ballTrail, transform);
		// Atan2(x, -y) gives 0 degrees for a straight-down impulse and 180 for straight up.
		float angle = Mathf.Atan2(impulse.x, -impulse.y) * 180f / Mathf.PI;
		ts.transform.SetPositionAndRotation(transform.position, Quaternion.Euler(0, 0, angle));
		Vector2 inwardForce = Vector2.zero;
		foreach (GravityWell well in GM.gravitators)
		{
			inwardForce += well.currBallForce;
		}
		// Particles are pushed by 20 times the wells' summed current ball force, and their start
		// speeds range up to 0.45 of the impulse size.
		inwardForce *= 20;
		float speed = impulse.magnitude * 0.45f;
		ParticleSystem.MainModule main = ts.main;
		ParticleSystem.ForceOverLifetimeModule fol = ts.forceOverLifetime;
		main.startSpeed = new ParticleSystem.MinMaxCurve(0f, speed);
		fol.x = new ParticleSystem.MinMaxCurve(inwardForce.x);
		fol.y = new ParticleSystem.MinMaxCurve(inwardForce.y);
		fol.z = new ParticleSystem.MinMaxCurve(0f);
	}
}
