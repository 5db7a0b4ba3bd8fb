/*
 * Refreshes the level-select buttons from saved progress, in list order. For each stage entry it
 * counts medals from the saved score against that stage's gates, flags the rainbow, and unlocks or
 * locks the main button. It also locks sub-stage buttons around the placed checkpoint and moves
 * the marker there. Entry order must match the medal keys, rainbowPP and setup.stages.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class UIStages {
	public string stageIdentifier;
	public GameObject mainStage;
	public List<LevelSubButton> stages;
}

public class UILogic_LevelSelect : MonoBehaviour
{
	public static UILogic_LevelSelect _instance;

	private int currentStage;
	private int checkpointSubStage;
	public List<UIStages> stageButtons;
	public UI2DSprite checkpointSprite;

	public StageSetup setup;

	public List<string> rainbowPP;

	void Awake(){
		_instance = this;
	}

	void Start(){
		ManageStageButtons();
	}

	public void ManageStageButtons(){
		currentStage = CheckpointManager.GetUnlockedStages();
		checkpointSubStage = CheckpointManager.GetPlacedCheckpointLocation();
		checkpointSprite.enabled = false;
		int loopCounter = 0;
		foreach(UIStages stages in stageButtons){
			int medalsUnlocked = 0;

			// Only the first five entries have a medal key; any later entry keeps a score of 0.
			switch(loopCounter){
				case 0:
					medalsUnlocked = PPExt.GetPlayerPrefInt("MEDAL_CITY_PROGRESS");
					break;
				case 1:
					medalsUnlocked = PPExt.GetPlayerPrefInt("MEDAL_COAST_PROGRESS");
					break;
				case 2:
					medalsUnlocked = PPExt.GetPlayerPrefInt("MEDAL_ROBOT_PROGRESS");
					break;
				case 3:
					medalsUnlocked = PPExt.GetPlayerPrefInt("MEDAL_FOREST_PROGRESS");
					break;
				case 4:
					medalsUnlocked = PPExt.GetPlayerPrefInt("MEDAL_ETHER_PROGRESS");
					break;
			}

			// This checks the highest gate first and passes the number of gates beaten; below every
			// gate the count stays 0. A score of exactly a gate value does not pass it.
			for(int i = 2; i >= 0; i--){
				// Example: with gates 500, 1000 and 2000 and a saved 1500, i = 1 passes first and
				// sets two medals.
				if(medalsUnlocked > setup.stages[loopCounter].scoreGates[i]){
					stages.mainStage.GetComponentInChildren<StageButton>().SetMedalsUnlocked(i + 1);
					Debug.Log("Stage: " + stages.stageIdentifier + " Medals: " + (i + 1) + " Level Score: " + medalsUnlocked);
					break;
				}
			}

			//Set up Rainbow Button
			if(PPExt.GetPlayerPrefInt(rainbowPP[loopCounter]) >= 1){
				stages.mainStage.GetComponentInChildren<StageButton>().SetRainbowUnlocked(true);
			}

			// Entries up to and including the unlocked index are open, so currentStage 2 opens
			// entries 0 to 2.
			bool isUnlocked = loopCounter <= currentStage;

			StageButton selected = stages.mainStage.GetComponentInChildren<StageButton>();
			selected.Setup(loopCounter, isUnlocked);
			// A refresh shows the stage a fresh start selects on the play panel.
			if(selected.startsSelected){
				selected.OnClicked();
			}

			int subLoopCounter = 0;

			//Checkpoint Logic
			foreach(LevelSubButton button in stages.stages){
				// Sub-stages of passed stages are all open, and those of locked stages are all
				// locked. In the frontier stage, sub-stages up to the checkpoint are open and the
				// last of them gets the marker; checkpoint 2 opens the first two and marks the
				// second.
				if(loopCounter < currentStage){
					button.SetIsLocked(false, false);
				}else{

					if(!isUnlocked){
						button.SetIsLocked(true, false);

					}else{

						if(subLoopCounter + 1 <= checkpointSubStage){
							if(subLoopCounter + 1 == checkpointSubStage){
								button.SetIsLocked(false, true);
								checkpointSprite.enabled = true;

								checkpointSprite.transform.position = button.transform.position;
								// Parenting the marker to the button keeps it attached when the
								// button moves.
								checkpointSprite.transform.parent = button.transform;
							}else{
								button.SetIsLocked(false, false);
							}
							
						}else{
							button.SetIsLocked(true, false);
						}

						subLoopCounter++;
					}

				}
			}

			loopCounter++;
		}
	}
}
