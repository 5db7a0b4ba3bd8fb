/*
 * Sets movement values with a first argument of 0, then jumps on every tap.
 */
using UnityEngine;

public class Tutorial_4_Landing : MonoBehaviour {
    void Start() {
        CharacterMovement._instance.SetMovementData(0, 700, 2);
    }

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            CharacterMovement._instance.Jump();
        }
    }
}
