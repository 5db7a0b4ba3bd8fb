/*
 * While active, ToggleTime is hooked into AbilityManager.doAbility, so each ability toggle calls
 * GameController.ModifyTime, and a separate time button is shown. Deselecting hides that button
 * and resets time. Starting a stage shows or hides the character's ability bar to match.
 */
using UnityEngine;

public class Ability_Slowtime : AbilityButton {
	public static Ability_Slowtime _instance;
	public GameObject timeButton;

	protected override void PostAwake ()
	{
		_instance = this;

		timeButton.SetActive (false);
	}

	public override void AbilityActivated(){
		AbilityManager.doAbility += ToggleTime;
		AbilityManager.StageStarted += LockButton;
	}

	public override void AbilityDeactivated(){
		AbilityManager.doAbility -= ToggleTime;
		AbilityManager.StageStarted -= LockButton;
	}

	public void ToggleTime(){
		GameController.ModifyTime ();
	}

	public override void PostSelected (bool isActive)
	{
		if (!isActive) {
			timeButton.SetActive(false);
			GameController.ResetTime();
		} else {
			timeButton.SetActive (true);
		}
	}

	public override void HideButton ()
	{
		// This hides the button's parent object rather than the button itself.
		button.transform.parent.gameObject.SetActive (false);
	}

	public override void StageStarted ()
	{
		base.StageStarted ();
		if (isActivated) {
			Character._instance.ShowAbilityBar (true);
			AchievementController.SubmitAchievementFromString("Token_SlowTime", 1.0);
		} else {
			Character._instance.ShowAbilityBar (false);
		}
	}
}
