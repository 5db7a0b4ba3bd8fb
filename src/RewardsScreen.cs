/*
 * Plays the end-of-stage rewards sequence. Shard and rainbow bars fill from saved leftovers plus
 * this run's pickups, and each full bar raises the shown crystal bonus or unlocks a random
 * cosmetic; earned medals are then lit. SetData loads the run's counts before
 * ActivateRewardsScreen resets the view and starts PopRewards. Static helpers bank this run's
 * shards and rainbows as saved remainders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable()]
public class CollectableContainer{
	public string identifier;
	public ObjectPooler collectablePool;
	public UIGrid grid;
	public Transform spawnPoint;
	public UILabel collectedAmount;
	public int amountCollected;
	public AudioClip popClip;
	public UILabel nextReward;
	public int amountNeeded;
	public UIProgressBar progressBar;
}

public class RewardsScreen : MonoBehaviour
{
	public static RewardsScreen _instance;
	public AudioSource _audio;
	int crystalsGathered;
	int rainbowsGathered;
	/// <summary>
	/// Index 0 is read as shards and index 1 as rainbows, so SetData and PopRewards need at least
	/// two entries.
	/// </summary>
	public List<CollectableContainer> collectableSetup;
	public AudioClip medalClip;
	public static EndGameData data;
	public ParticleSystem particles;
	public ParticleSystem finalParticles;
	public AudioClip successClip;
	public UILabel crystalLabel;

	[Header("Adventure Mode")]
	public GameObject adventureObject;
	private float incrementDelay = 0.1f;
	private float itemDelay = 0.5f;
	public UI2DSprite[] medalSprites;

	[Header("Endless Mode")]
	public GameObject endlessObject;
	public UILabel endlessScore;

	public Stages currentStage;

	/// <summary>
	/// Set once a sequence finishes; after that, replays give no bonus or cosmetic until
	/// ResetGivenRewards clears it.
	/// </summary>
	bool hasGivenRewards = false;

	public UIButton skipButton;
	private GameObject newObj;

	private int crystalMultiplier;

	void Awake(){
		_instance = this;
	}

	// Use this for initialization
	void Start () {

	}

	public void ResetGivenRewards(){
		hasGivenRewards = false;
	}

	public static void SetData(EndGameData newData){
		data = newData;

		// After a completed game the counts come from the end data; otherwise they come from the
		// character's live counters.
		if(GameController.gameComplete){
			_instance.collectableSetup[0].amountCollected = data.shardsCollected;
			_instance.collectableSetup[1].amountCollected = data.rainbowsCollected;
		}else{
			_instance.collectableSetup[0].amountCollected = Character.noShards;
			_instance.collectableSetup[1].amountCollected = Character.noRainbows;
		}
	}

	IEnumerator PopRewards(){
		_audio.volume = Jukebox.GetSFXVolume();

		// Progress saved before this run, read before any wait since the run is banked meanwhile,
		// so the bars start where the last run left off.
		int[] collectedPickups = {PPExt.GetPlayerPrefInt("REMAINING_SHARDS"), PPExt.GetPlayerPrefInt("REMAINING_RAINSBOW")};

		while(DialogLogic.isShowing){
			yield return null;
		}

		if(LevelManager.isEndlessMode || !GameController.stageComplete){
			endlessScore.text = Localization.Get("score").Replace("%score", Character.GetTotalScore().ToString());
		}

		// Bars start at the saved fraction; for example, 10 saved shards with amountNeeded 15
		// gives about 0.67.
		collectableSetup[0].progressBar.value = ((float)collectedPickups[0] / collectableSetup[0].amountNeeded);
		collectableSetup[1].progressBar.value = ((float)collectedPickups[1] / collectableSetup[1].amountNeeded);

		int col = 0;

		while(col < 2){
			CollectableContainer cont = collectableSetup[col];

			// Each pickup adds one. When the bar reaches exactly 1, the reward is given, open
			// dialogs are waited out, and the bar and count wrap to 0. Example: with 10 saved, 7
			// collected and 15 needed, the fifth pickup fills the bar and the last two leave 2/15.
			for(int i = 0; i < collectableSetup[col].amountCollected; i++){
				collectedPickups[col]++;

				cont.progressBar.value = ((float)collectedPickups[col] / collectableSetup[col].amountNeeded);
				
				if(cont.progressBar.value == 1){
					if(col == 0 && !hasGivenRewards){
						UpdateCrystalAmount();
					}

					if(col == 1 && !hasGivenRewards){
						CosmeticManager.UnlockRandomCosmetic();
					}

					while(DialogLogic.isShowing){
						yield return null;
					}

					Debug.Log("Bar Filled");
					cont.progressBar.value = 0;
					collectedPickups[col] = 0;	
				}

				collectableSetup[col].collectedAmount.text = "x " + (i + 1);
				collectableSetup[col].collectedAmount.GetComponent<UIPlayTween>().Play(true);

				_audio.PlayOneShot(collectableSetup[col].popClip);
				// Each pickup waits 1/amountCollected seconds, so each kind counts up in about one
				// second whatever its total.
				yield return new WaitForSeconds((1f / collectableSetup[col].amountCollected));
			}

			yield return new WaitForSeconds(itemDelay);
			col++;
		}

		hasGivenRewards = true;

		Debug.Log("Score: " + Character.GetStageScore());

		// Only a completed story stage lights medals: one for each of the three gates the stage
		// score strictly exceeds, plus the fourth when the run began at sub-stage 0.
		if(!LevelManager.isEndlessMode && GameController.stageComplete){
			for(int i = 0; i < 3; i++){
				if(currentStage.scoreGates[i] < Character.GetStageScore()){
					yield return new WaitForSeconds(itemDelay);
					medalSprites[i].color = Color.white;
					medalSprites[i].GetComponent<TweenScale>().enabled = true;
					MoveAndPlayParticles(medalSprites[i].transform.position);
					_audio.PlayOneShot(medalClip);
				}
			}

			if(Character.startingSubStage == 0){
				yield return new WaitForSeconds(itemDelay);
				medalSprites[3].color = Color.white;
				medalSprites[3].GetComponent<TweenScale>().enabled = true;
				MoveAndPlayParticles(medalSprites[3].transform.position);
				_audio.PlayOneShot(medalClip);
			}
		}

		_audio.PlayOneShot(successClip);
		finalParticles.Play();
		skipButton.isEnabled = true;
	}

	void Skip(){
		StopAllCoroutines();
	}

	void MoveAndPlayParticles(Vector2 pos){
		particles.transform.position = pos;
		particles.Emit(20);
	}

	void PlayParticles(){
		particles.transform.position = newObj.transform.position;
		particles.Emit(20);
	}

	public void ActivateRewardsScreen(){
		Reset();
		StartCoroutine(PopRewards());
	}

	/// <summary>
	/// Stops any running sequence and empties the counters, medals and crystal bonus;
	/// hasGivenRewards is left as it is.
	/// </summary>
	public void Reset(){
		StopAllCoroutines();

		foreach(CollectableContainer container in collectableSetup){
			container.collectablePool.DisableAllPooledObjects();
			container.collectedAmount.text = "x 0";
		}

		foreach(UI2DSprite sprite in medalSprites){
			sprite.GetComponent<TweenScale>().enabled = false;
			sprite.color = Color.grey;
		}

		crystalLabel.text = "+ 0";
		crystalMultiplier = 0;
	}

	public void UpdateCrystalAmount(){
		crystalMultiplier++;
		// Each filled shard bar adds 5 to the shown bonus, so three fills show "+ 15".
		crystalLabel.text = "+ " + (crystalMultiplier * 5);
	}

	/// <summary>
	/// Credits 5 crystals per 15 shards from this run plus saved leftovers, then saves the
	/// remainder. Example: 10 saved plus 22 collected is 32; 32/15 = 2 credits 10 crystals, and 32
	/// % 15 = 2 is saved.
	/// </summary>
	public static void UpdateShardsCollected(){
		int amountPickup = 15;
		int rewardAmount = 5;

		int totalShards = Character.noShards + PPExt.GetPlayerPrefInt("REMAINING_SHARDS");
		int newPickupAmount = totalShards / amountPickup * rewardAmount;

		Unibiller.CreditBalance("Cloud Crystals", newPickupAmount);

		//Logic to save the amount to the pickupAmount;

		int remainingPickups = (totalShards % amountPickup);

		Debug.Log("Remaining Shards: " + remainingPickups);

		PPExt.SetPlayerPrefInt("REMAINING_SHARDS", remainingPickups);
	}

	/// <summary>
	/// Saves this run's rainbows plus the saved leftovers, modulo 50; for example, 30 saved and 45
	/// collected leave 25.
	/// </summary>
	public static void UpdateRainbowsCollected(){
		int amountPickup = 50;

		int newPickupAmount = Mathf.FloorToInt(Character.noRainbows / amountPickup);

		//Logic to save the amount to the pickupAmount;
		int remainingPickups = ((Character.noRainbows + PPExt.GetPlayerPrefInt("REMAINING_RAINSBOW")) % amountPickup);

		PPExt.SetPlayerPrefInt("REMAINING_RAINSBOW", remainingPickups);

		Debug.Log("Remaining Rainbows: " + remainingPickups);
	}
}
