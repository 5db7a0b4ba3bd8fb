/*
 * When the player's collider enters this trigger, reports the segment as passed if this is a goal,
 * and as failed otherwise.
 */
using UnityEngine;

public class Tutorial_Trigger : MonoBehaviour {

    public bool isGoal;

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.tag == "Player") {
            if (isGoal) {
                 TutorialLevelManager.SegmentPassed();
            } else {
                TutorialLevelManager.SegmentFailed();
            }
        }
    }
}
