/*
 * Switches the menu and in-game UI between panels, showing one at a time and remembering the last
 * panel shown. Each public Show method may first toggle mobile controls or prepare data, then
 * calls ShowPanel, which swaps visibility and replays the panel tween and the root tween.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{
	public static PanelManager _instance;

	public GameObject currentPanel;
	GameObject previousPanel;

	public UIPlayTween tweener;

	[Header("Game Panels")]
	public GameObject gamePanel;
	public GameObject endGamePanel;
	public GameObject pausePanel;
	public GameObject stagingPanel;
	public GameObject endStagePanel;
	public GameObject tutorialPanel;

	[Header("Menu Panels")]
	public GameObject mainMenuPanel;
	public GameObject settingsPanel;
	public GameObject socialPanel;
	public GameObject storePanel;
	public GameObject playPanel;
	public GameObject creditsPanel;
	public GameObject playtesterPanel;

	[Header("Sub-Store Panels")]
	public GameObject currencyPanel;
	public GameObject cosmeticPanel;
	public GameObject consumablePanel;

	public UITweener rootTween;


	void Awake(){
		_instance = this;
	}

	/// <summary>
	/// previousPanel is overwritten on each switch, so only one step back is kept; calling
	/// ShowPreviousPanel twice returns to where it started.
	/// </summary>
	void ShowPanel (GameObject neededPanel) {
		NGUITools.SetActive(currentPanel, false);
		NGUITools.SetActive(neededPanel, true);

		previousPanel = currentPanel;
		currentPanel = neededPanel;

		// The shared tweener is retargeted before playing, so its tweens run on the new current
		// panel.
		if(tweener){
			tweener.tweenTarget = currentPanel;
			tweener.Play(true);
		}

		// Resetting first restarts the root tween from its start on every switch, even if an
		// earlier run has not finished.
		if(rootTween){
			rootTween.enabled = true;
			rootTween.ResetToBeginning();
			rootTween.PlayForward();
		}

	}

	public void ShowGamePanel() {
		UILogic.ShowMobileControls(true);
		ShowPanel(gamePanel);
	}

	public void ShowPausePanel(){
		UILogic.ShowMobileControls(false);
		UILogic._instance.UpdateTotalScore(Character.GetTotalScore());
		ShowPanel(pausePanel);
	}

	public void ShowStagingPanel(){
		UILogic.ShowMobileControls(true);
		ShowPanel(stagingPanel);
	}

	public void ShowEndGamePanel() {
		UILogic.ShowMobileControls(false);
		ShowPanel(endGamePanel);
	}

	public void ShowEndStagePanel(){
		UILogic.ShowMobileControls(false);
		ShowPanel(endStagePanel);
		// The data is set before activation so the rewards coroutine reads this run's counts.
		RewardsScreen.SetData(GameController.endData);
		RewardsScreen._instance.ActivateRewardsScreen();
	}

	public void ShowPreviousPanel() {
		// Once the game has started, going back leads to the staging panel instead of the
		// remembered panel.
		if(GameController.hasStarted){
			ShowStagingPanel();
		}else{
			ShowPanel(previousPanel);
		}
	}

	public void ShowTutorialPanel(){
		ShowPanel(tutorialPanel);
	}

	public void ShowMainMenuPanel() {
		ShowPanel(mainMenuPanel);
	}

	public void ShowSocialPanel(){
		ShowPanel(socialPanel);
	}

	public void ShowStorePanel(){
		ShowPanel(storePanel);
	}

	public void ShowSettingsPanel(){
		ShowPanel(settingsPanel);
	}

	public void ShowPlayPanel(){
		ShowPanel(playPanel);
	}

	public void ShowCreditsPanel() {
		ShowPanel(creditsPanel);
	}

	public void ShowPlayTesterPanel() {
		ShowPanel(playtesterPanel);
	}

	public void ShowCurrencyPanel(){
		// Opens only when some network is reachable; otherwise an alert appears and the current
		// panel stays.
		if(Application.internetReachability != NetworkReachability.NotReachable){
			ShowPanel(currencyPanel);
		}else{
			//show error message
			DialogLogic._instance.SetupDialog(Localization.Get("no_connection"), Localization.Get("no_connection_msg"), DialogType.ALERT);
		}
	}

	public void ShowCosmeticPanel() {
		ShowPanel(cosmeticPanel);
		// The flag is set to 1 before the dialog, so the customization alert shows only on the
		// first visit.
		if(PPExt.GetPlayerPrefInt("PREF_COSMETICINFO_SHOWN") == 0){
			PPExt.SetPlayerPrefInt("PREF_COSMETICINFO_SHOWN", 1);
			DialogLogic._instance.SetupDialog(Localization.Get("customization"), Localization.Get("customization_msg"), DialogType.ALERT);
		}
	}

	public void ShowConsumables(){
		ShowPanel(consumablePanel);
	}
}
