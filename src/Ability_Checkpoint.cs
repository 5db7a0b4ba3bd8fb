/*
 * A checkpoint button that offers to start from the saved sub-stage. It hides unless the saved
 * stage matches LevelManager.startingStage and a sub-stage above zero exists outside endless mode.
 */
using UnityEngine;

public class Ability_Checkpoint : AbilityButton {
	public static Ability_Checkpoint _instance;

	public UILabel subStageNumber;
	public int subStageNo;

	protected override void PostAwake(){
		_instance = this;

		subStageNo = PPExt.GetPlayerPrefInt ("LOCATION_SUBSTAGE", 0);

		if (PPExt.GetPlayerPrefInt("LOCATION_CURRENTSTAGE", 0) != LevelManager.startingStage) {
			HideButton ();
		}

		if (subStageNo > 0 && !LevelManager.isEndlessMode) {
			subStageNumber.text = subStageNo.ToString ();
		} else {
			HideButton ();		
		}
	}

	public override void AbilityActivated(){
		// Both copies are set here and cleared to 0 on deactivation, so they always agree.
		LevelManager.startingSubStage = subStageNo;
		Character.startingSubStage = subStageNo;
	}

	public override void AbilityDeactivated(){
		LevelManager.startingSubStage = 0;
		Character.startingSubStage = 0;
	}

	public override void StageStarted ()
	{
		base.StageStarted ();
		// Once used at stage start, the token's button is hidden for the rest of the run.
		if (isActivated) {
			AchievementController.SubmitAchievementFromString("Token_Checkpoint", 1.0);

			HideButton();
		}
	}
}
