/*
 * Configures a cloud platform from a CloudInstances entry: its artwork, scale, collider width,
 * face placement, and where a rainbow attaches. DoReset takes the settings from CloudBank.
 * UpdateCloudSettings calls Awake itself when it runs before Awake, and in preview mode it keeps
 * the current eyes and mouth instead of picking random ones. When a cloud marked as the main path
 * goes invisible, LevelManager.GenerateNextStage runs after the base handling.
 */
using UnityEngine;

public class Cloud : Base_Entity {

    Transform _transform;
    Collider2D _collider2D;
    public SpriteRenderer _artwork;

    //face
    public SpriteRenderer _faceArtwork;
    public SpriteRenderer _mouthArtwork;

    Vector2 rainbowPos;
    Vector2 rainbowScale;

    public bool isMainPath = false;

    void Awake()
    {
        _transform = transform;
        _collider2D = GetComponent<Collider2D>();
    }

	void Start () 
    {
	
	}

    public override void DoReset()
    {
        CloudInstances data = CloudBank.GetCloudSettings();
        UpdateCloudSettings(data);
    }

    public void UpdateCloudSettings(CloudInstances instance, bool isPreview = false)
    {
        if (!_transform)
        {
            Awake();
        }

        _artwork.sprite = instance.cloudSprite;

        _transform.localScale = instance.size;
        // Each reset clears the main-path flag, so a reused cloud counts as main path only if
        // SetIsMainPath is called again.
        isMainPath = false;

        if (!_collider2D)
        {
            _collider2D = GetComponentInChildren<Collider2D>();
        }

        // Only the collider's width comes from the settings; its y scale is fixed at 1.
        Vector2 size = new Vector2(instance.colliderSizeX, 1);
        _collider2D.transform.localScale = size;

        //FACE LOGIC
        _faceArtwork.transform.localPosition = instance.facePos;
        _faceArtwork.transform.localScale = instance.faceFacingLeft ? InvertScaleX(instance.faceScale) : instance.faceScale;
        
        if (!isPreview)
        {
            _faceArtwork.sprite = FaceBank.GetRandomEyes();
            _mouthArtwork.sprite = FaceBank.GetRandomMouth();
        }

        rainbowPos = instance.rainbowPos;
        rainbowScale = instance.rainbowFacingLeft ? new Vector2(-1, 1) : new Vector2(1, 1);
    }

    public Vector2 InvertScaleX(Vector2 inputScale)
    {
        // Vector2 is a struct, so the caller's value is left unchanged.
        Vector2 copyScale = inputScale;
        copyScale.x = -copyScale.x;

        return copyScale;
    }

    public void SetIsMainPath(bool value = true)
    {
        isMainPath = value;
    }

    public void AddRainbow(GameObject rainbow)
    {
        if (!rainbow)
        {
            return;
        }

        // Parenting first places the rainbow at rainbowPos in the cloud's local space, with x
        // mirrored when rainbowScale is (-1,1). Clearing the parent keeps that world placement,
        // but the rainbow no longer follows the cloud.
        rainbow.transform.parent = transform;
        rainbow.transform.localPosition = rainbowPos;
        rainbow.transform.localScale = rainbowScale;

        rainbow.transform.parent = null;
    }

    public override void NowInvisible()
    {
        base.NowInvisible();

        if (isMainPath)
        {
            LevelManager.GenerateNextStage();
        }
    }
}
