/*
 * Builds, moves and judges a wall of cubes that the player's cube shape must pass through.
 * Generation copies the player's cubes into pooled markers, turns them by random quarter turns
 * about the world origin, takes their distinct XY cells as holes, lays a pooled grid of wall cubes
 * around them three cells wide on every side, and reveals it a few cubes per frame. Update then
 * moves the wall toward negative z in continuous, stepped or boosted modes. Once the wall passes z
 * = -10, Update hides it, scores the round and blocks movement until another genWall completes.
 * detectAndChangeWallCubeMaterial compares the player's current silhouette with the saved hole
 * pattern, colours collisions and starts either the success run or the fail teardown, with hole
 * lists, pool counters and flags shared between these coroutines and Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrontWallSpawnerScript : MonoBehaviour
{
    /// <summary>
    /// Spawn point of the wall. Its z of 30 never changes. x and y are set to the grid's lower-left
    /// corner while a wall is built and zeroed again at reset, so the wall object itself returns to
    /// (0, 0, 30).
    /// </summary>
    private Vector3 wallOrigin = new Vector3(0f, 0f, 30f);
    /// <summary>
    /// Only z is used: 3 for normal travel, 50 for boosts and push back, 0 while the ending is
    /// stalled.
    /// </summary>
    private Vector3 speed = new Vector3(0f, 0f, 3f);
    public GameObject minimapCameraObject;
    private Camera minimapCam;
    /// <summary>
    /// Starts true so Update does not move the wall until activateWall has revealed every cube. The
    /// reset in Update sets it again.
    /// </summary>
    private bool wallGeneratingFlag = true;
    public GameObject wallCube;
    public Material[] mats;

    /// <summary>
    /// Pooled wall cubes. Only the first wallCubeListCurrIndex entries belong to the current wall;
    /// the rest are inactive spares.
    /// </summary>
    public List<GameObject> wallFullCubeList;
    /// <summary>
    /// Pooled empty objects holding copies of the player cubes' transforms, so they can be turned
    /// without touching the real cubes.
    /// </summary>
    public List<GameObject> playerCubePositionsList;
    /// <summary>
    /// Distinct XY cells of the player copies. During generation these are the wall's holes;
    /// detectAndChangeWallCubeMaterial refills it with the player's current silhouette.
    /// </summary>
    private List<Vector3> holePositionsList;
    /// <summary>
    /// Hole pattern saved at generation and turned along with the wall by wallRotator. It is the
    /// reference a fit is judged against.
    /// </summary>
    private List<Vector3> holePositionsListBackup;

    public GameObject playerPosList;
    private PlayerSpawnerScript pss;

    /// <summary>
    /// Each Curr/Total pair tracks a pooled list: Curr is how many entries the current round uses,
    /// Total is how many the list holds. When Curr reaches Total a new entry is appended; otherwise
    /// the existing one is overwritten.
    /// </summary>
    private int playerCubePosListCurrIndex;
    private int playerCubePosListTotalIndex;
    private int wallCubeListCurrIndex;
    private int wallCubeListTotalIndex;
    private int holePosListCurrIndex;
    private int holePosListTotalIndex;
    private int holePosListBakCurrIndex;
    private int holePosListBakTotalIndex;

    private bool boostFlag;
    private bool collisionFlag;
    
    private bool endingPhaseFlag;
    private bool endingBoostFlag;

    /// <summary>
    /// Distance left in the current step; one step moves the wall 3 units.
    /// </summary>
    private float stepDistance = 3f;
    private bool perfectFitFlag;
    /// <summary>
    /// Steps still queued. incSteps adds one and Update removes one per 3 units travelled.
    /// </summary>
    private int steps;
    /// <summary>
    /// Time since the fit check, which resets it; drives the half-second stall of the ending phase.
    /// </summary>
    private float timer;
    private float seconds;

    /// <summary>
    /// Distance still to retreat in a push back, refilled to 12 when one completes.
    /// </summary>
    private float pushBackAmount = 12f;

    /// <summary>
    /// Handle of the checkpoint rotation coroutine, so a fit check can stop it.
    /// </summary>
    private Coroutine wallRotatorID;
    private bool pushBack;

    // Start is called before the first frame update
    void Start()
    {
        pss = FindObjectOfType<PlayerSpawnerScript>();

        wallFullCubeList = new List<GameObject>();
        playerCubePositionsList = new List<GameObject>();
        holePositionsList = new List<Vector3>();
        holePositionsListBackup = new List<Vector3>();
        // Placed before genWall so newly instantiated cubes start at the spawn point.
        transform.position = wallOrigin;

        genWall();
    }

    // Update is called once per frame
    void Update()
    {
        // Movement runs only while the player is not spawning, the wall is fully built, the round
        // is not ending and the game is not paused.
        if (!pss.getIsSpawning() && !wallGeneratingFlag && !endingPhaseFlag && !GameMgr.instance.pausedStateFlag)
        {
            // Game modes below 1 always move at boost speed.
            if (boostFlag || GameMgr.instance.getGameMode() < 1)
                speed.z = 50f;
            else
                speed.z = 3f;

            // Mode 1 moves continuously. Any other mode, and mode 1 during a push back, moves only
            // by queued steps or while boosting.
            if (GameMgr.instance.getGameMode() == 1 && !pushBack)
            {
                transform.position -= speed * Time.deltaTime;
            }
            else
            {
                // Each step consumes distance until it drops below zero; the overshoot is
                // discarded. At speed 3 and 60 frames per second a step is 60 moves of 0.05 units,
                // about one second.
                if (steps > 0 && !pushBack)
                {
                    transform.position -= speed * Time.deltaTime;
                    stepDistance -= speed.z * Time.deltaTime;
                    if (stepDistance < 0)
                    {
                        stepDistance = 3f;
                        steps -= 1;
                    }
                }

                // Boosting adds a further move on top of any step motion, so a boosted step frame
                // moves twice.
                if (boostFlag)
                    transform.position -= speed * Time.deltaTime;
            }

            // Push back sends the wall toward +z at 50 units per second for 12 units, about a
            // quarter second, then clears itself.
            if (pushBack)
            {
                speed.z = 50f;
                transform.position += speed * Time.deltaTime;
                pushBackAmount -= speed.z * Time.deltaTime;
                if (pushBackAmount < 0)
                {
                    pushBack = false;
                    pushBackAmount = 12f;
                }
            }
        }

        // Ending phase with no collision. speed is 0 from detectAndChangeWallCubeMaterial, so the
        // wall holds still until more than half a second has passed. It then moves at 50 and
        // switches the scenery from stall to boost once.
        if (endingPhaseFlag && !collisionFlag)
        {
            timer += Time.deltaTime;
            // seconds wraps every 60, but only the first crossing of 0.5 matters because
            // endingBoostFlag latches.
            seconds = timer % 60;

            transform.position -= speed * Time.deltaTime;
            if (seconds > 0.5f)
            {
                speed.z = 50f;
                if (!endingBoostFlag)
                {
                    endingStall(false);
                    endingBoost(true);
                    endingBoostFlag = true;
                }
            }
        }

        // Past z = -10 the round is over; deactivateWall's jump to z = -11 lands here. The
        // wallGeneratingFlag check makes this run once, because the block sets the flag again.
        if (transform.position.z < -10f && !wallGeneratingFlag)
        {
            for (int i = 0; i < wallCubeListCurrIndex; i++)
            {
                wallFullCubeList[i].SetActive(false);
                wallFullCubeList[i].GetComponent<MeshRenderer>().enabled = false;
            }
            StarFieldScript.instance.resetSpeed();
            // Scores with the player cube count and the flags from the last fit check before they
            // are cleared.
            GameMgr.instance.calcScore(pss.getCurrIndex(), collisionFlag, perfectFitFlag);
            endingPhaseFlag = false;
            wallOrigin.x = wallOrigin.y = 0f;
            transform.position = wallOrigin;
            speed.z = 0f;
            endingBoost(false);
            endingBoostFlag = false;
            // Leaves Update's movement blocked until a later genWall finishes activateWall.
            wallGeneratingFlag = true;
            steps = 0;
            stepDistance = 3f;
        }
    }

    /// <summary>
    /// Centres the minimap camera on the hole bounding box and sizes it to the wall grid. Holes
    /// spanning x 0..2 and y 0..1 arrive as sums (2, 1) and lengths (2, 1), giving centre (1, 0.5)
    /// and orthographic size (2 + 7) / 2 = 4.5, half the 9 cube columns.
    /// </summary>
    void setUpMinimap(float sumX, float sumY, float xLength, float yLength)
    {
        // Camera looked up lazily on first use.
        if (minimapCam == null)
        {
            minimapCam = minimapCameraObject.GetComponent<Camera>();
        }

        if (xLength >= yLength)
            minimapCam.orthographicSize = (xLength + 7)/2;
        else
            minimapCam.orthographicSize = (yLength + 7)/2;

        Vector3 pos = minimapCameraObject.transform.position;

        pos.x = sumX/2;
        pos.y = sumY/2;

        minimapCameraObject.transform.position = pos;
    }

    /// <summary>
    /// Checkpoint-wall rotation. Types 1 and 2 spin the wall a quarter turn about the z axis
    /// through its position. Types 3 to 6 swing cube positions half a turn about the y or x axis,
    /// mirroring the flat wall. Each 10 degree step waits 0.01 s of real time, and turning repeats
    /// until the ending phase starts or a fit check stops it.
    /// </summary>
    IEnumerator wallRotator(int type)
    {
        var angle = 0f;
        if (type == 2 || type == 1)
            angle = 90f;
        else
            angle = 180f;
        AudioManager.instance.Play("WallRotate");
        while(!endingPhaseFlag)
        {
            // While paused the angle does not advance, but the loop keeps polling.
            if (!GameMgr.instance.pausedStateFlag)
            {
                switch (type)
                {
                    case 1:
                        for (int i = 0; i < wallCubeListCurrIndex; i++)
                        {
                            wallFullCubeList[i].transform.RotateAround(transform.position, Vector3.back, 10f);
                        }
                        for (int i = 0; i < holePosListBakCurrIndex; i++)
                        {
                            // The saved holes turn by the same 10 degrees, so the fit check
                            // compares against the pattern as shown.
                            holePositionsListBackup[i] = RotatePointAroundPivot(holePositionsListBackup[i], transform.position, new Vector3(0f, 0f, -10f));
                        }
                        break;
                    case 2:
                        for (int i = 0; i < wallCubeListCurrIndex; i++)
                        {
                            wallFullCubeList[i].transform.RotateAround(transform.position, Vector3.forward, 10f);
                        }
                        for (int i = 0; i < holePosListBakCurrIndex; i++)
                        {
                            holePositionsListBackup[i] = RotatePointAroundPivot(holePositionsListBackup[i], transform.position, new Vector3(0f, 0f, 10f));
                        }
                        break;
                    case 3:
                        for (int i = 0; i < wallCubeListCurrIndex; i++)
                        {
                            // Only positions move here; the cubes' own rotation is left unchanged.
                            wallFullCubeList[i].transform.position = RotatePointAroundPivot(wallFullCubeList[i].transform.position, transform.position, new Vector3(0f, -10f, 0f));
                        }
                        for (int i = 0; i < holePosListBakCurrIndex; i++)
                        {
                            holePositionsListBackup[i] = RotatePointAroundPivot(holePositionsListBackup[i], Vector3.zero, new Vector3(0f, -10f, 0f));
                        }
                        break;
                    case 4:
                        for (int i = 0; i < wallCubeListCurrIndex; i++)
                        {
                            wallFullCubeList[i].transform.position = RotatePointAroundPivot(wallFullCubeList[i].transform.position, transform.position, new Vector3(0f, 10f, 0f));
                        }
                        for (int i = 0; i < holePosListBakCurrIndex; i++)
                        {
                            holePositionsListBackup[i] = RotatePointAroundPivot(holePositionsListBackup[i], Vector3.zero, new Vector3(0f, 10f, 0f));
                        }
                        break;
                    case 6:
                        for (int i = 0; i < wallCubeListCurrIndex; i++)
                        {
                            wallFullCubeList[i].transform.position = RotatePointAroundPivot(wallFullCubeList[i].transform.position, transform.position, new Vector3(-10f, 0f, 0f));
                        }
                        for (int i = 0; i < holePosListBakCurrIndex; i++)
                        {
                            holePositionsListBackup[i] = RotatePointAroundPivot(holePositionsListBackup[i], Vector3.zero, new Vector3(-10f, 0f, 0f));
                        }
                        break;
                    case 5:
                        for (int i = 0; i < wallCubeListCurrIndex; i++)
                        {
                            wallFullCubeList[i].transform.position = RotatePointAroundPivot(wallFullCubeList[i].transform.position, transform.position, new Vector3(10f, 0f, 0f));
                        }
                        for (int i = 0; i < holePosListBakCurrIndex; i++)
                        {
                            holePositionsListBackup[i] = RotatePointAroundPivot(holePositionsListBackup[i], Vector3.zero, new Vector3(10f, 0f, 0f));
                        }
                        break;
                }

                // 90 degrees takes 9 steps, 180 takes 18.
                angle -= 10f;
                if (angle <= 0)
                {
                    // Rounding removes float drift from the repeated 10 degree steps, so later
                    // Mathf.Approximately comparisons on x and y still match whole cells.
                    fixWallPositionPostRotation();
                    fixHolePositionPostRotation();
                    // Real-time waits keep the pause independent of any time scaling.
                    yield return new WaitForSecondsRealtime(3f);
                    AudioManager.instance.Play("WallRotate");
                    if (type == 2 || type == 1)
                        angle = 90f;
                    else
                        angle = 180f;
                }
            }
            // Runs on every tick, paused or not, to keep the minimap framed on the turning holes.
            reAlignMiniMapPostRotation();
            yield return new WaitForSecondsRealtime(0.01f);
        }
    }

    /// <summary>
    /// Needs at least one saved hole, since index 0 seeds the extremes.
    /// </summary>
    void reAlignMiniMapPostRotation()
    {
        float lx = holePositionsListBackup[0].x, ly = holePositionsListBackup[0].y,
            sx = holePositionsListBackup[0].x, sy = holePositionsListBackup[0].y;

        for (int i = 0; i < holePosListBakCurrIndex; i++)
        {
            if (holePositionsListBackup[i].x > lx)
                lx = holePositionsListBackup[i].x;
            if (holePositionsListBackup[i].y > ly)
                ly = holePositionsListBackup[i].y;
            if (holePositionsListBackup[i].x < sx)
                sx = holePositionsListBackup[i].x;
            if (holePositionsListBackup[i].y < sy)
                sy = holePositionsListBackup[i].y;
        }

        setUpMinimap(lx + sx, ly + sy, lx - sx, ly - sy);
    }
    /// <summary>
    /// Rotates a point about a pivot by Euler angles in degrees: shift to the pivot, rotate, shift
    /// back.
    /// </summary>
    Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        return Quaternion.Euler(angles) * (point - pivot) + pivot;
    }
    /// <summary>
    /// Snaps wall cube world positions to whole units after a finished turn.
    /// </summary>
    void fixWallPositionPostRotation()
    {
        for (int i = 0; i < wallCubeListCurrIndex; i++)
        {
            Vector3 pos = wallFullCubeList[i].transform.position;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = Mathf.Round(pos.z);
            wallFullCubeList[i].transform.position = pos;
        }
    }

    void fixHolePositionPostRotation()
    {
        for (int i = 0; i < holePosListBakCurrIndex; i++)
        {
            Vector3 pos = holePositionsListBackup[i];
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = Mathf.Round(pos.z);
            holePositionsListBackup[i] = pos;
        }
    }

    /// <summary>
    /// Entry point for a new wall. Sets the flag at once so Update stops moving the wall before the
    /// coroutine runs.
    /// </summary>
    public void genWall()
    {
        wallGeneratingFlag = true;
        StartCoroutine(generateWall());
    }

    /// <summary>
    /// Order matters: hole cells come from the rotated copies, so copyPlayerList and
    /// addRandomRotation must precede getUniqueXYCoords.
    /// </summary>
    IEnumerator generateWall()
    {
        copyPlayerList();
        addRandomRotation();
        getUniqueXYCoords(true);

        // Bounding box of hole cells. Index 0 is read, so the player must have at least one cube.
        float lx = holePositionsList[0].x, ly = holePositionsList[0].y,
            sx = holePositionsList[0].x, sy = holePositionsList[0].y;

        for (int i = 0; i < holePosListCurrIndex; i++)
        {
            if (holePositionsList[i].x > lx)
                lx = holePositionsList[i].x;
            if (holePositionsList[i].y > ly)
                ly = holePositionsList[i].y;
                if (holePositionsList[i].x < sx)
                    sx = holePositionsList[i].x;
                if (holePositionsList[i].y < sy)
                    sy = holePositionsList[i].y;
        }

        setUpMinimap(lx + sx, ly + sy, lx - sx, ly - sy);

        // The grid's lower-left corner sits 3 cells outside the holes. With holes spanning x 0..2,
        // the 2 + 7 = 9 columns run from -3 to 5, 3 cells beyond each side.
        wallOrigin.x = sx - 3;
        wallOrigin.y = sy - 3;

        // Every pooled cube is hidden first; the loop reactivates only those the new grid needs.
        foreach (var cube in wallFullCubeList)
        {
            cube.SetActive(false);
        }
        wallCubeListCurrIndex = 0;
        // The float bounds are whole numbers here because the hole cells were rounded after
        // rotation.
        for (int i = 0; i < ly - sy + 7; i++)
        {
            for (int j = 0; j < lx - sx + 7; j++)
            {
                // Pool exhausted: a fresh cube is created with its renderer off so activateWall
                // can reveal it.
                if (wallCubeListCurrIndex == wallCubeListTotalIndex)
                {
                    wallFullCubeList.Add(Instantiate(wallCube, transform.position, Quaternion.identity));
                    wallFullCubeList[wallCubeListCurrIndex].transform.position = new Vector3(wallOrigin.x + j, wallOrigin.y + i, wallOrigin.z);
                    wallFullCubeList[wallCubeListCurrIndex].transform.parent = transform;
                    wallFullCubeList[wallCubeListCurrIndex].transform.tag = "FrontWall";
                    wallFullCubeList[wallCubeListCurrIndex].GetComponent<MeshRenderer>().enabled = false;
                    wallCubeListCurrIndex++;
                    wallCubeListTotalIndex++;
                }
                else
                {
                    // Reused cubes get their rotation reset, since wallRotator may have turned
                    // them, and the base material back.
                    Vector3 pos = wallFullCubeList[wallCubeListCurrIndex].transform.position;
                    pos.Set(wallOrigin.x + j, wallOrigin.y + i, wallOrigin.z);
                    wallFullCubeList[wallCubeListCurrIndex].transform.position = pos;
                    wallFullCubeList[wallCubeListCurrIndex].transform.rotation = Quaternion.identity;
                    wallFullCubeList[wallCubeListCurrIndex].SetActive(true);
                    wallFullCubeList[wallCubeListCurrIndex].GetComponent<Renderer>().material = mats[0];
                    wallCubeListCurrIndex++;
                }
            }
        }
        // generateWall ends after starting the reveal; the flag stays set until activateWall
        // finishes.
        StartCoroutine(activateWall());
        yield return null;
    }

    /// <summary>
    /// Reveals the grid in random order, four cubes per frame, and gives hole cells a distinct
    /// material. It then clears the generating flag and hands control to the player.
    /// </summary>
    IEnumerator activateWall()
    {
        bool flag = false;
        int count = 0;
        List<int> indexPool = new List<int>();
        for (int i = 0; i < wallCubeListCurrIndex; i++)
        {
            indexPool.Add(i);
        }
        for (int i = 0; i < wallCubeListCurrIndex; i++)
        {
            flag = false;
            // Drawing an index and removing it from the pool visits each cube exactly once.
            int indexAt = Random.Range(0, indexPool.Count);
            int chosenIndex = indexPool[indexAt];

            for (int j = 0; j < holePosListCurrIndex; j++)
            {
                if (Mathf.Approximately(holePositionsList[j].x, wallFullCubeList[chosenIndex].transform.position.x))
                {
                    if (Mathf.Approximately(holePositionsList[j].y, wallFullCubeList[chosenIndex].transform.position.y))
                    {
                        wallFullCubeList[chosenIndex].GetComponent<MeshRenderer>().enabled = true;
                        wallFullCubeList[chosenIndex].GetComponent<Renderer>().material = mats[3];
                        flag = true;
                        break;
                    }
                }
            }
            if (!flag)
                wallFullCubeList[chosenIndex].GetComponent<MeshRenderer>().enabled = true;
            indexPool.RemoveAt(indexAt);
            count++;
            if (count == 4)
            {
                count = 0;
                yield return null;
            }
        }
        wallGeneratingFlag = false;
        GameMgr.instance.setEndingState(false);
        PointerListener.instance.setInteractable(true);
        InfoCanvasScript.instance.startQuickSolveTimer();
        LandingLightsScript.instance.setPausedState(false);
        // Checkpoint walls also start rotating with a random type from 1 to 6, since
        // Random.Range's int upper bound is exclusive.
        if(GameMgr.instance.getIfCheckpointWall())
        {
            AudioManager.instance.Play("Wall5Alert");
            AutoSolveScript.instance.disableButton();
            wallRotatorID = StartCoroutine(wallRotator(Random.Range(1, 7)));
        }
    }

    /// <summary>
    /// Fail teardown. After half a second of scaled time it hides the cubes in random order, four
    /// per frame, and releases the scenery stall. It then moves the wall to z = -11, below the -10
    /// threshold that triggers Update's reset.
    /// </summary>
    IEnumerator deactivateWall()
    {
        int count = 0;
        yield return new WaitForSeconds(0.5f);
        List<int> indexPool = new List<int>();
        for (int i = 0; i < wallCubeListCurrIndex; i++)
        {
            indexPool.Add(i);
        }
        for (int i = 0; i < wallCubeListCurrIndex; i++)
        {
            int indexAt = Random.Range(0, indexPool.Count);
            int chosenIndex = indexPool[indexAt];

            wallFullCubeList[chosenIndex].SetActive(false);

            indexPool.RemoveAt(indexAt);
            count++;
            if (count == 4)
            {
                count = 0;
                yield return null;
            }
        }
        endingStall(false);
        StarFieldScript.instance.resetSpeedAfterCollision();
        transform.position = new Vector3(0, 0, -11f);
    }

    /// <summary>
    /// Applies one to three random quarter turns about the world origin to the player copies,
    /// picking one of six axis directions each time. Positions are rounded after each turn so the
    /// next starts from whole units.
    /// </summary>
    private void addRandomRotation()
    {
        var numofrotations = Random.Range(1, 4);

        for (int i = 0; i < numofrotations; i++)
        {
            var rottype = Random.Range(1, 7);
            switch(rottype)
            {
                case 1:
                    for (int j = 0; j < playerCubePosListCurrIndex; j++)
                    {
                        playerCubePositionsList[j].transform.RotateAround(Vector3.zero, Vector3.back, 90f);
                    }
                    break;
                case 2:
                    for (int j = 0; j < playerCubePosListCurrIndex; j++)
                    {
                        playerCubePositionsList[j].transform.RotateAround(Vector3.zero, Vector3.forward, 90f);
                    }
                        break;
                case 3:
                    for (int j = 0; j < playerCubePosListCurrIndex; j++)
                    {
                        playerCubePositionsList[j].transform.RotateAround(Vector3.zero, Vector3.down, 90f);
                    }
                        break;
                case 4:
                    for (int j = 0; j < playerCubePosListCurrIndex; j++)
                    {
                        playerCubePositionsList[j].transform.RotateAround(Vector3.zero, Vector3.up, 90f);
                    }
                        break;
                case 6:
                    for (int j = 0; j < playerCubePosListCurrIndex; j++)
                    {
                        playerCubePositionsList[j].transform.RotateAround(Vector3.zero, Vector3.left, 90f);
                    }
                        break;
                case 5:
                    for (int j = 0; j < playerCubePosListCurrIndex; j++)
                    {
                        playerCubePositionsList[j].transform.RotateAround(Vector3.zero, Vector3.right, 90f);
                    }
                    break;
            }
            fixPositionPostRotation();
        }
    }

    /// <summary>
    /// Mirrors the player's cubes into the pool. All copies are hidden, then the first
    /// pss.getCurrIndex() entries are overwritten or created with the same position, scale and
    /// rotation. New objects start active; reused ones are reactivated.
    /// </summary>
    private void copyPlayerList()
    {
        foreach (var position in playerCubePositionsList)
        {
            position.SetActive(false);
        }
        playerCubePosListCurrIndex = 0;

        for (int i = 0; i < pss.getCurrIndex(); i++)
        {
            if (playerCubePosListCurrIndex == playerCubePosListTotalIndex)
            {
                GameObject go = new GameObject();
                go.transform.position = pss.playerCubeList[i].transform.position;
                go.transform.localScale = pss.playerCubeList[i].transform.localScale;
                go.transform.rotation = pss.playerCubeList[i].transform.rotation;
                go.transform.parent = playerPosList.transform;
                playerCubePositionsList.Add(go);
                playerCubePosListCurrIndex++;
                playerCubePosListTotalIndex++;
            }
            else
            {
                playerCubePositionsList[playerCubePosListCurrIndex].transform.position = pss.playerCubeList[i].transform.position;
                playerCubePositionsList[playerCubePosListCurrIndex].transform.localScale = pss.playerCubeList[i].transform.localScale;
                playerCubePositionsList[playerCubePosListCurrIndex].transform.rotation = pss.playerCubeList[i].transform.rotation;
                playerCubePositionsList[playerCubePosListCurrIndex].SetActive(true);
                playerCubePosListCurrIndex++;
            }
        }
    }

    /// <summary>
    /// Collects the distinct XY cells of the active copies into holePositionsList, ignoring z. The
    /// first list entry seeds it and is found again as a duplicate in the loop. Copies at (0,0,0),
    /// (0,0,1) and (1,0,0) give two cells. With doBackupFlag the result is also copied into the
    /// backup list.
    /// </summary>
    private void getUniqueXYCoords(bool doBackupFlag)
    {
        holePosListCurrIndex = 0;
        // The list is empty on first use, so the seed is appended; later rounds overwrite slot 0.
        if (holePosListCurrIndex == holePosListTotalIndex)
        {
            holePositionsList.Add(playerCubePositionsList[0].transform.position);
            holePosListCurrIndex++;
            holePosListTotalIndex++;
        }
        else
        {
            holePositionsList[holePosListCurrIndex] = playerCubePositionsList[0].transform.position;
            holePosListCurrIndex++;
        }

        for (int i = 0; i < playerCubePosListCurrIndex; i++)
        {
            bool flag = false;
            for (int j = 0; j < holePosListCurrIndex; j++)
            {
                // Cells match on x and y only, so cubes stacked along z share one hole.
                if (Mathf.Approximately(playerCubePositionsList[i].transform.position.x, holePositionsList[j].x))
                {
                    if (Mathf.Approximately(playerCubePositionsList[i].transform.position.y, holePositionsList[j].y))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            if (!flag)
            {
                if (holePosListCurrIndex == holePosListTotalIndex)
                {
                    holePositionsList.Add(playerCubePositionsList[i].transform.position);
                    holePosListCurrIndex++;
                    holePosListTotalIndex++;
                }
                else
                {
                    holePositionsList[holePosListCurrIndex] = playerCubePositionsList[i].transform.position;
                    holePosListCurrIndex++;
                }
            }
        }

        if (doBackupFlag)
        {
            holePosListBakCurrIndex = 0;
            for (int i = 0; i < holePosListCurrIndex; i++)
            {
                if (holePosListBakCurrIndex == holePosListBakTotalIndex)
                {
                    holePositionsListBackup.Add(holePositionsList[i]);
                    holePosListBakCurrIndex++;
                    holePosListBakTotalIndex++;
                }
                else
                {
                    holePositionsListBackup[holePosListBakCurrIndex] = holePositionsList[i];
                    holePosListBakCurrIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Judges the fit by rebuilding the player's current, unrotated silhouette and comparing it
    /// cell by cell with the saved holes. Each silhouette cell without a saved hole colours the
    /// wall cube and player cubes there and sets collisionFlag. With 4 holes, a silhouette of 3
    /// matched cells is no collision and no perfect fit, while 5 cells with 4 matched is a
    /// collision.
    /// </summary>
    public void detectAndChangeWallCubeMaterial()
    {
        // Rotation stops first so the saved holes hold still during the comparison.
        if(wallRotatorID != null)
            StopCoroutine(wallRotatorID);
        collisionFlag = false;
        TimeManager.instance.stopTimeScaling();
        InfoCanvasScript.instance.resetQuickSolveTimer();
        copyPlayerList();
        // false keeps the saved holes from being overwritten by the silhouette.
        getUniqueXYCoords(false);
        int count = 0;
        for (int j = 0; j < holePosListCurrIndex; j++)
        {
            bool flag = false;
            for (int k = 0; k < holePosListBakCurrIndex; k++)
            {
                if (Mathf.Approximately(holePositionsListBackup[k].x, holePositionsList[j].x))
                {
                    if (Mathf.Approximately(holePositionsListBackup[k].y, holePositionsList[j].y))
                    {
                        flag = true;
                        count++;
                        break;
                    }
                }
            }
            if (!flag)
            {
                for (int i = 0; i < wallCubeListCurrIndex; i++)
                {
                    if (Mathf.Approximately(wallFullCubeList[i].transform.position.x, holePositionsList[j].x))
                    {
                        if (Mathf.Approximately(wallFullCubeList[i].transform.position.y, holePositionsList[j].y))
                        {
                            wallFullCubeList[i].GetComponent<Renderer>().material = mats[2];
                            collisionFlag = true;
                            break;
                        }
                    }
                }
                for (int i = 0; i < pss.getCurrIndex(); i++)
                {
                    if (Mathf.Approximately(pss.playerCubeList[i].transform.position.x, holePositionsList[j].x))
                    {
                        if (Mathf.Approximately(pss.playerCubeList[i].transform.position.y, holePositionsList[j].y))
                        {
                            pss.playerCubeList[i].GetComponent<Renderer>().material = mats[2];
                            pss.addToCollidedCubeList(i);
                            collisionFlag = true;
                        }
                    }
                }
            }
        }

        // Both lists hold distinct cells, so this is true only when every saved hole is filled.
        if (count == holePosListBakCurrIndex)
        {
            perfectFitFlag = true;
        }
        else
        {
            perfectFitFlag = false;
        }

        // Success: every cube turns to the pass material, and those over saved holes are hidden.
        // Then the wall, with its child cubes, jumps to the first player cube's position.
        if (!collisionFlag)
        {
            for (int i = 0; i < wallCubeListCurrIndex; i++)
            {
                wallFullCubeList[i].GetComponent<Renderer>().material = mats[1];
                for (int k = 0; k < holePosListBakCurrIndex; k++)
                {
                    if (Mathf.Approximately(holePositionsListBackup[k].x, wallFullCubeList[i].transform.position.x))
                    {
                        if (Mathf.Approximately(holePositionsListBackup[k].y, wallFullCubeList[i].transform.position.y))
                        {
                            wallFullCubeList[i].SetActive(false);
                            break;
                        }
                    }
                }
            }
            if (GameMgr.instance.getIfCheckpointWall())
            {
                FlashCanvasScript.instance.flashWhite();
                AudioManager.instance.Play("SuccessWall5");
            }
            else
            {
                FlashCanvasScript.instance.flashSuccess();
                AudioManager.instance.Play("Success");
            }
            transform.position = pss.playerCubeList[0].transform.position;
        }
        else
        {
            // Failure: deactivateWall tears the wall down and ends the round.
            CameraShake.instance.Shake(0.25f, 0.25f);
            AudioManager.instance.Play("Fail");
            StartCoroutine(deactivateWall());
            FlashCanvasScript.instance.flashFail();
        }
        // Clearing timer makes the ending phase in Update measure its half-second stall from here,
        // while speed 0 holds the wall still.
        timer = 0f;
        seconds = 0f;
        // Undone by endingStall(false) in Update's ending phase or in deactivateWall.
        endingStall(true);
        PointerListener.instance.OnPointerUp(null);
        PointerListener.instance.setInteractable(false);
        speed.z = 0f;
    }

    /// <summary>
    /// Rounds player copy positions to whole units after each quarter turn.
    /// </summary>
    private void fixPositionPostRotation()
    {
        for (int i = 0; i < playerCubePosListCurrIndex; i++)
        {
            Vector3 pos = playerCubePositionsList[i].transform.position;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = Mathf.Round(pos.z);
            playerCubePositionsList[i].transform.position = pos;
        }
    }

    /// <summary>
    /// Switches the scenery between boosted and normal speed.
    /// </summary>
    private void endingBoost(bool value)
    {
        if (value)
        {
            PlaneScrollerScriptTop.instance.enableBoost();
            PlaneScrollerScriptBottom.instance.enableBoost();
            DebrisFieldScript.instance.enableBoost();
            StarFieldScript.instance.boostSpeed();
        }
        else
        {
            PlaneScrollerScriptTop.instance.disableBoost();
            PlaneScrollerScriptBottom.instance.disableBoost();
            DebrisFieldScript.instance.disableBoost();
            StarFieldScript.instance.resetSpeed();
        }

    }

    /// <summary>
    /// Freezes or releases scenery movement; the star field call takes no value and is made in both
    /// cases.
    /// </summary>
    private void endingStall(bool value)
    {
        PlaneScrollerScriptTop.instance.setStallMvmt(value);
        PlaneScrollerScriptBottom.instance.setStallMvmt(value);
        DebrisFieldScript.instance.setStallMvmt(value);
        StarFieldScript.instance.stallMvmt();
    }

    public void setBoost(bool value)
    {
        boostFlag = value;
        
    }

    /// <summary>
    /// Read by the ending-phase check in Update and passed to the score at reset.
    /// </summary>
    public void setCollision(bool value)
    {
        collisionFlag = value;
    }

    public void setEndingPhase(bool value)
    {
        endingPhaseFlag = value;
    }

    public bool getEndingPhase()
    {
        return endingPhaseFlag;
    }

    public int getWallCubeListCurrIndex()
    {
        return wallCubeListCurrIndex;
    }

    public bool getWallGenerating()
    {
        return wallGeneratingFlag;
    }
    
    public float getDistance()
    {
        return transform.position.z;
    }

    public int getPlayerCubePositionsListCurrIndex()
    {
        return playerCubePosListCurrIndex;
    }

    /// <summary>
    /// Queues one 3-unit step for the step movement in Update.
    /// </summary>
    public void incSteps()
    {
        steps += 1;
    }

    /// <summary>
    /// Starts a 12-unit retreat; Update suspends step movement while it runs.
    /// </summary>
    public void doPushBack()
    {
        pushBack = true;
    }
}
