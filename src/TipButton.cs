/*
 * UI handler that asks TipManager to show a different tip.
 */
using UnityEngine;

public class TipButton : MonoBehaviour {

	public void NewTip(){
		TipManager._instance.GetNewTip ();
	}
}
