// Stand-in for Google Play Games (GooglePlayGames): the local sign-in platform made Social.Active, events counted.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>Play Games sign-in: the local platform, whose local player signs in.</summary>
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public readonly PlayGamesEvents Events = new PlayGamesEvents();

        /// <summary>Makes Play Games the active Social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("Play Games: activated as the Social platform");
            return Instance;
        }
    }

    /// <summary>Play Games events: each increment adds to that event's count.</summary>
    public class PlayGamesEvents
    {
        public readonly Dictionary<string, ulong> Counts = new Dictionary<string, ulong>();

        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            Counts.TryGetValue(eventId, out ulong count);
            Counts[eventId] = count + stepsToIncrement;
            Debug.Log("Play Games: event " + eventId + " += " + stepsToIncrement + " (" + Counts[eventId] + ")");
        }
    }
}
