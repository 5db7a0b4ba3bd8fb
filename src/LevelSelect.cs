/*
 * Fills the level-select detail view for one chosen world: labels, medal and rainbow dimming,
 * story checkpoint flags, and the play and cinematic buttons. It keeps the chosen world ID and
 * mode so OnPlayClicked loads the matching level.
 */
using UnityEngine;
using System.Collections;

public class LevelSelect : MonoBehaviour
{
	public static LevelSelect _instance;

	public UILabel worldName;
	public UILabel worldDesc;
	public UIButton playButton;
	public GameObject cinematicButton;

	public UI2DSprite[] medalSprites;

	public UI2DSprite rainbowSprite;

	[Header("Story Mode")]
	public UILabel highscoreLabel;

	[Header("Endless Mode")]
	public UIGrid flagGrid;
	public UI2DSprite[] flagSprites;
	public UIGrid buttonsGrid;

	public int worldToLoad;

	bool isInfinite;

	void Awake(){
		_instance = this;
	}

	public void DisplayInformation(string world, string desc, string highscore, int unlockedMedals, bool hasUnlockedRainbow, bool hasUnlockedLevel, int cinematicID, int worldID, bool isInfiniteLevel = false){
		worldName.text = world;
		worldDesc.text = desc;
		highscoreLabel.text = "Highscore:\n" + highscore;

		//loop unlocked medals to set medal images
		int loopCounter = 0;
		// Example: with unlockedMedals 2 and four sprites, indices 0 and 1 get alpha 1 and indices
		// 2 and 3 get 0.3.
		foreach(UI2DSprite medalSprite in medalSprites){
			// Medal images are dimmed by default and lit up to the unlocked count.
			medalSprite.alpha = (unlockedMedals > loopCounter) ? 1f : 0.3f;
			loopCounter++;
		}

		rainbowSprite.alpha = hasUnlockedRainbow ? 1f : 0.3f; 

		NGUITools.SetActive(highscoreLabel.gameObject, isInfiniteLevel);
		NGUITools.SetActive(flagGrid.gameObject, !isInfiniteLevel);

		if(!isInfiniteLevel){
			int currentStage = CheckpointManager.GetUnlockedStages();
			int checkpointCounter = CheckpointManager.GetPlacedCheckpointLocation();

			// At the unlocked frontier, every flag is greyed and the first checkpointCounter are
			// whitened; for example, 2 lights flags 0 and 1. Earlier worlds show every flag white
			// and later ones show every flag grey.
			if(currentStage == worldID){
				foreach(UI2DSprite flag in flagSprites) {
					flag.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				for(int i = 0; i < checkpointCounter; i++){
					flagSprites[i].color = Color.white;
				}
			}else if(currentStage > worldID){
				foreach(UI2DSprite flag in flagSprites) {
					flag.color = Color.white;
				}
			}else{
				foreach(UI2DSprite flag in flagSprites) {
					flag.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
			}
		}

		playButton.isEnabled = hasUnlockedLevel;
		// Any non-zero cinematic ID shows the cinematic button, and ID 1 also marks the cinematic
		// as the intro.
		NGUITools.SetActive(cinematicButton, (cinematicID != 0));

		Cinematics.isIntro = (cinematicID == 1);

		worldToLoad = worldID;
		isInfinite = isInfiniteLevel;

		// The reposition waits until the end of the frame, so the grid lays out its children after
		// the SetActive calls above.
		StartCoroutine(EndOfFrame());
	}

	IEnumerator EndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		buttonsGrid.Reposition();
	}

	public void OnPlayClicked(){
		if(!isInfinite){
			MainMenuManager.LoadGameLevelAtStage(worldToLoad);
		}else{
			MainMenuManager.LoadInfiniteLevel();
		}
	}

	public void OnCinematicsClicked(){
		Cinematics.levelToLoadPost = "Main_Menu";

		LoadingScreen.levelToLoad = "Cinematics_Scene";

		Application.LoadLevel("Loading_Screen");
	}
}
