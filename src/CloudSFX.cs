/*
 * Returns a random cloud clip or end-of-game clip through the static instance that Awake sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudSFX : MonoBehaviour
{
    public static CloudSFX _instance;

    public List<AudioClip> cloudClips;
    public List<AudioClip> endGameNoises;

    void Awake()
    {
        _instance = this;
    }

	public  static AudioClip GetCloudSFX() {
		// Lerp followed by rounding gives the first and last clips half the chance of the middle
		// ones. For example, with 3 clips, values below 0.25 pick 0 and values above 0.75 pick 2.
		int i = Mathf.RoundToInt(Mathf.Lerp(0, _instance.cloudClips.Count - 1, Random.value));
		
		return _instance.cloudClips[i];
	}
	
	public static AudioClip GetEndClip() {
		int i = Mathf.RoundToInt(Mathf.Lerp(0, _instance.endGameNoises.Count - 1, Random.value));
		
		return _instance.endGameNoises[i];
	}
}
