using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class FlickLine : MonoBehaviour
{
    private LineRenderer lr;
    // Start is called before the first frame update
    void Start()
    {
        lr = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The object is moved to the start point along with the line.
    /// </summary>
    public void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        transform.position = start;
        lr.enabled = true;
        lr.startColor = color;
        lr.endColor = color;
        lr.SetPosition(0, start);
        lr.SetPosition(1, end);
    }

    public void DisableLine()
    {
        lr.enabled = false;
    }
}
