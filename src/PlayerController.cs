/*
 * Turns the whole cluster of active player cubes in 90° steps around the world origin, or snaps
 * them straight onto a target layout. Each public click handler checks the spawner, wall spawner
 * and game manager state, sets a busy flag and starts a coroutine. rotator turns every active cube
 * by 30° per frame for three frames, then rounds positions, refreshes the landing lights and may
 * count a step. autoSolve copies positions and rotations from the wall spawner's list in one pass.
 * The two busy flags keep turns and auto-solving from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// this script helps to rotate the player cubes along X, Y and Z axes.
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Spawner that owns the cube pool; only its first getCurrIndex() entries are active cubes, and
    /// every loop here stops at that count.
    /// </summary>
    private PlayerSpawnerScript pss;
    private FrontWallSpawnerScript fws;

    /// <summary>
    /// Set by a click handler before its coroutine starts, so a second click in the same frame is
    /// refused.
    /// </summary>
    private bool isRotatingFlag;
    /// <summary>
    /// Set before autoSolve starts and cleared inside it; while set, no turn can begin.
    /// </summary>
    private bool isAutoSolvingFlag;

    private void Start()
    {
        pss = FindObjectOfType<PlayerSpawnerScript>();
        fws = FindObjectOfType<FrontWallSpawnerScript>();
    }

    /// <summary>
    /// axis picks the direction: 1 and 2 roll about Z, 3 and 4 yaw about Y, 5 and 6 pitch about X.
    /// Any other value turns nothing but still counts down and finishes the turn with sound,
    /// rounding and step.
    /// </summary>
    private IEnumerator rotator(int axis)
    {
        // Degrees left in this turn; three 30° frames bring it from 90 to 0.
        float angle = 90.0f;

        // The loop does not run while a wall is being generated or in the ending phase. The wall
        // check waits for a running turn, so a turn is not cut short; isRotatingFlag is cleared
        // after the loop, so later rotate clicks are taken again.
        while (isRotatingFlag && (!fws.getWallGenerating() && !fws.getEndingPhase()))
        {
            switch (axis)
            {
                case 1: // z +

                    for (int i = 0; i < pss.getCurrIndex(); i++)
                    {
                        // RotateAround the origin moves and turns each cube together, so the
                        // cluster keeps its shape around the world centre.
                        pss.playerCubeList[i].transform.RotateAround(Vector3.zero, Vector3.back, 30.0f);
                    }
                    break;
                case 2: // z -

                    for (int i = 0; i < pss.getCurrIndex(); i++)
                    {
                        pss.playerCubeList[i].transform.RotateAround(Vector3.zero, Vector3.forward, 30.0f);
                    }
                    break;
                case 3: // yaw right

                    for (int i = 0; i < pss.getCurrIndex(); i++)
                    {
                        pss.playerCubeList[i].transform.RotateAround(Vector3.zero, Vector3.down, 30.0f);
                    }
                    break;
                case 4: // yaw left


                    for (int i = 0; i < pss.getCurrIndex(); i++)
                    {
                        pss.playerCubeList[i].transform.RotateAround(Vector3.zero, Vector3.up, 30.0f);
                    }
                    break;

                case 6: // pitch up

                    for (int i = 0; i < pss.getCurrIndex(); i++)
                    {
                        pss.playerCubeList[i].transform.RotateAround(Vector3.zero, Vector3.left, 30.0f);
                    }
                    break;
                case 5: // pitch down


                    for (int i = 0; i < pss.getCurrIndex(); i++)
                    {
                        pss.playerCubeList[i].transform.RotateAround(Vector3.zero, Vector3.right, 30.0f);
                    }
                    break;
            }

            angle -= 30.0f;

            // Reached on the third pass: 90 - 30 - 30 - 30 = 0.
            if (angle <= 0.0f)
            {
                AudioManager.instance.Play("Rotate");                
                // Rounding removes small float drift left by the three rotations, so cubes sit on
                // whole-unit cells, which the spawner's neighbour checks compare against.
                fixPositionPostRotation();
                LandingLightsScript.instance.recalcPositions();

                isRotatingFlag = false;

                // Steps are counted only when the game mode is below 1.
                if (GameMgr.instance.getGameMode() < 1)
                {
                    fws.incSteps();
                }

                yield break;
            }

            // One 30° step per frame.
            yield return null;
        }
        isRotatingFlag = false;
    }

    /// <summary>
    /// Rounds each active cube's position to the nearest whole unit, e.g. (0.9999999, -2.0000002,
    /// 0) becomes (1, -2, 0); rotations are left as they are.
    /// </summary>
    private void fixPositionPostRotation()
    {
        for (int i = 0; i < pss.getCurrIndex(); i++)
        {
            Vector3 temp = pss.playerCubeList[i].transform.position;

            temp.x = Mathf.Round(temp.x);
            temp.y = Mathf.Round(temp.y);
            temp.z = Mathf.Round(temp.z);

            pss.playerCubeList[i].transform.position = temp;

        }
    }

    /// <summary>
    /// Copies each target transform from the wall spawner onto the cube with the same index, so the
    /// pool must hold at least that many cubes. The copy runs at once when StartCoroutine is
    /// called, as it comes before the only yield, so the flag is already clear when the handler
    /// returns.
    /// </summary>
    private IEnumerator autoSolve()
    {
        for (int i = 0; i < fws.getPlayerCubePositionsListCurrIndex(); i++)
        {
            pss.playerCubeList[i].transform.position = fws.playerCubePositionsList[i].transform.position;
            pss.playerCubeList[i].transform.rotation = fws.playerCubePositionsList[i].transform.rotation;
        }

        LandingLightsScript.instance.recalcPositions();

        isAutoSolvingFlag = false;

        yield return null;
    }

    public void onClickPitchDown()
    {

        // A turn is accepted only while no cubes are spawning, neither the wall spawner nor the
        // game is ending, and no turn or auto-solve is running.
        if (!pss.getIsSpawning() && !fws.getEndingPhase() && !GameMgr.instance.getEndingState() && !isRotatingFlag && !isAutoSolvingFlag)
        {
            isRotatingFlag = true;
            StartCoroutine(rotator(5));

        }
    }
    public void onClickPitchUp()
    {
        if (!pss.getIsSpawning() && !fws.getEndingPhase() && !GameMgr.instance.getEndingState() && !isRotatingFlag && !isAutoSolvingFlag)
        {
            isRotatingFlag = true;
            StartCoroutine(rotator(6));

        }
    }
    public void onClickRollRight()
    {
        if (!pss.getIsSpawning() && !fws.getEndingPhase() && !GameMgr.instance.getEndingState() && !isRotatingFlag && !isAutoSolvingFlag)
        {
            isRotatingFlag = true;
            StartCoroutine(rotator(1));
        }

    }
    public void onClickRollLeft()
    {
        if (!pss.getIsSpawning() && !fws.getEndingPhase() && !GameMgr.instance.getEndingState() && !isRotatingFlag && !isAutoSolvingFlag)
        {
            isRotatingFlag = true;
            StartCoroutine(rotator(2));

        }
    }
    public void onClickYawRight()
    {
        if (!pss.getIsSpawning() && !fws.getEndingPhase() && !GameMgr.instance.getEndingState() && !isRotatingFlag && !isAutoSolvingFlag)
        {
            isRotatingFlag = true;
            StartCoroutine(rotator(3));

        }
    }
    public void onClickYawLeft()
    {

        if (!pss.getIsSpawning() && !fws.getEndingPhase() && !GameMgr.instance.getEndingState() && !isRotatingFlag && !isAutoSolvingFlag)
        {
            isRotatingFlag = true;
            StartCoroutine(rotator(4));

        }
    }

    public void onClickAutoSolve()
    {
        // Same checks as a turn, and also refused while the current wall is a checkpoint wall.
        if (!pss.getIsSpawning() && !fws.getEndingPhase() && !GameMgr.instance.getEndingState() && !isRotatingFlag  && !isAutoSolvingFlag && !GameMgr.instance.getIfCheckpointWall())
        {
            isAutoSolvingFlag = true;
            StartCoroutine(autoSolve());
            AudioManager.instance.Play("AutoSolve");
        }
    }

    public bool getIsRotating()
    {
        return isRotatingFlag;
    }

    public bool getIsAutoSolving()
    {
        return isAutoSolvingFlag;
    }





}
