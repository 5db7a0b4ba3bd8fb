/*
 * Shows the endless-mode stage button as locked or unlocked from a saved flag. When it is clicked
 * while locked, it either restores the unlock from a recorded store purchase or asks, through the
 * shared dialog, whether to buy it.
 */
using UnityEngine;

public class InfiniteStageButton : StageButton
{
    public static InfiniteStageButton _instance;

    void Awake()
    {
        // Static reference; the last instance to wake overwrites it.
        _instance = this;
        button = GetComponent<UIButton>();
        Setup(PPExt.GetPlayerPrefInt("IS_ENDLESS_UNLOCKED", 0) == 1);
    }

    public void Setup(bool unlocked = false)
    {
        isUnlocked = unlocked;

        if (isUnlocked)
        {
            lockSprite.gameObject.SetActive(false);
            if (button)
            {
               button.defaultColor = Color.white;
            }
            
        }
        else
        {
            lockSprite.gameObject.SetActive(true);
            if (button)
            {
				button.defaultColor = Color.black;
            }
        }
    }

    public override void OnClicked()
    {
        // The stage information is shown on every click, locked or not.
        LevelSelect._instance.DisplayInformation(worldName, worldDesc, PPExt.GetPlayerPrefInt("SCORE_INFINITE", 0).ToString(), 3, true, PPExt.GetPlayerPrefInt("IS_ENDLESS_UNLOCKED", 0) == 1, 0, 99, true);

        if (!isUnlocked)
        {
			// If a recorded store purchase exists, the lock is restored without asking.
			if (Unibiller.GetPurchaseCount("endless_level") > 0)
            {
                PPExt.SetPlayerPrefInt("IS_ENDLESS_UNLOCKED",1);
                Setup(true);
            }
            else
            {
                // Unsubscribe removes both handlers whichever choice is made, so repeated clicks
                // do not stack duplicate subscriptions.
                DialogLogic.dialogAccept += PurchaseConfirm;
                DialogLogic.dialogCancel += Unsubscribe;
                DialogLogic._instance.SetupDialog(Localization.Get("endless_locked"), Localization.Get("endless_locked_msg"), DialogType.CONFIRMATION);
            }
        }
    }

    void PurchaseConfirm()
    {
        Debug.Log("Purchasing Endless Level");
        // Nothing in this method unlocks the button; the saved flag and Setup are only touched in
        // Awake and in the purchase-count check above.
        StoreManager._instance.BuyEndlessLevel();
        
        Unsubscribe();
    }

    void Unsubscribe()
    {
		DialogLogic.dialogAccept -= PurchaseConfirm;
		DialogLogic.dialogCancel -= Unsubscribe;
    }
}
