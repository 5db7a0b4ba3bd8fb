/*
 * Holds the scene's ability buttons and three static events that ability scripts subscribe to.
 * ToggleAbility flips the shared isActivated flag and then raises doAbility. StageHasStarted
 * raises StageStarted and then tells every button. Loading a level clears all three events.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbilityManager : MonoBehaviour {
	public static AbilityManager _instance = null;
		
	public List<AbilityButton> abilityButtons;

	public static bool isActivated;

	public UIGrid abilityButtonGrid;

	public delegate void DoAbility();
	public static event DoAbility doAbility;
	public static event DoAbility StageStarted;
	public static event DoAbility StageFinished;

	void Awake(){
		_instance = this;
	}

	public void ToggleAbility(){
		isActivated = !isActivated;
		if (doAbility != null) {
			doAbility();
		}
	}

	void OnLevelWasLoaded(int level){
		// Static events outlive the scene, so handlers from the previous level's objects are
		// dropped here.
		doAbility = null;
		StageStarted = null;
		StageFinished = null;
	}

	public static void StageHasStarted(){
		LockAbilities ();

		foreach (var button in _instance.abilityButtons) {
			button.StageStarted ();
		}
	}

	public static void StageCompleted(){
		// These are fixed indices: button 0 is hidden and button 2 is told the stage finished, so
		// the list needs at least three entries.
		_instance.abilityButtons [0].HideButton ();

		_instance.abilityButtons [2].StageFinished ();

		_instance.abilityButtonGrid.Reposition ();
	}

	public static void LockAbilities(){
		if (StageStarted != null) {
			StageStarted ();
		}
	}

	public static void DeactivateAbilities(){
		if (doAbility != null) {
			doAbility ();
		}

		isActivated = false;
	}
}
