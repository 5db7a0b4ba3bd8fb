// Stand-in for the Everyplay video-recording plugin: keeps whether it records and the last recording's metadata.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public static bool IsRecording { get; private set; }
    /// <summary>Metadata of the current or last recording.</summary>
    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

    public static void StartRecording()
    {
        IsRecording = true;
        Metadata.Clear();
        Debug.Log("Everyplay: recording started");
    }

    public static void StopRecording()
    {
        IsRecording = false;
        Debug.Log("Everyplay: recording stopped");
    }

    public static void TakeThumbnail()
    {
        Debug.Log("Everyplay: thumbnail taken");
    }

    public static void SetMetadata(string key, object value)
    {
        Metadata[key] = value;
        Debug.Log("Everyplay: metadata " + key + " = " + value);
    }

    /// <summary>
    /// Only logs here and plays nothing; the Everyplay plugin plays the last recorded video back to
    /// the player.
    /// </summary>
    public static void PlayLastRecording()
    {
        Debug.Log("Everyplay: playing the last recording (" + Metadata.Count + " metadata entries)");
    }

    public static void Show()
    {
        Debug.Log("Everyplay: overlay shown");
    }
}
