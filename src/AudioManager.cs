/*
 * Plays the game's sound effects on request. Most of them get a stereo pan that follows the ball's
 * horizontal position, and some get a random pitch so repeats vary. Impact-type sounds take a
 * volume that is clamped to 0..1. The intro music fades in and out through repeating Invoke
 * callbacks. The ending plays a countdown, which Launch stops before playing the launch sound and
 * showing launchObject.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource outOfBounds;
    public AudioSource respawn;
    public AudioSource impact; //velocity based
    public AudioSource hole;
    public AudioSource holeInOne;
    public AudioSource holeInZero;
    public AudioSource pushUp;
    public AudioSource iceSmash; //velocity based
    public AudioSource shot;
    public AudioSource greenShot1;
    public AudioSource greenShot2;
    public AudioSource redShot;
    public AudioSource enteringPollen0;
    public AudioSource enteringPollen1;
    public AudioSource enteringPollen2;
    public AudioSource poweringDown;
    public AudioSource computerC;
    public AudioSource intro;
    public AudioSource countdown;
    public AudioSource launch;
    public GameObject launchObject;
    /// <summary>
    /// Set in Start; PanFromBall reads its position and oOB on every panned sound.
    /// </summary>
    private PlayerFlickable ball;
    // Start is called before the first frame update
    void Start()
    {
        ball = GameObject.FindObjectOfType<PlayerFlickable>();   
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayOutofBounds()
    {
        outOfBounds.panStereo = PanFromBall();
        outOfBounds.Play();
    }

    public void StopOutofBounds()
    {
        outOfBounds.Stop();
    }

    public void PlayRespawn()
    {
        respawn.panStereo = PanFromBall();
        respawn.Play();
    }

    public void PlayImpact(float volume)
    {
        // Callers pass speed divided by a threshold, which can exceed 1; clamping keeps it a valid
        // AudioSource volume.
        volume = Mathf.Clamp01(volume);
        impact.volume = volume;
        impact.pitch = Random.Range(0.85f,1.15f);
        impact.panStereo = PanFromBall();
        impact.Play();
    }

    public void PlayImpactShip(float volume)
    {
        volume = Mathf.Clamp01(volume);
        impact.volume = volume;
        // Same impact source, with pitch raised to 1.65-1.95 instead of the ordinary 0.85-1.15.
        impact.pitch = Random.Range(1.65f,1.95f);
        impact.panStereo = PanFromBall();
        impact.Play();
    }

    public void PlayHole()
    {
        hole.panStereo = PanFromBall();
        hole.Play();
    }

    public void PlayHoleInOne()
    {
        holeInOne.panStereo = PanFromBall();
        holeInOne.Play();
    }

    public void PlayHoleInZero()
    {
        holeInZero.panStereo = PanFromBall();
        holeInZero.Play();
    }

    public void PlayPushUp()
    {
        pushUp.pitch = Random.Range(0.85f,1.15f);
        pushUp.panStereo = PanFromBall();
        pushUp.Play();
    }

    public void PlayIceSmash(float volume)
    {
        volume = Mathf.Clamp01(volume);
        iceSmash.volume = volume;
        iceSmash.panStereo = PanFromBall();
        iceSmash.Play();
    }

    public void PlayShot()
    {
        shot.panStereo = PanFromBall();
        shot.pitch = Random.Range(0.85f,1.15f);
        shot.Play();
    }

    public void PlayGreenShot()
    {
        // The int overload of Random.Range excludes its maximum, so this yields 0 or 1 and picks
        // each clip with equal chance.
        AudioSource toPlay = Random.Range(0,2)==1?greenShot1:greenShot2;
        toPlay.panStereo = PanFromBall();
        toPlay.Play();
    }

    public void PlayRedShot()
    {
        redShot.panStereo = PanFromBall();
        redShot.Play();
    }

    /// <summary>
    /// Only 0, 1 and 2 map to a clip; any other value plays nothing.
    /// </summary>
    public void PlayEnterSpore(int sporeType)
    {
        if(sporeType==0)
        {
            enteringPollen0.panStereo = PanFromBall();
            enteringPollen0.Play();
        }
        else if(sporeType==1)
        {
            enteringPollen1.panStereo = PanFromBall();
            enteringPollen1.Play();
        }
        else if(sporeType==2)
        {
            enteringPollen2.panStereo = PanFromBall();
            enteringPollen2.Play();
        }
    }

    public void PlayPowerDown()
    {
        poweringDown.panStereo = PanFromBall();
        poweringDown.Play();
    }

    public void PlayComputerC()
    {
        computerC.pitch = Random.Range(0.85f,1.15f);
        computerC.panStereo = PanFromBall();
        computerC.Play();
    }

    public void PlayIntro()
    {
        // The isPlaying check stops a second call from restarting the track and starting a second
        // fade-in repeat.
        if(!intro.isPlaying)
        {
            intro.volume = 0.1f;
            intro.Play();
            InvokeRepeating("IntroFadeIn", 0f, 0.05f);
        }
    }

    /// <summary>
    /// Adds 0.003 every 0.05 s. Starting from 0.1, it takes about 67 steps, roughly 3.3 s, to reach
    /// 0.3 and cancel itself.
    /// </summary>
    private void IntroFadeIn()
    {
        intro.volume += 0.003f;
        if (intro.volume >= 0.3f)
        {
            CancelInvoke("IntroFadeIn");
        }
    }

    public void StopIntro()
    {
        // The fade-in is cancelled first so the two repeats do not push the volume in opposite
        // directions.
        CancelInvoke("IntroFadeIn");
        InvokeRepeating("IntroFadeOut", 0f, 0.05f);
    }

    /// <summary>
    /// Removes 0.004 every 0.05 s, so from 0.3 it takes about 74 steps (near 3.7 s) and then stops
    /// the source once volume is at most 0.004.
    /// </summary>
    private void IntroFadeOut()
    {
        intro.volume -= 0.004f;
        if(intro.volume <= 0.004f)
        {
            CancelInvoke("IntroFadeOut");
            intro.Stop();
        }
    }

    public void PlayEnding()
    {
        Debug.Log("Playing Countdown");
        countdown.Play();
    }

    public void Launch()
    {
        Debug.Log("Playing launch");
        countdown.Stop();
        launch.Play();
        launchObject.SetActive(true);
    }

    /// <summary>
    /// Divides the ball's x by oOB.x, scales by 0.9 and clamps to ±0.9, so no sound goes fully to
    /// one side; e.g. x = 5 with oOB.x = 10 gives 0.45.
    /// </summary>
    private float PanFromBall()
    {
        return Mathf.Clamp(ball.transform.position.x/ball.oOB.x*0.9f,-0.9f,0.9f);
    }
}
