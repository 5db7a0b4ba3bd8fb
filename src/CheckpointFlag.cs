/*
 * A checkpoint flag icon; FlagReached plays its UIPlayTween forward.
 */
using UnityEngine;

public class CheckpointFlag : MonoBehaviour {
	public UIPlayTween tweener;

	void Awake () {
		tweener = GetComponent<UIPlayTween> ();
	}

	public void Reset(){
	}

	public void FlagReached(){
		tweener.Play (true);
	}
}
