using UnityEngine;

/// <summary>
/// Toggles the panel on a short, still tap and sets a Fungus flag for coolDownTime seconds.
/// </summary>
public class TapPanelControl : MonoBehaviour
{
	public Animator panelAnim;

	private Vector2 dragStartPoint;
	private Vector2 dragEndPoint;
	private float dragStartTime;
	private float dragEndTime;

	public float distThreshold = 0.0078125f;
	public float timeThreshold = 0.5f;

	public float coolDownTime = 5f;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown (0)) {
			OnTouchBegin();
		}

		if (Input.GetMouseButtonUp (0)) {
			OnTouchEnd();
		}
	}

	void OnTouchBegin ()
	{
		// Both axes are divided by screen width so distance is the same in x and y; 0.0078125 is
		// 1/128 of the width.
		dragStartPoint = new Vector2 (Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.width);
		dragEndPoint = dragStartPoint;
		dragStartTime = Time.time;
		dragEndTime = dragStartTime;
	}

	void OnTouchEnd ()
	{
		dragEndPoint = new Vector2 (Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.width);
		dragEndTime = Time.time;

		// A tap must move less than distThreshold and last less than timeThreshold seconds;
		// anything else counts as a drag.
		if ((dragEndPoint - dragStartPoint).magnitude < distThreshold && (dragEndTime - dragStartTime) < timeThreshold) {
			ItWasATap();
		}
	}

	void ItWasATap()
	{
		panelAnim.SetBool ("Small", !panelAnim.GetBool ("Small"));
		GetComponent<Fungus.Flowchart> ().SetBooleanVariable ("InteractedWithPanelRecently", true);
		// A new tap restarts the timer, so the flag stays set for coolDownTime after the last tap.
		CancelInvoke ("InteractionCoolDown");
		Invoke ("InteractionCoolDown", coolDownTime);
	}

	void InteractionCoolDown()
	{
		GetComponent<Fungus.Flowchart> ().SetBooleanVariable ("InteractedWithPanelRecently", false);
	}
}
