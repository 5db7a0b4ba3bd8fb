/*
 * Plays a stage's soundscape from one AudioSource. StageStarted loops the stage's ambience on it
 * and starts a coroutine that keeps playing random clips over it. StageComplete stops both.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the current stage's soundscape while a stage runs: its ambience on a loop and, every few
/// seconds, one of its clips.
/// </summary>
public class SoundscapeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static methods use it, so Awake must run before them.
    /// </summary>
    public static SoundscapeManager _instance;

    public AudioSource ambienceSource;
    public float minClipDelay = 4f;
    public float maxClipDelay = 10f;

    void Awake()
    {
        _instance = this;

        if (!ambienceSource)
            ambienceSource = GetComponent<AudioSource>();
    }

    public static void StageStarted()
    {
        Soundscape soundscape = LevelManager.currentStageArt.soundscape;

        // Ends the previous stage's clip loop, so two loops never run at once.
        _instance.StopAllCoroutines();
        _instance.ambienceSource.clip = soundscape.loopingAmbience;
        _instance.ambienceSource.loop = true;
        _instance.ambienceSource.volume = Jukebox.GetSFXVolume();
        _instance.ambienceSource.Play();
        _instance.StartCoroutine(_instance.PlayRandomClips(soundscape));

        Debug.Log("Soundscape started: " + LevelManager.currentStage.stageName);
    }

    public static void StageComplete()
    {
        _instance.StopAllCoroutines();
        _instance.ambienceSource.Stop();

        Debug.Log("Soundscape stopped");
    }

    IEnumerator PlayRandomClips(Soundscape soundscape)
    {
        while (true)
        {
            // Waits a uniform time between the two delays: for example, Random.value 0.5 with 4
            // and 10 gives 7 seconds.
            yield return new WaitForSeconds(Mathf.Lerp(minClipDelay, maxClipDelay, Random.value));

            AudioClip clip = soundscape.GetRandomClip();

            // A missing clip skips this turn; the loop runs until StopAllCoroutines.
            if (clip)
                ambienceSource.PlayOneShot(clip, Jukebox.GetSFXVolume());
        }
    }
}
