/*
 * Rolls and spawns random pickups from three object pools, shows score pop-ups and disables
 * pickups between runs. It also credits crystals to the Play Games event and the Unibiller
 * balance.
 */
using UnityEngine;
using GooglePlayGames;

public class PickupManager : MonoBehaviour {
	public static PickupManager _instance;

	public ObjectPooler pickup_rainbow;
	public ObjectPooler pickup_crystalShard;
	public ObjectPooler pickup_crystal_whole;
	public ObjectPooler pickupNumberPool;

	/// <summary>
	/// These are percent weights summing to 100, laid out in order: nothing, rainbow, shard,
	/// crystal.
	/// </summary>
	public static float chance_nothing = 20f;
	public static float chance_rainbow = 55f;
	public static float chance_shard = 23f;
	public static float chance_crystal = 2f;

	void Awake(){
		_instance = this;
	}

	public static GameObject GetPickup(){
		//Randomly Generates and gets the correct item
		float pickupRoll = Random.value * 100;
		GameObject pickup = null;

		int pickupIndex = 0;

		// Each threshold passed adds one. A roll of 80 is above 20 and 75 but not 98, so index 2
		// gives a shard. A roll at or below 20 returns null.
		if (pickupRoll > chance_nothing){
			pickupIndex ++;
		}

		if (pickupRoll > (chance_nothing + chance_rainbow)){
			pickupIndex ++;
		}

		if (pickupRoll > (chance_nothing + chance_rainbow + chance_shard )){
			pickupIndex ++;
		}

		switch (pickupIndex){
			case 0:
				break;
			case 1:
				pickup = _instance.pickup_rainbow.GetPooledInstance();
				break;
			case 2:
				pickup = _instance.pickup_crystalShard.GetPooledInstance();
				break;
			case 3:
				pickup = _instance.pickup_crystal_whole.GetPooledInstance();
				break;
		}

		return pickup;
	}

	public static void CreatePopUpNumber(int value, Vector2 pos){
		// Pop-ups come from a pool, so the instance may be reused and must be reset by the pool.
		GameObject popupObj = _instance.pickupNumberPool.GetPooledInstance ();
		PopUpNumber popup = popupObj.GetComponent<PopUpNumber> ();
		popup.ShowText ("+" + value.ToString (), pos);
	}

	public static void DisableAllPickups(){
		_instance.pickup_rainbow.DisableAllPooledObjects ();
		_instance.pickup_crystalShard.DisableAllPooledObjects ();
		_instance.pickup_crystal_whole.DisableAllPooledObjects ();
	}

	public static void CreditCrystals(uint crystalAmount){
		GooglePlayGames.PlayGamesPlatform.Instance.Events.IncrementEvent("YOUR_PLAY_GAMES_EVENT_ID", crystalAmount);

		Unibiller.CreditBalance ("Cloud Crystals", crystalAmount);
	}
}
