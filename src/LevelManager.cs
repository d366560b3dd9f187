/*
 * Builds and advances a chain of side-scrolling levels. The current level sits on screen while the
 * next one is already built one scroll-width to the right. Start reads the saved level and calls
 * InitLoad, which builds the first pair of levels. EndLevel saves progress and sets panning.
 * Update then slides everything under fullScroll along panCurve, and once the pan time runs out it
 * calls StartLevel, which advances currLevel and builds the following level ahead. LoadLevel picks
 * a hand-built layout or a procedural one seeded from the level number, then adds shards and
 * spores inside the rectangle from CalculateGenerationArea. thisLevelAPAR collects the circles of
 * placed asteroids for overlap tests and is emptied after each level is built.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Index of the level being played; the level at currLevel + 1 is already built to its right.
    /// </summary>
    public int currLevel;
    public AnimationCurve panCurve;
    /// <summary>
    /// Set by EndLevel and cleared by StartLevel; while true, Update moves the scene each frame.
    /// </summary>
    public bool panning;
    /// <summary>
    /// Parent whose direct children are shifted during a pan; plants, labs and the intro are
    /// instantiated under it so they move with the level.
    /// </summary>
    public Transform fullScroll;
    public Transform paraScroll;
    /// <summary>
    /// Material whose _MainTex offset scrolls at a small fraction of the pan distance to give a
    /// background drift.
    /// </summary>
    public Material backGround;
    private AsteroidManager astMan;
    private ShardManager shardMan;
    private SporeManager sporeMan;
    private ScoreManager scoreMan;
    private PlayerFlickable ball;
    private AsteroidColourShift astColShift;
    /// <summary>
    /// Seconds elapsed in the current pan; StartLevel resets it to 0.
    /// </summary>
    private float pannedTime;
    /// <summary>
    /// Replaced in Start by the world x of the point 10% across the screen.
    /// </summary>
    public float startIndentX = 1f;
    public float panTime = 2f;
    /// <summary>
    /// World distance of the current pan, and the x offset at which the level ahead is built.
    /// </summary>
    public float thisScroll;
    /// <summary>
    /// Set by CalculateGenerationArea when a level is built; it becomes thisScroll when that level
    /// starts.
    /// </summary>
    public float nextScroll;
    /// <summary>
    /// World shift applied to the scroll's children on the current frame, computed in Update.
    /// </summary>
    private Vector3 panThisFrame;
    private GameObject[] scrollCatchers;
    public AnimationCurve holeAngleCurve;
    public AnimationCurve goalAstRadCurve;
    public AnimationCurve normalCurve;
    public AnimationCurve normalCurve0t1;
    public AnimationCurve numAsteroidsCurve; //number of asteroids through the level
    public AnimationCurve asteroidDensityCurve; //asteroid mean radius multiplier through the level
    /// <summary>
    /// Half-extents of the play area; the hole and generation rectangles are derived from them.
    /// </summary>
    public Vector2 bounds = new Vector2(8.93f, 5.06f);
    /// <summary>
    /// Stored as (left x, bottom y, width, height); CalculateHoleArea fills it and OnDrawGizmos
    /// draws it.
    /// </summary>
    private Vector4 holeArea;
    /// <summary>
    /// Same (x, y, width, height) layout as holeArea; shard and spore placement sample inside it.
    /// </summary>
    private Vector4 generationArea;
    public float goalAstExtremeness = 0.45f; //0 to 1, scaled in angular space, represents how evenly "spaced" the points of the asteroid are
    public float astAngleExtremeness = 0.4f; //0 to 1, scaled in angular space, representes how evenly "spaced" the asteroids are from each other
    public float astHeightExtremeness = 0.4f; //0 to 1, scaled in linear space, represents the range of heights that asteroids can be
    public float astVertCoeff = 2.5f; //multiplies generated asteroids into heigher or lower varying asteroids
    public float holeAreaMargin = 0.4f;
    public float holeAreaWidth = 4.5f;
    public GameObject plantPrefab;
    /// <summary>
    /// levelNum / 475 capped at 3, so 0 up to level 474 (no plant), 1 from 475, 2 from 950 and 3
    /// from 1425.
    /// </summary>
    private int plantComplexity = 1;
    public int plantType = 0; //0 is first plant, 1 is second plant, etc.
    /// <summary>
    /// One entry per asteroid placed in the level being built: x and y are its centre and z its
    /// radius. Cleared at the end of LoadLevel so one level's asteroids never block placement in
    /// the next.
    /// </summary>
    private List<Vector3> thisLevelAPAR = new List<Vector3>();

    /// <summary>
    /// Cleared by InitLoad once the first levels are built; AutoGenerate2 uses it to force a zero
    /// vertical offset.
    /// </summary>
    public bool justLoaded = true;
    /// <summary>
    /// While true, the next EndLevel skips pushing the score and clears the flag. InitLoad only
    /// clears it on a fresh start, so the first level finished after resuming adds no score.
    /// </summary>
    public bool justLoaded2DontPushScore = true;
    public GameObject introPrefab; GameObject thisIntro;
    public Screenshake shake;
    /// <summary>
    /// Set when the intro reaches a pause (RunIntro2, RunIntro4) and cleared by the public steps
    /// that continue it (RunIntro3, RunIntro5).
    /// </summary>
    public bool introWaiting, introWaiting2;
    public GameObject labPrefab;
    /// <summary>
    /// Vertical offset used only by AutoGenerate2.
    /// </summary>
    private float thisYOffset;

    private Fungus.Flowchart flowChart;

    private AstroManager astroMan;
    private GravityManager gravMan;

    private void Start()
    {
        // World x of the pixel 10% across the screen; CalculateGenerationArea subtracts it when
        // all scroll catchers share one x.
        startIndentX = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth * 0.1f, 0f, 0f)).x;

        astMan = FindObjectOfType<AsteroidManager>();
        shardMan = FindObjectOfType<ShardManager>();
        sporeMan = FindObjectOfType<SporeManager>();
        scoreMan = FindObjectOfType<ScoreManager>();
        ball = FindObjectOfType<PlayerFlickable>();
        astColShift = FindObjectOfType<AsteroidColourShift>();

        flowChart = FindObjectOfType<Fungus.Flowchart>();

        astroMan = FindObjectOfType<AstroManager>();
        gravMan = FindObjectOfType<GravityManager>();

        Debug.Log("Loading level");
        // The saved value is written by EndLevel; 0 when nothing has been saved.
        currLevel = PlayerPrefs.GetInt("CurrentLevel", 0);

        // Any saved level below 3 restarts from level 0 with the intro. For example, a saved 2
        // becomes 0.
        if (currLevel < 3)
        {
            currLevel = 0;
        }
        // Same formula as LoadLevel, which recomputes it for every level it builds.
        plantComplexity = Mathf.Min(currLevel / 475, 3);
        InitLoad(currLevel);
    }

    private void Update()
    {
        if (panning == true)
        {
            // Curve value at the normalised time before this frame, scaled to the pan distance.
            // The value after the time advance minus this one is this frame's shift. Example: with
            // panTime 2, thisScroll 13 and a linear curve, a 0.1 s frame moves 13 × 0.05 = 0.65
            // units.
            var prePanned = new Vector3(panCurve.Evaluate(pannedTime / panTime) * thisScroll, 0f, 0f);
            pannedTime += Time.deltaTime;
            var postPanned = new Vector3(panCurve.Evaluate(pannedTime / panTime) * thisScroll, 0f, 0f);
            panThisFrame = postPanned - prePanned;
            Pan();
            // AstroManager gets the raw curve value rather than the distance, so it follows the
            // same easing.
            astroMan.Pan(panCurve.Evaluate(pannedTime / panTime));
            // The pan ends on the first frame whose elapsed time exceeds panTime; StartLevel then
            // clears panning so this block stops running.
            if (pannedTime > panTime)
            {
                StartLevel();
            }
        }
    }

    /// <summary>
    /// Editor callback run when an inspector value changes. For currLevel 2 or higher it destroys
    /// every Asteroid and Shard in the scene and regenerates that level procedurally, so editing
    /// currLevel previews a level's layout.
    /// </summary>
    private void OnValidate()
    {
        if (currLevel >= 2)
        {
            var ast = FindObjectsOfType<Asteroid>();
            foreach(Asteroid a in ast)
            {
                Destroy(a.gameObject);
            }
            var sha = FindObjectsOfType<Shard>();
            foreach (Shard s in sha)
            {
                Destroy(s.gameObject);
            }

            AutoGenerate(currLevel);
            // Emptied so the next preview's overlap tests start from nothing.
            thisLevelAPAR.Clear();
        }
    }

    private void Pan()
    {
        // Only direct children of fullScroll are moved; anything nested deeper moves with its
        // parent.
        for (int i = 0; i < fullScroll.childCount; i++)
        {
            var child = fullScroll.GetChild(i);
            child.position -= panThisFrame;
        }

        // The texture offset moves by 0.001 of the world shift, so a 13-unit pan scrolls the
        // background by 0.013.
        backGround.SetTextureOffset("_MainTex", backGround.GetTextureOffset("_MainTex") + (new Vector2(panThisFrame.x, panThisFrame.y) * 0.001f));
        // Keeps the x offset wrapping into the 0 to 1 range as it grows, for example 1.0004
        // becomes 0.0004.
        if (backGround.GetTextureOffset("_MainTex").x > 1)
        {
            backGround.SetTextureOffset("_MainTex", backGround.GetTextureOffset("_MainTex") + new Vector2(-1, 0));
        }
    }

    private void InitLoad(int levelNum)
    {
        // A fresh start plays the intro, fixes the first pan at 13 units and builds level 1 ahead
        // of the intro layout.
        if (levelNum == 0)
        {
            RunIntro();
            thisScroll = 13f;
            justLoaded = false;
            justLoaded2DontPushScore = false;
            LoadLevel(levelNum + 1);
        }
        else
        {
            // Resuming level N rebuilds level N − 1 on screen and N ahead, as if N − 1 had just
            // been finished. currLevel is lowered by one because StartLevel's increment will land
            // on N. Example: saved 10 builds 9, then 10, and currLevel reads 9 until the pan ends.
            currLevel--;
            LoadLevel(levelNum - 1);
            // The pan distance comes from the nextScroll that level N − 1's generation just
            // computed, so level N is built that far to the right.
            thisScroll = nextScroll;
            FindPreviousText();
            justLoaded = false;

            // Looked up between the two loads, while only the earlier level has been built, so the
            // ball is placed on that level's spawn point and its objective is marked done.
            Objective prevObj = FindObjectOfType<Objective>();
            ball.DisableBall();
            ball.transform.position = prevObj.transform.Find("SpawnPoint").position;

            LoadLevel(levelNum);
            prevObj.inHole = true;
        }
    }

    public void EndLevel()
    {
        Debug.Log("Saving current level: " + (currLevel + 1));
        // Saves the level being panned to, so a restart resumes there.
        PlayerPrefs.SetInt("CurrentLevel", currLevel + 1);
        if (!justLoaded2DontPushScore)
        {
            scoreMan.PushToTotal();
        }
        else
        {
            justLoaded2DontPushScore = false;
        }
        // Score is reset both here when leaving level 4 and in StartLevel when the pan away from
        // level 3 ends.
        if (currLevel == 4)
        {
            scoreMan.ResetScore();
        }
        ball.DisableBall();
        // Update carries the pan from here and calls StartLevel when it finishes.
        panning = true;
    }

    public void StartLevel()
    {
        if (currLevel == 3)
        {
            scoreMan.ResetScore();
        }
        panning = false;
        pannedTime = 0;
        // Increment happens before the colour shift, the scroll handover and LoadNext, so each of
        // these sees the new level's number.
        currLevel++;
        astColShift.Colourshift(currLevel);
        // The next pan covers the distance measured when the now-current level was built; LoadNext
        // then overwrites nextScroll for the level after it.
        thisScroll = nextScroll;
        LoadNext();
        // Dialogue is optional per level; only levels with a flowchart block named "Level" plus
        // the number run text, and LastText records it for FindPreviousText on resume.
        if (flowChart.FindBlock("Level" + currLevel))
        {
            flowChart.ExecuteBlock("Level" + currLevel);
            PlayerPrefs.SetInt("LastText", currLevel);
        }
    }

    public void LoadNext()
    {
        Debug.Log("load next");
        LoadLevel(currLevel + 1);
    }

    public void LoadLevel(int lN)
    {
        // Recomputed per level so a plant's stem limits match the level being built, not the one
        // being played.
        plantComplexity = Mathf.Min(lN / 475, 3);

        // Plant type by level: 0 below 950 and at 1542, 1 from 950 to 1541, 2 for 1543 to 1545,
        // and random 0, 1 or 2 above 1545. The random pick runs before AutoGenerate reseeds, so it
        // does not repeat with the level number.
        if (lN < 950 || lN == 1542) { plantType = 0; }
        else if (lN >= 950 && lN < 1542) { plantType = 1; }
        else if (lN == 1543 || lN == 1544 || lN == 1545) { plantType = 2; }
        else if (lN > 1545) { plantType = Random.Range(0, 3); }

        // These levels have hand-built layouts: the tutorial asteroids for 0 to 4, and lab
        // stations for the rest. Shards are only added to generated levels above 20, and never on
        // 1000.
        if (lN == 0 || lN == 1 || lN == 2 || lN == 3 || lN == 4 || lN == 107 || lN == 582 || lN == 1056 || lN == 1508 || lN == 1987)
        {
            ManuallyGenerate(lN);
        }
        else if (lN == -99)
        {
            ManuallyGenerate(2);
        }
        else
        {
            AutoGenerate(lN);
            if (lN > 20 && lN != 1000) { GenerateShards(); }
        }

        // Spore type 0 appears on levels 486–949, 1542 and 1546 onward, except 1987. These calls
        // use whatever generationArea the layout step just computed.
        if (lN >= 486 && lN < 950 || lN == 1542 || lN >= 1546)
        {
            if (lN != 1987) { GenerateSpores(0); }
        }
        // Spore type 1 appears on 950–1541 and 1545 onward, except 1000 and 1987.
        if (lN >= 950 && lN < 1542 || lN >= 1545)
        {
            if (lN != 1000 && lN != 1987) { GenerateSpores(1); }
        }
        // Spore type 2 appears from 1543 on, except 1545 and 1987. For example, 1544 gets only
        // type 2, 1545 only type 1, and 1546 all three.
        if (lN >= 1543 && lN != 1545 && lN != 1987) { GenerateSpores(2); }
        astroMan.updateAstros();
        thisLevelAPAR.Clear();
    }

    void CalculateHoleArea()
    {
        // The hole strip is holeAreaWidth wide and inset holeAreaMargin from the right edge of the
        // level ahead, with the same margin top and bottom. Defaults with thisScroll 13: x = 13 +
        // 8.93 − 4.9 = 17.03, y = −4.66, w = 4.5, h = 9.32.
        float x = (thisScroll + bounds.x) - (holeAreaMargin + holeAreaWidth);
        float y = holeAreaMargin - bounds.y;
        float w = holeAreaWidth;
        float h = 2 * (bounds.y - holeAreaMargin);
        holeArea = new Vector4(x, y, w, h);
    }

    private void CalculateGenerationArea()
    {
        // At least one object must carry the ScrollCatcher tag, since index 0 is read unguarded.
        scrollCatchers = GameObject.FindGameObjectsWithTag("ScrollCatcher");
        float minCatch = scrollCatchers[0].transform.position.x;
        float maxCatch = scrollCatchers[0].transform.position.x;
        foreach (var sc in scrollCatchers)
        {
            minCatch = Mathf.Min(minCatch, sc.transform.position.x);
            maxCatch = Mathf.Max(maxCatch, sc.transform.position.x);
        }
        // With a single catcher x, the next pan stops that far right minus the screen indent; with
        // several, it covers the spread between the leftmost and rightmost.
        if (minCatch == maxCatch) { nextScroll = minCatch - startIndentX; }
        else { nextScroll = maxCatch - minCatch; }

        //find and store vector 4 of generation position.
        float minX = (thisScroll + bounds.x) - ((2 * holeAreaMargin) + holeAreaWidth); //Starts at the same x as holeArea
        // Spans the full play height, from one extra margin left of the hole strip onward for
        // nextScroll units. With defaults and thisScroll 13, minX is 16.63.
        float minY = -bounds.y;
        float w = nextScroll;
        float h = 2 * bounds.y;
        generationArea = new Vector4(minX, minY, w, h);
    }

    //Method for automatically generating levels
    private void AutoGenerate(int lN)
    {
        // Seeding from the level number makes every draw below repeat each time the same level is
        // built. The listed levels use the bare number as seed; all others use an offset one.
        if (lN == 62 || lN == 674 || lN == 1055 || lN == 1099 || lN == 1151 || lN == 1518 || lN == 1547) { Random.InitState(lN); }
        else { Random.InitState(lN + 646); }

        //Goal asteroid generation
        //Find holeArea
        CalculateHoleArea();
        //randomly generate position of hole within holeArea
        float holeX = holeArea.x + Random.Range(0f, 1f) * holeArea.z;
        // Hole position is uniform inside holeArea.
        float holeY = holeArea.y + Random.Range(0f, 1f) * holeArea.w;
        Vector2 holePos = new Vector2(holeX, holeY);
        //randomly generate position of goal asteroid
        float goalRad = goalAstRadCurve.Evaluate(Random.Range(0f, 1f));
        float goalAngle = Random.Range(0f, 1f) * Mathf.PI * 2; //angle relative to hole - this point is where collision is detected
        //where the asteroid is actually generated
        Vector2 goalPos = new Vector2(holePos.x + Mathf.Cos(goalAngle + Mathf.PI) * goalRad, holePos.y + Mathf.Sin(goalAngle + Mathf.PI) * goalRad);
        // When the goal centre would fall left of the strip, the angle turns by π, mirroring the
        // centre to the other side of the hole. Because the hole lies inside the strip, the
        // mirrored centre is right of the hole and so inside the strip's left edge.
        if (goalPos.x < holeArea.x) {
            goalAngle += Mathf.PI;
            goalPos = new Vector2(holePos.x + Mathf.Cos(goalAngle + Mathf.PI) * goalRad, holePos.y + Mathf.Sin(goalAngle + Mathf.PI) * goalRad);
        }

        //set stormgoal asteroid size
        float stormRad = Random.Range(0.95f, 1.2f) * goalRad;

        //calculate polygon properties
        //determine side lengths
        float vertDist = (holePos - goalPos).magnitude;

        //determine number of verticies
        float astHoleRad = Mathf.Sqrt(astMan.holeRadius * astMan.holeRadius + astMan.holeDepth * 1.5f * (astMan.holeDepth * 1.5f));
        int minVerts = 5;
        // Divides a constant by the half-angle the hole region spans from the goal centre, so a
        // hole farther from the centre allows more vertices. Random.Range with ints excludes its
        // upper bound, so the count is at most maxVerts − 1.
        int maxVerts = Mathf.FloorToInt(4.084070f / Mathf.Asin(astHoleRad / vertDist));
        int goalVerts = Random.Range(minVerts, maxVerts);
        float angleBetweenVerts = (Mathf.PI * 2f) / goalVerts;
        float angleVariation = angleBetweenVerts * 0.3f;
        //determine verts initial angle bounds +- (angle coefficient * origin bounds)

        float angUpper = 2f * Mathf.Asin(astHoleRad / vertDist);
        float angOuter = Mathf.Max(angUpper, angleBetweenVerts - angleVariation);
        float angLower = angleBetweenVerts + angleVariation;
        if (angOuter > angLower) { 
            Debug.Log("Uhoh");
            Debug.Break();
        }
        // The angle between the two vertices flanking the hole is picked from the narrowest
        // allowed gap up to the even gap plus 30%, weighted by holeAngleCurve.
        float angHoleVert = angOuter + holeAngleCurve.Evaluate(Random.Range(0f, 1f)) * (angLower - angOuter);

        //determine length bounds
        float lenOuter = vertDist / Mathf.Cos(angHoleVert / 2); //max bound
        float omega = Mathf.Atan(astMan.holeRadius / (astMan.holeDepth * 1.5f));
        // Law-of-sines length using omega, the angle whose tangent is holeRadius over 1.5 ×
        // holeDepth; lenMiddle then lerps between the two lengths by a curve sample taken between
        // 0.2 and 0.8.
        float lenInner = vertDist * Mathf.Sin(Mathf.PI - omega - angHoleVert / 2) / Mathf.Sin(Mathf.PI - omega);
        float lenMiddle = lenOuter + (normalCurve0t1.Evaluate(Random.Range(0.2f, 0.8f)) * (lenInner - lenOuter));

        //determine vert origins
        int negPos = (Random.Range(0, 2) * 2) - 1;

        Vector2 origA = new Vector2(Mathf.Cos(goalAngle + negPos * angHoleVert / 2) * lenMiddle, Mathf.Sin(goalAngle + negPos * angHoleVert / 2) * lenMiddle);
        // origA mirrored through the hole point, so the edge origA–origB has the hole at its
        // midpoint.
        Vector2 origB = 2 * (holePos - goalPos) - origA;
        Vector2 holeTemp;
        // Swapping on a negative draw puts the same side into origA whichever sign was picked.
        if (negPos < 0)
        {
            holeTemp = origA;
            origA = origB;
            origB = holeTemp;
        }


        // Number of outline vertices other than the two that flank the hole.
        int arrayLen = goalVerts - 2;

        //Verticies of goal asteroid - pretty complex calculation
        //determine angular bounds
        float origAngle = Vector2.Angle(Vector2.right, origA) * Mathf.PI / 180;
        Vector3 cross = Vector3.Cross(Vector2.right, origA);
        if (cross.z < 0f) { origAngle = -origAngle; }
        float angLBound = Vector2.Angle(Vector2.right, origB) * Mathf.PI / 180;
        cross = Vector3.Cross(Vector2.right, origB);
        if (cross.z < 0f) { angLBound = -angLBound; }
        // Unwraps origA's angle above origB's, so deltaAngle is the arc from origB round to origA
        // that does not contain the hole edge.
        if (origAngle < angLBound) { origAngle += Mathf.PI * 2; }
        float deltaAngle = (2 * Mathf.PI) - Mathf.Abs(origAngle - angLBound);
        // The arc is split into arrayLen + 1 even gaps. Example: 7 vertices give 5 free ones and 6
        // gaps, so a 300° arc gives 50° each, jittered by ±45% with the default extremeness.
        angleBetweenVerts = deltaAngle / (arrayLen + 1);
        angleVariation = angleBetweenVerts * goalAstExtremeness;
        float thisCurrAngle = angLBound;
        float thisLastAngle = thisCurrAngle;
        // Layout is the origin at index 0, then origA and origB, then the free vertices, giving
        // goalVerts + 1 points in all.
        Vector2[] goalVerticies = new Vector2[goalVerts + 1];
        goalVerticies[0] = Vector2.zero;
        goalVerticies[1] = origA;
        goalVerticies[2] = origB;
        for (int i = 3; i < goalVerts + 1; i++)
        {
            //determine angle
            float generatedAngle = thisLastAngle - Random.Range(angleBetweenVerts - angleVariation, angleBetweenVerts + angleVariation);
            // The base angle steps by the exact gap, so jitter on one vertex does not drift into
            // the next.
            thisLastAngle -= angleBetweenVerts;
            //determine magniute
            float generatedLen = stormRad * 0.7f + normalCurve0t1.Evaluate(Random.Range(0f, 1f)) * (stormRad * 1.2f);
            goalVerticies[i] = new Vector2(Mathf.Cos(generatedAngle) * generatedLen, Mathf.Sin(generatedAngle) * generatedLen);
        }

        //generate plant
        if (plantComplexity > 0)
            GeneratePlant(goalVerticies[goalVerticies.Length - 1], goalVerticies[1], goalVerticies[2], goalVerticies[3], goalPos);

        astMan.GenerateAsteroid(goalVerticies, goalPos, 1);
        thisLevelAPAR.Add(new Vector3(goalPos.x, goalPos.y, stormRad));

        // Also sets nextScroll, which the rectangle's width depends on; LoadLevel's shard and
        // spore placement reuse this rectangle afterwards.
        CalculateGenerationArea(); //use generationArea below

        //generate astroids from a distribution
        int numAsteroids = Mathf.FloorToInt(numAsteroidsCurve.Evaluate(Random.Range(0f, 1f)));
        float densCoeff = asteroidDensityCurve.Evaluate(Random.Range(0f, 1f));

        // Radius of a circle whose area equals the generation area shared among the asteroids,
        // scaled by the density curve. Example: a 13 × 10.12 area and 10 asteroids give sqrt(13.16
        // / π) ≈ 2.05.
        float meanAstSize = Mathf.Sqrt((generationArea.z * generationArea.w) / numAsteroids / Mathf.PI) * densCoeff;

        float minAstRad = 0.5f;
        float maxAstRad = generationArea.z / 2f;
        // The top radius is at most half the area's width and twice the mean's excess over 0.5,
        // and never below 0.5. With mean 2.05 and width 13 that is min(6.5, 3.1) = 3.1.
        maxAstRad = Mathf.Max(minAstRad, Mathf.Min(maxAstRad, (meanAstSize - minAstRad) * 2));
        float[] astSizes = new float[numAsteroids];
        for (int i = 0; i < numAsteroids; i++)
        {
            float astSize = minAstRad + normalCurve0t1.Evaluate(Random.Range(0f, 1f)) * (maxAstRad - minAstRad);
            astSizes[i] = astSize;
        }
        // Descending order places the largest asteroids first, while the area is emptiest.
        System.Array.Sort(astSizes);
        System.Array.Reverse(astSizes);

        for (int i = 0; i < astSizes.Length; i++)
        {
            //randomly generate position within generation area
            float centerPointX = generationArea.x + astSizes[i] + Random.Range(0f, 1f) * Mathf.Max(0, generationArea.z - astSizes[i]);
            float centerPointY = generationArea.y - 1.5f * astSizes[i] + Random.Range(0f, 1f) * generationArea.w + 3f * astSizes[i];
            Vector2 centerPoint = new Vector2(centerPointX, centerPointY);

            //check for clear area and try again if its not clear
            int tryCount = 1;
            // At most nine points are tested. From the fourth retry each new try shrinks the size
            // by 20%, never below 0.5, for example 3.0 to 2.4 to 1.92. A point drawn after the
            // ninth failure is not tested and is discarded.
            while (!SuccesfulPoint(centerPoint, astSizes[i]) && tryCount < 10)
            {
                if (tryCount > 3) { astSizes[i] = Mathf.Max(minAstRad, astSizes[i] * 0.8f); }
                centerPointX = generationArea.x + astSizes[i] + Random.Range(0f, 1f) * Mathf.Max(0, generationArea.z - 2f * astSizes[i]);
                centerPointY = generationArea.y - astSizes[i] + Random.Range(0f, 1f) * generationArea.w + 2f * astSizes[i];
                centerPoint = new Vector2(centerPointX, centerPointY);
                tryCount++;
            }

            // An asteroid that found no clear spot is skipped, so a level can end up with fewer
            // asteroids than drawn.
            if (tryCount < 10)
            {
                //randomly generate wavyness and count
                minVerts = 5;
                // Bigger asteroids get more vertices. Size 2 with the default coefficient gives an
                // upper bound of 10, so 5 to 9 vertices.
                maxVerts = 5 + Mathf.FloorToInt(astSizes[i] * astVertCoeff);
                int thisVerts = Random.Range(minVerts, maxVerts);
                float thisAngleBV = (Mathf.PI * 2f) / thisVerts;
                float thisAngleVari = thisAngleBV * astAngleExtremeness;
                // Vertex radii fall between size × (1 − extremeness), floored at 0.5, and size ×
                // (1 + extremeness): 1.2 to 2.8 for size 2 with the defaults.
                float astLen0 = Mathf.Max(0.5f, astSizes[i] * (1f - astHeightExtremeness));
                float astLen1 = astSizes[i] * (1f + astHeightExtremeness);

                thisCurrAngle = 0;

                Vector2[] astVerts = new Vector2[thisVerts + 1];
                astVerts[0] = Vector2.zero;
                for (int j = 1; j < thisVerts + 1; j++)
                {
                    // Vertices run clockwise from angle 0, each jittered by up to
                    // ±astAngleExtremeness of the even gap, with the origin at index 0 as for the
                    // goal.
                    float angleRand = thisCurrAngle - thisAngleBV + Random.Range(-1f, 1f) * thisAngleVari;
                    thisCurrAngle -= thisAngleBV;
                    float magRand = astLen0 + normalCurve0t1.Evaluate(Random.Range(0f, 1f)) * (astLen1 - astLen0);
                    astVerts[j] = new Vector2(Mathf.Cos(angleRand) * magRand, Mathf.Sin(angleRand) * magRand);
                }

                astMan.GenerateAsteroid(astVerts, centerPoint, 0);
                // Records the possibly shrunk size, which later placements are tested against.
                thisLevelAPAR.Add(new Vector3(centerPoint.x, centerPoint.y, astSizes[i]));
            }
        }
    }

    //checks to see if any points overlap with either hole or other asteroids
    bool SuccesfulPoint(Vector2 point, float rad)
    {
        //iterate through current stored asteroid points
        for (int i = 0; i < thisLevelAPAR.Count; i++)
        {
            // With nothing recorded the point always passes. Each recorded circle demands a
            // separation of the larger radius times (gravSizeCoeff − 0.3) plus the smaller times
            // (0.7 + astHeightExtremeness). The goal asteroid's entry is what keeps asteroids away
            // from the hole.
            Vector2 currCent = new Vector2(thisLevelAPAR[i].x, thisLevelAPAR[i].y);
            float currRad = Mathf.Max(thisLevelAPAR[i].z, rad);
            float currRadForSurroundings = Mathf.Min(thisLevelAPAR[i].z, rad);
            float dist = (currCent - point).magnitude;
            if (currRad * (astMan.gravSizeCoeff - 0.3f) + currRadForSurroundings * (1f + astHeightExtremeness - 0.3f) > dist)
            {
                return false;
            }
        }
        return true;
    }

    //shard generation
    void GenerateShards()
    {
        //get number of shards in this level
        int minShard = 0;
        int maxShard = 20;
        // Random.Range with ints excludes its upper bound, hence the + 1: 0 to 20 shards.
        int numShards = Random.Range(minShard, maxShard + 1);

        for (int i = 0; i < numShards; i++)
        {
            //generate point within geneaationArea
            float pointX = Random.Range(generationArea.x, generationArea.x + generationArea.z);
            float pointY = Random.Range(generationArea.y, generationArea.y + generationArea.w);
            Vector3 point = new Vector3(pointX, pointY, 0f);

            //generate rotations and sizes
            float rotRand = Random.Range(0, 360);
            float sizeRand = Random.Range(0.4f, 0.7f);

            var tryCount = 1;
            // Shards are tested as 1.8-radius circles against recorded asteroids only; they are
            // not recorded, so shards may overlap each other. Up to seven points are tested before
            // the shard is dropped.
            while (!SuccesfulPoint(point, 1.8f) && tryCount < 8)
            {
                pointX = Random.Range(generationArea.x, generationArea.x + generationArea.z);
                pointY = Random.Range(generationArea.y, generationArea.y + generationArea.w);

                point = new Vector3(pointX, pointY, 0f);
                tryCount++;
            }
            if (tryCount < 8)
            {
                shardMan.GenerateShard(point, rotRand, sizeRand);
            }

        }
    }

    //spore generation
    void GenerateSpores(int type)
    {
        //get number of spores in this level
        int minSpore = 0;
        int maxSpore = 5;
        // 0 to 5 spores, placed uniformly with no overlap test.
        int numSpores = Random.Range(minSpore, maxSpore + 1);

        for (int i = 0; i < numSpores; i++)
        {
            //generate point within geneaationArea
            float pointX = Random.Range(generationArea.x, generationArea.x + generationArea.z);
            float pointY = Random.Range(generationArea.y, generationArea.y + generationArea.w);
            Vector3 point = new Vector3(pointX, pointY, 0f);

            sporeMan.GenerateSpore(point, type);
        }
    }

    //plant generation in astroid
    void GeneratePlant(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, Vector2 astOrigin)
    {
        //chose line to make plant from
        Vector2 pStart, pEnd;
        // One of the two edges flanking the goal's hole edge, chosen at random; the points are
        // offsets from the asteroid centre, so astOrigin converts them to world space.
        if (Random.Range(0, 2) == 0)
        {
            pStart = p1 + astOrigin;
            pEnd = p2 + astOrigin;
        }
        else
        {
            pStart = p3 + astOrigin;
            pEnd = p4 + astOrigin;
        }

        //calculate angle the plant will be born at
        float plantAngle = Mathf.Atan2(pEnd.y - pStart.y, pEnd.x - pStart.x);
        float plantAngleDeg = plantAngle * 180 / Mathf.PI;

        //calculate midpoint of chosen line
        float lerpAmount = Random.Range(0.4f, 0.6f);
        // The spot lies between 40% and 60% along the edge, not always at its exact middle.
        Vector2 lineMidpoint = new Vector2(Mathf.Lerp(pStart.x, pEnd.x, lerpAmount), Mathf.Lerp(pStart.y, pEnd.y, lerpAmount));

        GameObject plant = Instantiate(plantPrefab, fullScroll);
        plant.transform.position = lineMidpoint;
        plant.transform.eulerAngles = new Vector3(0f, 0f, plantAngleDeg);

        // Stem count is 1 to plantComplexity + 1 and each stem height 1 to 2 × (plantComplexity +
        // 1). With complexity 2: 1 to 3 stems of height 1 to 6.
        int stemCount = Random.Range(1, plantComplexity + 2);
        plant.GetComponent<Plant>().stemCount = stemCount;
        for (int i = 0; i < stemCount; i++)
        {
            plant.GetComponent<Plant>().stemHeights.Add(Random.Range(1, 2 * (plantComplexity + 1) + 1));
        }
    }

    //manual generation for a level
    void ManuallyGenerate(int lN)
    {
        // Computed even for hand-built levels, so holeArea matches the level being built.
        CalculateHoleArea();
        
        if (lN == 0) //first asteroid
        {
            // Level 0 is placed without the thisScroll offset because it is the on-screen layout
            // at a fresh start; levels 1 to 4 are built ahead and so add thisScroll.
            Vector2[] origVerts = new Vector2[9];
            origVerts[0] = new Vector2(0, 0);
            origVerts[1] = new Vector2(-9.070377f, 3.23464f);
            origVerts[2] = new Vector2(3.086534f, 3.342537f);
            origVerts[3] = new Vector2(5.053223f, 1.166234f);
            origVerts[4] = new Vector2(4.899124f, -2.47037f);
            origVerts[5] = new Vector2(0.8708127f, -4.422695f);
            origVerts[6] = new Vector2(-5.993181f, -4.491191f);
            origVerts[7] = new Vector2(-11.32064f, -2.223032f);
            origVerts[8] = new Vector2(-10.17153f, 1.420384f);
            astMan.GenerateAsteroid(origVerts, new Vector3(3.295147f, -3.0733206f, 0f), 2);
        }
        else if (lN == 1)
        {
            // Levels 1 to 4 share this outline and differ only in position and the type value
            // passed to GenerateAsteroid.
            Vector2[] origVerts = new Vector2[6];
            origVerts[0] = new Vector2(0, 0);
            origVerts[1] = new Vector2(-0.6666665f, 1.842592f);
            origVerts[2] = new Vector2(1.805556f, 0.6388891f);
            origVerts[3] = new Vector2(1.268519f, -1.018518f);
            origVerts[4] = new Vector2(-0.6203704f, -1.601852f);
            origVerts[5] = new Vector2(-1.722222f, 0.3703701f);
            astMan.GenerateAsteroid(origVerts, new Vector3(thisScroll + 5.844445f, 0.8055556f, 0f), 3);
        }
        else if (lN == 2)
        {
            Vector2[] origVerts = new Vector2[6];
            origVerts[0] = new Vector2(0, 0);
            origVerts[1] = new Vector2(-0.6666665f, 1.842592f);
            origVerts[2] = new Vector2(1.805556f, 0.6388891f);
            origVerts[3] = new Vector2(1.268519f, -1.018518f);
            origVerts[4] = new Vector2(-0.6203704f, -1.601852f);
            origVerts[5] = new Vector2(-1.722222f, 0.3703701f);
            astMan.GenerateAsteroid(origVerts, new Vector3(thisScroll + 5f, -0.8055556f, 0f), 4);
        }
        else if (lN == 3)
        {
            Vector2[] origVerts = new Vector2[6];
            origVerts[0] = new Vector2(0, 0);
            origVerts[1] = new Vector2(-0.6666665f, 1.842592f);
            origVerts[2] = new Vector2(1.805556f, 0.6388891f);
            origVerts[3] = new Vector2(1.268519f, -1.018518f);
            origVerts[4] = new Vector2(-0.6203704f, -1.601852f);
            origVerts[5] = new Vector2(-1.722222f, 0.3703701f);
            astMan.GenerateAsteroid(origVerts, new Vector3(thisScroll + 5.444445f, 0.8055556f, 0f), 3);
        }
        else if (lN == 4)
        {
            Vector2[] origVerts = new Vector2[6];
            origVerts[0] = new Vector2(0, 0);
            origVerts[1] = new Vector2(-0.6666665f, 1.842592f);
            origVerts[2] = new Vector2(1.805556f, 0.6388891f);
            origVerts[3] = new Vector2(1.268519f, -1.018518f);
            origVerts[4] = new Vector2(-0.6203704f, -1.601852f);
            origVerts[5] = new Vector2(-1.722222f, 0.3703701f);
            astMan.GenerateAsteroid(origVerts, new Vector3(thisScroll + 4.444445f, 0.8055556f, 0f), 3);
        } else if (lN == 107 || lN == 582 || lN == 1056 || lN == 1508 || lN == 1987)
        {
            // Lab levels place one lab prefab 3.5 units into the level ahead at a per-level
            // height, then tell its marker the level number and flag its push-up segment.
            float yCoord = 0f;
            if (lN == 107) { yCoord = -1.8f; }
            else if(lN == 582) { yCoord = 0.3f; }
            else if (lN == 1056) { yCoord = -2.25f; }
            else if(lN == 1508) { yCoord = 3.1f; }
            else if(lN == 1987) { yCoord = -2.19f; }
            GameObject lab = Instantiate(labPrefab, new Vector3(thisScroll + 3.5f, yCoord, 0f), labPrefab.transform.rotation, fullScroll);
            lab.GetComponentInChildren<ObjectiveMarker>().SetLevelNumber(lN);
            lab.GetComponentInChildren<PushUpSegment>().labLevel = true;
        }

        //for every level except 0, which has bypass to cutscene text
        if (lN != 0) { CalculateGenerationArea(); }
    }

    /// <summary>
    /// Draws holeArea in blue and generationArea in green as rectangle outlines in the editor scene
    /// view, using the values from the last level built.
    /// </summary>
    private void OnDrawGizmos()
    {
        //hole area
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(new Vector3(holeArea.x, holeArea.y, 0f), new Vector3(holeArea.x, holeArea.y + holeArea.w, 0f));
        Gizmos.DrawLine(new Vector3(holeArea.x, holeArea.y + holeArea.w, 0f), new Vector3(holeArea.x + holeArea.z, holeArea.y + holeArea.w, 0f));
        Gizmos.DrawLine(new Vector3(holeArea.x + holeArea.z, holeArea.y, 0f), new Vector3(holeArea.x + holeArea.z, holeArea.y + holeArea.w, 0f));
        Gizmos.DrawLine(new Vector3(holeArea.x, holeArea.y, 0f), new Vector3(holeArea.x + holeArea.z, holeArea.y, 0f));

        //generation area
        Gizmos.color = Color.green;
        Gizmos.DrawLine(new Vector3(generationArea.x, generationArea.y, 0f), new Vector3(generationArea.x, generationArea.y + generationArea.w, 0f));
        Gizmos.DrawLine(new Vector3(generationArea.x, generationArea.y + generationArea.w, 0f), new Vector3(generationArea.x + generationArea.z, generationArea.y + generationArea.w, 0f));
        Gizmos.DrawLine(new Vector3(generationArea.x + generationArea.z, generationArea.y, 0f), new Vector3(generationArea.x + generationArea.z, generationArea.y + generationArea.w, 0f));
        Gizmos.DrawLine(new Vector3(generationArea.x, generationArea.y, 0f), new Vector3(generationArea.x + generationArea.z, generationArea.y, 0f));
    }

    /// <summary>
    /// Builds a goal asteroid and a set of scattered asteroids like AutoGenerate, but at a much
    /// larger coordinate scale. It does not reseed Random and records nothing in thisLevelAPAR.
    /// </summary>
    private void AutoGenerate2(int lN)
    {
        float rangeCoeff = 0f;
        float astRadBoundsX = rangeCoeff;
        float astRadBoundsY = -astRadBoundsX;
        // With rangeCoeff 0 both bounds are 0, so the offset is always 0.
        thisYOffset = Random.Range(0f, 1f) * (astRadBoundsX - astRadBoundsY) + astRadBoundsY;
        if (justLoaded) { thisYOffset = 0; }
        int numAsteroids = (int)(numAsteroidsCurve.Evaluate(Random.Range(0f, 1f)));

        Vector2 holeArea = new Vector2(250, 640 - ((astMan.holeDepth + 2f + rangeCoeff) * 2));
        Vector2 minP = new Vector2(nextScroll - thisScroll - (holeArea.x + astMan.holeDepth + 5),
            thisYOffset + (640 - holeArea.y) / 2);

        //holePos
        float holeX = Random.Range(0f, 1f) * holeArea.x + minP.x;
        float holeY = Random.Range(0f, 1f) * holeArea.y + minP.y;
        Vector2 goalHolePos = new Vector2(holeX, holeY);
        float goalRad = goalAstRadCurve.Evaluate(Random.Range(0f, 1f));
        float stdAngle = Random.Range(0f, 1f) * (2 * Mathf.PI);
        Vector2 goalPos = new Vector2(goalHolePos.x + (Mathf.Cos(stdAngle + Mathf.PI) * goalRad), goalHolePos.y + (Mathf.Sin(stdAngle + Mathf.PI) * goalRad));

        //ast rad bounds
        float goalAstMin = goalRad * 0.1f;
        float goalAstMax = goalRad;
        float goalAstX = Random.Range(0f, 1f) * goalAstMin + goalAstMax;

        float unitLen = Mathf.Sqrt((goalHolePos - goalPos).sqrMagnitude);

        //Finding the i and j coords
        float holeRad = Mathf.Sqrt(astMan.holeRadius * astMan.holeRadius + astMan.holeDepth * 1.5f * (astMan.holeDepth * 1.5f));
        int minVerts = 5;
        int maxVerts = Mathf.FloorToInt(4.084070f / Mathf.Asin(holeRad / unitLen));
        int origVerts = (int)(Random.Range(0f, 1f) * (maxVerts - minVerts) + minVerts);

        float stdAngleBetVerts = (Mathf.PI * 2f) / origVerts;
        float angleVariation = stdAngleBetVerts * 0.3f;
        float lowerBound = 2 * Mathf.Asin(holeRad / unitLen);
        float upperBound = Mathf.Max(lowerBound, stdAngleBetVerts - angleVariation);
        float lowerBound2 = stdAngleBetVerts + angleVariation;
        stdAngleBetVerts = (lowerBound2 + upperBound) / 2;
        angleVariation = (lowerBound2 - upperBound) / 2;


        float guessHolePtAngle = stdAngleBetVerts + (Random.Range(0f, 1f) * 2f - 0.5f) * angleVariation;
        float holeJMag = unitLen / Mathf.Cos(guessHolePtAngle / 2);

        float omega = Mathf.Atan(astMan.holeRadius / (astMan.holeDepth * 1.5f));
        float lowerBound3 = unitLen * Mathf.Sin(Mathf.PI - omega - guessHolePtAngle / 2) / Mathf.Sin(Mathf.PI - omega);

        int holeJWobble = (int)(goalAstX * 0.2f);

        //Generating non-shit j value
        float holeJ = 0;
        // Redraws until the edge length falls between holeJMag and lowerBound3, steering samples
        // toward whichever bound goalAstX lies beyond.
        while (holeJ < holeJMag || holeJ > lowerBound3)
        {
            if (goalAstX + 3 * holeJWobble < holeJMag) { holeJ = holeJMag + Mathf.Abs(normalCurve.Evaluate(Random.Range(0f, 1f))) * holeJWobble; }
            else if (goalAstX - 3 * holeJWobble > lowerBound3) { holeJ = lowerBound3 - Mathf.Abs(normalCurve.Evaluate(Random.Range(0f, 1f))) * holeJWobble; }
            else { holeJ = goalAstX + normalCurve.Evaluate(Random.Range(0f, 1f)) * holeJWobble; }
        }

        int negPos = (Random.Range(0, 2) * 2) - 1;
        Vector2 mHolePtA = new Vector2(Mathf.Cos(stdAngle + negPos * guessHolePtAngle / 2) * holeJ, Mathf.Sin(stdAngle + negPos * guessHolePtAngle / 2) * holeJ);
        Vector2 hPtA = 2 * (goalHolePos - goalPos) - mHolePtA;
        Vector2 hPtB;
        if (negPos < 0)
        {
            hPtB = mHolePtA;
        }
        else
        {
            hPtB = hPtA;
            hPtA = mHolePtA;
        }

        // The outline list holds the two hole-edge points, arrayLen free vertices and hPtA again
        // to close it, origVerts + 1 points with no origin entry.
        int arrayLen = origVerts - 2;

        //find angle bounds
        float angOrigA = Vector2.Angle(Vector2.up, hPtA);
        float angLBound = Vector2.Angle(Vector2.up, hPtB);

        if (angOrigA < angLBound) { angOrigA += (Mathf.PI * 2); }
        float delAng = (Mathf.PI * 2) - Mathf.Abs(angOrigA - angLBound);
        stdAngleBetVerts = delAng / (arrayLen + 1);
        angleVariation = stdAngleBetVerts * 0.45f;

        float thisCurrAngle = angLBound;
        float thisLastAngle = angLBound;

        List<Vector2> currVerts = new List<Vector2>();
        currVerts.Add(hPtA);
        currVerts.Add(hPtB);
        //generate arrayLen amount of verticies
        for (int i = 0; i < arrayLen; i++)
        {
            float generatedAngle = thisLastAngle - stdAngleBetVerts + (Random.Range(0f, 1f) * 2f - 0.5f) * angleVariation;
            thisLastAngle -= stdAngleBetVerts;

            float generatedRad = 0;
            //do a series of constrictions on bounds
            while (generatedRad < goalAstX * 0.3f || generatedRad > goalAstX * 2)
            {
                generatedRad = goalAstX * 1.2f + normalCurve.Evaluate(Random.Range(0f, 1f)) * holeJWobble;
            }

            currVerts.Add(new Vector2(Mathf.Cos(generatedAngle) * generatedRad, Mathf.Sin(generatedAngle) * generatedRad));
        }
        currVerts.Add(hPtA);
        Vector2[] goalArray = new Vector2[origVerts + 1];
        currVerts.CopyTo(goalArray);

        astMan.GenerateAsteroid(goalArray, goalPos, 1);

        // Three more asteroids than the curve gives.
        numAsteroids += 3;

        //other sizes
        float spreadOnRad = 106f;
        float qOfRad = spreadOnRad * 0.3f;
        float minRad = 15f;
        List<float> sizes = new List<float>();
        for (int i = 0; i < numAsteroids; i++)
        {
            float rad = 0;
            while (rad < minRad)
            {
                rad = spreadOnRad + normalCurve.Evaluate(Random.Range(0f, 1f)) * qOfRad;
            }
            sizes.Add(rad);
        }

        // Sorted ascending, so the smallest asteroids are placed first.
        sizes.Sort();

        //generate random point, check 
        for (int i = 0; i < sizes.Count; i++)
        {
            float xLower = thisScroll + 1136f;
            float xUpper = xLower - 568f + sizes[i] * 2.4f + 1f;
            float xTemp = goalHolePos.x + 568f - sizes[i] * 2f;
            // An asteroid is attempted only when its x range is non-empty.
            if (xUpper < xTemp)
            {
                float yLower = thisYOffset - sizes[i] + 1;
                float yUpper = thisYOffset + 640 + sizes[i] - 1;

                float xGuess = (Random.Range(0f, 1f) * (xTemp - xUpper)) + xUpper;
                float yGuess = (Random.Range(0f, 1f) * (yUpper - yLower)) + yLower;
                Vector2 goalGuess = new Vector2(xGuess, yGuess);

                int tryAgainNarrower = 1;
                // Up to seven points are tested, with the size and bounds shrinking by 20% per
                // retry from the fourth on.
                while (!SuccesfulPoint(goalGuess, sizes[i]) && tryAgainNarrower < 8)
                {
                    if (tryAgainNarrower > 3)
                    {
                        sizes[i] = sizes[i] * 0.8f;
                        xLower = thisScroll + 1136f;
                        xUpper = xLower - 568f + sizes[i] * 2.4f + 1f;
                        xTemp = goalHolePos.x + 568f - sizes[i] * 2f;
                        yLower = thisYOffset - sizes[i] + 1;
                        yUpper = thisYOffset + 640 + sizes[i] - 1;
                    }
                        xGuess = (Random.Range(0f, 1f) * (xTemp - xUpper)) + xUpper;
                        yGuess = (Random.Range(0f, 1f) * (yUpper - yLower)) + yLower;
                        goalGuess = new Vector2(xGuess, yGuess);
                    tryAgainNarrower++;
                }

                if (tryAgainNarrower < 8)
                {
                    //make asteroid generated
                    int minVertsB = 5;
                    int maxVertsB = 10 + (int)(sizes[i] / 30);
                    int origVertsB = (int)(Random.Range(0f, 1f) * (maxVertsB - minVertsB) + minVertsB);
                    float stdAngleBetVertsB = (Mathf.PI * 2f) / origVertsB;
                    float angleVariationB = stdAngleBetVertsB * 0.45f;



                    float radSpreadB = sizes[i] * 0.25f;
                    float radLowerB = sizes[i] * 0.3f;
                    float radUpperB = sizes[i] * 2;

                    stdAngle = 0;

                    List<Vector2> verticiesB = new List<Vector2>();

                    for (int j = 0; j < origVertsB; j++)
                    {


                        float generatedAngle = stdAngle - stdAngleBetVertsB + (Random.Range(0f, 1f) * 2f - 0.5f) * angleVariationB;
                        stdAngle -= stdAngleBetVertsB;

                        float generatedRad = 0;
                        //do a series of constrictions on bounds
                        while (generatedRad < radLowerB || generatedRad > radUpperB)
                        {
                            generatedRad = sizes[i] + normalCurve.Evaluate(Random.Range(0f, 1f)) * radSpreadB;
                        }

                        verticiesB.Add(new Vector2(Mathf.Cos(generatedAngle) * generatedRad, Mathf.Sin(generatedAngle) * generatedRad));

                    }

                    // Repeats the first vertex so the outline closes.
                    verticiesB.Add(verticiesB[0]);
                    Vector2[] matt = new Vector2[origVertsB + 1];
                    verticiesB.CopyTo(matt);
                    astMan.GenerateAsteroid(matt, goalGuess, 0);


                }
            }
        }
    }

    void FindPreviousText()
    {
        // Reruns the dialogue of the last level that showed text (level 1 if none was saved). It
        // executes the command fourth from the end of that block, so the block must exist and hold
        // at least four commands.
        var prevTextCmds = flowChart.FindBlock("Level" + (PlayerPrefs.GetInt("LastText", 1))).CommandList;
        var newTextCmds = prevTextCmds[prevTextCmds.Count - 4];
        Debug.Log(newTextCmds.GetSummary());
        newTextCmds.Execute();
    }

    void RunIntro()
    {
        // First intro step: plays intro audio, enables screen shake, freezes the ball and spawns
        // the intro under fullScroll so it pans away with the level.
        ball.AudioMan.PlayIntro();
        shake.enabled = true;
        ball.DisableBall();
        Debug.Log("runningintro");
        thisIntro = Instantiate(introPrefab, fullScroll);
        // Invoke finds methods by name at run time, so renaming any RunIntro step breaks this
        // chain without an error from the compiler.
        Invoke("RunIntro2", 4f);
    }

    void RunIntro2()
    {
        ball.AudioMan.PlayComputerC();
        ball.ReenableBall();
        // The intro now waits for an outside call to RunIntro3.
        introWaiting = true;
    }

    /// <summary>
    /// Needs thisIntro from RunIntro; starts the intro pieces moving away and freezes the ball
    /// again for four seconds.
    /// </summary>
    public void RunIntro3()
    {
        introWaiting = false;
        ball.AudioMan.StopIntro();
        thisIntro.GetComponentInChildren<spinBackground>().goUp = true;
        thisIntro.GetComponentInChildren<spinAway>().enabled = true;
        ball.DisableBall();
        Invoke("RunIntro4", 4f);
    }

    void RunIntro4()
    {
        thisIntro.GetComponentInChildren<moveUp>().go = true;
        // The intro now waits for an outside call to RunIntro5.
        introWaiting2 = true;
    }

    /// <summary>
    /// Ends the intro: stops the shake, hides the spinning pieces and launches the ball upward at 4
    /// units per second with a glitch effect.
    /// </summary>
    public void RunIntro5()
    {
        introWaiting2 = false;
        shake.enabled = false;
        ball.ReenableBall();
        thisIntro.GetComponentInChildren<spinBackground>().gameObject.SetActive(false);
        thisIntro.GetComponentInChildren<spinAway>().gameObject.SetActive(false);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 4f);
        ball.GetComponent<BallImpactParticles>().glitchEffect.glitchHeavy();
        // The impact sound follows 0.04 s after the launch.
        Invoke("RunIntro6", 0.04f);
    }

    void RunIntro6()
    {
        ball.AudioMan.PlayImpact(1f);
    }
}
