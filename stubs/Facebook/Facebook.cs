// Stand-in for the Facebook and sharing plugin (SA_Singleton, SPFacebook, SPShareUtility): a local user, events by name, shares printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
    /// <summary>Handlers registered by event name.</summary>
    public class EventDispatcher
    {
        readonly Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

        public void addEventListener(string eventName, Action handler)
        {
            if (!listeners.TryGetValue(eventName, out List<Action> list))
            {
                listeners[eventName] = list = new List<Action>();
            }
            list.Add(handler);
        }

        protected void dispatch(string eventName)
        {
            Debug.Log("Facebook: event " + eventName);
            if (listeners.TryGetValue(eventName, out List<Action> list))
            {
                foreach (Action handler in list.ToArray())
                {
                    handler();
                }
            }
        }
    }
}

/// <summary>One shared instance of T for the whole run.</summary>
public static class SA_Singleton<T> where T : class, new()
{
    static T _instance;

    public static T instance
    {
        get { return _instance ?? (_instance = new T()); }
    }
}

public enum GoogleGender { Male, Female, Unknown }

public class FacebookUserInfo
{
    public string first_name;
    public GoogleGender gender;
}

/// <summary>Facebook: Init, Login and LoadUserData succeed at once for a local user.</summary>
public class SPFacebook : EventDispatcher
{
    public bool IsInited { get; private set; }
    public bool IsLoggedIn { get; private set; }
    public FacebookUserInfo userInfo;
    /// <summary>The last score submitted.</summary>
    public int submittedScore;

    public void Init()
    {
        IsInited = true;
        dispatch("facebook_inited");
    }

    public void Login(string scopes)
    {
        IsLoggedIn = true;
        Debug.Log("Facebook: local user logged in (" + scopes + ")");
        dispatch("authentication_succeeded");
    }

    public void Logout()
    {
        IsLoggedIn = false;
        userInfo = null;
        Debug.Log("Facebook: logged out");
    }

    /// <summary>Fills userInfo when logged in, else raises "user_data_failed_to_load".</summary>
    public void LoadUserData()
    {
        if (!IsLoggedIn)
        {
            dispatch("user_data_failed_to_load");
            return;
        }
        userInfo = new FacebookUserInfo { first_name = "Player", gender = GoogleGender.Unknown };
        dispatch("user_data_loaded");
    }

    public void AppRequest(string message)
    {
        Debug.Log("Facebook: app request sent: " + message);
        dispatch("app_request_complete");
    }

    public void SubmitScore(int score)
    {
        submittedScore = score;
        Debug.Log("Facebook: score submitted " + score);
    }
}

/// <summary>Native share sheets: prints what would be shared.</summary>
public static class SPShareUtility
{
    public static void ShareMedia(string caption, string message)
    {
        Debug.Log("Share: " + caption + " | " + message);
    }

    public static void FacebookShare(string message)
    {
        Debug.Log("Share to Facebook: " + message);
    }

    public static void TwitterShare(string message)
    {
        Debug.Log("Share to Twitter: " + message);
    }
}
