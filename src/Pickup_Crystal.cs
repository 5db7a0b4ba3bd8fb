using UnityEngine;

public class Pickup_Crystal : Base_Pickup {
	/// <summary>
	/// Whole crystals add to the crystal count, while shards score their own scoreValue.
	/// </summary>
	public bool isFullCrystal;			//If this is a full crystal, contributes ONE crystal towards total, otherwise, this is just a shard contribution

	public override void DoPickup (){
		base.DoPickup ();

		if (isFullCrystal) {
			Character._instance.CrystalCollected (1);
		} else {
			Character._instance.ShardCollected (scoreValue, sfxClip);
		}
	}
}
