// Stand-in for NGUI's controls (UIButton, UIProgressBar, UISlider): plain state, no input or drawing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A clickable button; a disabled one takes no click and shows a grey widget.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    bool mEnabled = true;
    bool mInit;
    Color mDefault = Color.white;

    /// <summary>The widget's colour while enabled; starts as the widget's own colour.</summary>
    public Color defaultColor
    {
        get { Init(); return mDefault; }
        set { Init(); mDefault = value; UpdateColor(); }
    }

    public bool isEnabled
    {
        get { return mEnabled; }
        set { Init(); mEnabled = value; UpdateColor(); }
    }

    void Init()
    {
        if (mInit)
        {
            return;
        }
        mInit = true;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            mDefault = widget.color;
        }
    }

    void UpdateColor()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = mEnabled ? mDefault : disabledColor;
        }
    }

    void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

/// <summary>A bar with a value from 0 to 1; onChange runs when the value changes.</summary>
public class UIProgressBar : MonoBehaviour
{
    public UIWidget backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}
