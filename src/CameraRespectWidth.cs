using UnityEngine;

/// <summary>
/// Keeps the horizontal view fixed at the width a 1920x1080 layout would show, whatever the aspect
/// ratio. For example, size 5 gives a width of about 8.89, and a 2400x1080 screen then gets size 4.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraRespectWidth : MonoBehaviour
{
    private float orthoWidth;
    // Start is called before the first frame update
    void Start()
    {
        Camera thisCam = GetComponent<Camera>();
        orthoWidth = thisCam.orthographicSize/1080*1920;
        thisCam.orthographicSize = orthoWidth/Screen.width*Screen.height;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
