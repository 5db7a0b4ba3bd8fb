/*
 * Seeds the starting token counts on first launch, waits two seconds, then loads the main menu
 * scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashScreen : MonoBehaviour 
{
    private AsyncOperation async;

    void Start()
    {
        FirstTimeSetup();
        Invoke("StartLoadCoroutine", 2.0f);
        
    }

    void StartLoadCoroutine()
    {
        StartCoroutine("LoadMainMenuLevel");
    }

    IEnumerator LoadMainMenuLevel()
    {
        async = Application.LoadLevelAsync("Main_Menu");
        while (!async.isDone)
        {
            yield return async;
        }
        Debug.Log("Game Level Pre-load Complete");
    }

    /// <summary>
    /// These reads create missing keys with the given defaults (3 checkpoints, 5 time, 3 second
    /// chances) and leave existing counts untouched.
    /// </summary>
    void FirstTimeSetup()
    {
        Debug.Log("First time setup");
       PPExt.GetPlayerPrefInt(PPExt.PREF_CHECKPOINT, 3);
       PPExt.GetPlayerPrefInt(PPExt.PREF_TIMESCALE, 5);
       PPExt.GetPlayerPrefInt(PPExt.PREF_SECONDCHANCE, 3);
    }

}
