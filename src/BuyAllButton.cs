/*
 * Button for the all-cosmetics bundle that hides itself once the unlock pref is above zero and
 * otherwise shows the store's localized price.
 */
using UnityEngine;

public class BuyAllButton : MonoBehaviour 
{
    public static BuyAllButton _instance;

    public UILabel priceLabel;

    void Awake()
    {
        _instance = this;
        if(PPExt.GetPlayerPrefInt(PPExt.PREF_HASUNLOCKEDALLCOSMETICS) > 0)
        {
            HideButton();
        }
    }

    void Start()
    {
        priceLabel.text = "Buy All:\n" + Unibiller.GetPurchasableItemById("all_cosmetics").localizedPriceString;
    }
    /// <summary>
    /// Does nothing when no button has registered.
    /// </summary>
    public static void HideButton()
    {
        if (_instance)
        {
            _instance.gameObject.SetActive(false);
        }
    }
}
