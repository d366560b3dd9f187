/*
 * Reacts to the ball's 2D collisions with sound, particles and screen glitches. Hits on layer 12
 * play the pitched-up impact sound. Hits on layer 8 may advance the intro, then spawn a particle
 * burst at the contact, scale its speed and force from the impact, trigger a medium or heavy
 * glitch, and play the impact sound. Both cases clear the ball's spores[2] flag 0.15 s later.
 */
using UnityEngine;

public class BallImpactParticles : MonoBehaviour
{
    public GlitchEffect glitchEffect;
    public ParticleSystem particles; // Reference to the particle effect
    public float mediumImpactThreshold = 4f; // Adjust this threshold based on your game's mechanics
    public float heavyImpactThreshold = 6f; // Adjust this threshold based on your game's mechanics
    private AudioManager AM;
    private PlayerFlickable PF;
    private LevelManager LM;

    // Start is called before the first frame update
    void Start()
    {
        AM = GameObject.FindObjectOfType<AudioManager>();
        glitchEffect = GameObject.FindObjectOfType<GlitchEffect>();
        PF = GetComponent<PlayerFlickable>();
        LM = GameObject.FindObjectOfType<LevelManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.gameObject.layer==12)
        {
            // Volume is speed over the heavy threshold, e.g. 3 / 6 = 0.5; AudioManager clamps
            // values above 1.
            AM.PlayImpactShip(collision.relativeVelocity.magnitude/heavyImpactThreshold);
            Invoke("RemoveGravitySpore", 0.15f);
        }

        if(collision.collider.gameObject.layer==8)
        {
            if(LM.introWaiting2)
            {
                LM.RunIntro5();
            }

            Invoke("RemoveGravitySpore", 0.15f);
            ContactPoint2D contactPoint = collision.contacts[0];
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);
            Vector3 pos = contactPoint.point;
            
            // Parented to the hit object, so the burst's transform follows that object.
            ParticleSystem particle = Instantiate(particles, collision.collider.transform);
            particle.transform.SetPositionAndRotation(pos, rotation);

            Vector2 normalToSurface;
            // The particle force is the GravityWell's current force on the ball times 20 when the
            // object has one; otherwise it points opposite to the object's PushUpSegment push
            // vector.
            if(collision.collider.transform.GetComponentInChildren<GravityWell>())
            {
                normalToSurface = collision.collider.transform.GetComponentInChildren<GravityWell>().currBallForce;
                normalToSurface*=20;
            }
            else
                normalToSurface = -collision.collider.GetComponent<PushUpSegment>().pushVector;
            float impactMag = collision.relativeVelocity.magnitude;
            var main = particle.main;
            main.startSpeed = new ParticleSystem.MinMaxCurve(0, impactMag*0.15f);

            // Checked from heavy down, so at most one glitch plays; e.g. speed 5 gives a medium
            // glitch and volume 5/6 ≈ 0.83.
            if(impactMag>heavyImpactThreshold)
            {
                //heavy impact
                glitchEffect.glitchHeavy();
            }
            else if(impactMag>mediumImpactThreshold)
            {
                //medium impact
                glitchEffect.glitchMedium();
            }

            AM.PlayImpact((impactMag/heavyImpactThreshold));

            ParticleSystem.ForceOverLifetimeModule fOL = particle.forceOverLifetime;
            fOL.x = new ParticleSystem.MinMaxCurve(normalToSurface.x);
            fOL.y = new ParticleSystem.MinMaxCurve(normalToSurface.y);
            fOL.z = new ParticleSystem.MinMaxCurve(0);
        }
    }

    /// <summary>
    /// Runs through Invoke 0.15 s after a hit.
    /// </summary>
    private void RemoveGravitySpore()
    {
        PF.spores[2] = false;
    }
}
