/*
 * Drives one scrolling background sprite: DoReset places it on its layer and picks a random
 * colour, sprite, scale and horizontal flip from LevelManager's data for that layer, and Update
 * moves it each frame until it passes the camera's left edge. yPosBottom is static, so every
 * instance shares it. Only the first Awake that finds it still zero sets it. The speed set by the
 * last DoReset stays in use until the next reset.
 */
using UnityEngine;

/// <summary>
/// Background layer sprite that scrolls left at its speed, and when it leaves the
/// screen it asks the manager to spawn a replacement on the same layer, then deactivates itself.
/// </summary>
public class BackgroundSprite : Base_Entity {

    private SpriteRenderer _sprite;
    private Transform _transform;

    public int layerID;
    public float speed;
    private float spriteWidth;

    static public float yPosBottom = 0;

	void Awake()
    {
        // With the camera centred on y = 0, the negative orthographic size is the bottom edge of
        // the view; for example, size 5 gives -5.
        if (yPosBottom == 0)
        {
            yPosBottom = -Camera.main.orthographicSize;
        }
        _transform = GetComponent<Transform>();
        _sprite = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        DoReset();
    }

    public void SetSprite(Sprite newSprite)
    {
        _sprite.sprite = newSprite;
    }
	
	void Update ()
    {
        if (_sprite.sprite == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // The step follows each frame's time and the speed of the last reset.
        Vector2 movement = -Vector2.right * speed * Time.deltaTime;
        _transform.Translate(movement);

        // Screen point (0,0) is the bottom-left corner, so its world x is the left edge of the
        // view at the camera's current position.
        Vector2 offScreenCheck = Camera.main.ScreenToWorldPoint(Vector2.zero);

        // The half-width margin delays recycling until the sprite is well past the edge. For
        // example, with width 4 and the left edge at -10, this fires once x drops below -12.
        if (_transform.position.x < offScreenCheck.x - (spriteWidth / 2))
        {
            BackgroundManager._instance.SpawnOnLayer(layerID);
            gameObject.SetActive(false);
            return;
        }

        

	}

    public void DoReset(float posX, float moveSpeed = 0, int sortingLayer = 0)
    {

        // The x position gets a per-layer offset, and y defaults to the bottom edge; some layers
        // override y below.
        Vector2 spawnPos = new Vector2(posX + LevelManager.GetSpriteOffsetX(layerID), yPosBottom);

        if (layerID == 0) {
            // Layer 0 gets a random height between half the view below centre and the top edge.
            // For example, orthographic size 6 gives a y between -3 and 6.
            spawnPos.y = Mathf.Lerp(-(Camera.main.orthographicSize / 2), Camera.main.orthographicSize, Random.value);
        }
        if (layerID == 4) {
            spawnPos.y = yPosBottom;
        }
        if (layerID == 5) {
            // Negating the bottom edge gives the top edge.
            spawnPos.y = -yPosBottom;
        }

        _transform.position = spawnPos;

        _sprite.color = LevelManager.GetRandomColorFromLayer(layerID);
        _sprite.sprite = LevelManager.GetRandomSpriteFromLayer(layerID);

        Vector2 minMax = LevelManager.GetMinMaxScaleFromID(layerID);
        // A zero maximum means the layer has no usable range, so the scale falls back to exactly
        // 5.
        if (minMax.y == 0)
        {
            minMax = Vector2.one * 5;
        }

        float scaleValue = Mathf.Lerp(minMax.x, minMax.y, Random.value);

        _sprite.transform.localScale = Vector2.one * scaleValue;

        _sprite.sortingOrder = sortingLayer;
        speed = moveSpeed;

        // RoundToInt(Random.value) is 0 or 1, so this negates the current x scale about half the
        // time. The flip is applied to whatever flip the previous reset left.
        _transform.localScale = new Vector2((Mathf.RoundToInt(Random.value) == 1 ? 1 : -1) * _transform.localScale.x, _transform.localScale.y);

        // Width is measured after the new sprite and scale are applied, so the off-screen test in
        // Update uses the current bounds.
        spriteWidth = GetSpriteWidth();
        	
    }

    public float GetSpriteWidth()
    {
        return _sprite.GetComponent<Renderer>().bounds.size.x;
    }
}
