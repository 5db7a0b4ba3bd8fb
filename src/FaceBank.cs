/*
 * Hands out random eye and mouth sprites from the FacePool asset, through the instance set in
 * Awake.
 */
using UnityEngine;

public class FaceBank : MonoBehaviour {
	public static FaceBank _instance;
	public FacePool facePool;

	void Awake(){
		_instance = this;
	}


	/// <summary>
	/// An empty list always throws.
	/// </summary>
	public static Sprite GetRandomEyes(){
		return _instance.facePool.faceSprites.eyes[Random.Range(0, _instance.facePool.faceSprites.eyes.Count)];
	}

	/// <summary>
	/// An integer Random.Range excludes its upper bound, so the index always falls inside the list.
	/// </summary>
	public static Sprite GetRandomMouth (){
		return _instance.facePool.faceSprites.mouths [Random.Range(0, _instance.facePool.faceSprites.mouths.Count)];
	}
}
