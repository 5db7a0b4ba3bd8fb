/*
 * Sets this segment's movement values, then jumps on the first tap and stops listening.
 */
using UnityEngine;

public class Tutorial_1_BasicJumping : MonoBehaviour {
    void Start() {
        CharacterMovement._instance.SetMovementData(10, 300, 1);
    }

	void Update() {
        if (Input.GetMouseButtonDown(0)) {
			CharacterMovement._instance.Jump();
            enabled = false;
		}
	}
}
