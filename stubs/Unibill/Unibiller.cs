// Stand-in for the Unibill billing plugin: inventory from Resources, purchases answer unpaid, virtual currency in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Unibill;

namespace Unibill
{
    public enum UnibillState { SUCCESS, CRITICAL_ERROR }

    /// <summary>One product of the inventory.</summary>
    public class PurchasableItem
    {
        public string Id;
        public string name;
        /// <summary>"Consumable" or "NonConsumable".</summary>
        public string type;
        public decimal priceInLocalCurrency;
        public string isoCurrencySymbol;
        public string localizedPriceString;
        /// <summary>Receipt of the last completed purchase, if any.</summary>
        public string receipt;
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem;
        public string Receipt;
    }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem;
        public string Reason;
    }
}

/// <summary>The biller. Nothing is ever charged: a purchase fails unless a test pays for it.</summary>
public static class Unibiller
{
    /*
     * Inventory: Resources "unibillInventory.json" (src/Resources/unibillInventory.json.txt), read with
     * System.Text.Json, keys case-insensitive:
     * {"items":[{"id":"crystals_vsml","name":"...","type":"Consumable"|"NonConsumable",
     *   "priceInLocalCurrency":0.99,"isoCurrencySymbol":"USD","localizedPriceString":"$0.99"}, ...],
     *  "currencies":[{"id":"Cloud Crystals","mappings":{"crystals_vsml":100, ...}}]}
     * mappings: item id -> amount of that currency credited when the item's purchase completes.
     */
    class Inventory
    {
        public List<PurchasableItem> items = new List<PurchasableItem>();
        public List<Currency> currencies = new List<Currency>();
    }

    class Currency
    {
        public string id;
        public Dictionary<string, decimal> mappings = new Dictionary<string, decimal>();
    }

    static Inventory inventory;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseDeferred;

    public static bool Initialised { get; private set; }

    static Inventory Items
    {
        get
        {
            if (inventory == null)
            {
                TextAsset asset = Resources.Load("unibillInventory.json") as TextAsset;
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true };
                inventory = asset == null ? new Inventory() : JsonSerializer.Deserialize<Inventory>(asset.text, options);
            }
            return inventory;
        }
    }

    /// <summary>Reads the inventory and raises onBillerReady.</summary>
    public static void Initialise()
    {
        Initialised = true;
        UnibillState state = Items.items.Count > 0 ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR;
        Debug.Log("Unibill: initialised with " + Items.items.Count + " items (" + state + ")");
        onBillerReady?.Invoke(state);
    }

    public static PurchasableItem[] AllConsumablePurchasableItems
    {
        get { return Items.items.Where(i => i.type == "Consumable").ToArray(); }
    }

    public static PurchasableItem GetPurchasableItemById(string id)
    {
        return Items.items.FirstOrDefault(i => i.Id == id);
    }

    public static int GetPurchaseCount(string id)
    {
        return PlayerPrefs.GetInt("unibill.purchases." + id);
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        return GetPurchaseCount(item.Id);
    }

    /// <summary>Answers unpaid: raises onPurchaseFailed.</summary>
    public static void initiatePurchase(string id, string developerPayload)
    {
        Debug.Log("Unibill: purchase of " + id + " requested; no payment can be taken here");
        onPurchaseFailed?.Invoke(new PurchaseFailedEvent { PurchasedItem = GetPurchasableItemById(id), Reason = "UNPAID" });
    }

    /// <summary>
    /// For tests only: completes a purchase as if paid, counts it, credits its mapped currency and
    /// raises onPurchaseCompleteEvent. The game never calls this.
    /// </summary>
    public static void CompletePurchaseForTest(string id)
    {
        PurchasableItem item = GetPurchasableItemById(id);
        int count = GetPurchaseCount(id) + 1;
        PlayerPrefs.SetInt("unibill.purchases." + id, count);
        foreach (Currency c in Items.currencies)
        {
            if (c.mappings.TryGetValue(id, out decimal amount))
            {
                CreditBalance(c.id, amount);
            }
        }
        item.receipt = "test-receipt-" + id + "-" + count;
        Debug.Log("Unibill: test paid for " + id);
        onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item, Receipt = item.receipt });
    }

    /// <summary>Raises onTransactionsRestored(true); owned items are those with a purchase count.</summary>
    public static void restoreTransactions()
    {
        Debug.Log("Unibill: restoring; owned: " + string.Join(", ", Items.items.Where(i => GetPurchaseCount(i) > 0).Select(i => i.Id)));
        onTransactionsRestored?.Invoke(true);
    }

    public static decimal GetCurrencyBalance(string currencyId)
    {
        return decimal.Parse(PlayerPrefs.GetString("unibill.currency." + currencyId, "0"), CultureInfo.InvariantCulture);
    }

    public static void CreditBalance(string currencyId, decimal amount)
    {
        SetBalance(currencyId, GetCurrencyBalance(currencyId) + amount);
        Debug.Log("Unibill: credited " + amount + " " + currencyId + ", balance " + GetCurrencyBalance(currencyId));
    }

    /// <summary>Debits when the balance covers the amount; false and unchanged when short.</summary>
    public static bool DebitBalance(string currencyId, decimal amount)
    {
        decimal balance = GetCurrencyBalance(currencyId);
        if (balance < amount)
        {
            Debug.Log("Unibill: cannot debit " + amount + " " + currencyId + ", balance " + balance);
            return false;
        }
        SetBalance(currencyId, balance - amount);
        Debug.Log("Unibill: debited " + amount + " " + currencyId + ", balance " + (balance - amount));
        return true;
    }

    static void SetBalance(string currencyId, decimal value)
    {
        PlayerPrefs.SetString("unibill.currency." + currencyId, value.ToString(CultureInfo.InvariantCulture));
    }
}
