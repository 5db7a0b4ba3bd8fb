/*
 * Shows a consumable ability's charm count on a button and toggles the ability when clicked.
 * Clicking spends one charm only locally; the stored count is written back in StageStarted, and
 * only if the ability is still active then. With no charms, a click opens a store confirmation
 * dialog instead. Subclasses hook in through the virtual methods.
 */
using UnityEngine;

public class AbilityButton : MonoBehaviour 
{
	public string playerPrefStr;
	public string abilityName;
	
	public UIButton button;
	public UILabel label;
	
	protected bool isActivated = false;
	protected bool isLocked = false;
	
	private int tokens;
	private Color baseColor;

	void Awake () 
	{
		// The label starts with the charms owned, or "Go to Store" when there are none.
		tokens = PPExt.GetPlayerPrefInt(playerPrefStr, 0);
		SetLabelText();

		// The label handler is added before AbilitySelected, so both run on each click, label
		// first.
		UIEventListener.Get(button.gameObject).onClick += SetLabelText;
		UIEventListener.Get(button.gameObject).onClick += AbilitySelected;

		baseColor = button.defaultColor;

		PostAwake();
	}

	protected virtual void PostAwake() {

	}

	public bool IsActivated() {
		return isActivated;
	}

	void SetLabelText(GameObject go = null) {
		// The store prompt shows only when nothing is owned and the ability is off; an active
		// ability always shows its count.
		if((tokens <= 0 && !isActivated)) {
			label.text = "Go to Store";
		} else {
			label.text = "x " + tokens;
		}
	}

	void AbilitySelected(GameObject go = null) {
		if(isLocked) {
			return;
		}

		// Reread on each click, so deactivating restores the count: stored 3, activate shows "x
		// 2", deactivate rereads 3 and shows "x 3".
		tokens = PPExt.GetPlayerPrefInt(playerPrefStr, 0);

		if(tokens > 0) {
			if(!isActivated) {

                AbilityActivated();
                button.defaultColor = Color.green;
				tokens--;
			} else {
                button.defaultColor = baseColor;
				AbilityDeactivated();
			}
			isActivated = !isActivated;
            
			SetLabelText();
		} else {
			// These handlers are removed again on accept or cancel, so repeated prompts do not
			// stack subscriptions.
			DialogLogic.dialogAccept += GoToStore;
			DialogLogic.dialogCancel += Unsubscribe;
			DialogLogic._instance.SetupDialog(abilityName, "Not enough " + abilityName + " charms! Go to Store?", DialogType.CONFIRMATION, null, null);
		}

		PostSelected(isActivated);
	}
	
	private void GoToStore()
	{
		PanelManager._instance.ShowConsumables();
		Unsubscribe();
	}
	
	private void Unsubscribe()
	{
		DialogLogic.dialogAccept -= GoToStore;
		DialogLogic.dialogCancel -= Unsubscribe;
	}

	public virtual void PostSelected(bool isActive) {
	}

	public virtual void AbilityActivated() {
	}

	public virtual void AbilityDeactivated() {
	}
	public virtual void StageStarted() {
		if(isActivated) {
			PPExt.SetPlayerPrefInt(playerPrefStr, tokens);
		}
	}

	public virtual void StageFinished() {
	}

	/// <summary>
	/// Also sets isLocked, which makes AbilitySelected ignore clicks.
	/// </summary>
	public void LockButton() {
        isLocked = true;
		gameObject.SetActive(false);
	}

    public virtual void HideButton() {
        gameObject.SetActive(false);
    }
}
