/*
 * Connects the game's shop UI to the Unibill billing library. Awake subscribes handlers to the
 * biller's events and starts the biller. The Buy methods request purchases by item id, and the
 * results come back later through those handlers. Completed or restored purchases of the endless
 * level and all-cosmetics items are saved to player prefs and unlock those features, while other
 * purchases report the new crystal balance. UpdateUI refreshes the currency and token labels from
 * the biller and player prefs, and the most recently awakened instance is exposed through a static
 * field.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;
using Unibill;
/// <summary>
/// script responsible of managing the in-game items transaction
/// </summary>
public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Name of the virtual currency whose balance is read from the biller for the crystal label and
    /// the purchase message.
    /// </summary>
    public const string VIRTUAL_CURRENCY			=			"Cloud Crystals";		//in-game currency
	public static StoreManager _instance;
	int selectedItemIndex;
	PurchasableItem [] items;
    public UILabel crystalAmount;
    public UILabel checkpointAmount;
    public UILabel timeScaleAmount;
    public UILabel secondChanceAmount;

    public UILabel gameCheckpointAmount;
    public UILabel gameTimeScaleAmount;
    public UILabel gameSecondChanceAmount;

    /// <summary>
    /// One price label per consumable item, filled in the order the biller lists those items.
    /// </summary>
    public List<UILabel> crystalAmountLabels;
	// ///////////////////////////////////////////////////////////////////////////////
	// UNITY FRAMEWORK METHODS
	// ///////////////////////////////////////////////////////////////////////////////
    void Awake() {
		// Set before any check, so other scripts can reach this instance even when the store is
		// switched off or offline.
		_instance = this;
        // Without the inventory resource the store cannot work, so the whole object is
        // deactivated.
        if (Resources.Load("unibillInventory.json") == null) {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
            return;
        }

        // With no network, no handlers are attached and the biller is not started, so prices stay
        // unset and no purchase results arrive during this load.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            return;
        }

        // Handlers are attached before Initialise, so a ready event raised during it still reaches
        // onBillerReady.
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        Unibiller.onPurchaseDeferred += onDeferred;
        // The biller is started only once; on later loads it is already ready, so the prices are shown now.
        if (!Unibiller.Initialised) {
            Unibiller.Initialise();
        } else {
            ShowLocalCurrency();
        }
	}

    /// <summary>
    /// Detaches the biller handlers, so only the live instance answers.
    /// </summary>
    void OnDestroy() {
        Unibiller.onBillerReady -= onBillerReady;
        Unibiller.onTransactionsRestored -= onTransactionsRestored;
        Unibiller.onPurchaseFailed -= onFailed;
        Unibiller.onPurchaseCompleteEvent -= onPurchased;
        Unibiller.onPurchaseDeferred -= onDeferred;
    }

    void Start() {
        UpdateUI();
    }

    /// <summary>
    /// Writes each consumable item's localized price into the label at the same position; with
    /// three items, the labels at index 0, 1 and 2 get their prices. Nothing is written when the
    /// label list is empty.
    /// </summary>
    void ShowLocalCurrency() {
        int count = 0;
        foreach (PurchasableItem pItems in Unibiller.AllConsumablePurchasableItems) {

            if (crystalAmountLabels.Count > 0) {
                crystalAmountLabels[count].text = pItems.localizedPriceString;
            }
            count++;
        }
    }
	/// <summary>
	/// This is invoked when the store is initialised and tells us about the state enum state.
	/// </summary>
	/// <param name='state'>
	/// State.
	/// </param>
    void onBillerReady(UnibillState state) {
		Debug.Log("onBillerReady:" + state);
        // Prices become available once the biller is ready, so on first start they are shown here.
        ShowLocalCurrency();
	}

    /// <summary>
    /// Raised when earlier transactions have been restored; unlocks the non-consumable items already owned.
    /// </summary>
    void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
        // A purchase count above zero means the item is owned; the unlock is saved to player prefs
        // before the button is set up from that saved value.
        if (Unibiller.GetPurchaseCount("endless_level") > 0) {
            PPExt.SetPlayerPrefInt("IS_ENDLESS_UNLOCKED", 1);
            InfiniteStageButton._instance.Setup(PPExt.GetPlayerPrefInt("IS_ENDLESS_UNLOCKED", 0) == 1);
        }
        if (Unibiller.GetPurchaseCount("all_cosmetics") > 0) {
            PPExt.SetPlayerPrefInt("HAS_UNLOCKED_ALL_COSMETICS", 1);
            // Called with false here and with true after a fresh purchase.
            CosmeticManager.UnlockAllCosmetics(false);
            BuyAllButton.HideButton();
        }
        // The confirmation dialog appears even when neither item is owned.
        DialogLogic._instance.SetupDialog(Localization.Get("restored"), Localization.Get("restored_msg"), DialogType.ALERT);
    }

	/// <summary>
	/// Raised when a purchase is successful.
	/// </summary>
	/// <param name='e'>
	/// E.
	/// </param>
    void onPurchased(PurchaseEvent e)
    {
        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log("Receipt: " + e.Receipt);
        Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

        // The labels are refreshed first, so the crystal count already shows the new balance when
        // the dialog opens.
        UpdateUI();

        // The two non-consumable ids get their own unlocks; every other id falls into the default
        // case and is treated as a crystal pack.
        switch (e.PurchasedItem.Id) {
            case "endless_level":
                DialogLogic._instance.SetupDialog(Localization.Get("purchase_complete"), Localization.Get("endless_purchase_msg"), DialogType.ALERT);
                PPExt.SetPlayerPrefInt("IS_ENDLESS_UNLOCKED", 1);
                InfiniteStageButton._instance.Setup(true);
                // After unlocking, the button's click handler is invoked directly, as if the
                // player had tapped it.
                InfiniteStageButton._instance.OnClicked();
                break;
            case "all_cosmetics":
                PPExt.SetPlayerPrefInt("HAS_UNLOCKED_ALL_COSMETICS", 1);
                CosmeticManager.UnlockAllCosmetics(true);
                BuyAllButton.HideButton();
                DialogLogic._instance.SetupDialog(Localization.Get("purchase_complete"), Localization.Get("cosmetics_purchase_msg"), DialogType.ALERT);
                break;
            default:
                // The %amount placeholder is replaced by the current balance, so a balance of 250
                // gives a message showing 250.
                DialogLogic._instance.SetupDialog(Localization.Get("purchase_complete"), Localization.Get("purchase_complete_msg").Replace("%amount", Unibiller.GetCurrencyBalance(VIRTUAL_CURRENCY).ToString()), DialogType.ALERT);
                break;
        }

        // The sale is reported to Unity Analytics with the item's local price, currency code and
        // receipt.
        Analytics.Transaction(e.PurchasedItem.name, e.PurchasedItem.priceInLocalCurrency, e.PurchasedItem.isoCurrencySymbol, e.PurchasedItem.receipt, null);
    }

    void onDeferred(PurchasableItem item)
    {
        Debug.Log("Purchase deferred blud: " + item.Id);
    }

    /// <summary>
    /// Raised when a purchase failed
    /// </summary>
    /// <param name='e'>
    /// E.
    /// </param>
    void onFailed(PurchaseFailedEvent e)
    {
        Debug.Log("Purchase failed: " +  e.PurchasedItem.Id);
        Debug.Log(e.Reason);
    }

    public void UpdateUI() {
        // Crystals come from the biller's balance, and tokens come from player prefs with 0 when
        // unset.
        crystalAmount.text = "x " + (Unibiller.GetCurrencyBalance(VIRTUAL_CURRENCY));
        checkpointAmount.text = "x " + PPExt.GetPlayerPrefInt("TOKEN_CHECKPOINTS", 0);
        timeScaleAmount.text = "x " + PPExt.GetPlayerPrefInt("TOKEN_TIME", 0);
        secondChanceAmount.text = "x " + PPExt.GetPlayerPrefInt("TOKEN_SECONDCHANCE", 0);

        // The in-game token buttons are refreshed only while the game scene is loaded.
        if (Application.loadedLevelName == "Game_Scene") {
            UpdateButton(gameCheckpointAmount, PPExt.GetPlayerPrefInt("TOKEN_CHECKPOINTS", 0));
            UpdateButton(gameTimeScaleAmount, PPExt.GetPlayerPrefInt("TOKEN_TIME", 0));
            UpdateButton(gameSecondChanceAmount, PPExt.GetPlayerPrefInt("TOKEN_SECONDCHANCE", 0));
        }
    }

    /// <summary>
    /// A count of 0 or less shows a prompt instead of a number; a count of 3 shows "x 3".
    /// </summary>
    public void UpdateButton(UILabel label, int charmAmount) {
        if (charmAmount <= 0) {
            label.text = "Tap to get more!";
        } else {
            label.text = "x " + charmAmount;
        }
    }

    /// <summary>
    /// Each Buy method starts a purchase by product id; the outcome arrives later through
    /// onPurchased, onFailed or onDeferred.
    /// </summary>
    public void BuyVSmlCrystals() {
        Unibiller.initiatePurchase("crystals_vsml", string.Empty);
    }

    public void BuySmlCrystals() {
        Unibiller.initiatePurchase("crystals_sml", string.Empty);
    }

    public void BuyMedCrystals() {
        Unibiller.initiatePurchase("crystals_med", string.Empty);
    }

    public void BuyLrgCrystals() {
        Unibiller.initiatePurchase("crystals_large", string.Empty);
    }

    public void BuyVLrgCrystals() {
        Unibiller.initiatePurchase("crystals_xlarge", string.Empty);
    }

    public void BuyEndlessLevel() {
        Unibiller.initiatePurchase("endless_level", string.Empty);
    }

    public void BuyAllCosmetics() {
        Unibiller.initiatePurchase("all_cosmetics", string.Empty);
    }

	public void RestorePurchases() {
		// Restored items are handled in onTransactionsRestored.
		Unibiller.restoreTransactions();
	}
}
