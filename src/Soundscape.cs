/*
 * Pairs a looping ambience clip with a list of one-shot clips. GetRandomClip picks uniformly,
 * because Random.Range's int upper bound is exclusive, and returns null for an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable] public class Soundscape
{
    public AudioClip loopingAmbience;
    public List<AudioClip> soundclips;

    public AudioClip GetRandomClip()
    {
        if (soundclips.Count > 0)
        {
            return soundclips[Random.Range(0, soundclips.Count)];
        }
        
        return null;
    }
}
