using UnityEngine;

/// <summary>
/// Spins the intro's background; once goUp is set it also rises off the screen.
/// </summary>
public class spinBackground : MonoBehaviour
{
	public bool goUp;
	public float spinSpeed = 5f;
	public float upSpeed = 2f;

	void Update()
	{
		transform.eulerAngles += new Vector3(0f, 0f, spinSpeed * Time.deltaTime);
		if (goUp)
		{
			transform.position += Vector3.up * upSpeed * Time.deltaTime;
		}
	}
}
