/*
 * Drives a glitch image effect on the main camera. Every frame it copies its public fields into
 * the glitch material and enables the camera effect only while glitching is true. Impact and
 * out-of-bounds calls set Animator parameters or play glitch states. RespawnT raises a Respawn
 * flag that clears itself after 0.2 s. ExecuteInEditMode makes the copying run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GlitchEffect : MonoBehaviour
{
    public Material glitchMat;
    public float intensity = 0.0f;
    public float colorIntensity = 0.0f;
    public Vector4 direction = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
    public float filterRadius = 0.0f;
    public float flip_Up = 0.0f;
    public float flip_Down = 0.0f;
    public float displace = 0.0f;
    public float scale = 0.0f;
    public bool glitching = false;
    private ImageEffect glitchSwitch;
    private Animator glitchAnim;
    void Start()
    {
        // Keeps the ImageEffect whose material is glitchMat; if several match, the last one found
        // wins.
        ImageEffect[] images = Camera.main.GetComponents<ImageEffect>();
        foreach(ImageEffect i in images)
        {
            if(i.Material==glitchMat)
            {
                glitchSwitch = i;
            }
        }
        glitchAnim = GetComponent<Animator>();
    }

    void Update()
    {
        glitchSwitch.enabled = glitching;
        glitchMat.SetFloat("_Intensity", intensity);
        glitchMat.SetFloat("_ColorIntensity", colorIntensity);
        glitchMat.SetVector("_Direction", direction);
        glitchMat.SetFloat("_FilterRadius", filterRadius);
        glitchMat.SetFloat("_Flip_Up", flip_Up);
        glitchMat.SetFloat("_Flip_Down", flip_Down);
        glitchMat.SetFloat("_Displace", displace);
        glitchMat.SetFloat("_Scale", scale);
    }

    public void glitchHeavy()
    {
        // About one heavy glitch in five sets Broken; the rest clear it.
        if(Random.Range(0f,1f)<0.2f)
        {
            glitchAnim.SetBool("Broken", true);
        }
        else
        {
            glitchAnim.SetBool("Broken", false);
        }
        
        // While OutOfBounds is set, impact glitches are skipped. Otherwise, Play at normalized
        // time 0 restarts the state from the beginning even if it is already playing.
        if(!glitchAnim.GetBool("OutOfBounds"))
        {
            glitchAnim.Play("GlitchEffectHeavy", -1, 0f);
        }
    }

    public void glitchMedium()
    {
        if(!glitchAnim.GetBool("OutOfBounds"))
        {
            glitchAnim.Play("GlitchEffectMedium", -1, 0f);
        }
    }

    public void OOBT()
    {
        glitchAnim.SetBool("OutOfBounds", true);
    }

    public void OOBF()
    {
        glitchAnim.SetBool("OutOfBounds", false);
    }

    public void RespawnT()
    {
        glitchAnim.SetBool("Respawn", true);
        Invoke("RespawnF", 0.2f);
    }

    private void RespawnF()
    {
        glitchAnim.SetBool("Respawn", false);
    }
}
