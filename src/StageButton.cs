/*
 * A level-select stage button. Setup unlocks or locks it, the setters store medal, rainbow and
 * sub-stage progress, and OnClicked passes the stored values to LevelSelect. Subclasses hook in
 * through PostAwake, which runs after Awake fetches the button.
 */
using UnityEngine;

public class StageButton : MonoBehaviour {

	public bool isUnlocked;
	public int stageNo;
	public string worldName;
	public string worldDesc;
	public UIButton button;
	public UI2DSprite lockSprite;

	private int subStagesUnlocked;

	public bool startsSelected;

	private int noMedalsUnlocked;
	private bool isRainbowUnlocked;

	public int cinematic;

	void Awake(){
		button = GetComponent<UIButton>();

		PostAwake();
	}

	public virtual void PostAwake(){

	}

	// Use this for initialization
	void Start () {
		// A button flagged startsSelected fills the detail view by itself at startup.
		if(startsSelected){
			OnClicked();
		}
	}

	public void Setup(int stage, bool unlocked = false){
		stageNo = stage;
		isUnlocked = unlocked;

		if(isUnlocked){
			button.isEnabled = true;
			lockSprite.gameObject.SetActive(false);
		}else{
			button.isEnabled = false;
			lockSprite.gameObject.SetActive(true);
			// Locked stages hide their particle effect and show the lock sprite.
			GetComponentInChildren<ParticleSystem>(true).gameObject.SetActive(false);
		}
	}

	public virtual void OnClicked() {
		// Always passes story mode, with the fixed text "Story Mode" in the highscore slot.
		LevelSelect._instance.DisplayInformation(worldName, worldDesc, "Story Mode", noMedalsUnlocked, isRainbowUnlocked, isUnlocked, cinematic, stageNo, false);
	}

	public void SetMedalsUnlocked(int noMedals){
		noMedalsUnlocked = noMedals;
	}

	public void SetRainbowUnlocked(bool isUnlocked){
		isRainbowUnlocked = isUnlocked;
	}

	public void SetNoSubStagesUnlocked(int subStages){
		subStagesUnlocked = subStages;
	}
}
