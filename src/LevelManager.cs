/*
 * Lays out a running chain of cloud platforms for the current stage and moves the player between
 * the staging area and play. Awake and Start pick a stage from the static startingStage, and
 * SetStage pushes its difficulty into CharacterMovement. PreCompute turns those settings into jump
 * range and height, and GenerateStageClouds uses them to place each main-path cloud within reach
 * of the last, optionally scattering extra clouds around it. PlayerHasReadied and EndStage switch
 * between staging and play, reset the world position, fade the sky and load the stage art
 * asynchronously, while static helpers expose the loaded art layers by numeric ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Singleton
    /// </summary>
    public static LevelManager _instance;

    /// <summary>
    /// Check to see if we have loaded the staging area for the first time
    /// </summary>
    public static bool hasResetToStart = true;

    /// <summary>
    /// The stage setup, contains information about all the available stages and their difficulty
    /// </summary>
    public StageSetup stageSetup;

    [HeaderAttribute("Staging Area")]
    public static bool startedStaging = true;
    /// <summary>
    /// Check to see if the player is currently in the staging area between levels 
    /// </summary>
    public static bool isStagingArea = true;
    /// <summary>
    /// Check to see if you are still in the staging area
    /// </summary>
    public static bool isInStagingArea = true;

    /// <summary>
    /// The current stage being played
    /// </summary>
    public static Stages currentStage;
    /// <summary>
    /// Assigned when LoadStageArt finishes; the layer helpers and PlayerHasReadied's particle spawn
    /// read it, so they need that load to have completed.
    /// </summary>
    public static StageArt currentStageArt;

    /// <summary>
    /// Object pooler for the clouds
    /// </summary>
    public ObjectPooler cloudPool;

    /// <summary>
    /// Object pooler for the rainbows
    /// </summary>
    public ObjectPooler rainbowPooler;

    /// <summary>
    /// Starting cloud object transform, if any has been assigned in the editor
    /// </summary>
    public Transform startCloud;

    /// <summary>
    /// The last generated cloud
    /// </summary>
    GameObject currentMainCloud;
    GameObject newCloud;
    GameObject newAdditionalCloud;
    GameObject extraCloud;
    Vector2 currentMainCloudPos;

    // Physics related 

    float jumpForce;
    /// <summary>
    /// Filled by PreCompute from CharacterMovement's stage settings and read by cloud placement, so
    /// they hold stale values until SetStage has run for the current stage.
    /// </summary>
    float verticalVelocity;
    float characterSpeed = 0;
    float characterGravity;
    float maxJumpHeight;
    float screenBufferHeight;
    float jumpVelocity;
    float angle;
    float flightTime;
    float sinAngle;
    float jumpVelocitySquared;
    float rangeFirstPart;
    float horzRange;

    /// <summary>
    /// Awake sets screenBufferHeight to the orthographic half-height minus this margin, giving the
    /// vertical band clouds are placed in.
    /// </summary>
    float screenBuffer = 4;
    float screenHeight;

    // Positions
    [HeaderAttribute("Positions")]
    Vector2 intendedLandPoint = Vector2.zero;
    /// <summary>
    /// nextJumpPoint is the expected take-off point on the newest main cloud; at the end of each
    /// generation it becomes previousJumpPoint, from which the next cloud's x is measured.
    /// </summary>
    Vector2 nextJumpPoint = Vector2.zero;
    Vector2 previousJumpPoint = Vector2.zero;

    /// <summary>
    /// Right edge of the latest main cloud; a lower next cloud is reached by walking off this edge.
    /// </summary>
    Vector2 previousCloudEndPoint = Vector2.zero;

    float xPos;
    float yPos;
    bool isAbove;

    // Additional clouds
    Vector2 posAdd;
    /// <summary>
    /// Smallest allowed distance between any two extra or anchor clouds, and also the slot height
    /// used to count how many extras fit above.
    /// </summary>
    float minDist = 4;
    /// <summary>
    /// Main clouds are pushed at least this far above or below the current one; the same gap is
    /// left over the higher anchor when the slots above are counted.
    /// </summary>
    float yOffset = 4;
    bool shouldCreate = true;
    int noAbove;
    int noBelow;
    int rand;
    float minY;
    float maxY;
    /// <summary>
    /// Positions of the previous batch of extras and its anchors; new candidates must keep minDist
    /// from these as well, and the list is replaced after every batch.
    /// </summary>
    List<Vector2> previousClouds = new List<Vector2>();
    List<Vector2> newClouds = new List<Vector2>();
    List<bool> cloudIsAbove = new List<bool>();

    /// <summary>
    /// The length of the playing area, useful for debugging
    /// </summary>
    int debugStageLength = 100;

    /// <summary>
    /// Used to reset the play area after it's finished the staging area
    /// </summary>
    Vector2 restartPos = new Vector2(0, 4);
    Vector2 initialJumpVelocity = Vector2.zero;

    public static bool endStaging = false;

    /// <summary>
    /// Which level to start the game from
    /// </summary>
    public static int startingStage = 0;
    public static int startingSubStage = 0;
    public static int initialStartingStage = 0;
    public static Color stagingColor;

    public GameObject stagingCollider;
    public static bool isEndlessMode;

    [HeaderAttribute("Debug")]
    public bool isDebug;
    public int startingStageDebug = 0;
    public bool displayStats;
    public bool startFromCheckpoint;
    public bool changeStart;
    public bool disablePlayer;
    public bool spawnAdditional;
    public bool shortenStages;

    void OnGUI()
    {
    }

    void Label(string label)
    {
        GUILayout.Label(label);
    }

    void Awake()
    {
        // Static methods such as SetStage and EndStage act through this reference, so they work on
        // the most recently awakened LevelManager.
        _instance = this;
        currentMainCloud = startCloud.gameObject;
        screenHeight = Camera.main.orthographicSize;
        previousJumpPoint = currentMainCloud.transform.position;
		previousCloudEndPoint = GetCloudEndPoint(currentMainCloud);

        screenBufferHeight = screenHeight - screenBuffer;
		startedStaging = true;
		isStagingArea = true;
        endStaging = false;
        hasResetToStart = true;
        stagingColor = Camera.main.backgroundColor;
        // startingStage is set by the menu before the scene loads. LoadStageArt, started just
        // below, issues its load request before its first yield, so it uses the stage chosen here.
        currentStage = stageSetup.stages[startingStage];
        previousClouds = new List<Vector2>();

        _instance.StartCoroutine(_instance.LoadStageArt());
    }

    void Start()
    {
        // Start runs after every Awake, so these debug overrides can change startingStage before
        // SetStage computes the jump figures.
        if (isDebug)
        {
            if (disablePlayer)
            {
                Character._instance.enabled = false;
            }

            if (changeStart)
            {
                if (startFromCheckpoint)
                {
                    CheckpointManager.GetPlacedCheckpointLocation();
                }
                else
                {
                    startingStage = startingStageDebug;
                }
            }
            else
            {
                isStagingArea = false;
            }
        }

        initialStartingStage = startingStage;
        SetStage(startingStage);
    }

    public void PlayerHasReadied()
	{
        // Flags are cleared before ResetWorldPosition(true) shows the start cloud and lays the
        // first ten main clouds; only then is the character given its sub-stage.
        Character.isReady = true;

        Character._instance.PlayFlash();
        stagingCollider.SetActive(false);
        PanelManager._instance.ShowGamePanel();

		isStagingArea = false;
		startedStaging = false;
		hasResetToStart = false;
		isInStagingArea = false;

        BackgroundManager._instance.StartSpawningBackground();

        _instance.ResetWorldPosition(true);
        Character._instance.NewStage(startingSubStage);

        UILogic.DoStageFade();

        // Uses currentStageArt, which LoadStageArt assigns before it re-enables the ready button.
        BackgroundManager.SpawnParticles(currentStageArt.particleObject, currentStageArt.particleAnchor);
        RewardsScreen._instance.currentStage = currentStage;

        // Stops any earlier sky fade or art load on this component, so an old fade does not keep
        // pulling the colour away from the new target.
        StopAllCoroutines();
        StartCoroutine(ChangeSkyColor(currentStage.backgroundColor)); 
	}

    IEnumerator LoadStageArt()
    {
        UILogic.DisableReadyButton();

        ResourceRequest request = Resources.LoadAsync<StageArt>("Level_Data/" + currentStage.stageArt);

        while (!request.isDone)
            yield return request;

        // The as cast gives null when nothing was found or the asset is not a StageArt; the ready
        // button is re-enabled either way.
        currentStageArt = request.asset as StageArt;
        UILogic.EnableReadyButton();
    }

    /// <summary>
    /// Sets the stage of the game
    /// </summary>
    /// <param name="newStage">The index of the stage to set up.</param>
    public static void SetStage(int newStage)
    {
        // Difficulty is pushed into CharacterMovement before NewStage, because PreCompute reads
        // those settings.
        currentStage = _instance.stageSetup.stages[newStage];
        CharacterMovement.SetStageSettings(currentStage.difficultyData);
        _instance.NewStage();
    }

    public void NewStage()
    {
        SetVariables();
    }
		
	public static void EndStage()
	{
        Debug.Log("End: Starting Distance: " + Character._instance.GetDistance());
        Debug.Log("End Stage");

		// The world is reset without new clouds, which clears the pooled clouds and pickups; after
		// that the stage index advances.
		isStagingArea = true;
        endStaging = false;
		_instance.ResetWorldPosition();

		Debug.Log("Player Entered Staging Area");
        startingStage++;
        startingSubStage = 0;

        // Indices 0 to 4 are played in order; after stage 4 the index becomes 5, and the
        // game-complete flow runs instead of SetStage.
        if (startingStage <= 4)
        {
            SetStage(startingStage);
           
            
        }

        else
        {
            GameController.GameComplete();
        }

        isInStagingArea = true;
        _instance.stagingCollider.SetActive(true);

        // The art for currentStage starts loading again, and the ready button stays disabled until
        // it arrives.
        _instance.StopAllCoroutines();
        _instance.StartCoroutine(ChangeSkyColor(stagingColor));
		_instance.StartCoroutine(_instance.LoadStageArt());
	}

    public static void GenerateNextStage()
    {
        _instance.GenerateStageClouds();
    }

    public void ResetWorldPosition(bool newStage = false)
    {
        // Moves everything back by the player's x so play restarts near the origin: tracked points
        // and the camera are offset, the player goes to restartPos, and generation resumes from
        // the start cloud.
        hasResetToStart = true;
        Vector2 playerPos = Character._transform.position;

        // Example: with the player at x 250 and nextJumpPoint.x at 262, the point becomes 12, the
        // same distance ahead of the new origin.
        nextJumpPoint = new Vector2(GetXOffset(nextJumpPoint.x, playerPos.x), nextJumpPoint.y);
        currentMainCloud = startCloud.gameObject;

        previousCloudEndPoint = SetVector2Offset(previousCloudEndPoint, playerPos.x);

        Camera.main.transform.position = new Vector3(GetXOffset(Camera.main.transform.position.x, playerPos.x), 0, Camera.main.transform.position.z);

        // Reset Player Position
        Character._transform.position = restartPos;
        Character.RestoreLayerCollision();
        startCloud.gameObject.SetActive(newStage);

        // Recalculate the end point
        previousCloudEndPoint = GetCloudEndPoint(startCloud.gameObject);
        // The shifted end point computed above is replaced by the start cloud's edge, and jumping
        // resumes from there.
        previousJumpPoint = previousCloudEndPoint;

        // Without newStage, the start cloud is hidden and every pooled cloud and pickup is
        // disabled; with newStage, the start cloud is shown and ten main clouds are laid ahead.
        if (!newStage)
        {
            cloudPool.DisableAllPooledObjects();
            PickupManager.DisableAllPickups();
        }

        else
        {
            for (int i = 0; i < 10; i++)
            {
                GenerateStageClouds();
            }
        }
    }

    public void SetVariables()
    {
        PreCompute();
    }

    public void PreCompute()
    {
        // Gravity
        characterGravity = Mathf.Abs(CharacterMovement._instance.UpGravity * Physics2D.gravity.y);
        characterSpeed = CharacterMovement.MoveSpeed;

        // Velocity
        jumpForce = CharacterMovement.JumpForce / 100 * 2;
        verticalVelocity = jumpForce - characterGravity * 0;
        initialJumpVelocity.x = characterSpeed;
		initialJumpVelocity.y = verticalVelocity;
        jumpVelocity = initialJumpVelocity.magnitude;
        angle = Vector2.Angle(initialJumpVelocity, Vector2.right);
        // Projectile figures for a launch at (speed, verticalVelocity): flight time 2·vy/g, range
        // v²·sin(2θ)/g, and peak vy²/(2g) less 0.4. Example: speed 5, vy 10 and g 20 give v² 125,
        // θ 63.4° and sin(2θ) 0.8, so range is 5, flight time is 1 and max height is 2.1.
        flightTime = 2 * initialJumpVelocity.y / characterGravity;

        sinAngle = Mathf.Sin(2 * Mathf.Deg2Rad * angle);
        jumpVelocitySquared = Mathf.Pow(jumpVelocity, 2);
        rangeFirstPart = jumpVelocitySquared * sinAngle;
        horzRange = Mathf.Abs(rangeFirstPart / (characterGravity));
        maxJumpHeight = Mathf.Pow(initialJumpVelocity.y, 2) / (2 * characterGravity) - 0.4f;
    }

    /// <summary>
    /// generates the main cloud, then the additional clouds if this is enabled
    /// </summary>
    public void GenerateStageClouds()
    {
        // Each call places one main cloud reachable from previousJumpPoint, then moves
        // previousJumpPoint and previousCloudEndPoint forward so the next call chains from it.
        newCloud = null;
        isAbove = false;
        currentMainCloudPos = currentMainCloud.transform.position;

        // new y
        yPos = Mathf.Lerp(-screenBufferHeight, screenBufferHeight, Random.value);
        yPos = FloorOrCeiling(yPos, currentMainCloudPos.y - yOffset, currentMainCloudPos.y + yOffset);
        yPos = Mathf.Clamp(yPos, -screenHeight + screenBuffer, currentMainCloudPos.y + maxJumpHeight);

        if (yPos < previousCloudEndPoint.y)
        {
            previousJumpPoint.x = previousCloudEndPoint.x;
        }

        // new x
        xPos = previousJumpPoint.x;

        if (yPos > currentMainCloudPos.y)
        {
            // Upward: land between a quarter and a half of the full jump range past take-off; with
            // range 5 that is 1.25 to 2.5.
            xPos += Mathf.Lerp(horzRange / 4, horzRange / 2, Random.value);
            isAbove = true;
            
        }

        else
        {
            // Downward: the distance covered while falling the height difference at running speed,
            // speed·√(2Δy/g). Example: speed 5, drop 4 and g 20 give about 3.16. Equal heights
            // also take this branch and give 0.
            float stationaryRange = characterSpeed * Mathf.Sqrt((2 * (currentMainCloudPos.y - yPos)) / characterGravity);
            xPos += stationaryRange;
            isAbove = false;
        }

        newCloud = cloudPool.GetPooledInstance();
        // Cloud width is taken as 1.4 times the collider child's local x scale; the cloud is then
        // shifted randomly by up to half that width either side of the intended landing point.
        float scaleValue = 1.4f * newCloud.GetComponentInChildren<Collider2D>().transform.localScale.x;

        // The exact x and y position without random elements
        intendedLandPoint = new Vector2(xPos, yPos);

        nextJumpPoint = intendedLandPoint;
        float spread = Mathf.Lerp(-(scaleValue / 2), scaleValue / 2, Random.value);
        xPos += spread;

        newCloud.transform.position = new Vector2(xPos, yPos);

        if (isDebug)
        {
            Debug.DrawLine(newCloud.transform.position, newCloud.transform.position + Vector3.up, Color.red, 5);
            Debug.DrawLine(newCloud.transform.position - new Vector3(scaleValue / 2, 0, 0), newCloud.transform.position + new Vector3(scaleValue / 2, 0, 0), Color.blue, 5);
        }

        // After a drop, the next take-off is the new cloud's right edge; after a climb, it is a
        // random point between the landing x and that edge.
        if (!isAbove)
        {
            nextJumpPoint.x = newCloud.transform.position.x + (scaleValue / 2);
        }
        else
        {
            nextJumpPoint.x = Mathf.Lerp(nextJumpPoint.x, newCloud.transform.position.x + (scaleValue / 2), Random.value);
        }

        nextJumpPoint.y = newCloud.transform.position.y;

        Debug.DrawLine(previousJumpPoint, intendedLandPoint, Color.green, 15f);
        Debug.DrawLine(intendedLandPoint, nextJumpPoint, Color.yellow, 15f);

        // Each main cloud is handed whatever PickupManager.GetPickup returns and is flagged as
        // being on the main path.
        AddPickup(newCloud.GetComponent<Cloud>());
        newCloud.GetComponent<Cloud>().SetIsMainPath(true);

        currentMainCloud = newCloud;
        currentMainCloudPos = currentMainCloud.transform.position;

        // generate additional
        GenerateAdditionalClouds(newCloud.transform.position, previousCloudEndPoint);

        // Extras are scattered between the new cloud and the old end point before that end point
        // moves to the new cloud's right edge.
        previousCloudEndPoint.x = newCloud.transform.position.x + (scaleValue / 2);
        previousCloudEndPoint.y = newCloud.transform.position.y;

        previousJumpPoint = nextJumpPoint;
    }

    void AddPickup(Cloud newCloud)
    {
        newCloud.GetComponent<Cloud>().AddRainbow(PickupManager.GetPickup());
    }

    /// <summary>
    /// Clouds that are not part of the main platforming path, but might be generated within the same area as the main platforming area
    /// </summary>
    public void GenerateAdditionalClouds(Vector2 cloud_left, Vector2 cloud_right)
    {
        // Candidates come from noAbove slots above the higher point and two slots below the lower
        // one, drawn in random order and capped by the stage's cloudDensity.
        if (!spawnAdditional)
            return;

        newClouds.Clear();
        newClouds.Add(cloud_left);
        newClouds.Add(cloud_right);

        minY = cloud_left.y <= cloud_right.y ? cloud_left.y : cloud_right.y;
        maxY = cloud_left.y >= cloud_right.y ? cloud_left.y : cloud_right.y;

        posAdd.x = 0;
        posAdd.y = 0;

        cloudIsAbove.Clear();

        // Counts minDist-tall slots from yOffset over the higher point up to the band top.
        // Example: band top 6 and maxY −6 give (6 − (−2)) / 4 = 2; maxY 0 gives 0.5, floored to 0.
        // A negative count adds no slots.
        noAbove = Mathf.FloorToInt((screenBufferHeight - (maxY + yOffset)) / minDist);
        noBelow = 2;

        if (isDebug)
        {
            if (displayStats)
            {
                Debug.Log("No Above: " + noAbove.ToString());
                Debug.Log("No Below: " + noBelow.ToString());
            }
            
        }
        

        for (int i = 0; i < noAbove; i++)
        {
            cloudIsAbove.Add(true);
        }

        for (int i = 0; i < noBelow; i++)
        {
            cloudIsAbove.Add(false);
        }

        for (int i = 0; i < currentStage.difficultyData.cloudDensity; i++)
        {
            shouldCreate = true;

            if (cloudIsAbove.Count <= 0)
                break;

            // The index stays within 0..Count−1, and the chosen slot is removed below, so at most
            // noAbove + 2 candidates are tried however large cloudDensity is.
            rand = Mathf.RoundToInt(Mathf.Lerp(0, cloudIsAbove.Count - 1, Random.value));

            if (cloudIsAbove[rand])
            {
                posAdd.x = Mathf.Lerp(cloud_left.x, cloud_right.x, Random.value);
                posAdd.y = Mathf.Lerp(maxY, screenBufferHeight, Random.value);

                if (isDebug)
                {
                    Debug.DrawLine(cloud_left, posAdd, Color.magenta, 15f);
                    Debug.DrawLine(cloud_right, posAdd, Color.magenta, 15f);
                }

            }
            else
            {
                posAdd.x = Mathf.Lerp(cloud_left.x, cloud_right.x, Random.value);
                // The check under this line can only reject a candidate when the lower point
                // itself lies under the band.
                posAdd.y = Mathf.Lerp(-screenBufferHeight, minY, Random.value);

                if (posAdd.y < -screenBufferHeight)
                    shouldCreate = false;

                if (isDebug)
                {
                    Debug.DrawLine(cloud_left, posAdd, Color.grey, 15f);
                    Debug.DrawLine(cloud_right, posAdd, Color.grey, 15f);
                }
            }

            cloudIsAbove.RemoveAt(rand);

            // A candidate closer than minDist to an anchor, to an extra already placed in this
            // batch, or to any point of the previous batch is dropped.
            foreach (Vector2 cloud in newClouds)
            {
                if (Vector2.Distance(posAdd, cloud) < minDist)
                {
                    shouldCreate = false;
                }
            }

            foreach (Vector2 cloud in previousClouds)
            {
                if (Vector2.Distance(posAdd, cloud) < minDist)
                {
                    shouldCreate = false;
                }
            }

            newAdditionalCloud = null;

            if (shouldCreate)
            {
                 newAdditionalCloud = CreateAndPositionCloud(posAdd);
            }

            // A rejected candidate is skipped; the rest of the batch is still tried and recorded.
            if (!newAdditionalCloud)
                continue;

            newClouds.Add(newAdditionalCloud.transform.position);
            AddPickup(newAdditionalCloud.GetComponent<Cloud>());
        }

        // Copied so that clearing newClouds on the next call leaves this record intact.
        previousClouds = new List<Vector2>(newClouds);

    }

    public GameObject CreateAndPositionCloud(Vector2 newPosition)
    {
        // Draws from the same pool as the main clouds, but flags the instance as off the main
        // path.
        extraCloud = cloudPool.GetPooledInstance();
        extraCloud.transform.position = newPosition;
        extraCloud.GetComponent<Cloud>().SetIsMainPath(false);

        return extraCloud;
    }

    public float GetXOffset(float xOne, float xTwo)
    {
        return xOne - xTwo;
    }

    public Vector2 SetVector2Offset(GameObject obj, float offsetX)
    {
        Vector2 currentPos = obj.transform.position;
        return SetVector2Offset(currentPos, offsetX);
    }

    public Vector2 SetVector2Offset(Vector2 vector, float offsetX)
    {
        return new Vector2(GetXOffset(vector.x, offsetX), vector.y);
    }

    /// <summary>
    /// True when the checked point is strictly closer than acceptableDistance to either of the two
    /// points.
    /// </summary>
    public bool IsWithinDistance(Vector2 first_position, Vector2 second_position, Vector2 check_position, float acceptableDistance)
    {

        if (Vector2.Distance(first_position, check_position) < acceptableDistance)
        {
            return true;
        }

        if (Vector2.Distance(second_position, check_position) < acceptableDistance)
        {
            return true;
        }

        return false;
    }

    public bool IsWithinDistance(float first_position, float second_position, float check_position, float acceptableDistance)
    {
        if (Mathf.Abs(first_position - check_position) < acceptableDistance)
        {
            return true;
        }

        if (Mathf.Abs(second_position - check_position) < acceptableDistance)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Snaps a value lying strictly between min and max to the nearer bound, with ties going to
    /// max; values on or outside the bounds are returned unchanged. Example: (1, −4, 4) gives 4,
    /// and (−1, −4, 4) gives −4.
    /// </summary>
    public static float FloorOrCeiling(float value, float min, float max)
    {
        if (value < max && value > min)
        {
            if ((value - min) < (max - value))
            {
                return min;
            }

            else
            {
                return max;
            }
        }

        return value;
    }

    public static float GetStageDistance()
    {
        return currentStage.scoreGates[0];
    }

    public static Stages GetCurrentStage()
    {
        return currentStage;
    }

    public static Color GetRandomColorFromLayer(int layer)
    {
        StageLayer layerArt = GetLayerArtFromID(layer);
        Color bright = layerArt.brightColor;
        Color dark = layerArt.darkColor;

        return Color.Lerp(bright, dark, Random.value);
    }

    /// <summary>
    /// GetLayerArtFromID has no art for layer 2, so no sprite is returned for it.
    /// </summary>
    public static Sprite GetRandomSpriteFromLayer(int layer)
    {
        if (layer == 2)
            return null;

        StageLayer layerArt = GetLayerArtFromID(layer);

        if (layerArt.layerSprites.Count == 0)
            return null;

        int noOfAvailableSprites = layerArt.layerSprites.Count;
        int rand = (int)Mathf.Lerp(0, noOfAvailableSprites, Random.value);

        if (noOfAvailableSprites > 0)
        {
            return layerArt.layerSprites[rand];
        }

        return null;
    }

    public static float GetSpriteOffsetX(int layer)
    {
        StageLayer layerArt = GetLayerArtFromID(layer);
        return layerArt.xOffset;
    }

    public static StageLayer GetLayerArtFromID(int ID)
    {
        // IDs 0, 1, 3, 4 and 5 map to the loaded art's layers; any other ID, including 2, gets a
        // freshly constructed StageLayer.
        StageLayer stageLayer = new StageLayer();

        switch (ID)
        {
            case 0:
                stageLayer = currentStageArt.backgroundClouds;
                break;
            case 1:
                stageLayer = currentStageArt.background;
                break;
            case 3:
                stageLayer = currentStageArt.hills;
                break;
            case 4:
                stageLayer = currentStageArt.foreground;
                break;
            case 5:
                stageLayer = currentStageArt.foreground_top;
                break;
        }

        return stageLayer;
    }

    public static float GetParallaxSpeedFromID(int ID)
    {

        switch (ID)
        {
            case 0:
                return currentStageArt.backgroundClouds.parallaxSpeed;
            case 1:
                return currentStageArt.background.parallaxSpeed;
            case 3:
                return currentStageArt.hills.parallaxSpeed;
            case 4:
                return currentStageArt.foreground.parallaxSpeed;
            case 5:
                return currentStageArt.foreground_top.parallaxSpeed;
            default:
                return 0;
        }
    }

    public static Vector2 GetMinMaxScaleFromID(int ID)
    {
        // Known layers multiply their min and max scale by 5, so 0.2 and 0.4 give (1, 2); unknown
        // IDs get (1, 1) without the multiplier.
        int multiplier = 5;

        switch (ID)
        {
            case 0:
                return new Vector2(currentStageArt.backgroundClouds.scaleMin, currentStageArt.backgroundClouds.scaleMax) * multiplier;
            case 1:
                return new Vector2(currentStageArt.background.scaleMin, currentStageArt.background.scaleMax) * multiplier;
            case 3:
                return new Vector2(currentStageArt.hills.scaleMin, currentStageArt.hills.scaleMax) * multiplier;
            case 4:
                return new Vector2(currentStageArt.foreground.scaleMin, currentStageArt.foreground.scaleMax) * multiplier;
            case 5:
                return new Vector2(currentStageArt.foreground_top.scaleMin, currentStageArt.foreground_top.scaleMax) * multiplier;
            default:
                return Vector2.one;
        }
    }

    public static IEnumerator ChangeSkyColor(Color targetColor)
    {
        // Each fixed step moves the colour by a deltaTime fraction of the remaining gap, so the
        // fade eases out; the loop ends once Unity's colour equality reports the target reached.
        float smooth = 1f;

        while (Camera.main.backgroundColor != targetColor)
        {
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, targetColor, smooth * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }
    }

    public Vector2 GetCloudEndPoint(GameObject cloud)
    {
        // Adding half the collider's world width to the position gives the right edge when the
        // collider is centred; without a collider the length is 0 and the end point is the
        // position itself.
        float length = GetCloudLength(cloud) / 2;
        return cloud.transform.position + new Vector3(length, 0, 0);
    }

    /// <summary>
    /// Get the length of the cloud
    /// </summary>
    public float GetCloudLength(GameObject obj)
    {
        Collider2D col = obj.GetComponentInChildren<Collider2D>();

        if (col)
        {
            return col.bounds.size.x;
        }

        return 0;
    }
}
