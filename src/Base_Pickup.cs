using UnityEngine;

public class Base_Pickup : Base_Entity {
	public AudioClip sfxClip;
	public int scoreValue = 10;									//The amount of score gained from picking up this item (Default 10 per ability)

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == "Player") {
			// Applies the pickup before deactivating the object, because deactivating would return
			// it to the pool.
			DoPickup();

			gameObject.SetActive(false);
		}
	}

	public virtual void DoPickup(){
		PickupManager.CreatePopUpNumber (scoreValue, transform.position);
		ParticleLibrary.EmitPickup (transform.position);
	}

	public override void DoReset ()
	{
		base.DoReset();

		// Puts the object back at origin and unit scale so a reused instance doesn't carry over
		// the last placement.
		transform.localScale = Vector2.one;
		transform.position = Vector2.zero;
	}
}
