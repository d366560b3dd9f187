using UnityEngine;

/// <summary>
/// Each physics step, pulls the ball toward this object whenever it comes within radius.
/// </summary>
public class SneakyGravity : MonoBehaviour
{
	private Transform ball;
	public float radius = 0.4f;
	public float str = 1;

	// Start is called before the first frame update
	void Start()
	{
		ball = FindObjectOfType<PlayerFlickable>().transform;
	}

	// Update is called once per frame
	void Update()
	{

	}

	void FixedUpdate()
	{
		ApplySneakyGravity();
	}

	void ApplySneakyGravity()
	{
		float distance = ((Vector2)transform.position - (Vector2)ball.position).magnitude;
		if (distance < radius)
		{
			Vector2 direc = (transform.position - ball.position).normalized;
			// Force grows with the ball's gravityScale, so a resting ball (scale 0) feels no pull.
			float mag = ball.GetComponent<Rigidbody2D>().gravityScale * str;
			Vector2 forc = direc * mag;
			// An impulse every FixedUpdate, so the total pull depends on the physics step rate.
			ball.GetComponent<Rigidbody2D> ().AddForce (forc, ForceMode2D.Impulse);
		}
	}
}
