/*
 * Steps through tutorial slides one at a time with a counter label. PlayTutorial opens the panel
 * on the first slide. Going past the last slide records the tutorial as played, returns to staging
 * and submits the achievement.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {
	public static TutorialManager _instance;
	public List<GameObject> tutorialObjects;

	int currentSlide;
	public UILabel label;

	void Awake(){
		_instance = this;
	}

	public void PlayTutorial(){
		PanelManager._instance.ShowTutorialPanel ();
		currentSlide = 0;
		UpdateLabel ();

		//Hide all
		foreach (var t in tutorialObjects) {
			t.SetActive (false);
		}

		// Requires at least one slide.
		tutorialObjects [0].SetActive (true);
	}

	public void NextImage(){
		currentSlide ++;
		if (currentSlide >=tutorialObjects.Count) {
			//Set so it won't trigger again
			PPExt.SetPlayerPrefInt("HAS_PLAYED_TUTORIAL", 1);

			PanelManager._instance.ShowStagingPanel ();
			AchievementController.SubmitAchievement(AchievementController.GetAchievementIDs("Do_Tutorial"), 1.0);
		} else {
			// Hides the previous slide so only the current one shows.
			tutorialObjects [currentSlide - 1].SetActive (false);
			tutorialObjects [currentSlide].SetActive (true);

			UpdateLabel ();
		}
	}

	public void PreviousImage(){
		// Clamped at 0, so at the first slide this still hides slide 1 and shows slide 0 again.
		currentSlide = Mathf.Clamp(currentSlide - 1, 0, 999);

		tutorialObjects [currentSlide + 1].SetActive (false);
		tutorialObjects [currentSlide].SetActive (true);

		UpdateLabel ();
	}

	public void UpdateLabel(){
		// The total shown is a fixed 6, independent of tutorialObjects.Count.
		label.text = (currentSlide + 1).ToString () + "/6";
	}
}
