/*
 * Slides this segment along pushVector in 60 equal steps at 60 per second, starting lM.panTime
 * seconds after PushUp. The first step plays a sound: the lab segment turns on its light, while
 * other segments schedule a particle burst. When the slide finishes, the listed level numbers
 * leave the ball powered off and hand this segment to EventTimingManager; all other levels
 * re-enable the ball. WakeUpWithSound later restores the ball and switches off the lab light.
 */
using UnityEngine;


[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class PushUpSegment : MonoBehaviour
{

	public Vector3 pushVector;
	public GameObject particles;
	public bool labLevel = false;

	/// <summary>
	/// Step counter. Zero marks the first step and is restored after the last one, so PushUp can
	/// run again.
	/// </summary>
	int count = 0;
	PlayerFlickable ball;
	LevelManager lM;
	AsteroidManager aM;
	AudioManager audioMan;
    
    timeLapse tL;

    private EventTimingManager ETM;


	// Use this for initialization
	void Start()
	{
		ball = FindObjectOfType<PlayerFlickable>();
		lM = FindObjectOfType<LevelManager>();
		aM = FindObjectOfType<AsteroidManager>();
		audioMan = FindObjectOfType<AudioManager>();
        tL = FindObjectOfType<timeLapse>();
        ETM = FindObjectOfType<EventTimingManager>();


    }

    public void PushUp()
	{
		// Calls Push every 1/60 s after a panTime delay; Push cancels the repeat once its 60 steps
		// are done.
		InvokeRepeating("Push", lM.panTime, (1f / 60f));
	}

	void Push()
	{
		if (count == 0)
		{
			if (labLevel)
			{
				audioMan.PlayComputerC();
				GetComponentInChildren<Light>().enabled = true;
			}
			else
			{
				audioMan.PlayPushUp();
				// Timed from the first step; for example, with panTime 1 the push starts at 1 s
				// after PushUp and the particles appear at 1.8 s.
				Invoke("Particles", Mathf.Max(0f, lM.panTime - 0.2f));
			}
		}
		// Each step adds 1/60 of pushVector, so the full vector is applied by step 60. The call
		// after that stops the repeat.
		if (count < 60)
		{
			count++;
			transform.position += (pushVector / 60f);
		}
		else
		{
			CancelInvoke("Push");
			count = 0;
			if (lM.currLevel == 5)
			{
				// A zero-length power cut cancels any pending restore, so the ball stays off after
				// this branch.
				ball.PowerCut(0f);
				audioMan.PlayPowerDown();
                ETM.pU = this;
            }
            else if (lM.currLevel == 108)
            {
                ball.PowerCut(0f);
                audioMan.PlayPowerDown();
                ETM.pU = this;
            }
            else if(lM.currLevel == 583)
            {
                ball.PowerCut(0f);
                audioMan.PlayPowerDown();
                ETM.pU = this;
            }
            else if (lM.currLevel == 1001)
            {
                ball.PowerCut(0f);
                ETM.pU = this;
            }
            else if (lM.currLevel == 1057)
            {
                ball.PowerCut(0f);
                audioMan.PlayPowerDown();
                ETM.pU = this;
            }
            else if (lM.currLevel == 1509)
            {
                ball.PowerCut(0f);
                audioMan.PlayPowerDown();
                ETM.pU = this;
            }
            else if (lM.currLevel == 1988)
            {
                ball.PowerCut(0f);
                audioMan.PlayPowerDown();
                ETM.pU = this;
            }
            else
			{
				if (labLevel)
				{
					GetComponentInChildren<Light>().enabled = false;
				}
				// The light goes off only for a lab segment. Clearing labLevel makes later pushes
				// use the normal sound and particles.
				labLevel = false;
				Debug.Log("THIS THING IS HAPPENING NOW");
				ball.ReenableBall();
			}
		}
	}

	void Particles()
	{
		ParticleSystem ps = Instantiate(particles, transform).GetComponent<ParticleSystem>();
		// Offsets the emitter along pushVector, scaled by the asteroid manager's holeDepth.
		ps.transform.localPosition += pushVector * aM.holeDepth;
		// Vector2.Angle is unsigned, so the sign of the cross product's z picks the side and gives
		// a rotation from +y in 0..360; for example, pushVector (1, 0) gives 270.
		float angle = Vector2.Angle(new Vector2(0f, 1f), pushVector);
		Vector3 perp = Vector3.Cross(new Vector3(0f, 1f), pushVector);
		if (perp.z < 0)
		{
			angle = 360f - angle;
		}
		ps.transform.rotation = Quaternion.Euler(0f, 0f, angle);
		Vector2 inwardForce;
		// Uses 20 times the ball force of a GravityWell under the same parent. If there is none,
		// the particles are pushed back against the push at 1.5 times pushVector.
		if (transform.parent.GetComponentInChildren<GravityWell>())
		{
			inwardForce = transform.parent.GetComponentInChildren<GravityWell>().currBallForce;
			inwardForce *= 20;
		}
		else
		{
			inwardForce = -pushVector * 1.5f;
		}
		
		ParticleSystem.ForceOverLifetimeModule fol = ps.forceOverLifetime;
		fol.x = new ParticleSystem.MinMaxCurve(inwardForce.x);
		fol.y = new ParticleSystem.MinMaxCurve(inwardForce.y);
		fol.z = new ParticleSystem.MinMaxCurve(0f);
	}

	public void WakeUpWithSound()
	{
		ball.ReenableBallWithSound();
		if (labLevel)
		{
			GetComponentInChildren<Light>().enabled = false;
		}
		labLevel = false;
	}

    public void TimeLapse()
    {
        audioMan.PlayPowerDown();
        tL.Lapse();
    }
}
