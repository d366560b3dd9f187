using UnityEngine;

/// <summary>
/// The story's time lapse while the lights are out, played by this object's Animator.
/// </summary>
[RequireComponent(typeof(Animator))]
public class timeLapse : MonoBehaviour
{
	public void Lapse()
	{
		Debug.Log("Time lapse");
		GetComponent<Animator>().SetTrigger("Lapse");
	}
}
