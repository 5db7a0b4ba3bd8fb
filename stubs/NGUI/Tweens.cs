// Stand-in for NGUI's tweens (UITweener, TweenColor, TweenScale, TweenPosition, UIPlayTween): plain per-frame interpolation.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 over duration while enabled and applies it through the curve of
/// method. Once disables itself at the end; Loop restarts; PingPong turns back.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public Style style = Style.Once;
    public Method method = Method.Linear;
    public float duration = 1f;
    /// <summary>Use unscaled time, as NGUI does by default, so tweens run while the game is paused.</summary>
    public bool ignoreTimeScale = true;
    /// <summary>Run when a Once tween reaches its end.</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        mFactor += duration > 0f ? mDirection * delta / duration : mDirection * 2f;

        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= System.MathF.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }

        if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(mFactor);
    }

    public void PlayForward()
    {
        Play(true);
    }

    /// <summary>Sets the direction and enables the tween; it carries on from its factor.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Puts the factor back at the start of the current direction and applies it.</summary>
    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor);
    }

    void Sample(float factor)
    {
        OnUpdate(Curve(factor));
    }

    float Curve(float f)
    {
        const float pi = System.MathF.PI;
        switch (method)
        {
            case Method.EaseIn:
                return 1f - System.MathF.Sin(0.5f * pi * (1f - f));
            case Method.EaseOut:
                return System.MathF.Sin(0.5f * pi * f);
            case Method.EaseInOut:
                return f - System.MathF.Sin(2f * pi * f) / (2f * pi);
            case Method.BounceIn:
                return 1f - Bounce(1f - f);
            case Method.BounceOut:
                return Bounce(f);
            default:
                return f;
        }
    }

    static float Bounce(float f)
    {
        if (f < 1f / 2.75f)
        {
            return 7.5625f * f * f;
        }
        if (f < 2f / 2.75f)
        {
            f -= 1.5f / 2.75f;
            return 7.5625f * f * f + 0.75f;
        }
        if (f < 2.5f / 2.75f)
        {
            f -= 2.25f / 2.75f;
            return 7.5625f * f * f + 0.9375f;
        }
        f -= 2.625f / 2.75f;
        return 7.5625f * f * f + 0.984375f;
    }

    /// <summary>Applies the curved factor to the target.</summary>
    protected abstract void OnUpdate(float factor);
}

/// <summary>Tweens the colour of the UIWidget, else the SpriteRenderer, on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float f)
    {
        Color c = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f,
            from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = c;
            return;
        }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.color = c;
        }
    }
}

/// <summary>Tweens localScale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f)
    {
        transform.localScale = from + (to - from) * f;
    }
}

/// <summary>Tweens localPosition, or position when worldSpace is set.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    protected override void OnUpdate(float f)
    {
        Vector3 v = from + (to - from) * f;
        if (worldSpace)
        {
            transform.position = v;
        }
        else
        {
            transform.localPosition = v;
        }
    }
}

/// <summary>Plays the tweens on tweenTarget (its own object when unset), and its children's when includeChildren.</summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;
    /// <summary>Each Play restarts the tweens from their beginning.</summary>
    public bool resetOnPlay;

    /// <summary>Plays forward or back; an inactive target is left alone, as in NGUI.</summary>
    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if (!go.activeInHierarchy)
        {
            return;
        }
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            tw.Play(forward);
            if (resetOnPlay)
            {
                tw.ResetToBeginning();
            }
        }
    }
}
