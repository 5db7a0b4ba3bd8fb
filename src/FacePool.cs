/*
 * Asset holding the eye and mouth sprite lists that FaceBank draws from.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FaceSprites{
	public List<Sprite> eyes;
	public List<Sprite> mouths;
}

public class FacePool : ScriptableObject {
	public FaceSprites faceSprites;
}
