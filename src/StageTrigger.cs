/*
 * A trigger flagged as a stage start or end by two inspector booleans.
 */
using UnityEngine;

public class StageTrigger : MonoBehaviour {
	public bool isEndStage;
	public bool isStartStage;

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == "Player") {
		}
	}
}
