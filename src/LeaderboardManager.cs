/*
 * Submits adventure and infinite scores to their leaderboards through Unity's Social API, on
 * mobile platforms only.
 */
using UnityEngine;

public class LeaderboardManager : MonoBehaviour 
{
    const string leaderboard_infinite = "LEADERBOARD_INFINITE_ID";
    const string leaderboard_adventure = "LEADERBOARD_ADVENTURE_ID";


    public static void SubmitHighscoreInfinite(int score)
    {
        if (!Application.isMobilePlatform)
        {
            return;
        }

        // A login is started only if none was tried this session, using SocialManager's shared
        // flag; the report below still requires the user to be authenticated when that check runs.
        if (!Social.localUser.authenticated && !SocialManager.hasTriedLogin)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (!success)
                    return;
			});
		}

        if (!Social.localUser.authenticated)
            return;

        Social.ReportScore(score, leaderboard_infinite, (bool resportSuccess) =>
        {
        });
    }

    /// <summary>
    /// Same flow as the infinite submission, using the adventure leaderboard id.
    /// </summary>
    public static void SubmitHighscoreAdventure(int score)
    {
        if (!Application.isMobilePlatform)
        {
            return;
        }

        if (!Social.localUser.authenticated && !SocialManager.hasTriedLogin)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (!success)
                    return;
            });
        }

        if (!Social.localUser.authenticated)
            return;

        Social.ReportScore(score, leaderboard_adventure, (bool resportSuccess) =>
        {
        });
    }
}
