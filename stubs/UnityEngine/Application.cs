// Stand-in for Unity's Application: scenes are builders the host registers; frames run on the host's call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static readonly List<string> sceneNames = new List<string>();
        static readonly List<Action> builders = new List<Action>();
        internal static int pendingLoad = -1;
        internal static AsyncOperation pendingOperation;
        static bool loading;

        public static int loadedLevel { get; private set; } = -1;
        public static string loadedLevelName { get; private set; } = "";
        public static bool isPlaying => true;
        /// <summary>The game targets phones.</summary>
        public static bool isMobilePlatform => true;
        /// <summary>Settable by the host or a test.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>Host: adds a scene; its build index is the registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            sceneNames.Add(name);
            builders.Add(build);
        }

        /// <summary>Host: runs n frames of the player loop.</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.Frame();
        }

        public static void LoadLevel(string name) => LoadLevel(IndexOf(name));

        /// <summary>At once when called from outside a frame, else at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= builders.Count)
            {
                Debug.LogError("Scene " + index + " couldn't be loaded: not registered");
                return;
            }
            pendingLoad = index;
            LoadPending();
        }

        public static AsyncOperation LoadLevelAsync(string name) => LoadLevelAsync(IndexOf(name));

        public static AsyncOperation LoadLevelAsync(int index)
        {
            AsyncOperation op = new AsyncOperation { scene = index };
            if (index >= 0 && index < builders.Count) PlayerLoop.operations.Add(op);
            else Debug.LogError("Scene " + index + " couldn't be loaded: not registered");
            return op;
        }

        static int IndexOf(string name)
        {
            int i = sceneNames.IndexOf(name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded: not registered");
            return i;
        }

        /// <summary>Runs a waiting load unless a frame or another load is under way.</summary>
        internal static void LoadPending()
        {
            while (pendingLoad >= 0 && !PlayerLoop.inFrame && !loading)
            {
                int index = pendingLoad;
                AsyncOperation op = pendingOperation;
                pendingLoad = -1;
                pendingOperation = null;
                loading = true;
                try
                {
                    Load(index);
                }
                finally
                {
                    loading = false;
                }
                if (op != null)
                {
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        /// <summary>Destroys all but DontDestroyOnLoad roots, builds the scene, awakens it, sends OnLevelWasLoaded.</summary>
        static void Load(int index)
        {
            PlayerLoop.DestroyPending();
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null && !go.dontDestroy) PlayerLoop.DestroyNow(go);
            loadedLevel = index;
            loadedLevelName = sceneNames[index];
            PlayerLoop.deferDepth++;
            try
            {
                builders[index]();
            }
            finally
            {
                PlayerLoop.deferDepth--;
            }
            PlayerLoop.AwakenAll();
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.IsLive && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour && !c.destroyed) PlayerLoop.Call(c, "OnLevelWasLoaded", index);
        }
    }
}
