/*
 * Runs the play scene's game flow. It starts recording, offers the tutorial once, and handles
 * pausing and time-scale tweening. StageCompleted saves medal progress, unlocks and best scores,
 * and shows end-of-stage UI. EndGame records highscores, leaderboards and analytics. Most flow
 * methods are static and share state through hasStarted, stageComplete, gameComplete, isPaused and
 * endData. They reach scene objects through _instance, which Awake sets, so they need the scene's
 * controller to exist. Scene changes usually go through Loading_Screen after
 * LoadingScreen.levelToLoad is set.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds counters for one run that GatherStageData reports and displays.
/// </summary>
public class EndGameData {
	public int startingStage;
	public int endStage;
	public float startTime;
	public float endTime;
	public float endDistance;
	public int cloudsBounced;
	public int rainbowsCollected;
	public int shardsCollected;
	public int timesJumped;

	public EndGameData()
	{
	}

	public float GetPlayTime()
	{
		// A start of 10 and an end of 95 give 85 seconds of play.
		return endTime - startTime;
	}

	public int GetStagesTravelled()
	{
		// Starting at stage 1 and ending at stage 3 gives 2.
		return endStage - startingStage;
	}
}

public class GameController : MonoBehaviour {

	public static bool hasStarted = false;
	public static EndGameData endData;

	[Header("SubStage Indictator")]
	public UILabel indictor;
	public UIPlayTween _tweener;

	public static bool stageComplete;
	public static bool gameComplete;

	[Header("Game Complete GO's")]
	public GameObject button_mainMenu;
	public GameObject button_reset;
	public GameObject button_cinematic;
	public UIGrid grid_endScreen;
	
	public static bool isPaused;
	public static float prePauseTime;

	public static GameController _instance = null;
	void Awake()
	{
		_instance = this;
		gameComplete = false;
		endData = new EndGameData();
	}

	void Start()
	{
		StartGame();

		// The flag is written before the dialog is shown, so the offer appears only on the first
		// run, whatever the player chooses.
		if (PPExt.GetPlayerPrefInt("HAS_PLAYED_TUTORIAL", 0) == 0) //If you have not played the tutorial
		{
			PPExt.SetPlayerPrefInt("HAS_PLAYED_TUTORIAL", 1);
			DialogLogic._instance.SetupDialog("Tutorial", "It's your first time playing, do you want to view the tutorial?", DialogType.CONFIRMATION);

			// Both handlers stay subscribed until CancelTutorial removes them, which both choices
			// reach.
			DialogLogic.dialogAccept += LoadTutorial;
			DialogLogic.dialogCancel += CancelTutorial;
		}
	}

	public void LoadTutorial()
	{
		// Used here to unsubscribe both handlers. It also shows the follow-up alert before the
		// scene load starts.
		CancelTutorial();

		LoadingScreen.levelToLoad = "Tutorial_Scene";
		Application.LoadLevel("Loading_Screen");
	}

	public void CancelTutorial()
	{
		DialogLogic.dialogAccept -= LoadTutorial;
		DialogLogic.dialogCancel -= CancelTutorial;

		DialogLogic._instance.SetupDialog("Tutorial", "You can access the tutorial from the Ready Up screen", DialogType.ALERT);
	}

	public void RestartGameLocal()
	{
		RestartGame();
	}

	public void RestartFromCheckpointLocal()
	{
		RestartFromCheckpoint();
	}

	public static void RestartFromCheckpoint()
	{
		LevelManager.startingSubStage = Character.currentSubStage;
		Application.LoadLevel("Game_Scene");
	}

	public void TogglePause()
	{
		// Pausing stores the current scale and restores it when unpausing; if slow time set the
		// scale to 0.5, unpausing returns to 0.5, not 1.
		if (isPaused) //were paused
		{
			Time.timeScale = prePauseTime;
		}
		else //were not paused
		{
			prePauseTime = Time.timeScale;
			Time.timeScale = 0.000001f;
		}

		isPaused = !isPaused;
	}

	public static void ModifyTime()
	{
		// Toggles slow time: a scale of 1 or more eases toward 0.5, and anything lower eases back
		// to 1. StopAllCoroutines cancels any running lerp, along with every other coroutine on
		// this object.
		if (Time.timeScale >= 1)
		{
			_instance.StopAllCoroutines();
			_instance.StartCoroutine("LerpTime", 0.5f);
		}
		else
		{
			_instance.StopAllCoroutines();
			_instance.StartCoroutine("LerpTime", 1f);
		}
	}

	public static void ResetTime()
	{
		_instance.StopAllCoroutines();
		_instance.StartCoroutine("LerpTime", 1f);
	}

	public IEnumerator LerpTime(float endTime)
	{
		// Each fixed step moves the scale i/100 of the remaining gap, so step 0 does nothing and
		// later steps take larger shares. Going from 1 toward 0.5, step 1 gives 0.995. After 100
		// steps the gap is negligible. Fixed steps pass in scaled time, so the lerp runs more
		// slowly in real time when the scale is low.
		for (int i = 0; i < 100; i++)
		{
			Time.timeScale = Mathf.Lerp(Time.timeScale, endTime, i/100f);
			yield return new WaitForFixedUpdate();
		}
	}

	public void LoadMainMenu()
	{
		// Time.timeScale is global and survives scene loads, so leaving while paused would
		// otherwise start the menu almost frozen.
		if (isPaused)
		{
			Time.timeScale = 1;
			isPaused = false;
		}

		LoadingScreen.levelToLoad = "Main_Menu";
		Application.LoadLevel("Loading_Screen");
	}

	public void ShowOutroCinematic()
	{
		// Only after completion: the cinematic returns to Game_Scene in endless mode.
		if (gameComplete)
		{
			Cinematics.levelToLoadPost = "Game_Scene";
			LevelManager.isEndlessMode = true;
			Cinematics.isIntro = false;

			LoadingScreen.levelToLoad = "Cinematics_Scene";
			Application.LoadLevel("Loading_Screen");
		}
	}

	public static void RestartGame()
	{
		// Carries the current stage over as the run's start before the scene reloads by index.
		LevelManager.initialStartingStage = LevelManager.startingStage;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void OnLevelWasLoaded(int level)
	{
		// Clears any pause or slow time left from the previous scene.
		Time.timeScale = 1;
		isPaused = false;
	}

	public static void StartGame()
	{
		hasStarted = true;
		Everyplay.StartRecording();
	}

	public void LocalStartNewLevel()
	{
		StartNewLevel();
	}

	public static void StartNewLevel()
	{
		LevelManager._instance.PlayerHasReadied();

		if (!LevelManager.isEndlessMode)
		{
			UILogic._instance.ShowDistanceMeter();
		}
		else
		{
			UILogic._instance.HideDistanceMeter();
		}

		AbilityManager.StageHasStarted();
		UILogic._instance.ResetMedalBarPause();
		UILogic.ResetMedalIndicator();
		CheckpointManager.ResetCheckpointIcons();

		Character.isReady = true;
		SoundscapeManager.StageStarted();
		_instance.PlaySubStageIndicator();

		// Cleared last, after the level, UI, abilities and sound are set up for the new stage.
		stageComplete = false;
	}

	public void PlaySubStageIndicator()
	{
		_tweener.Play(true);
		indictor.text = LevelManager.startingSubStage.ToString();
	}

	public static void StageCompleted()
	{
		stageComplete = true;

		// Stage indices 0 to 4 each map to their own progress key; any other index saves no medal
		// progress.
		switch (LevelManager.startingStage)
		{
			case 0: // city
				PPExt.ReplaceIfGreaterInt("MEDAL_CITY_PROGRESS", (int)Character.stageScore);
				break;
			case 1: // coast
				PPExt.ReplaceIfGreaterInt("MEDAL_COAST_PROGRESS", (int)Character.stageScore);
				break;
			case 2: // robot
				PPExt.ReplaceIfGreaterInt("MEDAL_ROBOT_PROGRESS", (int)Character.stageScore);
				break;
			case 3: // forest
				PPExt.ReplaceIfGreaterInt("MEDAL_FOREST_PROGRESS", (int)Character.stageScore);
				break;
			case 4: //ether
				PPExt.ReplaceIfGreaterInt("MEDAL_ETHER_PROGRESS", (int)Character.stageScore);
				break;
		}

		// Finishing a stage that began at sub-stage 0 counts toward each stage's RB progress and,
		// below, the gold unlock.
		if (LevelManager.startingSubStage == 0)
		{
			switch (LevelManager.startingStage)
			{
				case 0: // city
					PPExt.ReplaceIfGreaterInt("MEDAL_RB_CITY_PROGRESS", 1);
					break;
				case 1: // coast
					PPExt.ReplaceIfGreaterInt("MEDAL_RB_COAST_PROGRESS", 1);
					break;
				case 2: // robot
					PPExt.ReplaceIfGreaterInt("MEDAL_RB_ROBOT_PROGRESS", 1);
					break;
				case 3: // forest
					PPExt.ReplaceIfGreaterInt("MEDAL_RB_FOREST_PROGRESS", 1);
					break;
				case 4: //ether
					PPExt.ReplaceIfGreaterInt("MEDAL_RB_ETHER_PROGRESS", 1);
					break;
			}
		}

		bool newUnlock = false; //tagged if we found a new unlock

		Cosmetic unlockedCostume = null;
		Debug.Log("Current Stage: " + LevelManager.currentStage.stageID);
		Debug.Log("Starting Stage: " + LevelManager.startingStage);

		//Unlock Bronze Medal
		if ((int)Character.stageScore > LevelManager.currentStage.scoreGates[1])
		{
			unlockedCostume = CosmeticManager.UnlockStageUnique(LevelManager.startingStage, 0);

			if (unlockedCostume != null)
				newUnlock = true;
		}

		//Unlock Silver Medal
		if ((int)Character.stageScore > LevelManager.currentStage.scoreGates[2])
		{
			unlockedCostume = CosmeticManager.UnlockStageUnique(LevelManager.startingStage, 1);

			if (unlockedCostume != null)
				newUnlock = true;
		}

		//Unlock Gold Medal
		if (LevelManager.startingSubStage == 0)
		{
			unlockedCostume = CosmeticManager.UnlockStageUnique(LevelManager.startingStage, 2);

			if (unlockedCostume != null)
				newUnlock = true;
		}

		Debug.Log("Saving Score: " + (int)Character.stageScore);
		// Best stage scores are kept only outside endless mode.
		if (!LevelManager.isEndlessMode &&
		    (int)Character.stageScore > PPExt.GetPlayerPrefInt(LevelManager.currentStage.playerPref, 0))
		{
			PPExt.SetPlayerPrefInt(LevelManager.currentStage.playerPref, (int)Character.stageScore);
		}

		LevelManager.EndStage();

		// Saved progress only moves forward. Reaching a later stage resets the saved sub-stage to
		// 0.
		if (LevelManager.startingStage > PPExt.GetPlayerPrefInt("LOCATION_CURRENTSTAGE", 0))
		{
			PPExt.SetPlayerPrefInt("LOCATION_CURRENTSTAGE", LevelManager.startingStage);
			PPExt.SetPlayerPrefInt("LOCATION_SUBSTAGE", 0);
		}

		BackgroundManager._instance.RemoveEpics();
		BackgroundManager.StopSpawningBackground();

		PanelManager._instance.ShowEndStagePanel();
		UILogic.DoStageFade();

		// remove all particles
		BackgroundManager.ClearParticles();

		AchievementController.SubmitLevelProgress(LevelManager.startingStage);

		UILogic._instance.HideDistanceMeter();
		GatherStageData();
		TipManager._instance.GetNewTip();

		AbilityManager.StageCompleted();
		SoundscapeManager.StageComplete();

		RewardsScreen.UpdateShardsCollected();
		RewardsScreen.UpdateRainbowsCollected();

		// The unload runs as a coroutine on the scene instance, and ResetTime is called right
		// after it.
		_instance.StartCoroutine(_instance.UnloadAssets());
		
		ResetTime();
	}

	IEnumerator UnloadAssets()
	{
		AsyncOperation unloadAssets = Resources.UnloadUnusedAssets();

		// Yielding the AsyncOperation resumes the coroutine once unloading finishes.
		while (!unloadAssets.isDone)
		{
			yield return unloadAssets;
		}
	}

	public static void GameComplete()
	{
		if (!LevelManager.isEndlessMode)
		{
			if ((int)Character.stageScore > PPExt.GetPlayerPrefInt(LevelManager.currentStage.playerPref, 0))
			{
				PPExt.SetPlayerPrefInt(LevelManager.currentStage.playerPref, (int)Character.stageScore);
			}

			Debug.Log("Game Complete!");
			

			// Subscribed before the dialog is shown. LoadMenu removes itself, so accepting once
			// loads the menu once.
			DialogLogic.dialogAccept += LoadMenu;
			DialogLogic._instance.SetupDialog(Localization.Get ("gamecomplete"), Localization.Get ("gamecomplete_msg"), DialogType.ALERT);

			PPExt.SetPlayerPrefInt("IS_ENDLESS_UNLOCKED", 1);
			PPExt.SetPlayerPrefInt("HAS_COMPLETED_GAME", 1);

			// The "Ultimate" achievement needs the whole run to have started at stage 0, as
			// RestartGame preserves it.
			if (LevelManager.initialStartingStage == 0)
			{
				AchievementController.SubmitAchievementFromString("Ultimate", 1);
			}

			_instance.button_mainMenu.SetActive(false);
			_instance.button_cinematic.SetActive(true);
			_instance.button_reset.SetActive(false);

			_instance.grid_endScreen.Reposition();
		}

		// Set in every mode, including endless, before EndGame uses it in the analytics event.
		gameComplete = true;

		EndGame();
	}

	public static void LoadMenu()
	{
		DialogLogic.dialogAccept -= LoadMenu;
		LoadingScreen.levelToLoad = "Main_Menu";
		Application.LoadLevel("Loading_Screen");
	}

	public static void EndGame()
	{
		hasStarted = false;

		// The thumbnail and metadata are set before recording stops.
		Everyplay.TakeThumbnail();
		Everyplay.SetMetadata("score", (int)Character.GetStageScore());
		Everyplay.SetMetadata("levelname", LevelManager.currentStage.stageName);
		Everyplay.SetMetadata("gamename", "Cloud Bounce");

		Everyplay.StopRecording();

		CheckpointManager.SaveStageCheckpoint();
		
		// Reset only after SaveStageCheckpoint, so the next plain start begins at sub-stage 0.
		LevelManager.startingSubStage = 0;

		AdvertManager.IncrementAttempts();

		if (!LevelManager.isEndlessMode)
		{
			if (Character.GetTotalScore() > PPExt.GetPlayerPrefInt("SCORE_HIGHSCORE", 0))
			{
				// The dialog is shown before the new best is saved. If another dialog is open,
				// such as the completion alert, it waits in the queue. "%score" in the localized
				// text is replaced with the total, for example 3400.
				DialogLogic._instance.SetupDialog(
					Localization.Get("new_highscore"), 
				  	Localization.Get("new_highscore_msg").Replace("%score", Character.GetTotalScore().ToString()),
				 	DialogType.SHARE);
				
				PPExt.SetPlayerPrefInt("SCORE_HIGHSCORE", Character.GetTotalScore());
			}

			LeaderboardManager.SubmitHighscoreAdventure(Character.GetTotalScore());

			if (SA_Singleton<SPFacebook>.instance.IsLoggedIn)
			{
				SA_Singleton<SPFacebook>.instance.SubmitScore(Character.GetTotalScore());
			}
		}
		else if (LevelManager.isEndlessMode)
		{
			// Endless mode compares the stage score, not the total, against its own saved best.
			LeaderboardManager.SubmitHighscoreInfinite((int)Character.stageScore);

			if ((int)Character.GetStageScore() > PPExt.GetPlayerPrefInt("SCORE_INFINITE", 0))
			{
				DialogLogic._instance.SetupDialog(
					Localization.Get("new_endlesshighscore"), 
					Localization.Get("new_endlesshighscore_msg").Replace("%score", ((int)Character.GetStageScore()).ToString()), 
				  	DialogType.SHARE);

				PPExt.SetPlayerPrefInt("SCORE_INFINITE", (int)Character.GetStageScore());
			}
		}

		//Animate endgame stuff
		if (LevelManager.isEndlessMode)
		{
			PanelManager._instance.ShowEndGamePanel();
			PanelManager._instance.ShowEndStagePanel();
		}
		else
		{
			PanelManager._instance.ShowEndGamePanel();
			PanelManager._instance.ShowEndStagePanel();
		}

		// Banked after the rewards screen has read what was saved before. A completed stage is
		// banked by StageCompleted, which also ends the game after the last stage.
		if (!stageComplete)
		{
			RewardsScreen.UpdateShardsCollected();
			RewardsScreen.UpdateRainbowsCollected();
		}

		GatherStageData();
		SubmitCustomEvent();
	}

	public static void SubmitCustomEvent()
	{
		string eventID = "endGame";

		var eventData = new Dictionary<string, object>();
        eventData.Add("startingLevel", LevelManager.initialStartingStage);
        eventData.Add("rainbows", endData.rainbowsCollected);
        eventData.Add("shards", endData.shardsCollected);
        eventData.Add("endStage", LevelManager.startingStage);
        // Reports 0 for the sub-stage unless the checkpoint ability is active.
        eventData.Add("endSubStage", (Ability_Checkpoint._instance.IsActivated()) ? Ability_Checkpoint._instance.subStageNo : 0);
        eventData.Add("checkpoint", Ability_Checkpoint._instance.IsActivated());
        eventData.Add("slowtime", Ability_Slowtime._instance.IsActivated());
        eventData.Add("secondChance", Ability_SecondChance._instance.IsActivated());
        eventData.Add("finalScore", (int)Character.GetStageScore());
        eventData.Add("isEndless", LevelManager.isEndlessMode);
        eventData.Add("gameCompleted", gameComplete);

        AnalyticsManager.ReportCustomEvent(eventID, eventData);
	}

	public void ReplayRecording()
	{
		Everyplay.PlayLastRecording();
	}

	public void ShowLeaderboardOverlay()
	{
		// When the user is not signed in, this call only starts authentication, so the leaderboard
		// needs another press.
		if (Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			SocialManager.AuthenticateUser();
		}
	}

	public static void GatherStageData()
	{
		// Reads the endData counters as they stand; StageCompleted and EndGame each call this.
		AchievementController.SubmitCloudBounced(endData.cloudsBounced);
		AchievementController.SubmitCollectedShards(endData.shardsCollected);

		UILogic._instance.DisplayEndGameStats(endData);
	}

	public void ShareLevelScore()
	{
		DialogLogic._instance.SetupDialog(Localization.Get ("share_score"), Localization.Get ("share_score_msg"),DialogType.SHARE);
	}

	public void UnsubcribeSocial()
	{
	}

	public void ShowTutorialScene()
	{
		LoadingScreen.levelToLoad = "Tutorial_Scene";
		Application.LoadLevel("Loading_Screen");
	}
}
