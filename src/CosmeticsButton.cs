/*
 * Saves the name of the child sprite under a player-pref key picked by the button's cosmetic slot,
 * then asks MonsterCosmetics to reapply the saved choices.
 */
using UnityEngine;

public class CosmeticsButton : MonoBehaviour
{
    public CosmeticType type;
    public UI2DSprite sprite;
    string playerPref = string.Empty;

    public bool isEnabled = true;

    void Awake()
    {
        // Replaces any sprite set in the inspector with the first UI2DSprite on this object or its
        // children.
        sprite = GetComponentInChildren<UI2DSprite>();
    }

    public void OnClicked()
    {
        if (!isEnabled)
            return;

        switch (type)
        {
            case CosmeticType.HEAD:
                playerPref = "COSM_HEAD_ITEM";
                break;
            case CosmeticType.FACE:
                playerPref = "COSM_FACE_ITEM";
                break;
            case CosmeticType.BACK:
                playerPref = "COSM_BACK_ITEM";
                break;
        }

        PPExt.SetPlayerPrefString(playerPref, sprite.sprite2D.name);
        Debug.Log("Selected: " + sprite.sprite2D.name);
        MonsterCosmetics.ResetCosmetics();
    }
}
