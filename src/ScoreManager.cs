/*
 * Keeps two shot counts, a running total and the shots on the current hole, and shows them in the
 * attached Text as "total | current". Every change is saved to PlayerPrefs, and Start reads both
 * keys back. Other code drives the public methods: increments add 1 or 2 shots and play an
 * animation, PushToTotal folds the current count into the total with a sound chosen by that count,
 * and ResetScore zeroes both. Update watches currentShots and toggles the trajectory indicator
 * around the five-shot mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public TrajectoryIndicator trajInd;
	/// <summary>
	/// Remembers whether DisplayTrajectory or DisableTrajectory was called last, so each call fires
	/// once per crossing of five shots rather than every frame.
	/// </summary>
	private bool trajOn;

	private Text scoreText;
	private int totalShots;
	private int currentShots;
	private AudioManager AM;
	private LevelManager LM;

	public Animator plus1;
	public Animator plus2;
	public Animator plus0;
	public ParticleSystem celebration1;
	public ParticleSystem celebration01;
	public ParticleSystem celebration02;

	void Start () {
		LM = FindObjectOfType<LevelManager> ();
		scoreText = GetComponent<Text> ();
		AM = FindObjectOfType<AudioManager> ();

		// The field's current value, zero on a fresh component, is the fallback when the key has
		// never been saved.
		totalShots = PlayerPrefs.GetInt ("TotalShots", totalShots);
		currentShots = PlayerPrefs.GetInt ("CurrentShots", currentShots);
		scoreText.text = "" + totalShots + " | " + currentShots;
	}

	void Update () {
		// Showing needs five or more shots on a level above 4, but hiding checks only the shot
		// count, so the indicator stays on across a level change until shots drop below five.
		if (currentShots >= 5 && trajOn == false && LM.currLevel > 4) {
			Debug.Log ("Enabling trajectory");
			trajInd.DisplayTrajectory ();
			trajOn = true;
		}

		if (currentShots < 5 && trajOn == true) {
			Debug.Log ("Disabling trajectory");
			trajInd.DisableTrajectory ();
			trajOn = false;
		}
	}

	public void UpdateScore (int totalShotsN, int currentShotsN) {
		totalShots = totalShotsN;
		currentShots = currentShotsN;
		scoreText.text = "" + totalShots + " | " + currentShots;

		Debug.Log ("Saving score");
		PlayerPrefs.SetInt ("TotalShots", totalShots);
		PlayerPrefs.SetInt ("CurrentShots", currentShots);
	}

	public void PushToTotal () {
		// Example: finishing with currentShots 1 plays the hole-in-one sound and celebration1,
		// then the total grows by 1 and current goes back to 0.
		if (currentShots == 0) {
			AM.PlayHoleInZero ();
			celebration01.Play ();
			celebration02.Play ();
		} else if (currentShots == 1) {
			AM.PlayHoleInOne ();
			celebration1.Play ();
		} else {
			AM.PlayHole ();
		}
		totalShots += currentShots;
		currentShots = 0;
		scoreText.text = "" + totalShots + " | " + currentShots;

		Debug.Log ("Saving score");
		PlayerPrefs.SetInt ("TotalShots", totalShots);
		PlayerPrefs.SetInt ("CurrentShots", currentShots);
	}

	public void IncrementCurrent1 () {
		currentShots++;
		scoreText.text = "" + totalShots + " | " + currentShots;

		Debug.Log ("Saving score");
		PlayerPrefs.SetInt ("TotalShots", totalShots);
		PlayerPrefs.SetInt ("CurrentShots", currentShots);

		plus1.SetTrigger ("increment");
	}

	public void IncrementCurrent2 () {
		currentShots += 2;
		scoreText.text = "" + totalShots + " | " + currentShots;

		Debug.Log ("Saving score");
		PlayerPrefs.SetInt ("TotalShots", totalShots);
		PlayerPrefs.SetInt ("CurrentShots", currentShots);

		plus2.SetTrigger ("increment");
	}

	/// <summary>
	/// Only plays the plus0 animation; neither count nor the saved values change.
	/// </summary>
	public void IncrementCurrent0 () {
		plus0.SetTrigger ("increment");
	}

	public void ResetScore () {
		currentShots = 0;
		totalShots = 0;
		scoreText.text = "" + totalShots + " | " + currentShots;

		Debug.Log ("Reseting score (curr disabled)");
		PlayerPrefs.SetInt ("TotalShots", totalShots);
		PlayerPrefs.SetInt ("CurrentShots", currentShots);
	}
}
