/*
 * Each frame, checks whether target lies outside targetCamera's viewport. If it does, Indicator is
 * shown at the screen edge, turned toward the target and shrunk with distance. Otherwise Indicator
 * is hidden.
 */
using UnityEngine;

public class OffScreenIndicator : MonoBehaviour
{

    public Camera targetCamera;
    public Transform target;
    public float buffer = 0.03f;
    public bool isOnScreen;
    public GameObject Indicator;
    public float angle;
    public Vector2 indToTarget;
    public Vector3 VCPos = Vector3.zero;

    private Vector3 indPos;


    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        VCPos = targetCamera.WorldToViewportPoint(target.position);
        if (VCPos.x > 1f || VCPos.y > 1f || VCPos.x < 0f || VCPos.y < 0f)
        {
            isOnScreen = false;
            Indicator.SetActive(true);

            // Clamping to [buffer, 1 - buffer] keeps the indicator just inside the edge. Keeping z
            // places it at the target's camera depth.
            indPos.x = Mathf.Clamp(VCPos.x, buffer, 1f - buffer);
            indPos.y = Mathf.Clamp(VCPos.y, buffer, 1f - buffer);
            indPos.z = VCPos.z;

            Indicator.transform.position = targetCamera.ViewportToWorldPoint(indPos);


            indToTarget = target.position - Indicator.transform.position;
            // Atan2 measures from +x, so subtracting 90 degrees turns the indicator's up axis
            // toward the target.
            angle = Mathf.Atan2(indToTarget.y, indToTarget.x) * 180f / Mathf.PI - 90;

            Indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            // Scale falls linearly from 1 at distance 0 to 0.2 at 4.8 units and stays there; for
            // example, 3 units gives 0.5.
            Indicator.transform.localScale = Vector3.one * Mathf.Clamp(1f - (indToTarget.magnitude / 6f), 0.2f, 1f);
        }
        else
        {
            isOnScreen = true;
            Indicator.SetActive(false);
        }
    }
}
