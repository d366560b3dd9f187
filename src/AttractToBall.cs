using UnityEngine;

/// <summary>
/// Pulls this emitter's particles toward the ball by setting force-over-lifetime each frame.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class AttractToBall : MonoBehaviour
{
    private Transform ball;
    private ParticleSystem thisParticle;
    public float magnitude = 1.0f; // The magnitude of the attractive force

    // Start is called before the first frame update
    void Start()
    {
        ball = GameObject.FindObjectOfType<PlayerFlickable>().transform;
        thisParticle = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Calculate the direction from the object to the ball
        ParticleSystem.ForceOverLifetimeModule fOL = thisParticle.forceOverLifetime;
        // The force grows with the distance to the ball, so particles that are farther away are
        // pulled harder.
        fOL.x = new ParticleSystem.MinMaxCurve(
            magnitude*(ball.position.x-transform.position.x));
        fOL.y = new ParticleSystem.MinMaxCurve(
            magnitude*(ball.position.y-transform.position.y));
        fOL.z = new ParticleSystem.MinMaxCurve(
            magnitude*(ball.position.z-transform.position.z));
    }
}
