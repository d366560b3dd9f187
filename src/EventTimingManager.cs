using UnityEngine;

public class EventTimingManager : MonoBehaviour
{
    public PushUpSegment pU;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Relays calls to the assigned push-up segment.
    /// </summary>
    public void LightsOut()
    {
        pU.TimeLapse();
    }

    public void WakeUpWithSound()
    {
        // Only WakeUpWithSound checks for a missing segment.
        if(pU)
            pU.WakeUpWithSound();
    }
}
