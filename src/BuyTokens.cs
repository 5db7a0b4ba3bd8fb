/*
 * Shop entry that, when its child button is clicked, asks Consumables to buy one token of the
 * chosen type for crystalCost crystals.
 */
using UnityEngine;

public class BuyTokens : MonoBehaviour {
    public UILabel costLabel;
    public int crystalCost;
    private int amount = 1;
    public TokenTypes token;

    void Awake()
    {
        UIEventListener.Get(GetComponentInChildren<UIButton>().gameObject).onClick += OnClicked;
    }

    void OnClicked(GameObject go = null)
    {
        Consumables.BuyTokens(crystalCost, amount, token);
    }

    public void UpdateUI(int multiplier)
    {
        costLabel.text = "x " + amount;
    }
}
