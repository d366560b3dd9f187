/*
 * Sets spores[sporeType] to true on the ball's PlayerFlickable when the ball enters this circle
 * trigger. It also plays that spore type's sound, spawns a particle burst sized to the collider
 * radius, and starts shrinking. While shrinking, Update adds frame time to shrinkCurrent and
 * scales x and y by shrinkCurve at shrinkCurrent/shrinkTime. At shrinkTime the object deactivates
 * and resets to the curve's starting scale.
 */
using UnityEngine;

[RequireComponent (typeof(CircleCollider2D))]
public class SporeCloud : MonoBehaviour
{
	public int sporeType;
	public float shrinkTime = 2f;
	public float shrinkCurrent;
	public bool shrinking;
	public AnimationCurve shrinkCurve;
	public ParticleSystem sporeParticle;
	private Transform sporeParticleParent;

	private GameObject ball;
	private AudioManager AM;

	// Start is called before the first frame update
	void Start()
	{
		ball = FindObjectOfType<PlayerFlickable>().gameObject;
		AM = FindObjectOfType<AudioManager>();
		
		GameObject[] scrollArray = GameObject.FindGameObjectsWithTag("FullScroll");
		sporeParticleParent = scrollArray[0].transform;
	}

	// Update is called once per frame
	void Update()
	{
		if (shrinking)
		{
			shrinkCurrent += Time.deltaTime;
			if (shrinkCurrent >= shrinkTime)
			{
				gameObject.SetActive(false);
				shrinking = false;
				shrinkCurrent = 0f;
				// Scale is reset to the curve's value at 0 after deactivation, so the cloud starts
				// from that size when enabled again.
				transform.localScale = new Vector3(shrinkCurve.Evaluate (shrinkCurrent / shrinkTime), shrinkCurve.Evaluate (shrinkCurrent / shrinkTime), transform.localScale.z);
			}
			else
			{
				transform.localScale = new Vector3(shrinkCurve.Evaluate (shrinkCurrent / shrinkTime), shrinkCurve.Evaluate (shrinkCurrent / shrinkTime), transform.localScale.z);
			}
		}
	}
	private void OnTriggerEnter2D (Collider2D other)
	{
		// With no ball found in Start, TouchingBall runs one second later, and its own check skips
		// every effect unless ball is set.
		if (!ball) {
			Invoke ("TouchingBall", 1);
		} else {
			if (other == ball.GetComponent<Collider2D> ()) {
				TouchingBall ();
			}
		}
	}

	private void TouchingBall ()
	{
		if (ball) {
			ball.GetComponent<PlayerFlickable> ().spores [sporeType] = true;

			AM.PlayEnterSpore (sporeType);
			shrinking = true;
			Particles ();
		}
	}

	private void Particles()
	{
		var main = sporeParticle.main;
		// Written to the sporeParticle prefab before Instantiate, so the copy inherits it: the
		// default shrinkTime of 2 gives a 1-second burst.
		main.duration = shrinkTime - 1f;

		ParticleSystem par = Instantiate (sporeParticle, sporeParticleParent);
		par.transform.position = transform.position;
		par.transform.rotation = transform.rotation;

		var parMain = par.main;
		// Particle size is tied to the curve's starting value, not to the current scale.
		parMain.startSize = new ParticleSystem.MinMaxCurve (0f, 0.3f * shrinkCurve.Evaluate (0));
		
		var Parshape = par.shape;
		Parshape.radius = GetComponent<CircleCollider2D>().radius;
	}
}
