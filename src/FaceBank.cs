using UnityEngine;

public class FaceBank : MonoBehaviour {
	public static FaceBank _instance;
	public FacePool facePool;

	void Awake(){
		_instance = this;
	}


	/// <summary>
	/// Lerp with Random.value returns Count only when the value is exactly 1, which would index
	/// past the end. An empty list always throws.
	/// </summary>
	public static Sprite GetRandomEyes(){
		return _instance.facePool.faceSprites.eyes[(int)Mathf.Lerp(0f, _instance.facePool.faceSprites.eyes.Count, Random.value)];
	}

	public static Sprite GetRandomMouth (){
		return _instance.facePool.faceSprites.mouths [(int)Mathf.Lerp(0f, _instance.facePool.faceSprites.mouths.Count, Random.value)];
	}
}
