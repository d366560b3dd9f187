using UnityEngine;

public class CloudScroll : MonoBehaviour
{
    public Material cloudMat;
    private float displacement;
    public float speed = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // At 120 frames per second a speed of 1 scrolls one full texture width per second. The
        // step is per frame, so the rate follows the frame rate.
        displacement += speed/120.0f;
        // Wrapping into 0..1 keeps the offset small, which allows for negative speed too.
        displacement = displacement>1.0f?displacement-1.0f:displacement;
        displacement = displacement<0.0f?displacement+1.0f:displacement;
        cloudMat.SetTextureOffset("_MainTex", new Vector2(displacement, 0.0f));
    }
}
