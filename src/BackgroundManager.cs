using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fills the parallax layers of the current stage art with pooled BackgroundSprites and, while
/// spawning, replaces each one that leaves the screen; also places the stage's epics and its
/// particle effect.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    public static BackgroundManager _instance;

    /// <summary>
    /// A SpriteRenderer with a BackgroundSprite. Each layer keeps its own pool.
    /// </summary>
    public GameObject backgroundSpritePrefab;

    /// <summary>
    /// Layer 2 is the play area and has no art.
    /// </summary>
    static readonly int[] layers = { 0, 1, 3, 4, 5 };
    const int maxSpritesPerLayer = 8;

    static bool isSpawning;

    Dictionary<int, List<BackgroundSprite>> pools = new Dictionary<int, List<BackgroundSprite>>();
    List<GameObject> epics = new List<GameObject>();
    GameObject particles;

    void Awake()
    {
        _instance = this;
        isSpawning = false;

        foreach (int layer in layers)
        {
            pools[layer] = new List<BackgroundSprite>();
        }
    }

    public void StartSpawningBackground()
    {
        StopAllCoroutines();
        StartCoroutine(FillBackground());
    }

    /// <summary>
    /// Waits for the end of the frame, since LevelManager recentres the world and the camera right
    /// after asking for the background.
    /// </summary>
    IEnumerator FillBackground()
    {
        yield return new WaitForEndOfFrame();

        // Sprites left over from the last stage would otherwise add to the new layers.
        foreach (List<BackgroundSprite> pool in pools.Values)
        {
            foreach (BackgroundSprite sprite in pool)
            {
                sprite.gameObject.SetActive(false);
            }
        }

        RemoveEpics();

        float left = GetViewLeft();
        float right = GetViewRight();
        float minStep = (right - left) / maxSpritesPerLayer;

        foreach (int layer in layers)
        {
            if (LevelManager.GetLayerArtFromID(layer).layerSprites.Count == 0)
                continue;

            for (float posX = left; posX < right; )
            {
                posX += Mathf.Max(SpawnSprite(layer, posX), minStep);
            }
        }

        PlaceEpics();
        isSpawning = true;
        Debug.Log("Background spawned for " + LevelManager.currentStage.stageName);
    }

    /// <summary>
    /// Puts a new sprite just past the right edge of the view, for one that left on the left.
    /// </summary>
    public void SpawnOnLayer(int layer)
    {
        if (!isSpawning)
            return;

        SpawnSprite(layer, GetViewRight());
    }

    public static void StopSpawningBackground()
    {
        isSpawning = false;
        _instance.StopAllCoroutines();
    }

    /// <summary>
    /// Places a sprite of the layer with its left edge at leftEdge and returns its width.
    /// </summary>
    float SpawnSprite(int layer, float leftEdge)
    {
        BackgroundSprite sprite = GetPooledSprite(layer);
        sprite.layerID = layer;
        sprite.DoReset(leftEdge, LevelManager.GetParallaxSpeedFromID(layer), GetSortingOrder(layer));

        float width = sprite.GetSpriteWidth();
        sprite.transform.position += new Vector3(width / 2, 0, 0);

        return width;
    }

    BackgroundSprite GetPooledSprite(int layer)
    {
        foreach (BackgroundSprite sprite in pools[layer])
        {
            if (!sprite.gameObject.activeSelf)
            {
                sprite.gameObject.SetActive(true);
                return sprite;
            }
        }

        GameObject created = Instantiate(backgroundSpritePrefab) as GameObject;
        BackgroundSprite newSprite = created.GetComponent<BackgroundSprite>();
        pools[layer].Add(newSprite);

        return newSprite;
    }

    /// <summary>
    /// The far layers sit behind the clouds, the two foreground layers in front of them.
    /// </summary>
    static int GetSortingOrder(int layer)
    {
        return layer < 4 ? layer - 10 : layer + 10;
    }

    /// <summary>
    /// Spreads the stage's epics evenly along the stage ahead of the player; flying ones sit high.
    /// </summary>
    void PlaceEpics()
    {
        List<GameObject> stageEpics = LevelManager.currentStageArt.epic;
        float spacing = LevelManager.GetStageDistance() / (stageEpics.Count + 1);
        float height = Camera.main.orthographicSize;

        for (int i = 0; i < stageEpics.Count; i++)
        {
            GameObject epic = Instantiate(stageEpics[i]) as GameObject;
            Epic_Sprite epicSprite = epic.GetComponent<Epic_Sprite>();
            float posX = Character._transform.position.x + spacing * (i + 1);

            epicSprite.OnCreated(new Vector2(posX, epicSprite.canFly ? height / 4 : -height / 2));
            epics.Add(epic);
        }
    }

    public void RemoveEpics()
    {
        foreach (GameObject epic in epics)
        {
            Destroy(epic);
        }

        epics.Clear();
    }

    /// <summary>
    /// The effect follows the camera, at the anchor's place in the view; none when particleObject is
    /// unset.
    /// </summary>
    public static void SpawnParticles(GameObject particleObject, ParticlePosition anchor)
    {
        ClearParticles();

        if (!particleObject)
            return;

        _instance.particles = Instantiate(particleObject) as GameObject;
        _instance.particles.transform.SetParent(Camera.main.transform, false);
        _instance.particles.transform.localPosition = GetAnchorOffset(anchor);

        ParticleSystem system = _instance.particles.GetComponentInChildren<ParticleSystem>();

        if (system)
            system.Play();

        Debug.Log("Particles placed: " + particleObject.name + " at " + anchor);
    }

    public static void ClearParticles()
    {
        if (_instance.particles)
            Destroy(_instance.particles);

        _instance.particles = null;
    }

    static Vector3 GetAnchorOffset(ParticlePosition anchor)
    {
        float halfHeight = Camera.main.orthographicSize;
        float halfWidth = (GetViewRight() - GetViewLeft()) / 2;

        // z 10 puts the effect back on the game's plane, in front of the camera at z -10.
        switch (anchor)
        {
            case ParticlePosition.TOP:
                return new Vector3(0, halfHeight, 10);
            case ParticlePosition.BOTTOM:
                return new Vector3(0, -halfHeight, 10);
            case ParticlePosition.LEFT:
                return new Vector3(-halfWidth, 0, 10);
            case ParticlePosition.RIGHT:
                return new Vector3(halfWidth, 0, 10);
            default:
                return new Vector3(0, 0, 10);
        }
    }

    static float GetViewLeft()
    {
        return Camera.main.ScreenToWorldPoint(Vector2.zero).x;
    }

    static float GetViewRight()
    {
        return Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)).x;
    }
}
