/*
 * Places the saturn, chiron and prometheus objects according to the current level, which it reads
 * from the LevelManager. updateAstros switches each body on only inside its level ranges. It also
 * sets the light and scar children for that range and snaps the body to its point for the level.
 * The position methods map a level to a point by linear interpolation across the range that holds
 * it, keeping the object's current z. Pan then slides each active body between its current-level
 * and next-level points, so it depends on updateAstros having already activated the right bodies.
 */
using UnityEngine;

public class AstroManager : MonoBehaviour
{
    public GameObject saturn;
    public GameObject chiron;
    public GameObject prometheus;
    public GameObject chironLights;
    public GameObject chironScar;
    public GameObject prometheusLights;
    /// <summary>
    /// Found by scene search in Start and null until then; every method below reads currLevel from
    /// it.
    /// </summary>
    private LevelManager LM;
    // Start is called before the first frame update
    void Start()
    {
        LM = GameObject.FindObjectOfType<LevelManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Moves each active body part of the way from its point for the current level toward its point
    /// for the next level: lerpAmount 0 gives the current point, 1 the next, and Mathf.Lerp clamps
    /// values outside 0..1. Inactive bodies are left untouched. At the last level of a range the
    /// next level lies outside it, so the target is the position method's fallback, e.g. (-9.06, 0)
    /// for chiron after level 307.
    /// </summary>
    public void Pan(float lerpAmount)
    {
        int currLevel = LM.currLevel;
        if(chiron.activeInHierarchy)
        {
            float newX = Mathf.Lerp(ChironPos(currLevel).x, ChironPos(currLevel+1).x, lerpAmount);
            float newY = Mathf.Lerp(ChironPos(currLevel).y, ChironPos(currLevel+1).y, lerpAmount);
            // Level 1001 starts from the fixed point (-0.1, 1.1) instead of ChironPos(1001), which
            // is (10.07, 2). The move ends at ChironPos(1002) = (-0.65, 0.94), the first
            // interpolated point of that range.
            if(currLevel==1001)
            {
                newX = Mathf.Lerp(-0.1f, (ChironPos(currLevel+1).x), lerpAmount);
                newY = Mathf.Lerp(1.1f, (ChironPos(currLevel+1).y), lerpAmount);
            }
            chiron.transform.position = new Vector3(newX, newY, chiron.transform.position.z);
        }
        if(prometheus.activeInHierarchy)
        {
            float newX = Mathf.Lerp(PrometheusPos(currLevel).x, PrometheusPos(currLevel+1).x, lerpAmount);
            float newY = Mathf.Lerp(PrometheusPos(currLevel).y, PrometheusPos(currLevel+1).y, lerpAmount);
            prometheus.transform.position = new Vector3(newX, newY, prometheus.transform.position.z);
        }
        if(saturn.activeInHierarchy)
        {
            float newX = Mathf.Lerp(SaturnPos(currLevel).x, SaturnPos(currLevel+1).x, lerpAmount);
            float newY = Mathf.Lerp(SaturnPos(currLevel).y, SaturnPos(currLevel+1).y, lerpAmount);
            saturn.transform.position = new Vector3(newX, newY, saturn.transform.position.z);
        }
    }

    /// <summary>
    /// Sets the visibility, children and starting position of each body for LM.currLevel using
    /// three independent if-chains, one per body; all bounds are inclusive.
    /// </summary>
    public void updateAstros()
    {
        // Chiron has five ranges: 279-307 plain, 669-697 with the scar shown, and three ranges
        // with lights whose scale drops from 1 to 0.6 to 0.3.
        if(279 <= LM.currLevel && LM.currLevel <= 307)
        {
            chiron.SetActive(true);
            chironLights.SetActive(false);
            chironScar.SetActive(false);
            chiron.transform.position = ChironPos(LM.currLevel);
        }
        else if(669 <= LM.currLevel && LM.currLevel <= 697)
        {
            chiron.SetActive(true);
            chironLights.SetActive(false);
            chironScar.SetActive(true);
            chiron.transform.position = ChironPos(LM.currLevel);
        }
        else if(1000 <= LM.currLevel && LM.currLevel <= 1014)
        {
            chiron.SetActive(true);
            chironLights.transform.localScale = Vector3.one;
            chironLights.SetActive(true);
            chironScar.SetActive(false);
            chiron.transform.position = ChironPos(LM.currLevel);
        }
        else if(1457 <= LM.currLevel && LM.currLevel <= 1477)
        {
            chiron.SetActive(true);
            chironLights.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            chironLights.SetActive(true);
            chironScar.SetActive(false);
            chiron.transform.position = ChironPos(LM.currLevel);
        }
        else if(1846 <= LM.currLevel && LM.currLevel <= 1861)
        {
            chiron.SetActive(true);
            chironLights.transform.localScale = new Vector3(0.30f, 0.30f, 0.30f);
            chironLights.SetActive(true);
            chironScar.SetActive(false);
            chiron.transform.position = ChironPos(LM.currLevel);
        }
        else
        {
            chiron.SetActive(false);
            chironLights.SetActive(false);
            // Restoring scale 1 here leaves the shared lights object at its default size while
            // hidden.
            chironLights.transform.localScale = Vector3.one;
            chironScar.SetActive(false);
        }

        // Prometheus shows its lights only in the first range, 371-392; in the other three ranges
        // the body appears without them.
        if(371 <= LM.currLevel && LM.currLevel <= 392)
        {
            prometheus.SetActive(true);
            prometheusLights.SetActive(true);
            prometheus.transform.position = PrometheusPos(LM.currLevel);
        }
        else if(845 <= LM.currLevel && LM.currLevel <= 871)
        {
            prometheus.SetActive(true);
            prometheusLights.SetActive(false);
            prometheus.transform.position = PrometheusPos(LM.currLevel);
        }
        else if(1315 <= LM.currLevel && LM.currLevel <= 1341)
        {
            prometheus.SetActive(true);
            prometheusLights.SetActive(false);
            prometheus.transform.position = PrometheusPos(LM.currLevel);
        }
        else if(1784 <= LM.currLevel && LM.currLevel <= 1811)
        {
            prometheus.SetActive(true);
            prometheusLights.SetActive(false);
            prometheus.transform.position = PrometheusPos(LM.currLevel);
        }
        else
        {
            // Outside every range the body is only hidden; its position is left as it was.
            prometheus.SetActive(false);
            prometheusLights.SetActive(false);
        }

        // Saturn has five ranges and no child objects, so only its activity and position change.
        if(91 <= LM.currLevel && LM.currLevel <= 114)
        {
            saturn.SetActive(true);
            saturn.transform.position = SaturnPos(LM.currLevel);
        }
        else if(496 <= LM.currLevel && LM.currLevel <= 525)
        {
            saturn.SetActive(true);
            saturn.transform.position = SaturnPos(LM.currLevel);
        }
        else if(741 <= LM.currLevel && LM.currLevel <= 763)
        {
            saturn.SetActive(true);
            saturn.transform.position = SaturnPos(LM.currLevel);
        }
        else if(1100 <= LM.currLevel && LM.currLevel <= 1127)
        {
            saturn.SetActive(true);
            saturn.transform.position = SaturnPos(LM.currLevel);
        }
        else if(1575 <= LM.currLevel && LM.currLevel <= 1604)
        {
            saturn.SetActive(true);
            saturn.transform.position = SaturnPos(LM.currLevel);
        }
        else
        {
            saturn.SetActive(false);
        }
    }

    /// <summary>
    /// Returns chiron's point for a level. Inside a range, the level's fraction of the range picks
    /// a point on a straight path from x 9.07 to x -9.06. For example, level 293 gives factor 14/28
    /// = 0.5, so x = 0.005 and y = Lerp(1.13, 2.2, 0.5) = 1.665. Levels outside every range get
    /// (-9.06, 0).
    /// </summary>
    public Vector3 ChironPos(int currLevel)
    {
        // z is taken from the object, so only x and y are ever changed.
        float z = chiron.transform.position.z;
        if(279 <= currLevel && currLevel <= 307)
        {
            float lerpFactor = GetLerpFactor(279, 307, currLevel);
            float newX = Mathf.Lerp(9.07f, -9.06f, lerpFactor);
            float newY = Mathf.Lerp(1.13f, 2.2f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(669 <= currLevel && currLevel <= 697)
        {
            float lerpFactor = GetLerpFactor(669, 697, currLevel);
            float newX = Mathf.Lerp(9.07f, -9.06f, lerpFactor);
            float newY = Mathf.Lerp(-1.63f, 0.2f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(1000 <= currLevel && currLevel <= 1014)
        {
            // Levels 1000 and 1001 hold chiron at (10.07, 2). Interpolation in this range starts
            // at 1002, so 1002 maps to (-0.65, 0.94) and 1014 to (-9.06, 0).
            if(currLevel==1000)
                return new Vector3(10.07f, 2f, z);

            if(currLevel==1001)
                return new Vector3(10.07f, 2f, z);

            float lerpFactor = GetLerpFactor(1002, 1014, currLevel);
            float newX = Mathf.Lerp(-0.65f, -9.06f, lerpFactor);
            float newY = Mathf.Lerp(0.94f, 0.0f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(1457 <= currLevel && currLevel <= 1477)
        {
            float lerpFactor = GetLerpFactor(1457, 1477, currLevel);
            float newX = Mathf.Lerp(9.07f, -9.06f, lerpFactor);
            float newY = Mathf.Lerp(-3.13f, -2.3f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(1846 <= currLevel && currLevel <= 1861)
        {
            float lerpFactor = GetLerpFactor(1846, 1861, currLevel);
            float newX = Mathf.Lerp(9.07f, -9.06f, lerpFactor);
            float newY = Mathf.Lerp(-0.13f, -4.7f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        return new Vector3(-9.06f, 0.0f, z);
    }

    /// <summary>
    /// Same scheme as ChironPos, with x running from 9.64 to -9.88; the last two ranges share the y
    /// path 3.13 to -1.5. Outside all ranges it returns (-9.88, 0).
    /// </summary>
    public Vector3 PrometheusPos(int currLevel)
    {
        float z = prometheus.transform.position.z;
        if(371 <= currLevel && currLevel <= 392)
        {
            float lerpFactor = GetLerpFactor(371, 392, currLevel);
            float newX = Mathf.Lerp(9.64f, -9.88f, lerpFactor);
            float newY = Mathf.Lerp(1.13f, 4.2f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(845 <= currLevel && currLevel <= 871)
        {
            float lerpFactor = GetLerpFactor(845, 871, currLevel);
            float newX = Mathf.Lerp(9.64f, -9.88f, lerpFactor);
            float newY = Mathf.Lerp(-2.13f, -1.2f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(1315 <= currLevel && currLevel <= 1341)
        {
            float lerpFactor = GetLerpFactor(1315, 1341, currLevel);
            float newX = Mathf.Lerp(9.64f, -9.88f, lerpFactor);
            float newY = Mathf.Lerp(3.13f, -1.5f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(1784 <= currLevel && currLevel <= 1811)
        {
            float lerpFactor = GetLerpFactor(1784, 1811, currLevel);
            float newX = Mathf.Lerp(9.64f, -9.88f, lerpFactor);
            float newY = Mathf.Lerp(3.13f, -1.5f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        return new Vector3(-9.88f, 0.0f, z);
    }

    /// <summary>
    /// Same scheme, with x running from 12.8 to -12.8. For example, level 1113 in 1100-1127 gives
    /// factor 13/27 ≈ 0.48, so x ≈ 0.47 and y ≈ -1.5 + 4.2*0.48 ≈ 0.52. Outside all ranges it
    /// returns (-12.8, 0).
    /// </summary>
    public Vector3 SaturnPos(int currLevel)
    {
        float z = saturn.transform.position.z;
        if(91 <= currLevel && currLevel <= 114)
        {
            float lerpFactor = GetLerpFactor(91, 114, currLevel);
            float newX = Mathf.Lerp(12.8f, -12.8f, lerpFactor);
            float newY = Mathf.Lerp(3.7f, 1.2f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(496 <= currLevel && currLevel <= 525)
        {
            float lerpFactor = GetLerpFactor(496, 525, currLevel);
            float newX = Mathf.Lerp(12.8f, -12.8f, lerpFactor);
            float newY = Mathf.Lerp(-2.7f, -2.2f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(741 <= currLevel && currLevel <= 763)
        {
            float lerpFactor = GetLerpFactor(741, 763, currLevel);
            float newX = Mathf.Lerp(12.8f, -12.8f, lerpFactor);
            float newY = Mathf.Lerp(0.5f, -0.2f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(1100 <= currLevel && currLevel <= 1127)
        {
            float lerpFactor = GetLerpFactor(1100, 1127, currLevel);
            float newX = Mathf.Lerp(12.8f, -12.8f, lerpFactor);
            float newY = Mathf.Lerp(-1.5f, 2.7f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        else if(1575 <= currLevel && currLevel <= 1604)
        {
            float lerpFactor = GetLerpFactor(1575, 1604, currLevel);
            float newX = Mathf.Lerp(12.8f, -12.8f, lerpFactor);
            float newY = Mathf.Lerp(2.3f, 1.8f, lerpFactor);
            return new Vector3(newX, newY, z);
        }
        return new Vector3(-12.8f, 0.0f, z);
    }

    /// <summary>
    /// Converts a level into its 0..1 position inside an inclusive range as
    /// (curr-start)/(end-start). The cast to float before dividing avoids integer division, which
    /// would truncate to 0; e.g. 285 in 279..307 gives 6/28 ≈ 0.214.
    /// </summary>
    private float GetLerpFactor(int start, int end, int curr)
    {
        // Reversed bounds log a message and return the midpoint 0.5 without computing.
        if(start>end)
        {
            Debug.Log("problem in astroMan Lerp calculation, start bigger than end, try reversing inputs");
            return 0.5f;
        }

        // An out-of-range level is logged and clamped to the nearer end, so the result stays
        // within 0..1.
        if(curr>end)
        {
            Debug.Log("problem in astroMan Lerp calculation, curr is out of bounds");
            curr = end;
        }

        if(curr<start)
        {
            Debug.Log("problem in astroMan Lerp calculation, curr is out of bounds");
            curr = start;
        }

        return (float)(curr-start) / (end-start);
    }
}
