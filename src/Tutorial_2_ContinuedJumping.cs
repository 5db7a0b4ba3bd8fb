/*
 * Sets this segment's movement values and jumps on every tap.
 */
using UnityEngine;

public class Tutorial_2_ContinuedJumping : MonoBehaviour {
    void Start() {
        CharacterMovement._instance.SetMovementData(9, 500, 2);
    }

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			CharacterMovement._instance.Jump();
		}
	}
}
