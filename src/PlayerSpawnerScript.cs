/*
 * Keeps a pool of player cube objects and grows the cluster one cube at a time onto free neighbour
 * cells, or shrinks it by removing cubes marked as collided. resetPlayer(false) starts a chain:
 * spawnCube picks a free face and places a pooled or new cube ten units out, animateSpawn slides
 * it in, animateBounce nudges the whole cluster and restores it, then either spawns the next cube
 * or finishes by fading the highlight and asking the wall spawner for a wall. resetPlayer(true)
 * shrinks and pools the collided cubes, compacts the list and also asks for a wall. isSpawningFlag
 * stays set for the whole chain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

// this script helps to spawn the cubes at the start of the game;
// it maintains a pool of preinstantiated cubes;
// based on the pool size, it can be called at any time to activate a 'new' cube

public class PlayerSpawnerScript : MonoBehaviour
{
    /// <summary>
    /// Entries below currIndex are active cubes; entries from currIndex to totalIndex - 1 are
    /// inactive and ready for reuse.
    /// </summary>
    public List<GameObject> playerCubeList;

    

    /// <summary>
    /// Scratch list used by deactivatePlayer to rebuild the order of playerCubeList; emptied after
    /// each use.
    /// </summary>
    private List<GameObject> playerCubeListBackup = new List<GameObject>();
    /// <summary>
    /// Indices into playerCubeList of cubes to remove on the next resetPlayer(true), filled by
    /// addToCollidedCubeList and cleared once they are pooled.
    /// </summary>
    private List<int> collidedCubesList = new List<int>();

    /// <summary>
    /// Renderers of cubes added during the current spawn chain, kept at raised intensity until
    /// lowerMaterialIntensity fades them together and clears the list.
    /// </summary>
    private List<Renderer> tempRendererList = new List<Renderer>();

    /// <summary>
    /// Face of the chosen cube that the new cube attaches to: 1 = +Y, 2 = +X, 3 = -Y, 4 = -X, 5 =
    /// +Z, 6 = -Z. animateSpawn, initSpark and animateBounce all read it, so it must not change
    /// during a spawn.
    /// </summary>
    private int selectedFace;

    public Material playerMaterial;
    public GameObject playerCubeModel;
    public GameObject spark;
    private List<GameObject> sparkList = new List<GameObject>();

    private FrontWallSpawnerScript fws;

    /// <summary>
    /// Element 0 holds the count of open faces and elements 1 onward the open face numbers, as
    /// filled by testIfFaceExists; six faces need at most seven slots.
    /// </summary>
    private int[] openFaces = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
    /// <summary>
    /// Scratch flags for faces 1 to 6 (element 0 unused); testIfFaceExists sets them back to true
    /// after each check.
    /// </summary>
    private bool[] facesFlagArray = new bool[7] { true, true, true, true, true, true, true};

    private bool isSpawningFlag;

    /// <summary>
    /// Number of cubes ever instantiated, active or not.
    /// </summary>
    private int totalIndex;
    private int currIndex;

    /// <summary>
    /// Spark pool counters, handled the same way as currIndex and totalIndex; the current index is
    /// reset to 0 at each spawn chain so existing sparks are reused first.
    /// </summary>
    private int sparkListTotalIndex;
    private int sparkListCurrIndex;

    /// <summary>
    /// Cubes still to add after the one being spawned in this chain.
    /// </summary>
    private int numberOfCubesToSpawn;

    private Vector3 endPosition = new Vector3();

    /// <summary>
    /// Units per second the new cube slides in; covering the ten-unit spawn distance takes about
    /// 0.2 s, roughly 12 frames at 60 fps.
    /// </summary>
    private float spawnMovementSpeed = 50.0f;
    private float spawnDistance = 10.0f;

    /// <summary>
    /// Units per second the whole cluster moves during the bounce.
    /// </summary>
    private float spawnBounceSpeed = 5.0f;

    private void Start()
    {
        // The first cube is created at the spawner's position and counts as both active and
        // instantiated.
        playerCubeList.Add(Instantiate(playerCubeModel, this.transform.position, Quaternion.identity));
        playerCubeList[0].transform.parent = this.transform;
        playerCubeList[0].transform.tag = "Player";

        currIndex++;
        totalIndex++;
        fws = FindObjectOfType<FrontWallSpawnerScript>();
        LandingLightsScript.instance.recalcPositions();

    }

    /// <summary>
    /// true removes the collided cubes; false runs a spawn chain.
    /// </summary>
    public void resetPlayer(bool value)
    {
        isSpawningFlag = true;

        if (value)
        {
            StartCoroutine(deactivatePlayer());

        }
        else
        {
            // Level 3 gives 2 here, so three cubes arrive: one now and two more started from
            // animateBounce.
            numberOfCubesToSpawn = GameMgr.instance.getLevel() - 1;
            sparkListCurrIndex = 0;

            spawnCube();
        }
        
    }

    private void spawnCube()
    {
        selectedFace = 0;

        openFaces[0] = 0;
        int randCubeIndex = 0;
        // Draws random active cubes until one has a free neighbour cell; the loop ends only when
        // some active cube has an open face.
        while (openFaces[0] == 0)
        {
            randCubeIndex = Random.Range(0, currIndex);
            testIfFaceExists(randCubeIndex);

            if (openFaces[0] != 0)
            {
                // Random.Range with ints excludes the upper bound, so this picks among slots 1 to
                // openFaces[0], e.g. 1 to 4 when four faces are open.
                int randFaceIndex = Random.Range(1, openFaces[0] + 1);
                selectedFace = openFaces[randFaceIndex];
            }
        }

        Vector3 tempPos = playerCubeList[randCubeIndex].transform.position;

        // The cube ends one unit from the chosen cube on the selected face and starts
        // spawnDistance out from that cube along the same direction, e.g. face 2 from (0, 0, 0)
        // gives end (1, 0, 0) and start (10, 0, 0).
        switch (selectedFace)
        {
            case 1:

                endPosition = tempPos;
                endPosition.y = endPosition.y + 1;

                tempPos.y = tempPos.y + spawnDistance;
                break;
            case 2:
                endPosition = tempPos;
                endPosition.x = endPosition.x + 1;

                tempPos.x = tempPos.x + spawnDistance;
                break;
            case 3:
                endPosition = tempPos;
                endPosition.y = endPosition.y - 1;

                tempPos.y = tempPos.y - spawnDistance;
                break;
            case 4:
                endPosition = tempPos;
                endPosition.x = endPosition.x - 1;

                tempPos.x = tempPos.x - spawnDistance;

                break;
            case 5:
                endPosition = tempPos;
                endPosition.z = endPosition.z + 1;

                tempPos.z = tempPos.z + spawnDistance;
                break;
            case 6:
                endPosition = tempPos;
                endPosition.z = endPosition.z - 1;

                tempPos.z = tempPos.z - spawnDistance;
                break;
        }

        // No inactive cube is left in the pool, so a new one is instantiated and joins it.
        if (currIndex == totalIndex) // create new object
        {
            playerCubeList.Add(Instantiate(playerCubeModel, tempPos, Quaternion.identity));
            tempRendererList.Add(playerCubeList[currIndex].GetComponent<Renderer>());
            // The raised intensity marks the new cube until lowerMaterialIntensity brings it down
            // to 1.
            tempRendererList[tempRendererList.Count - 1].material.SetFloat("_intensity", 2.5f);

            playerCubeList[currIndex].transform.parent = this.transform;
            playerCubeList[currIndex].transform.tag = "Player";
            totalIndex++;
            currIndex++;
        }
        else // reuse an old one
        {
            // Reuses the inactive cube just past the active range; deactivatePlayer has already
            // reset its scale, rotation and material.
            playerCubeList[currIndex].transform.position = tempPos;
            tempRendererList.Add(playerCubeList[currIndex].GetComponent<Renderer>());
            tempRendererList[tempRendererList.Count - 1].material.SetFloat("_intensity", 2.5f);

            playerCubeList[currIndex].SetActive(true);
            currIndex++;
        }

        StartCoroutine(animateSpawn());
    }

    /// <summary>
    /// Moves the newest cube (index currIndex - 1) toward endPosition each frame, against the face
    /// direction. On arrival it snaps exactly to endPosition, plays the sound and starts the spark
    /// and the bounce; this coroutine then ends on its next resume.
    /// </summary>
    private IEnumerator animateSpawn()
    {
        bool animatingFlag = true;

        while (animatingFlag)
        {

            switch (selectedFace)
            {
                case 1:

                    Vector3 tempPos = playerCubeList[currIndex - 1].transform.position;
                    tempPos.y = tempPos.y - (spawnMovementSpeed * Time.deltaTime);
                    // The clamp keeps y within [end, end + spawnDistance], so a long frame lands
                    // on the target instead of passing it.
                    tempPos.y = Mathf.Clamp(tempPos.y, endPosition.y, (endPosition.y + spawnDistance));

                    playerCubeList[currIndex - 1].transform.position = tempPos;

                    if (tempPos.y <= endPosition.y)
                    {
                        playerCubeList[currIndex - 1].transform.position = endPosition;
                        AudioManager.instance.Play("CubeAdd");
                        animatingFlag = false;
                        StartCoroutine(initSpark());
                        StartCoroutine(animateBounce());
                    }
                    break;
                case 2:

                    Vector3 tempPos2 = playerCubeList[currIndex - 1].transform.position;
                    tempPos2.x = tempPos2.x - (spawnMovementSpeed * Time.deltaTime);
                    tempPos2.x = Mathf.Clamp(tempPos2.x, (endPosition.x), (endPosition.x + spawnDistance));

                    playerCubeList[currIndex - 1].transform.position = tempPos2;

                    if (tempPos2.x <= endPosition.x)
                    {
                        playerCubeList[currIndex - 1].transform.position = endPosition;
                        AudioManager.instance.Play("CubeAdd");
                        animatingFlag = false;
                        StartCoroutine(initSpark());
                        StartCoroutine(animateBounce());
                    }
                    break;
                case 3:

                    Vector3 tempPos3 = playerCubeList[currIndex - 1].transform.position;
                    tempPos3.y = tempPos3.y + (spawnMovementSpeed * Time.deltaTime);
                    tempPos3.y = Mathf.Clamp(tempPos3.y, endPosition.y - spawnDistance, endPosition.y );


                    playerCubeList[currIndex - 1].transform.position = tempPos3;

                    if (tempPos3.y >= endPosition.y)
                    {
                        playerCubeList[currIndex - 1].transform.position = endPosition;
                        AudioManager.instance.Play("CubeAdd");
                        animatingFlag = false;
                        StartCoroutine(initSpark());
                        StartCoroutine(animateBounce());
                    }
                    break;
                case 4:
                    Vector3 tempPos4 = playerCubeList[currIndex - 1].transform.position;
                    tempPos4.x = tempPos4.x + (spawnMovementSpeed * Time.deltaTime);
                    tempPos4.x = Mathf.Clamp(tempPos4.x, (endPosition.x - spawnDistance), (endPosition.x));

                    playerCubeList[currIndex - 1].transform.position = tempPos4;

                    if (tempPos4.x >= endPosition.x)
                    {
                        playerCubeList[currIndex - 1].transform.position = endPosition;
                        AudioManager.instance.Play("CubeAdd");
                        animatingFlag = false;
                        StartCoroutine(initSpark());
                        StartCoroutine(animateBounce());
                    }
                    break;
                case 5:

                    Vector3 tempPos5 = playerCubeList[currIndex - 1].transform.position;
                    tempPos5.z = tempPos5.z - (spawnMovementSpeed * Time.deltaTime);
                    tempPos5.z = Mathf.Clamp(tempPos5.z, (endPosition.z), (endPosition.z + spawnDistance));

                    playerCubeList[currIndex - 1].transform.position = tempPos5;

                    if (tempPos5.z <= endPosition.z)
                    {
                        playerCubeList[currIndex - 1].transform.position = endPosition;
                        AudioManager.instance.Play("CubeAdd");
                        animatingFlag = false;
                        StartCoroutine(initSpark());
                        StartCoroutine(animateBounce());
                    }
                    break;
                case 6:
                    Vector3 tempPos6 = playerCubeList[currIndex - 1].transform.position;
                    tempPos6.z = tempPos6.z + (spawnMovementSpeed * Time.deltaTime);
                    tempPos6.z = Mathf.Clamp(tempPos6.z, (endPosition.z - spawnDistance), (endPosition.z));


                    playerCubeList[currIndex - 1].transform.position = tempPos6;

                    if (tempPos6.z >= endPosition.z)
                    {
                        playerCubeList[currIndex - 1].transform.position = endPosition;
                        AudioManager.instance.Play("CubeAdd");
                        animatingFlag = false;
                        StartCoroutine(initSpark());
                        StartCoroutine(animateBounce());
                    }
                    break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Places a spark on the face shared by the new cube and the cube it attached to, half a unit
    /// from endPosition back toward that cube, and plays it.
    /// </summary>
    private IEnumerator initSpark()
    {

        Vector3 position = new Vector3();
        Quaternion rotation = Quaternion.identity;


        switch (selectedFace)
        {
            case 1:
                position = new Vector3(endPosition.x, endPosition.y - 0.5f, endPosition.z);
                rotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
                break;
            case 2:
                position = new Vector3(endPosition.x - 0.5f, endPosition.y, endPosition.z);
                rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
                break;
            case 3:
                position = new Vector3(endPosition.x, endPosition.y + 0.5f, endPosition.z);
                rotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
                break;
            case 4:
                position = new Vector3(endPosition.x + 0.5f, endPosition.y, endPosition.z);
                rotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);

                break;
            case 5:
                position = new Vector3(endPosition.x, endPosition.y, endPosition.z - 0.5f);
                rotation = Quaternion.identity;
                break;
            case 6:
                position = new Vector3(endPosition.x, endPosition.y, endPosition.z + 0.5f);
                rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

                break;
        }
        // All pooled sparks are in use, so a new one is instantiated; otherwise the next pooled
        // spark is moved and replayed.
        if (sparkListCurrIndex == sparkListTotalIndex)
        {
            sparkList.Add(Instantiate(spark, position, rotation));
            sparkList[sparkListCurrIndex].GetComponent<ParticleSystem>().Play();
            sparkListCurrIndex++;
            sparkListTotalIndex++;
        }
        else
        {
            sparkList[sparkListCurrIndex].transform.position = position;
            sparkList[sparkListCurrIndex].transform.rotation = rotation;
            sparkList[sparkListCurrIndex].GetComponent<ParticleSystem>().Play();
            sparkListCurrIndex++;
        }
        yield return null;
    }

    /// <summary>
    /// Records every active cube's position, moves the whole cluster along the spawn direction
    /// until cube 0's coordinate on that axis passes 0.33 from zero, moves it back until that
    /// coordinate crosses zero, then restores the recorded positions.
    /// </summary>
    private IEnumerator animateBounce()
    {

        List<Vector3> positions = new List<Vector3>();

        for (int i = 0; i < currIndex; i++)
        {
            positions.Add(playerCubeList[i].transform.position);
        }

        bool breakoutFlag = false;
        bool skipFlag = false;

        while (!breakoutFlag)
        {
            for (int i = 0; i < currIndex; i++)
            {
                Vector3 tempPos = playerCubeList[i].transform.position;

                Vector3 firstCubePos = playerCubeList[0].transform.position;

                switch (selectedFace)
                {
                    case 1:
                        // Phase one carries on the new cube's approach, e.g. face 1 pushes the
                        // cluster down until cube 0 is below y = -0.33.
                        tempPos.y = tempPos.y - (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.y < -0.33f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 2:
                        tempPos.x = tempPos.x - (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.x < -0.33f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 3:
                        tempPos.y = tempPos.y + (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.y > 0.33f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 4:
                        tempPos.x = tempPos.x + (spawnBounceSpeed * Time.deltaTime);

                        if (firstCubePos.x > 0.33f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 5:
                        tempPos.z = tempPos.z - (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.z < -0.33f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 6:
                        tempPos.z = tempPos.z + (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.z > 0.33f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                }

                // Once the threshold is seen, the cube being handled and the later ones are left
                // unmoved this frame, and the loop ends after the yield.
                if (!skipFlag)
                {
                    playerCubeList[i].transform.position = tempPos;
                }


            }
            yield return null;
        }
        breakoutFlag = false;
        skipFlag = false;

        // Phase two moves the cluster the other way until cube 0 crosses zero on the same axis.
        while (!breakoutFlag)
        {
            for (int i = 0; i < currIndex; i++)
            {
                Vector3 tempPos = playerCubeList[i].transform.position;

                Vector3 firstCubePos = playerCubeList[0].transform.position;


                switch (selectedFace)
                {
                    case 1:
                        tempPos.y = tempPos.y + (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.y > 0.0f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 2:
                        tempPos.x = tempPos.x + (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.x > 0.0f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 3:
                        tempPos.y = tempPos.y - (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.y < 0.0f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 4:
                        tempPos.x = tempPos.x - (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.x < 0.0f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 5:
                        tempPos.z = tempPos.z + (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.z > 0.0f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                    case 6:
                        tempPos.z = tempPos.z - (spawnBounceSpeed * Time.deltaTime);
                        if (firstCubePos.z < 0.0f)
                        {
                            skipFlag = true;
                            breakoutFlag = true;
                        }
                        break;
                }

                if (!skipFlag)
                {
                    playerCubeList[i].transform.position = tempPos;
                }

            }
            yield return null;
        }

        // Every cube goes back to where it was before the bounce, so the bounce never changes the
        // layout.
        for (int i = 0; i < currIndex; i++)
        {
            playerCubeList[i].transform.position = positions[i];
        }

        // Rounding to whole units also cleans the float values left by the slide.
        for (int i = 0; i < currIndex; i++)
        {

            Vector3 tempPos = new Vector3();

            tempPos.x = Mathf.Round(playerCubeList[i].transform.position.x);
            tempPos.y = Mathf.Round(playerCubeList[i].transform.position.y);
            tempPos.z = Mathf.Round(playerCubeList[i].transform.position.z);

            playerCubeList[i].transform.position = tempPos;

        }


        // Either continue the chain with the next cube, or end it: clear the spawning flag, fade
        // the highlight, request a wall and refresh the landing lights.
        if (numberOfCubesToSpawn > 0)
        {
            numberOfCubesToSpawn--;
            spawnCube();
        }
        else
        {
            isSpawningFlag = false;
            StartCoroutine(lowerMaterialIntensity());
            fws.genWall();
            LandingLightsScript.instance.recalcPositions();
        }
    }

    /// <summary>
    /// Lowers _intensity from 2.5 to 1 on every renderer in tempRendererList by 6 × Time.deltaTime
    /// per step, waiting 0.05 real seconds between steps; at 60 fps each step takes off about 0.1,
    /// so it finishes in about 15 steps, then empties the list for the next chain.
    /// </summary>
    private IEnumerator lowerMaterialIntensity()
    {
        float intensity = 2.5f;

        while (intensity > 1.0f)
        {
            intensity -= 6.0f * Time.deltaTime;
            intensity = Mathf.Clamp(intensity, 1.0f, 2.5f);

            for (int i = 0; i < tempRendererList.Count; i++)
            {
                tempRendererList[i].material.SetFloat("_intensity", intensity);
            }

            yield return new WaitForSecondsRealtime(0.05f);
        }
        tempRendererList.Clear();
        tempRendererList.TrimExcess();
    }

    /// <summary>
    /// Shrinks the collided cubes to nothing, then rebuilds playerCubeList so survivors come first
    /// in their old order and the collided cubes follow as inactive, reset pool entries; currIndex
    /// drops by the number collided.
    /// </summary>
    private IEnumerator deactivatePlayer()
    {
        float scale = 1.0f;

        // Approximately is needed because ten subtractions of 0.1 do not land exactly on zero;
        // Clamp01 keeps the value from going below it.
        while (!Mathf.Approximately(scale, 0f))
        {
            scale -= 0.1f;
            scale = Mathf.Clamp01(scale);

            for (int i = 0; i < collidedCubesList.Count; i++)
            {
                Vector3 tempScale = playerCubeList[collidedCubesList[i]].transform.localScale;
                tempScale.Set(scale, scale, scale);
                playerCubeList[collidedCubesList[i]].transform.localScale = tempScale;
            }

            yield return new WaitForSeconds(0.01f);
        }

        // E.g. currIndex 4 with collided {1, 3}: the backup becomes [c0, c2, c1, c3], the list is
        // rewritten in that order and currIndex becomes 2. Each collided index must be distinct
        // and below currIndex, so the backup holds exactly currIndex entries for the copy-back.
        for (int i = 0; i < currIndex; i++)
        {
            if (!collidedCubesList.Contains(i))
            {
                playerCubeListBackup.Add(playerCubeList[i]);
            }

        }

        for (int i = 0; i < collidedCubesList.Count; i++)
        {
            playerCubeList[collidedCubesList[i]].SetActive(false);
            Vector3 tempScale = playerCubeList[collidedCubesList[i]].transform.localScale;
            tempScale.Set(1.0f, 1.0f, 1.0f);
            playerCubeList[collidedCubesList[i]].transform.localScale = tempScale;
            playerCubeList[collidedCubesList[i]].transform.rotation = Quaternion.identity;
            // Resetting scale, rotation and material here lets spawnCube reuse the cube later
            // without further setup.
            playerCubeList[collidedCubesList[i]].GetComponent<Renderer>().material = playerMaterial;
            playerCubeListBackup.Add(playerCubeList[collidedCubesList[i]]);
        }

        for (int i = 0; i < currIndex; i++)
        {
            playerCubeList[i] = playerCubeListBackup[i];
        }

        currIndex -= collidedCubesList.Count;

        // If every cube collided, the first pooled cube is reactivated at the origin so the
        // cluster is never empty.
        if (currIndex == 0)
        {
            playerCubeList[currIndex].transform.position = Vector3.zero;
            playerCubeList[currIndex].SetActive(true);

            currIndex++;
        }

        isSpawningFlag = false;
        fws.genWall();
        LandingLightsScript.instance.recalcPositions();

        collidedCubesList.Clear();
        collidedCubesList.TrimExcess();
        playerCubeListBackup.Clear();
        playerCubeListBackup.TrimExcess();


    }

    /// <summary>
    /// Scans all active cubes for ones in the six cells next to the chosen cube and writes the free
    /// faces into openFaces, e.g. a cube at the origin with only a neighbour at (1, 0, 0) gives
    /// count 5 and faces 1, 3, 4, 5, 6.
    /// </summary>
    private void testIfFaceExists(int randCubeIndex)
    {
        Vector3 tempPos = playerCubeList[randCubeIndex].transform.position;
        openFaces[0] = 0; // set the number of openFaces

        int openFacesIndex = 1; // leave the very first element in the array for the count of open faces

        for (int i = 0; i < currIndex; i++)
        {
            Vector3 checkPos = playerCubeList[i].transform.position;

            // Approximately tolerates tiny float error in positions that are expected to sit on
            // whole-unit cells after rounding.
            if (Mathf.Approximately(tempPos.x, checkPos.x) && Mathf.Approximately(tempPos.y + 1.0f, checkPos.y) && Mathf.Approximately(tempPos.z, checkPos.z))
            {
                facesFlagArray[1] = false;
            }

            if (Mathf.Approximately(tempPos.x + 1.0f, checkPos.x) && Mathf.Approximately(tempPos.y, checkPos.y) && Mathf.Approximately(tempPos.z, checkPos.z))
            {
                facesFlagArray[2] = false;

            }

            if (Mathf.Approximately(tempPos.x, checkPos.x) && Mathf.Approximately(tempPos.y - 1.0f, checkPos.y) && Mathf.Approximately(tempPos.z, checkPos.z))
            {
                facesFlagArray[3] = false;

            }

            if (Mathf.Approximately(tempPos.x - 1.0f, checkPos.x) && Mathf.Approximately(tempPos.y, checkPos.y) && Mathf.Approximately(tempPos.z, checkPos.z))
            {
                facesFlagArray[4] = false;

            }

            if (Mathf.Approximately(tempPos.x, checkPos.x) && Mathf.Approximately(tempPos.y, checkPos.y) && Mathf.Approximately(tempPos.z + 1.0f, checkPos.z))
            {
                facesFlagArray[5] = false;

            }

            if (Mathf.Approximately(tempPos.x, checkPos.x) && Mathf.Approximately(tempPos.y, checkPos.y) && Mathf.Approximately(tempPos.z - 1.0f, checkPos.z))
            {
                facesFlagArray[6] = false;

            }
        }

        for (int i = 1; i < 7; i++)
        {
            if (facesFlagArray[i] == true) // this face is open
            {
                openFaces[0]++;
                openFaces[openFacesIndex] = i;
                openFacesIndex++;


            }
            else
            {
                // Closed faces are set back to true here so the flags start fresh on the next
                // call.
                facesFlagArray[i] = true;
            }
        }


    }

    public bool getIsSpawning()
    {
        return isSpawningFlag;
    }

    public int getCurrIndex()
    {
        return currIndex;
    }

    /// <summary>
    /// Indices gathered here are consumed by the next resetPlayer(true).
    /// </summary>
    public void addToCollidedCubeList(int index)
    {
        collidedCubesList.Add(index);
    }


}
