/*
 * Runs the tutorial as a sequence of segments. Each segment sets the title and text, shows or
 * hides the next button, sends named messages to this object and spawns its prefabs, replacing
 * those of the previous segment. Triggers and buttons report success or failure through static
 * methods. On success the screen fades in, the next segment loads behind it and the screen fades
 * back out; passing the last segment shows a dialog whose confirmation loads the game scene.
 */
using UnityEngine;
using System.Collections;
using System;
[Serializable]
public class TutorialSegment
{
	public string			title;
	public string			desc;
	public bool				showNextButton;
    public GameObject		tutorialPrefab;
    public GameObject       nguiPrefab;
    public string[]         additionalMessages;
}

/// <summary>
/// script responsible of managing the logic of the tutorial
/// </summary>
public class TutorialLevelManager : MonoBehaviour
{
	public static TutorialLevelManager _instance;
	public TutorialSegment[] segments;
	public UILabel sectionTitle;
	public UILabel sectionText;
    [HeaderAttribute("Audio")]
    public AudioClip successClip;
    public AudioClip failClip;

    /// <summary>
    /// Static and reset to 0 in Awake, so each tutorial load starts from the first segment.
    /// </summary>
    public static int currentSegment;
    GameObject prefab;
	GameObject nguiPrefab;
	public UI2DSprite background;
	public float fadeTime			=			4;
	public GameObject nextButton;
    public GameObject dashDownButton;
    [HeaderAttribute("UI")]
    public GameObject gameButton;
	// ///////////////////////////////////////////////////////////////////////////////
	// UNITY FRAMEWORK METHODS
	// ///////////////////////////////////////////////////////////////////////////////

	public static bool showGameButton = true;
	/// <summary>
	/// showGameButton applies to one load only: it is read and then reset to true, so a caller must
	/// set it to false before each load that should hide the button.
	/// </summary>
	void Awake()
	{
		_instance = this;
		NGUITools.SetActive(gameButton, showGameButton);
		showGameButton = true;
		currentSegment = 0;
		LoadSegment();
	}

	public void LoadSegment () {
		Destroy(prefab);
		Destroy(nguiPrefab);

        TutorialSegment ts = segments[currentSegment];
        sectionTitle.text = Localization.Get(ts.title);
        sectionText.text = Localization.Get(ts.desc);
        nextButton.SetActive(ts.showNextButton);
		EnableNextButton(true);

        // Each message calls the method of that name on this object's scripts, such as
        // ShowDashDown.
        foreach (string message in ts.additionalMessages) {
            SendMessage(message);
        }

        if (ts.tutorialPrefab) {
            prefab = Instantiate(ts.tutorialPrefab) as GameObject;
        }
		if (ts.nguiPrefab) {
			nguiPrefab = NGUITools.AddChild(GameObject.Find("UI Root"), ts.nguiPrefab);
		}
	}

	public IEnumerator FadeScreen(bool fadeIn = true) {
		if (fadeIn) {
			EnableNextButton(false);
			// Alpha moves fadeTime × deltaTime of the way to 1 each frame; with fadeTime 4 at 0.02
			// s per frame, 0 becomes 0.08, then about 0.15, stopping once it reaches 0.9.
			while (background.color.a < 0.9f) {
				background.color = new Color(1, 1, 1, Mathf.Lerp(background.color.a, 1, fadeTime * Time.deltaTime));
				yield return null;
			}
			// The new segment loads while the screen is nearly opaque, and then a fade-out is
			// started by name.
			LoadSegment();
			StartCoroutine("FadeScreen", false);

		} else {
			while (background.color.a > 0.1f) {
				background.color = new Color(1, 1, 1, Mathf.Lerp(background.color.a, 0, fadeTime * Time.deltaTime));
				yield return null;
			}
			background.color = new Color(1, 1, 1, 0);
		}
	}

	public void PreviousSegment () {
		// Clamped so that going back from segment 0 stays at 0.
		currentSegment = Mathf.Clamp(currentSegment-1, 0, 100);
		LoadSegment();
	}

	public static void ResetSegment () {
		_instance.LoadSegment();
	}

	public static void SegmentFailed () {
        Jukebox.PlaySFXClip(_instance.failClip);
        ResetSegment();
	}

	public static void SegmentPassed () {
		// Stops any fade still running, so a new fade does not overlap an older one.
		_instance.StopAllCoroutines();
		currentSegment++;
        Jukebox.PlaySFXClip(_instance.successClip);
        if (currentSegment < _instance.segments.Length) {
            _instance.StartCoroutine("FadeScreen", true);
        } else {
            TutorialComplete();
        }
	}

	public void NextSegmentButton () {
		SegmentPassed();
	}

    public static void TutorialComplete() {
        AchievementController.SubmitAchievementFromString("Do_Tutorial", 1);
        // LoadGame removes itself from dialogConfirm, so confirming loads the game only once.
        DialogLogic.dialogConfirm += _instance.LoadGame;
        DialogLogic._instance.SetupDialog(Localization.Get("tutorial_complete"), Localization.Get("tutorial_complete_msg"), DialogType.ALERT);
    }

    public void LoadGame() {
        DialogLogic.dialogConfirm -= LoadGame;
        LoadingScreen.levelToLoad = "Game_Scene";
        Application.LoadLevel("Loading_Screen");
    }

    public void CharacterDashDown() {
        CharacterMovement._instance.DashDown();
    }

    public void ShowDashDown() {
        dashDownButton.SetActive(true);
    }

    public void HideDashDown() {
        dashDownButton.SetActive(false);
    }

	/// <summary>
	/// Does nothing while the next button is hidden.
	/// </summary>
	void EnableNextButton (bool enable) {
		if (nextButton.activeInHierarchy) {
			nextButton.GetComponentInChildren<UIButton>().isEnabled = enable;
		}
	}

	public void GoToGame () {
		LoadingScreen.levelToLoad = "Game_Scene";
		Application.LoadLevel("Loading_Screen");
	}
}
