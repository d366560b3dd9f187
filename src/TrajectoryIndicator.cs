/*
 * Places three crosses at positions each frame, offset by random jitter that Noise refreshes
 * noiseFreq times per second. DisplayTrajectory and DisableTrajectory each cancel the other's
 * repeating step and start their own every 0.05 s. Each step moves alpha by 0.025, so a full fade
 * takes 40 steps, or 2 s. Each cross gets a staggered share of alpha, so they appear in turn.
 */
using UnityEngine;

public class TrajectoryIndicator : MonoBehaviour
{
	public float alpha;


	public Vector3[] positions = new Vector3[3];
	public Transform[] crosses = new Transform[3];
	private Vector3[] noiseVec = new Vector3[3];

	public float noise = 0.4f;
	public float noiseFreq = 1f;

	// Start is called before the first frame update
	void Start()
	{
		// Until positions is written, every cross sits at (50, 50, 50).
		positions [0] = positions [1] = positions [2] = Vector3.one * 50;
		InvokeRepeating ("Noise", 0, 1f / noiseFreq);
	}

	// Update is called once per frame
	void Update()
	{
		for (int i = 0; i < crosses.Length; i++) {
			crosses [i].position = positions [i] + noiseVec [i];
		}
	}

	private void Noise()
	{
		for (int i = 0; i < noiseVec.Length; i++) {
			noiseVec [i] = new Vector3 (Random.Range (-noise, noise), Random.Range (-noise, noise), Random.Range (-noise, noise));			
		}
	}

	public void DisplayTrajectory ()
	{
		CancelInvoke ("FadeOutStep");
		InvokeRepeating ("FadeInStep", 0, 0.05f);
	}

	public void DisableTrajectory ()
	{
		CancelInvoke ("FadeInStep");
		InvokeRepeating ("FadeOutStep", 0, 0.05f);
	}

	private void FadeInStep ()
	{
		if (alpha < 1) {
			alpha = Mathf.Clamp01 (alpha + 0.025f);
			for (int i = 0; i < crosses.Length; i++) {
				// Example: alpha 0.5 gives crosses 0.5, 0, 0, and alpha 0.8 gives 0.8, 0.6, 0.4.
				float newAlp = Mathf.Clamp01 (alpha * (i+1) - i);
				Color col = crosses [i].GetComponent<SpriteRenderer> ().color;
				crosses [i].GetComponent<SpriteRenderer> ().color = new Color (col.r, col.g, col.b, newAlp);
			}
		} else {
			CancelInvoke ("FadeInStep");
		}
	}
	private void FadeOutStep ()
	{
		if (alpha > 0) {
			alpha = Mathf.Clamp01(alpha - 0.025f);
			for(int i = 0; i < crosses.Length; i++){
				float newAlp = Mathf.Clamp01(alpha * (i+1) - i);
				Color col = crosses [i].GetComponent<SpriteRenderer> ().color;
				crosses[i].GetComponent<SpriteRenderer> ().color = new Color (col.r, col.g, col.b, newAlp);
			}
		} else {
			CancelInvoke ("FadeOutStep");
		}
	}
}
