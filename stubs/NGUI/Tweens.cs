// Stand-in for NGUI's tweens (UITweener, TweenColor, TweenScale, TweenPosition, UIPlayTween): plain per-frame interpolation.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 over one second of unscaled time (so it runs while the game is paused)
/// while enabled and applies it through the curve of method. Once disables itself at the end and runs onFinished;
/// PingPong turns back.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        PingPong,
    }

    public enum Method
    {
        Linear,
        BounceIn,
    }

    public Style style = Style.Once;
    public Method method = Method.Linear;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;

    void Update()
    {
        mFactor += mDirection * Time.unscaledDeltaTime;

        if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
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
        return method == Method.BounceIn ? 1f - Bounce(1f - f) : f;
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

/// <summary>Tweens localPosition.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = from + (to - from) * f;
    }
}

/// <summary>Plays the tweens on tweenTarget (its own object when unset).</summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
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
        foreach (UITweener tw in go.GetComponents<UITweener>())
        {
            tw.Play(forward);
            if (resetOnPlay)
            {
                tw.ResetToBeginning();
            }
        }
    }
}
