/*
 * Shows a random localized tip and replays the label's tween. The tips list is used only for its
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipManager : MonoBehaviour {
	public static TipManager _instance;
	public List<string> tips;
	public UILabel tipLabel;

	private int currentTip;

	void Awake () {
		_instance = this;

		GetNewTip ();
	}

	public void GetNewTip(){
		int current = currentTip;

		// currentTip starts at 0, so the first tip is never Tip_0 unless one tip or fewer exist.
		while (current == currentTip && tips.Count > 1) {
			current = Random.Range (0, tips.Count);
		}

		tipLabel.text = Localization.Get ("Tip_" + current.ToString ());

		tipLabel.GetComponent<UIPlayTween> ().resetOnPlay = true;
		tipLabel.GetComponent<UIPlayTween> ().Play (true);

		currentTip = current;
	}
}
