/*
 * Whenever this object touches a collider tagged "Clouds", it logs the contact and calls
 * CharacterMovement's HasLanded.
 */
using UnityEngine;

public class OnCloudCollision : MonoBehaviour {

    public void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("Collision: " + col.collider.name);
        if (col.collider.tag == "Clouds")
        {
            CharacterMovement._instance.HasLanded();
            Debug.Log("Has Landed");
        }
    }

}
