using UnityEngine;

/// <summary>
/// Enabled by the intro: spins its object while it drifts away and shrinks.
/// </summary>
public class spinAway : MonoBehaviour
{
	public float spinSpeed = 90f;
	public Vector3 drift = new Vector3(-1f, 1f, 0f);
	public float shrinkPerSecond = 0.2f;

	void Update()
	{
		transform.eulerAngles += new Vector3(0f, 0f, spinSpeed * Time.deltaTime);
		transform.position += drift * Time.deltaTime;
		transform.localScale *= Mathf.Max(0f, 1f - shrinkPerSecond * Time.deltaTime);
	}
}
