/*
 * Handles token purchases. When the crystal balance covers the price, BuyTokens adds the tokens to
 * a stored counter and debits the price; otherwise it opens a confirmation dialog that offers the
 * currency store. The store UI is refreshed after either outcome.
 */
using UnityEngine;
using System.Collections.Generic;

public class Consumables : MonoBehaviour 
{
    public const int base_checkpoint = 10;
    public const int base_slowtime = 10;
    public const int base_secondchance = 20;

    public static Consumables _instance;

    public List<UIButton> tokenButtons;
    public List<BuyTokens> amountButtons;

	void Awake () 
	{
        _instance = this;
	}

    public static void BuyTokens(int cost, int amount, TokenTypes token)
    {

        // A balance exactly equal to the cost is enough, and the tokens are credited before the
        // debit.
        if (Unibiller.GetCurrencyBalance("Cloud Crystals") >= cost)
        {

            switch (token)
            {
                case TokenTypes.SLOWTIME:
                    PPExt.AddToPlayerPrefInt(PPExt.PREF_TIMESCALE, amount);
                    break;
                case TokenTypes.CHECKPOINT:
                    PPExt.AddToPlayerPrefInt(PPExt.PREF_CHECKPOINT, amount);
                    break;
                case TokenTypes.SECONDCHANCE:
                    PPExt.AddToPlayerPrefInt(PPExt.PREF_SECONDCHANCE, amount);
                    break;
            }

            Unibiller.DebitBalance("Cloud Crystals", cost);
        }
        else
        {
            DialogLogic._instance.SetupDialog(Localization.Get("insufficent_Crystals"), Localization.Get("insufficent_crystals_msg"), DialogType.CONFIRMATION);
            // Both handlers are static and each one removes both, so whichever button is pressed
            // detaches them and a later dialog does not fire them twice.
            DialogLogic.dialogAccept += ShowStore;
            DialogLogic.dialogCancel += Unsubscribe;
        }

        StoreManager._instance.UpdateUI();
    }

    void OnLevelWasLoaded(int level)
    {
        _instance = this;
    }

    public static void ShowStore()
    {
        PanelManager._instance.ShowCurrencyPanel();
        Unsubscribe();
    }

    public static void Unsubscribe()
    {
        DialogLogic.dialogAccept -= ShowStore;
        DialogLogic.dialogCancel -= Unsubscribe;
    }
}
