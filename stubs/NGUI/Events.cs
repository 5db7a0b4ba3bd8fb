// Stand-in for NGUI's event parts (EventDelegate, UIEventListener, UICamera's click): plain calls, no input.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A callback held in an inspector-style list (UIButton.onClick, UIProgressBar.onChange, UITweener.onFinished).
/// A component's method is kept as the component and the method's name, so Instantiate points a copy's
/// handler at the copy's component; any other callback is kept as it is, and a copy goes without it.
/// </summary>
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mTarget = call.Target as MonoBehaviour;
        if (mTarget != null)
        {
            mMethodName = call.Method.Name;
        }
        else
        {
            mCallback = call;
        }
    }

    public void Execute()
    {
        if (mTarget != null)
        {
            ((Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, mMethodName))();
        }
        else if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>Runs every callback of the list in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}

/// <summary>Per-object click hook; UICamera.Click calls onClick.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    /// <summary>Finds the listener on go or adds one.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>NGUI's event camera, here only the click that the host gives.</summary>
public class UICamera : MonoBehaviour
{
    /// <summary>
    /// Clicks go as NGUI would: only when it is active in the hierarchy and not a disabled button,
    /// sends it OnClick and runs its UIEventListener. Returns whether it clicked.
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            return false;
        }
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null)
        {
            listener.onClick(go);
        }
        return true;
    }
}
