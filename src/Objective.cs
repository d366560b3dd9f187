/*
 * Finishes a level once the ball rests inside this trigger. It stops the ball, adjusts powerCoeff
 * on level 0 or 1, ends the level and starts the linked PushUpSegment. It then makes the child
 * SpawnPoint the ball's respawn point and deactivates itself, which stops Update.
 */
using UnityEngine;

public class Objective : MonoBehaviour {

	public bool inHole = false;
	public PushUpSegment pU;

	Collider2D ball;
	LevelManager lM;

	// Use this for initialization
	void Start () {
		ball = FindObjectOfType<PlayerFlickable>().GetComponent<Collider2D>();
		lM = FindObjectOfType<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
		// Only the ball's collider sets inHole, and the ball must also report isResting before the
		// level completes.
		if (inHole && ball.GetComponent<PlayerFlickable>().isResting)
		{
			ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			if (lM.currLevel == 0)
			{
				ball.GetComponent<PlayerFlickable>().powerCoeff -= 1.5f;
			}
			else if (lM.currLevel == 1)
			{
				ball.GetComponent<PlayerFlickable>().powerCoeff += 1.5f;
			}
			Debug.Log("trigger objective");
			lM.EndLevel();
			pU.PushUp();
			ball.GetComponent<PlayerFlickable>().spawnPoint = transform.Find("SpawnPoint").gameObject;
			inHole = false;
			gameObject.SetActive(false);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other == ball)
		{
			inHole = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other == ball)
		{
			inHole = false;
		}
	}
}
