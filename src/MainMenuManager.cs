/*
 * Runs the main menu: it loads volume settings and the endless high score, counts menu visits to
 * show a one-time rating prompt, and starts game scenes by setting LevelManager's static start
 * values before loading the loading screen. The rating and reset-progress prompts go through the
 * shared DialogLogic events, and each accept or cancel handler removes both of its subscriptions.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    public static int checkpointLocation = 0;

	[HeaderAttribute("Settings Panel")]
    public UISlider sfxVolume;
    public UISlider musicVolume;
	public UILabel endlessLevelLabel;

	[HeaderAttribute("Cinematic Buttons")]
	public UIGrid settingsGrid;
	public GameObject outroButton;
	public static AsyncOperation async = null;

    public void Awake()
    {
        PPExt.GetPlayerPrefInt("TOKEN_CHECKPOINTS", 3);
        PPExt.GetPlayerPrefInt("TOKEN_TIME", 2);
        PPExt.GetPlayerPrefInt("TOKEN_SECONDCHANCE",2);
        
        checkpointLocation = CheckpointManager.GetPlacedCheckpointLocation();
    }

    void Start()
    {
        sfxVolume.value = Jukebox.GetSFXVolume();
        musicVolume.value = Jukebox.GetMusicVolume();
        UpdateEndlessScore();

        if (PPExt.GetPlayerPrefInt("HAS_BEEN_ASKED_TO_RATE", 0) == 0)
        {
            // The visit count grows only while the rating flag is 0; on the fifth load the flag is
            // set before the dialog opens, so the prompt appears once and counting stops.
            int loadTime = PPExt.GetPlayerPrefInt("MENU_LOADED_TIMES", 0) + 1;
            PPExt.SetPlayerPrefInt("MENU_LOADED_TIMES", loadTime);
            if (loadTime == 5)
            {
                PPExt.SetPlayerPrefInt("HAS_BEEN_ASKED_TO_RATE",1);

                DialogLogic._instance.SetupDialog(Localization.Get("rateus"), Localization.Get("rateus_msg"), DialogType.CONFIRMATION);

                DialogLogic.dialogAccept += RateAccepted;
                DialogLogic.dialogCancel += UnsubscribeRate;
            }

        }
    }

    public void RateAccepted()
    {
        Application.OpenURL("market://details?id=com.example.cloudgame");
        
        UnsubscribeRate();
    }

    public void UnsubscribeRate()
    {
        DialogLogic.dialogAccept -= RateAccepted;
        DialogLogic.dialogCancel -= UnsubscribeRate;
    }

    public void UpdateEndlessScore()
    {
        endlessLevelLabel.text = "Highscore:\n" + PPExt.GetPlayerPrefInt("SCORE_INFINITE",0);
    }

    public void SaveSettings(float musicVolume, float sfxVolume)
    {
        Jukebox.SaveSoundPreferences(musicVolume, sfxVolume);
    }

    public void UpdateMusicVolume(float volume)
    {
        Jukebox.ChangeMusicVolume(volume);
    }

    public void UpdateSFXVolume(float volume)
    {
        Jukebox.ChangeSFXVolume(volume);
    }

    public static void LoadGameLevelAtStage(int stage)
    {
        // LevelManager's Awake and Start read these statics in the game scene, so they have to be
        // set before the scene is loaded.
        LevelManager.startingStage = stage;
        LevelManager.startingSubStage = 0;
        LevelManager.isEndlessMode = false;
        LoadingScreen.levelToLoad = "Game_Scene";
        Application.LoadLevel("Loading_Screen");

    }

    public static void LoadInfiniteLevel()
    {
        // Stage index 5 is past the last story stage, because LevelManager.EndStage only calls
        // SetStage while the index is 4 or less.
        LevelManager.startingStage = 5;
        LevelManager.startingSubStage = 0;
        LevelManager.isEndlessMode = true;
        LoadingScreen.levelToLoad = "Game_Scene";
        Application.LoadLevel("Loading_Screen");
    }

    public void ResetProgressClicked()
    {
        DialogLogic.dialogAccept += ResetProgress;
        DialogLogic.dialogCancel += Unsubscribe;
        DialogLogic._instance.SetupDialog(Localization.Get("resetprogress"), Localization.Get("resetprogress_msg"), DialogType.CONFIRMATION);

    }

    public void ResetProgress()
    {
        CheckpointManager.ResetProgress();
        // Refreshes the level-select stage buttons so the cleared progress shows at once, then
        // removes both dialog handlers.
        levelSelectScreen.ManageStageButtons();
        Unsubscribe();
    }

    public void Unsubscribe()
    {
        DialogLogic.dialogAccept -= ResetProgress;
        DialogLogic.dialogCancel -= Unsubscribe;
    }

    public void DisableButton(UIButton button)
    {
        button.isEnabled = false;
    }

	public void SetLocalization(string language)
	{
		Debug.Log("Setting Localization: " + language);
		Localization.language = language;
	}

	#region Cutscene
	/// <summary>
	/// The inspector-assigned level-select screen whose stage buttons ResetProgress refreshes.
	/// </summary>
	public UILogic_LevelSelect levelSelectScreen;

	#endregion
}
