/*
 * Breaks apart when an object tagged Ball enters its trigger. It spawns a particle burst at the
 * shard's position, parented under the first object tagged FullScroll, and adds it to
 * GravityManager's gravables. The burst gets the ball's velocity and takes both its emit shape and
 * its particle mesh from this shard's mesh. The shard then plays an ice-smash sound scaled by
 * impact speed, slows the ball, and deactivates itself. ShardManager sets sizeMultiplier, which
 * scales the particle size and the power cut.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter), typeof(MeshRenderer), typeof(PolygonCollider2D))]
public class Shard : MonoBehaviour
{
	public ParticleSystem shardParticle;
	private Transform shardParticleParent;
	private AudioManager AM;
	private GravityManager GM;

    // Start is called before the first frame update
    void Start()
    {
		AM = FindObjectOfType<AudioManager>();
		GM = FindObjectOfType<GravityManager>();
		ball = FindObjectOfType<PlayerFlickable>();

		GameObject[] scrollArray = GameObject.FindGameObjectsWithTag("FullScroll");
		// Needs at least one object tagged FullScroll in the scene; the first one returned becomes
		// the particle parent.
		shardParticleParent = scrollArray[0].transform;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	private void ShardEffects()
	{
		// With sizeMultiplier 2, PowerCut receives 6, and the ball keeps half its current
		// velocity.
		ball.PowerCut (3 * sizeMultiplier);
		ball.GetComponent<Rigidbody2D> ().velocity = ball.GetComponent<Rigidbody2D> ().velocity * 0.5f;
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.CompareTag("Ball"))
		{		
			Vector3 pos = transform.position;
			ParticleSystem par = Instantiate (shardParticle, shardParticleParent);
			par.transform.position = pos;
            GM.gravables.Add(par.gameObject);

			Vector2 vel = collider.GetComponent<Rigidbody2D>().velocity;
			par.GetComponent<Rigidbody2D>().velocity = vel;
			// The volume argument scales with impact speed: a ball moving at 6 units per second
			// passes 1.
			AM.PlayIceSmash (vel.magnitude / 6f);

			var main = par.main;
			main.startSize = new ParticleSystem.MinMaxCurve (0f, 0.4f * sizeMultiplier);
			
			var shape = par.shape;
			shape.mesh = GetComponent<MeshFilter>().mesh;

	        var parRen = par.GetComponent<ParticleSystemRenderer>();
	        parRen.mesh = GetComponent<MeshFilter> ().mesh;
			
			ShardEffects();
			
			// Only deactivated, not destroyed; GenerateShard re-activates the objects it takes
			// from the pool.
			gameObject.SetActive(false);
		}
	}
	public float sizeMultiplier = 1;
	private PlayerFlickable ball;
}
