/*
 * Does the same spore pickup as SporeCloud, but the trigger is a polygon and the burst emits from
 * this object's mesh. It plays no sound. Shrinking scales x and z instead of x and y, and lasts
 * the full shrinkTime. When time runs out, the object deactivates and keeps its last scale.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter), typeof(MeshRenderer), typeof(PolygonCollider2D))]
public class SporeCloudOld : MonoBehaviour
{
	public int sporeType;
	public float shrinkTime = 2;
	public float shrinkCurrent;
	public bool shrinking;
	public AnimationCurve shrinkCurve;
	public ParticleSystem sporeParticle;
	private Transform sporeParticleParent;

	private GameObject ball;

	// Start is called before the first frame update
	void Start()
	{
		ball = FindObjectOfType<PlayerFlickable>().gameObject;

		GameObject[] scrollArray = GameObject.FindGameObjectsWithTag("FullScroll");
		sporeParticleParent = scrollArray[0].transform;
	}

	// Update is called once per frame
	void Update()
	{
		if (shrinking) {
			shrinkCurrent += Time.deltaTime;
			if (shrinkCurrent >= shrinkTime) {
				gameObject.SetActive (false);
				shrinking = false;
				shrinkCurrent = 0;
			} else {
				// y stays fixed while x and z follow the curve.
				transform.localScale = new Vector3(shrinkCurve.Evaluate (shrinkCurrent / shrinkTime), transform.localScale.y, shrinkCurve.Evaluate (shrinkCurrent / shrinkTime));
			}
		}
	}

	private void OnTriggerEnter2D (Collider2D other)
	{
		if (other == ball.GetComponent<Collider2D> ()) {
			ball.GetComponent<PlayerFlickable> ().spores [sporeType] = true;
			shrinking = true;
			Particles ();
		}
	}

	private void Particles()
	{
		var main = sporeParticle.main;
		// Burst length equals the full shrink time here, with no second subtracted.
		main.duration = shrinkTime;

		ParticleSystem par = Instantiate (sporeParticle, sporeParticleParent);
		par.transform.position = transform.position;
		par.transform.rotation = transform.rotation;

		var parMain = par.main;
		parMain.startSize = new ParticleSystem.MinMaxCurve (0f, 0.3f * shrinkCurve.Evaluate (0));
		var Parshape = par.shape;
		Parshape.mesh = GetComponent<MeshFilter>().mesh;
	}
}
