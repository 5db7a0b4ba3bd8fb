/*
 * After the base effects, credits its score and sound to the character.
 */
using UnityEngine;

public class Pickup_Rainbow : Base_Pickup {

	public override void DoPickup (){
		base.DoPickup ();

		Character._instance.RainbowCollected (scoreValue, sfxClip);
	}
}
