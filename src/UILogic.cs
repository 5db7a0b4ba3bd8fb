/*
 * Drives the in-game HUD: the distance meter, the score label with its two-medal indicator and
 * bar, the pause medal bar, end-game stats and mobile controls. Static entry points act through
 * the last-awakened _instance, so that instance must exist. Static currentGate counts the score
 * gates passed; a level load and ResetMedalIndicator set it to 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UILogic : MonoBehaviour
{
	public static UILogic _instance = null;

	[Header("Meters")]
	public UISlider distanceMeter;
	public UISlider medalMeter;
	public List<GameObject> medals;

	[Header("In-Game UI")]
	public TweenColor stageFade;
	public GameObject mobileControls;

	[Header("Medal Progress")]
	public UILabel scoreLabel;
	public UI2DSprite medalSprite_left;
	public UI2DSprite medalSprite_right;
	public List<Sprite> medalSprites;
	public static int currentGate = 0;
	public UIProgressBar medalProgressBar;
	public static float playerHighscore = 0f;
	public UIPlayTween medalTweener;

	[Header("Abilities")]
	public GameObject secondChanceIcon;

	[Header("Pause Menu")]
	public UILabel totalScoreLabel;

	[Header("Staging")]
	public GameObject abilities;
	public UIButton readyButton;

	public GameObject tutorialButton;

	[Header("End-game Stats")]
	public UILabel currentHighscore;
	public UILabel timesJumped;
	public UILabel totalRainbows;
	public static bool loadStorePageOnLevelLoad;

	void Awake(){
		_instance = this;
		// The endless high score is cached here and shown as the target in endless mode.
		playerHighscore = PPExt.GetPlayerPrefInt("SCORE_INFINITE");
	}
	
	void Start(){
		ShowAndTweenUIStatic(abilities);
	}

	//reset the logic to intro/initial on level restart
	void OnLevelWasLoaded(int level){
		currentGate = 0;

		// Loading scene index 1 with the store flag set consumes the flag and opens the store
		// panel.
		if(level == 1 && loadStorePageOnLevelLoad){
			loadStorePageOnLevelLoad = false;
			PanelManager._instance.ShowStorePanel();
		}
	}

	public void HideTutorialButton(){
		NGUITools.SetActive(tutorialButton, false);
	}

	public static void UpdateDistanceMeter(float distance){
		// The meter shows distance over stage length, so 300 of 1200 gives 0.25.
		_instance.distanceMeter.value = distance / LevelManager.GetStageDistance();
	}

	public static void UpdateScoreLabel(float score){

		if(LevelManager.isEndlessMode){
			_instance.scoreLabel.text = Mathf.RoundToInt(score) + "/" + playerHighscore.ToString();
			_instance.medalSprite_left.enabled = false;
			_instance.medalSprite_right.enabled = false;
			return;
		}

		// Before the third gate the label shows the next target, such as "420/500"; after that it
		// shows the score alone.
		if(currentGate < 2){
			_instance.scoreLabel.text = Mathf.RoundToInt(score) + "/" + LevelManager.currentStage.scoreGates[currentGate];
		}else{
			_instance.scoreLabel.text = Mathf.RoundToInt(score).ToString();
		}
		

		// Passing a gate advances currentGate, moves the passed medal to the left sprite and shows
		// the next one on the right. The third gate is checked only while a right sprite is set,
		// and passing it clears that sprite, so the final medal counts once.
		if(currentGate < 2){
			if(score > LevelManager.currentStage.scoreGates[currentGate]){
				Debug.Log("Showing next Medal");
				currentGate++;
				_instance.medalSprite_left.sprite2D = _instance.medalSprites[currentGate - 1];

				_instance.medalSprite_right.sprite2D = _instance.medalSprites[currentGate];

				PlayMedalTween();
			}
		}else if(currentGate > 1 && _instance.medalSprite_right.sprite2D != null && score > LevelManager.currentStage.scoreGates[currentGate]){
			Debug.Log("Showing final Medal");
			currentGate++;
			_instance.medalSprite_left.sprite2D = _instance.medalSprites[currentGate - 1];
			_instance.medalSprite_right.sprite2D = null;
			PlayMedalTween();
		}

		// The bar covers the current gate span: with gates 500 and 1200 and currentGate 1, a score
		// of 850 gives (850-500)/700 = 0.5. From gate 2 on, the bar is left unchanged.
		if(currentGate == 0){
			_instance.medalProgressBar.value = score / LevelManager.currentStage.scoreGates[currentGate];
		}else if(currentGate < 2){
			_instance.medalProgressBar.value = (score - LevelManager.currentStage.scoreGates[currentGate - 1]) / (LevelManager.currentStage.scoreGates[currentGate] - LevelManager.currentStage.scoreGates[currentGate - 1]);
		}
	}

	public static void PlayMedalTween(){
		_instance.medalTweener.Play(true);
	}

	public static void ResetMedalIndicator(){
		currentGate = 0;
		_instance.medalSprite_left.sprite2D = null;
		_instance.medalSprite_right.sprite2D = _instance.medalSprites[currentGate];
	}

	public static void DisableReadyButton(){
		_instance.readyButton.isEnabled = false;
	}

	public static void EnableReadyButton(){
		_instance.readyButton.isEnabled = true;
	}

	public void HideDistanceMeter(){
		distanceMeter.transform.parent.gameObject.SetActive(false);
	}

	public void ShowDistanceMeter(){
		distanceMeter.transform.parent.gameObject.SetActive(true);
	}

	public void UpdateMedalBar(){
		medalMeter.value = Character.GetStageScore() / LevelManager.currentStage.scoreGates[2];
	}

	public void ResetMedalBarPause(){
		if(LevelManager.isEndlessMode){
			medalMeter.gameObject.SetActive(false);
			return;
		}

		// Markers sit along the bar in proportion to their gate over the top gate, and the third
		// sits at the right end. Example: with width 400 and gates 500 and 1000 of 2000, they sit
		// 100 and 200 from the left edge.
		float bgSize = medalMeter.backgroundWidget.width;
		float startingPos = medalMeter.transform.position.x - (bgSize / 2f);

		medals[0].transform.localPosition = new Vector2(startingPos + (bgSize * ((float)LevelManager.currentStage.scoreGates[0] / LevelManager.currentStage.scoreGates[2])),0);
		medals[1].transform.localPosition = new Vector2(startingPos + (bgSize * ((float)LevelManager.currentStage.scoreGates[1] / LevelManager.currentStage.scoreGates[2])),0);
		medals[2].transform.localPosition = new Vector2(startingPos + bgSize,0);
	}

	public void DisplayEndStageStats(){
	}

	public void DisplayEndGameStats(EndGameData endData){
		// Shows the saved high score for the current mode, not this run's score.
		int newHighscore = (LevelManager.isEndlessMode) ? PPExt.GetPlayerPrefInt("SCORE_INFINITE") : PPExt.GetPlayerPrefInt("SCORE_HIGHSCORE");

		currentHighscore.text = newHighscore.ToString();
		timesJumped.text = endData.timesJumped.ToString();
		totalRainbows.text = endData.rainbowsCollected.ToString();
	}

	public void UpdateTotalScore(int totalScore){
		Debug.Log("Updating: " + totalScore);

		totalScoreLabel.text = Localization.Get("totalscore").Replace("%score", totalScore.ToString());
	}

	public void ShowSecondChanceIcon(bool show){
		if(secondChanceIcon)
			secondChanceIcon.SetActive(show);
	}

	public void ShowAndTweenUI(GameObject obj){
		ShowAndTweenUIStatic(obj);
	}

	public static void ShowAndTweenUIStatic(GameObject obj){
		if(!obj)
			return;

		// A null object is ignored; otherwise the object is activated if needed and its tween, if
		// any, is enabled and replayed.
		if(!obj.activeInHierarchy)
			NGUITools.SetActive(obj, true);

		UIPlayTween tweener = obj.GetComponent<UIPlayTween>();

		if(tweener){
			tweener.enabled = true;
			tweener.Play(true);
		}
	}

	public static void ShowMobileControls(bool show = true){
		_instance.mobileControls.SetActive(show);
	}

	public static void DoStageFade(){
		_instance.stageFade.enabled = true;
		// Resetting first restarts the fade from its first colour each time.
		_instance.stageFade.ResetToBeginning();
		_instance.stageFade.PlayForward();
	}
}
