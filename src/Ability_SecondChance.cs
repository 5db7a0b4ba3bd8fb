/*
 * While active, ActivateSecondChance is subscribed to AbilityManager.StageStarted, so each stage
 * start grants Character.hasSecondChance. At stage end, if that chance was used up, the button
 * drops its active state, unsubscribes and resets its colour.
 */
using UnityEngine;

public class Ability_SecondChance : AbilityButton {
	public static Ability_SecondChance _instance;

	protected override void PostAwake(){
		_instance = this;
		base.PostAwake ();
	}

	public override void AbilityActivated(){
		base.AbilityActivated ();
		AbilityManager.StageStarted += ActivateSecondChance;
	}
	public override void AbilityDeactivated(){
		base.AbilityDeactivated ();
		AbilityManager.StageStarted -= ActivateSecondChance;
	}

	public override void PostSelected (bool isActive)
	{

	}

	public void ActivateSecondChance(){
		Character.hasSecondChance = true;
	}

	public override void StageFinished(){
		if (!Character.hasSecondChance) {
			isActivated = false;
			AbilityManager.StageStarted -= ActivateSecondChance;
			button.defaultColor = Color.white;
		}
	}

	public override void StageStarted ()
	{
		base.StageStarted();
		if (isActivated) {
			AchievementController.SubmitAchievementFromString("Token_SecondChance", 1.0);
		}
		// This runs whether or not the ability is active, so the icon is also hidden when it is
		// off.
		UILogic._instance.ShowSecondChanceIcon (isActivated);
	}
}
