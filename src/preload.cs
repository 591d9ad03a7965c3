/*
 * Waits 1.5 seconds of real time after waking, then starts loading the MainMenu scene
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class preload : MonoBehaviour
{

    void Awake()
    {
        StartCoroutine(loadMainMenuScene());
    }

    private IEnumerator loadMainMenuScene()
    {
        yield return new WaitForSecondsRealtime(1.5f);

        SceneManager.LoadSceneAsync("MainMenu");
    }
}
