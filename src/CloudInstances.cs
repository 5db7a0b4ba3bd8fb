using UnityEngine;

/// <summary>
/// Settings for one cloud look: its sprite and scale, the collider's width, and where the face and
/// the rainbow pickup sit on it.
/// </summary>
[System.Serializable]
public class CloudInstances
{
    public Sprite cloudSprite;
    public Vector2 size;
    public float colliderSizeX;
    public Vector2 facePos;
    public bool faceFacingLeft;
    public Vector2 faceScale;
    public Vector2 rainbowPos;
    public bool rainbowFacingLeft;
}
