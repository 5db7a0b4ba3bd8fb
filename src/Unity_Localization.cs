/*
 * On start, sets a sibling UI Text to the localized string for the key; an empty or null key
 * leaves the text as it is.
 */
using UnityEngine;

public class Unity_Localization : MonoBehaviour {

	public string localization_lbl;

	void Start(){
		if(localization_lbl == string.Empty || localization_lbl == null)
			return;

		if(GetComponent<UnityEngine.UI.Text>()){
			GetComponent<UnityEngine.UI.Text>().text = Localization.Get(localization_lbl);
			return;
		}
	}
}
