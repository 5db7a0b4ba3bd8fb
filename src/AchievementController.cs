/*
 * Maps game events to platform achievements. Level, shard and bounce counts are compared with
 * fixed thresholds, and each threshold that is met names an entry in the assigned Achievements
 * asset. The matching entry's android identifier is then reported through Unity's Social API.
 * Lookups go through the static _instance, so a controller must have run Awake before any Submit
 * call. Reports are skipped when the local user is not authenticated or when the name has no
 * entry.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour 
{
    public static AchievementController _instance;
    public Achievements achievements;

    void Awake()
    {
        // A second controller is removed and the first one stays the instance.
        if (_instance)
        {
            Destroy(this);
            return;
        }

        _instance = this;
    }

    /// <summary>
    /// Progress is cumulative: every stage below levelNo is reported, so levelNo 3 submits Town,
    /// Coast and Robot, and 0 or less submits nothing.
    /// </summary>
    public static void SubmitLevelProgress(int levelNo)
    {
        if (levelNo > 0)
        {
            SubmitAchievement(GetAchievementIDs("Stage_Town"));
        }

        if (levelNo > 1)
        {
            SubmitAchievement(GetAchievementIDs("Stage_Coast"));
        }

        if (levelNo > 2)
        {
            SubmitAchievement(GetAchievementIDs("Stage_Robot"));
        }

        if (levelNo > 3)
        {
            SubmitAchievement(GetAchievementIDs("Stage_Forest"));
        }

        if (levelNo > 4)
        {
            SubmitAchievement(GetAchievementIDs("Stage_Ether"));
        }
    }

    /// <summary>
    /// Each threshold that is met is sent, so 30 shards reports Shards_10 and Shards_25.
    /// </summary>
    public static void SubmitCollectedShards(int shards)
    {
        if (shards >= 10)
            SubmitAchievementFromString("Shards_10");

        if (shards >= 25)
            SubmitAchievementFromString("Shards_25");

        if (shards >= 40)
            SubmitAchievementFromString("Shards_40");
    }

    public static void SubmitCloudBounced(int clouds)
    {

        if (clouds >= 20)
            SubmitAchievementFromString("Bounce_20");

        if (clouds >= 50)
            SubmitAchievementFromString("Bounce_50");

        if (clouds >= 100)
            SubmitAchievementFromString("Bounce_100");
    }

    public static void SubmitAchievementFromString(string id, double value = 1f)
    {
        SubmitAchievement(GetAchievementIDs(id), value);
    }

    /// <summary>
    /// Only the android identifier is sent, and a null entry from a failed lookup ends the call
    /// quietly.
    /// </summary>
    public static void SubmitAchievement(AchievementIdentifier achievementIDs, double value = 1f)
    {
        if (!UnityEngine.Social.localUser.authenticated)
            return;

        if (achievementIDs == null)
            return;
        
        string ident = achievementIDs.android;

        Social.ReportProgress(ident, value, Callback);
    }

    /// <summary>
    /// The step count is passed to ReportProgress as the progress value.
    /// </summary>
    public static void IncrementAchievement(AchievementIdentifier achievementIDs, int steps = 1)
    {
        if (!UnityEngine.Social.localUser.authenticated)
            return;
        
        string ident = achievementIDs.android;

        Social.ReportProgress(ident, steps, Callback);
    }

    public static void Callback(bool success)
    {
        if (success)
        {
            Debug.Log("Achievement Submited");
        }
        else
        {
            Debug.Log("Error submitting achiemvent");
        }
    }

    /// <summary>
    /// Searches the asset's list by its identifier field and returns the first match. It returns
    /// null when no asset is assigned or no entry matches.
    /// </summary>
    public static AchievementIdentifier GetAchievementIDs(string identifier)
    {
        if(!_instance.achievements)
        {
            Debug.Log("No achievements set!");
            return null;
        }
        foreach(AchievementIdentifier i in _instance.achievements.achievements)
        {
            if(i.identifier == identifier)
            {
                return i;
            }
        }
        Debug.Log("Invalid Achievement Name: " + identifier);
        return null;
    }
}

[System.Serializable]
public class AchievementIdentifier
{
    public string identifier;
    public string iOS;
    public string android;
}
