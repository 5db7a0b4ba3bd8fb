/*
 * Static helpers over PlayerPrefs, plus the key names used across the game. Reads go through the
 * CheckFor methods, which write the default when a key is missing, so a read also creates the key.
 * The setters and AddToPlayerPrefInt call Save right after writing, while a default written by a
 * read waits for the next Save.
 */
using UnityEngine;

public class PPExt : MonoBehaviour
{

    #region Constants
    //Globals
    public const string PREF_CHECKPOINT = "TOKEN_CHECKPOINTS";
    /// <summary>
    /// Together with the checkpoint key above, these hold the token counts that Consumables
    /// increments and SplashScreen seeds on first launch.
    /// </summary>
    public const string PREF_TIMESCALE = "TOKEN_TIME";
    public const string PREF_SECONDCHANCE = "TOKEN_SECONDCHANCE";
    public const string PREF_CURRENTSTAGE = "LOCATION_CURRENTSTAGE";
    public const string PREF_SUBSTAGE = "LOCATION_SUBSTAGE";
    public const string PREF_GAMECOMPLETED = "HAS_COMPLETED_GAME";
    public const string PREF_ENDLESSUNLOCKED = "IS_ENDLESS_UNLOCKED";
    public const string PREF_HIGHSCORE = "SCORE_HIGHSCORE";
    public const string PREF_HIGHSCORE_INFINITE = "SCORE_INFINITE";
    public const string PREF_HASTUTORIALPLAYED = "HAS_PLAYED_TUTORIAL";

    //Medal Tracker Preferences
    public const string MEDAL_CITY_PROGRESS = "MEDAL_CITY_PROGRESS";
    public const string MEDAL_COAST_PROGRESS = "MEDAL_COAST_PROGRESS";
    public const string MEDAL_ROBOT_PROGRESS = "MEDAL_ROBOT_PROGRESS";
    public const string MEDAL_FOREST_PROGRESS = "MEDAL_FOREST_PROGRESS";
    public const string MEDAL_ETHER_PROGRESS = "MEDAL_ETHER_PROGRESS";

    public const string MEDAL_RB_CITY_PROGRESS = "MEDAL_RB_CITY_PROGRESS";
    public const string MEDAL_RB_COAST_PROGRESS = "MEDAL_RB_COAST_PROGRESS";
    public const string MEDAL_RB_ROBOT_PROGRESS = "MEDAL_RB_ROBOT_PROGRESS";
    public const string MEDAL_RB_FOREST_PROGRESS = "MEDAL_RB_FOREST_PROGRESS";
    public const string MEDAL_RB_ETHER_PROGRESS = "MEDAL_RB_ETHER_PROGRESS";

    //Cosmetics
    public const string PREF_HASUNLOCKEDALLCOSMETICS = "HAS_UNLOCKED_ALL_COSMETICS";

    public const string COSM_HEAD_ITEM = "COSM_HEAD_ITEM";
    public const string COSM_FACE_ITEM = "COSM_FACE_ITEM";
    public const string COSM_BACK_ITEM = "COSM_BACK_ITEM";

    //Rating
    public const string MENU_LOADED_TIMES = "MENU_LOADED_TIMES";
    public const string HAS_BEEN_ASKED_TO_RATE = "HAS_BEEN_ASKED_TO_RATE";

    //Cinematics
    public const string PLAYED_CINEMATIC_INTRO = "PLAYED_CINEMATIC_INTRO";
    public const string PLAYED_CINEMATIC_OUTRO = "PLAYED_CINEMATIC_OUTRO";

    //Pickups
    public const string PICKUP_REMAINING_SHARDS = "REMAINING_SHARDS";
    public const string PICKUP_REMAINING_RAINBOWS = "REMAINING_RAINSBOW";
    #endregion


    //Checks for helper class methods
    static int CheckForPlayerPrefInt(string prefName, int defaultValue = 0)
    {
        // Example: with no key and default 3, the pref is set to 3 and 3 is returned; a later read
        // with a different default still returns 3.
        if (PlayerPrefs.HasKey(prefName))
            return PlayerPrefs.GetInt(prefName);
        else
        {
            PlayerPrefs.SetInt(prefName, defaultValue);
            return defaultValue;
        }
    }

    static float CheckForPlayerPrefFloat(string prefName, float defaultValue = 0)
    {
        if (PlayerPrefs.HasKey(prefName))
            return PlayerPrefs.GetFloat(prefName);
        else
        {
            PlayerPrefs.SetFloat(prefName, defaultValue);
            return defaultValue;
        }
    }

    static string CheckForPlayerPrefString(string prefName, string defaultValue = "")
    {
        if (PlayerPrefs.HasKey(prefName))
            return PlayerPrefs.GetString(prefName, defaultValue);
        else
        {
            PlayerPrefs.SetString(prefName, defaultValue);
            return defaultValue;
        }
    }

    //Accessor methods

    //Sets player pref to desired value
    public static void SetPlayerPrefInt(string prefName, int value)
    {
        // Calling Save on every write writes the prefs to disk at once, at the cost of a disk
        // write per call.
        PlayerPrefs.SetInt(prefName, value);
        PlayerPrefs.Save();
    }
    //Sets player pref to desired value
    public static void SetPlayerPrefFloat(string prefName, float value)
    {
        PlayerPrefs.SetFloat(prefName, value);
        PlayerPrefs.Save();
    }
    //Sets player pref to desired value
    public static void SetPlayerPrefString(string prefName, string value)
    {
        PlayerPrefs.SetString(prefName, value);
        PlayerPrefs.Save();
    }


    //Adds to the current prefs values
    public static void AddToPlayerPrefInt(string prefName, int value, int min = 0, int max = 0)
    {
        // A missing key counts as 0. Clamping happens only when max is non-zero: a stored 3 plus 2
        // with min 0 and max 4 gives 4, while max 0 keeps any total, including negatives.
        int currentValue = CheckForPlayerPrefInt(prefName, 0);
        currentValue += value;
        if (max != 0)
            currentValue = Mathf.Clamp(currentValue, min, max);

        PlayerPrefs.SetInt(prefName, currentValue);
        PlayerPrefs.Save();
    }

    //Gets player pref
    public static int GetPlayerPrefInt(string prefName, int defaultValue = 0)
    {
        return CheckForPlayerPrefInt(prefName, defaultValue);
    }

    //Gets player pref
    public static float GetPlayerPrefFloat(string prefName, float defaultValue = 0)
    {
        return CheckForPlayerPrefFloat(prefName, defaultValue);
    }

    //Gets player pref
    public static string GetPlayerPrefsString(string prefName, string defaultValue = "")
    {
        return CheckForPlayerPrefString(prefName, defaultValue);
    }

    public static void ReplaceIfGreaterInt(string prefName, int value)
    {
        // Compares against the stored value and treats a missing key as 0, storing that 0, so a
        // value of zero or less is never written to a fresh key. Example: with 120 stored, 150 is
        // saved and 90 leaves 120.
        if (value > GetPlayerPrefInt(prefName))
        {
            SetPlayerPrefInt(prefName, value);
        }
    }
}
