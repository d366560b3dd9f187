using UnityEngine;

/// <summary>
/// Stops the ball when it settles on a surface by zeroing its velocity and gravity, then restores
/// both once it moves again.
/// </summary>
[RequireComponent (typeof(Rigidbody2D), typeof(Collider2D))]
public class SticktionBehaviour : MonoBehaviour
{
	Rigidbody2D rB;
	Collider2D cL;
	public float threshold = 0.05f;
	public bool isTouching;
	public float gravityScale = 1;

	public bool isTouchingPlant;

	// Start is called before the first frame update
	void Start()
	{
		rB = GetComponent<Rigidbody2D>();
		rB.gravityScale = gravityScale;
		cL = GetComponent<Collider2D>();
		flicking = GetComponent<PlayerFlickable>();
	}

	private PlayerFlickable flicking;
	private bool wasStill;
	void FixedUpdate ()
	{
		// Only the "Physical" and "Ship" layers count as ground.
		isTouching = cL.IsTouchingLayers(1 << LayerMask.NameToLayer ("Physical")) || cL.IsTouchingLayers(1 << LayerMask.NameToLayer ("Ship"));

		if (flicking.canFlick) {
			if (rB.velocity.magnitude < threshold && isTouching == true && flicking.isResting == false) {
				Debug.Log ("Is still");
				// The ball must be still for two physics steps in a row before it rests, so a
				// single slow step at the top of a bounce is ignored.
				if (wasStill) {
					rB.velocity = Vector3.zero;
					// With gravity at 0 it cannot slide down slopes while resting.
					rB.gravityScale = 0f;
					flicking.isResting = true;
					flicking.SetColourResting ();
				}
				wasStill = true;
			} else if (rB.velocity.magnitude >= threshold || isTouching == false) {
				// A moving step breaks the run of still steps; the rest is undone only if the ball
				// was resting.
				wasStill = false;
				if (flicking.isResting == true) {
					Debug.Log ("Is moving by " + rB.velocity.magnitude);
					rB.gravityScale = gravityScale;
					flicking.isResting = false;
					flicking.SetColourInAir ();
				}
			}
		}
	}
}
