using UnityEngine;
using System.Collections;

/// <summary>
/// Script of Cinematics_Scene: shows the intro or outro frames (Resources/Cinematics), marks that
/// cinematic as played, then loads levelToLoadPost through the loading screen. Skip ends it early.
/// </summary>
public class Cinematics : MonoBehaviour
{
    public static Cinematics _instance;

    /// <summary>
    /// Set before loading the cinematics scene: the scene to load after it, and which one to play.
    /// </summary>
    public static string levelToLoadPost = "Main_Menu";
    public static bool isIntro = true;

    public UI2DSprite frame;
    public float frameTime = 3f;

    bool hasEnded;

    void Awake()
    {
        _instance = this;
        hasEnded = false;
    }

    void Start()
    {
        StartCoroutine(PlayCinematic());
    }

    IEnumerator PlayCinematic()
    {
        Sprite[] frames = Resources.LoadAll<Sprite>(isIntro ? "Cinematics/Intro" : "Cinematics/Outro");
        Debug.Log("Playing " + (isIntro ? "intro" : "outro") + " cinematic, frames: " + frames.Length);

        foreach (Sprite sprite in frames)
        {
            frame.sprite2D = sprite;
            yield return new WaitForSeconds(frameTime);
        }

        EndCinematic();
    }

    public void Skip()
    {
        Debug.Log("Cinematic skipped");
        EndCinematic();
    }

    void EndCinematic()
    {
        if (hasEnded)
            return;

        hasEnded = true;
        StopAllCoroutines();

        PPExt.SetPlayerPrefInt(isIntro ? PPExt.PLAYED_CINEMATIC_INTRO : PPExt.PLAYED_CINEMATIC_OUTRO, 1);

        LoadingScreen.levelToLoad = levelToLoadPost;
        Application.LoadLevel("Loading_Screen");
    }
}
