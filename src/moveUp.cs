using UnityEngine;

/// <summary>
/// Once go is set, moves its object up at speed.
/// </summary>
public class moveUp : MonoBehaviour
{
	public bool go;
	public float speed = 2f;

	void Update()
	{
		if (go)
		{
			transform.position += Vector3.up * speed * Time.deltaTime;
		}
	}
}
