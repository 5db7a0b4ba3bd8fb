using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Knows which cosmetics exist (the list in Resources/Cosmetics) and which are unlocked (saved in
/// prefs). The static calls work in any scene; an instance on the cosmetics panel keeps each
/// CosmeticsButton under it enabled only while its cosmetic is unlocked.
/// </summary>
public class CosmeticManager : MonoBehaviour
{
    public const string LIST_PATH = "Cosmetics/CosmeticList";
    public const string PREF_UNLOCKED = "COSM_UNLOCKED_";

    public static CosmeticManager _instance;

    static List<Cosmetic> cosmetics;

    void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        RefreshButtons();
    }

    /// <summary>
    /// Every cosmetic, read once from the list: a header line, then "name,TYPE,stage,medal" lines.
    /// </summary>
    public static List<Cosmetic> GetCosmetics()
    {
        if (cosmetics != null)
            return cosmetics;

        cosmetics = new List<Cosmetic>();
        string[] lines = Resources.Load<TextAsset>(LIST_PATH).text.Split('\n');

        for (int i = 1; i < lines.Length; i++)
        {
            string[] fields = lines[i].Trim().Split(',');

            if (fields.Length < 4)
                continue;

            Cosmetic cosmetic = new Cosmetic();
            cosmetic.name = fields[0];
            cosmetic.type = (CosmeticType)System.Enum.Parse(typeof(CosmeticType), fields[1]);
            cosmetic.stage = int.Parse(fields[2]);
            cosmetic.medal = int.Parse(fields[3]);
            cosmetics.Add(cosmetic);
        }

        Debug.Log("Cosmetics loaded: " + cosmetics.Count);
        return cosmetics;
    }

    public static bool IsUnlocked(string name)
    {
        return PPExt.GetPlayerPrefInt(PREF_UNLOCKED + name) == 1;
    }

    /// <summary>
    /// Unlocks the cosmetic of that stage and medal and returns it; null when there is none or it
    /// was unlocked before.
    /// </summary>
    public static Cosmetic UnlockStageUnique(int stage, int medal)
    {
        foreach (Cosmetic cosmetic in GetCosmetics())
        {
            if (cosmetic.stage == stage && cosmetic.medal == medal && !IsUnlocked(cosmetic.name))
            {
                Unlock(cosmetic, true);
                return cosmetic;
            }
        }

        return null;
    }

    /// <summary>
    /// Unlocks one of the still locked cosmetics that are not stage uniques; null when none is left.
    /// </summary>
    public static Cosmetic UnlockRandomCosmetic()
    {
        List<Cosmetic> locked = new List<Cosmetic>();

        foreach (Cosmetic cosmetic in GetCosmetics())
        {
            if (cosmetic.stage < 0 && !IsUnlocked(cosmetic.name))
                locked.Add(cosmetic);
        }

        if (locked.Count == 0)
        {
            Debug.Log("No cosmetics left to unlock at random");
            return null;
        }

        Cosmetic unlocked = locked[Random.Range(0, locked.Count)];
        Unlock(unlocked, true);
        return unlocked;
    }

    /// <summary>
    /// Unlocks everything still locked; a purchase shows each one's dialog, a restore does not.
    /// </summary>
    public static void UnlockAllCosmetics(bool showDialogs)
    {
        foreach (Cosmetic cosmetic in GetCosmetics())
        {
            if (!IsUnlocked(cosmetic.name))
                Unlock(cosmetic, showDialogs);
        }
    }

    static void Unlock(Cosmetic cosmetic, bool showDialog)
    {
        PPExt.SetPlayerPrefInt(PREF_UNLOCKED + cosmetic.name, 1);
        Debug.Log("Cosmetic unlocked: " + cosmetic.name);

        if (showDialog)
        {
            DialogLogic._instance.SetupDialog(Localization.Get("cosmetic_unlocked"),
                Localization.Get("cosmetic_unlocked_msg").Replace("%name", cosmetic.name.Replace('_', ' ')),
                DialogType.UNLOCK, null, cosmetic.GetSprite());
        }

        if (_instance)
            _instance.RefreshButtons();
    }

    /// <summary>
    /// A button's cosmetic is the sprite it shows; locked ones are disabled and dimmed.
    /// </summary>
    public void RefreshButtons()
    {
        foreach (CosmeticsButton button in GetComponentsInChildren<CosmeticsButton>())
        {
            UI2DSprite icon = button.GetComponentInChildren<UI2DSprite>();
            button.isEnabled = icon.sprite2D && IsUnlocked(icon.sprite2D.name);
            icon.alpha = button.isEnabled ? 1f : 0.3f;
        }
    }

    /// <summary>
    /// Scales the widget so the sprite's longer side is size pixels; the scale still holds after
    /// MakePixelPerfect gives the widget the sprite's own size.
    /// </summary>
    public static void ResizeSprite(UI2DSprite sprite, int size)
    {
        Rect rect = sprite.sprite2D.rect;
        float longest = Mathf.Max(rect.width, rect.height);
        sprite.transform.localScale = Vector3.one * (size / longest);
    }
}
