/*
 * Stores checkpoint progress, checkpoint tokens and intro flags in player prefs through PPExt, and
 * animates the row of flag icons. LOCATION_CURRENTSTAGE holds the furthest saved stage and
 * LOCATION_SUBSTAGE the sub-stage within it. PlaceCheckpointLocation only moves them forward. The
 * flag methods take a 1-based sub-stage and use the instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckpointManager : MonoBehaviour {
	public static CheckpointManager _instance;

	public ParticleSystem sparkle_system;
	public List<CheckpointFlag> flags;

	void Awake(){
		_instance = this;
	}

	public static void SaveStageCheckpoint(){
		PlaceCheckpointLocation (LevelManager.startingStage, Character.currentSubStage);
	}

	public static void PlaceCheckpointLocation(int currentStage, int subStageID){
		// For a stage at or below the saved one, only a later sub-stage of the saved stage is stored.
		if (currentStage <= GetUnlockedStages ()){
			if (currentStage == GetUnlockedStages () && subStageID > GetPlacedCheckpointLocation ()) {
				PPExt.SetPlayerPrefInt("LOCATION_SUBSTAGE", subStageID);
			}
			return;
		}

		// A later stage replaces both values even if the sub-stage is smaller. For example, a save
		// of stage 2, sub-stage 4 called with (3, 1) becomes stage 3, sub-stage 1, while (2, 3)
		// leaves it unchanged.
		if(currentStage != GetUnlockedStages())
			PPExt.SetPlayerPrefInt("LOCATION_CURRENTSTAGE", currentStage);
		PPExt.SetPlayerPrefInt ("LOCATION_SUBSTAGE", subStageID);

		Debug.Log ("CHECKPOINT: Placed at: Stage: " + currentStage.ToString () + "/Sub-Stage: " + subStageID);
	}

	/// <summary>
	/// Rewinds and disables every tween under each flag and blacks out its sprite, undoing
	/// FlagReached.
	/// </summary>
	public static void ResetCheckpointIcons(){
		foreach (var f in _instance.flags) {
			//Tell tween's to reset
			UITweener[] otherTweeners = f.GetComponentsInChildren<UITweener> ();
			foreach (var t in otherTweeners) {
				t.ResetToBeginning ();
				t.enabled = false;
			}
			f.GetComponent<UI2DSprite>().color = Color.black;
		}
	}

	public static int GetPlacedCheckpointLocation(){
		return PPExt.GetPlayerPrefInt ("LOCATION_SUBSTAGE", 0);
	}

	/// <summary>
	/// Reads the same key as GetPlacedCheckpointLocation.
	/// </summary>
	public static int GetUnlockedSubStage(){
		return PPExt.GetPlayerPrefInt("LOCATION_SUBSTAGE", 0);
	}

	/// <summary>
	/// Spends one token if any remain; at zero or below it returns false and changes nothing.
	/// </summary>
	public static bool UseCheckpoint(){
		int noTokens = GetNoCheckpointTokens ();

		if (noTokens > 0) {			
			SetNoCheckpointTokens(noTokens - 1);
			return true;
		} else {
			return false;
		}
	}

	public static int GetNoCheckpointTokens(){
		return PPExt.GetPlayerPrefInt ("TOKEN_CHECKPOINTS", 0);
	}

	public static void SetNoCheckpointTokens(int value){
		PPExt.SetPlayerPrefInt ("TOKEN_CHECKPOINTS", value);
	}

	public static int GetUnlockedStages(){
		return PPExt.GetPlayerPrefInt ("LOCATION_CURRENTSTAGE", 0);
	}

	/// <summary>
	/// Clears checkpoint progress and the tutorial and cinematic flags; the token count is left
	/// untouched.
	/// </summary>
	public static void ResetProgress(){
		Debug.Log ("Progress Reset");
		PPExt.SetPlayerPrefInt ("LOCATION_SUBSTAGE", 0);
		PPExt.SetPlayerPrefInt("LOCATION_CURRENTSTAGE", 0);
		PPExt.SetPlayerPrefInt ("HAS_PLAYED_TUTORIAL", 0);
		PPExt.SetPlayerPrefInt ("PLAYED_CINEMATIC_INTRO", 0);
		PPExt.SetPlayerPrefInt ("PLAYED_CINEMATIC_OUTRO", 0);
	}

	public static void DoTweenEffect(int substage){
		// substage counts from 1, so substage 1 animates flags[0] and 0 is out of range.
		_instance.flags [substage - 1].FlagReached ();
	}

	public static void DoParticles(int substage){
		// Moves the shared sparkle system onto the reached flag before emitting the burst there.
		_instance.sparkle_system.transform.position = _instance.flags [substage - 1].transform.position;
		_instance.sparkle_system.Emit (20);
	}
}
