/*
 * Shows an alert dialog whose title and text are looked up from the two localization keys.
 */
using UnityEngine;

public class Tutorial_ToolTip : MonoBehaviour {

    public string local_title_key;
    public string local_desc_key;

    public void ShowToolTip() {
        DialogLogic._instance.SetupDialog(Localization.Get(local_title_key), Localization.Get(local_desc_key), DialogType.ALERT);
    }
}
