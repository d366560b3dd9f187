/*
 * Jitters the object each frame by up to shakeAmount in x and y around its start position.
 */
using UnityEngine;

public class Screenshake : MonoBehaviour {

	Vector3 originalPos;
	public float shakeAmount = 1;

	void Start () {
		originalPos = transform.position;
	}
	
	void Update () {
		transform.position = originalPos + new Vector3(Random.Range (-shakeAmount, shakeAmount), Random.Range (-shakeAmount, shakeAmount), 0);
	}
}
