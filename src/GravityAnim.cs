/*
 * Every frame, including in the editor, sets the purple object active to match gravOn and copies
 * the distortion, speed, frequency, tint and radius fields into the gravity material. GravityOn
 * and GravityOff only set the Animator's grav flag.
 */
using UnityEngine;
[ExecuteInEditMode]
public class GravityAnim : MonoBehaviour
{
    public GameObject purple;
    public Material gravityMat;
    public float distortion;
    public float speed;
    public float frequency;
    public Color tint;
    public float protectedRadius;
    public bool gravOn = false;

    private Animator gravityAnim;
    // Start is called before the first frame update
    void Start()
    {
        gravityAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        purple.SetActive(gravOn);
        gravityMat.SetFloat("_DistAmt", distortion);
        gravityMat.SetFloat("_DistSpeed", speed);
        gravityMat.SetFloat("_DistFreq", frequency);
        gravityMat.SetColor("_Color", tint);
        gravityMat.SetFloat("_ProtRad", protectedRadius);
    }

    public void GravityOn()
    {
        gravityAnim.SetBool("grav", true);
    }

    public void GravityOff()
    {
        gravityAnim.SetBool("grav", false);
    }
}
