// Stand-in for NGUI's widgets (UIWidget, UILabel, UI2DSprite, UISprite, UITexture): plain state, no drawing.
using UnityEngine;

/// <summary>Base of the drawn elements: colour and width.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    /// <summary>Sizes the widget to its content; plain widgets have none.</summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

/// <summary>A widget that shows a Unity Sprite.</summary>
public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    float mFill = 1f;

    public float fillAmount
    {
        get { return mFill; }
        set { mFill = Mathf.Clamp01(value); }
    }

    /// <summary>Sets width to the sprite's width in pixels.</summary>
    public override void MakePixelPerfect()
    {
        if (sprite2D == null)
        {
            return;
        }
        width = Mathf.RoundToInt(sprite2D.rect.width);
    }
}

/// <summary>A widget that shows an atlas sprite.</summary>
public class UISprite : UIWidget
{
    float mFill = 1f;

    public float fillAmount
    {
        get { return mFill; }
        set { mFill = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
}
