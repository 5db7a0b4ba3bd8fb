/*
 * Sets up social services when its scene loads. It registers Facebook event handlers and
 * initializes the Facebook plugin, activates Google Play Games as the Social platform once per
 * process, and tries a platform login once per session. Static flags carry that state across
 * scenes and are shared with LeaderboardManager. Facebook state is shown on a front-page label,
 * and sharing or inviting reports achievements through AchievementController.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnionAssets.FLE;
using UnityEngine.Analytics;

public class SocialManager : MonoBehaviour {
    public static SocialManager _instance = null;

    public static bool hasGooglePlayActivated = false;
    public static bool hasTriedLogin = false;
    public UILabel facebookLabel;
    void Awake()
    {
        _instance = this;

        Debug.Log("Setting up Social Events");
        SA_Singleton<SPFacebook>.instance.addEventListener("facebook_inited", OnInit);
        SA_Singleton<SPFacebook>.instance.addEventListener("authentication_succeeded", OnAuth);
        SA_Singleton<SPFacebook>.instance.addEventListener("user_data_loaded", OnUserDataLoaded);
        SA_Singleton<SPFacebook>.instance.addEventListener("user_data_failed_to_load", OnUserDataLoadFailed);
        SA_Singleton<SPFacebook>.instance.addEventListener("app_request_complete", OnFriendsInvited);

        Debug.Log("Checking if Facebook inited");
        // If the plugin was already initialized in an earlier scene, no init event will arrive, so
        // OnInit is called directly to refresh the label.
        if (!SA_Singleton<SPFacebook>.instance.IsInited)
        {
            SA_Singleton<SPFacebook>.instance.Init();
        }
        else
        {
            OnInit();
        }


        if(!hasGooglePlayActivated)
        {
            // Activate makes Google Play Games the target of the Social calls used here and
            // elsewhere; the flag limits this to one call.
            PlayGamesPlatform.Activate();
            hasGooglePlayActivated = true;
        }

        Debug.Log("Logging into Social Account");
        // hasTriedLogin is set whether or not the login succeeds, so no later scene retries
        // automatically.
        if (!Social.localUser.authenticated && !hasTriedLogin)
        {
            AuthenticateUser();
            hasTriedLogin = true;
        }
    }

    public static void AuthenticateUser()
    {
        Debug.Log("User not Authenticated");
        // The callback only logs, and callers do not wait for it.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");
                string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);
            }
            else
                Debug.Log("Authentication failed");
        });
    }

    /// <summary>
    /// The overlay is requested in the same call that starts any login, not from the login
    /// callback.
    /// </summary>
    public void ShowAchievementOverlay()
    {
        if (!Social.localUser.authenticated)
        {
            AuthenticateUser();
        }
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardOverlay()
    {
        if (!Social.localUser.authenticated)
        {
            AuthenticateUser();
        }
        Social.ShowLeaderboardUI();
    }

    public void ShowEveryplayOverlay()
    {
        Everyplay.Show();
    }

    public void ShowIntent()
    {
        AchievementController.SubmitAchievementFromString("Share_Score");
        SPShareUtility.ShareMedia("Cloud Bounce", Localization.Get("comejoin"));
    }


    /// <summary>
    /// Acts as a toggle for a single button. It logs in with email and publishing permissions when
    /// initialized and logged out, logs out when logged in, and does nothing when neither
    /// initialized nor logged in.
    /// </summary>
    public void FacebookLogin()
    {
        if (SA_Singleton<SPFacebook>.instance.IsInited && !SA_Singleton<SPFacebook>.instance.IsLoggedIn)
        {
            SA_Singleton<SPFacebook>.instance.Login("email,publish_actions");
        }
        else
        {
            //Logout
            if (SA_Singleton<SPFacebook>.instance.IsLoggedIn)
            {
                SA_Singleton<SPFacebook>.instance.Logout();
                UpdateFrontPageLabel(Localization.Get("fb_login"));
            }
        }
    }

    public void OnInit()
    {
		Debug.Log ("Facebook Inited");
		if (SA_Singleton<SPFacebook>.instance == null) {
						Debug.Log ("Facebook not got an instance");
			UpdateFrontPageLabel(Localization.Get("fb_login"));
						return;
				}

		Debug.Log ("Facebook has an instance");
        if (SA_Singleton<SPFacebook>.instance.IsLoggedIn)
        {
			Debug.Log("Facebook is logged in");
            // A logged-in session without user info is logged out, and the label is left
            // unchanged.
            if (SA_Singleton<SPFacebook>.instance.userInfo == null)
            {
                SA_Singleton<SPFacebook>.instance.Logout();
                return;
            }            
			SA_Singleton<SPFacebook>.instance.LoadUserData();
			Debug.Log("Data Loaded");
			Debug.Log("Name: " + SA_Singleton<SPFacebook>.instance.userInfo.first_name);
            // The localized logout text carries a %fb_first marker, which is replaced by the
            // user's first name.
            UpdateFrontPageLabel(Localization.Get("fb_logout").Replace("%fb_first", SA_Singleton<SPFacebook>.instance.userInfo.first_name));
        }
        else
        {
            Debug.Log("Facebook user not logged in");
			UpdateFrontPageLabel(Localization.Get("fb_login"));
        }
    }

    public void OnAuth()
    {
        LoadUserData();
    }

    /// <summary>
    /// Sending a request reports the invite achievement at once, and the app_request_complete event
    /// reports it again through OnFriendsInvited.
    /// </summary>
    public void InviteFriends()
    {
        if (!SA_Singleton<SPFacebook>.instance.IsLoggedIn)
        {
            FacebookLogin();
        }
        else
        {
            SA_Singleton<SPFacebook>.instance.AppRequest(Localization.Get("comejoin"));

            AchievementController.SubmitAchievementFromString("Invite_Friends");
        }
    }

    public void OnFriendsInvited()
    {
        AchievementController.SubmitAchievementFromString("Invite_Friends");
    }

    void LoadUserData()
    {
        SA_Singleton<SPFacebook>.instance.LoadUserData();
    }

    void OnUserDataLoadFailed()
    {
		Debug.Log ("Gather User Information Failed");
    }
	
	void OnUserDataLoaded() {
        // The plugin's gender value is mapped onto Unity Analytics' Gender, and any value not
        // listed stays Unknown.
        Gender gender = Gender.Unknown;
        Debug.Log("Gender: " + SA_Singleton<SPFacebook>.instance.userInfo.gender);
        switch (SA_Singleton<SPFacebook>.instance.userInfo.gender)
        {
        case GoogleGender.Male:
            gender = Gender.Male;
            break;
        case GoogleGender.Female:
            gender = Gender.Female;
            break;
        case GoogleGender.Unknown:
            gender = Gender.Unknown;
            break;
        }
        Analytics.SetUserGender(gender);
        UpdateFrontPageLabel("Welcome " + SA_Singleton<SPFacebook>.instance.userInfo.first_name + "!\n Tap To Logout");
	}

    /// <summary>
    /// The label is optional, and scenes without it ignore updates.
    /// </summary>
    public void UpdateFrontPageLabel(string label)
    {
        if (facebookLabel)
            facebookLabel.text = label;
    }
}
