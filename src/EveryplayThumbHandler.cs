/*
 * Keeps thumbnail and label references; its error callback ignores the error.
 */
using UnityEngine;

public class EveryplayThumbHandler : MonoBehaviour {
	public static EveryplayThumbHandler _instance = null;
	public UITexture thumbnail;
	public UILabel label;
	
	public void ThumbailError(string error){
	}
}
