using UnityEngine;
using System.Collections;

public class Tutorial_6_DashDown : MonoBehaviour {

    public UIButton dashDownButton;

    void Start() {
        CharacterMovement._instance.SetMovementData(8, 350, 1);
        dashDownButton = GameObject.Find("Button_DashDown").GetComponentInChildren<UIButton>();
        // Dash down stays disabled until the first jump, so it is only used in mid-air.
        dashDownButton.isEnabled = false;
    }

    void Update() {
        if(Input.GetMouseButtonDown(0)) {
            // Unless this object is gone within three seconds of the jump, the segment reloads.
            StartCoroutine(CheckForBug());
            CharacterMovement._instance.Jump();
            dashDownButton.isEnabled = true;
            enabled = false;
        }
    }

    /// <summary>
    /// Works around an intermittent issue when dashing down in the tutorial
    /// by resetting the segment after three seconds.
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckForBug() {
        yield return new WaitForSeconds(3);
        TutorialLevelManager.ResetSegment();
    }
}
