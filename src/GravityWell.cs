/*
 * Pulls every object in the GravityManager's gravables list toward this well once per physics
 * step, but only within radius, using an impulse. The well joins the manager's gravitators list on
 * Start and leaves it on destroy, and it records the last pull on the player's ball in
 * currBallForce.
 */
using System.Collections.Generic;
using UnityEngine;

public class GravityWell : MonoBehaviour {
    /// <summary>
    /// Holds the latest non-zero pull on the ball and keeps that value after the ball leaves the
    /// radius.
    /// </summary>
    public Vector2 currBallForce;

    GameObject ball;
    GravityManager gravityM;
    public float massCoeff = 0.05f;
    public float radius = 1f;
    public float seaLevel = 0.5f;
    public float mass = 100f;

    private void Start () {
        ball = FindObjectOfType<PlayerFlickable> ().gameObject;
        gravityM = FindObjectOfType<GravityManager> ();

        gravityM.gravitators.Add (this);
    }

    private void FixedUpdate () {
        ApplyGravity (gravityM.gravables);
    }

    /// <summary>
    /// Returns the pull that an object with the given gravity scale would feel at position, using
    /// ApplyGravity's formula, without touching any body.
    /// </summary>
    public Vector2 HypotheticalGravity (Vector3 position, float gravScale) {
        //calculate distance from GravityWell to given object
        float dist = ((Vector2) transform.position - (Vector2) position).magnitude;
        //if within gravity well
        if (dist < radius) {
            //get normalized vector
            Vector2 direction = (transform.position - position).normalized;
            //calculate
            float strength = gravScale * Mathf.Pow (Mathf.Min (dist / seaLevel, 1), 2) * mass * massCoeff / (dist * dist);
            Vector2 grav = direction * strength;
            return grav;
        }
        return Vector2.zero;
    }

    void ApplyGravity (List<GameObject> objs) {
        for (int i = 0; i < objs.Count; i++) {
            //calculate distance from GravityWell to given object
            float dist = ((Vector2) transform.position - (Vector2) objs[i].transform.position).magnitude;
            //if within gravity well
            if (dist < radius) {
                //get normalized vector
                Vector2 direction = (transform.position - objs[i].transform.position).normalized;
                //calculate
                float strength = objs[i].GetComponent<Rigidbody2D> ().gravityScale * Mathf.Pow (Mathf.Min (dist / seaLevel, 1), 2) * mass * massCoeff / (dist * dist);
                Vector2 grav = direction * strength;

                if (objs[i] == ball && grav.magnitude > 0) {
                    currBallForce = grav;
                }

                //apply force
                objs[i].GetComponent<Rigidbody2D> ().AddForce (grav, ForceMode2D.Impulse);
            }
        }
    }

    void OnDestroy () {
        if (gravityM) {
            gravityM.gravitators.Remove (this);
        }
    }
}
