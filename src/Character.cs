/*
 * Tracks the runner's run state, distance, score, pickups and sub-stage progress, mostly in static
 * fields that other classes read. StartRunning records the starting x and starts
 * CharacterMovement. While running, each Update refreshes the score and distance UI once isReady
 * is set, and advances the sub-stage when the distance passes nextSubStageDist. After the fifth
 * sub-stage, EndStage folds the stage's results into totalScore and reports to GameController;
 * NewStage then resets the per-stage counters. EndGame stops the run and hands the final distance
 * to GameController.
 */
using UnityEngine;

public class Character : MonoBehaviour {

    static public Character _instance = null;
    static public Transform _transform;

    public ParticleSystem tailParticles;

    [Header("Sound Effects")]
    public AudioClip sfx_pickup;

    public CharacterMovement _movement;

    static bool isRunning;
    public static bool isReady;

    public float nextSubStageDist;
    public static int currentSubStage = 0;
    public static int startingSubStage = 0;

    public ParticleSystem particle_flash;

    float runStartTime;
    float lastPosX;
    float distanceTravelled;

    float totalScore;

    float preupdatePosX;

    public static bool hasSecondChance;

    public UIGrid powerBarGrid;
    public PowerBar abilityBar;

    public static Vector2 screenBounds;

    public static int noRainbows;
    public static int noShards;
    public static int noCrystals;

    public static int totalShards;
    public static int totalCrystals;

    float maxLife = 20;
    float pickupLife = 5;

    float stageStart;
    public static float stageScore;

    public UILabel shardsCollected;
    public UILabel rainbowsCollected;

    public UIPlayTween shardsTweener;
    public UIPlayTween rainbowsTweener;

    static public bool IsRunning
    {
        get { return isRunning; }
        set { isRunning = value; }
    }

	void Awake()
    {
        _instance = this;

        _transform = GetComponent<Transform>();
        screenBounds = Vector2.zero;

        screenBounds.x = Screen.width;
        screenBounds.y = Screen.height;

        // The starting sub-stage is read from LevelManager here, not from this class's own
        // startingSubStage field.
        currentSubStage = LevelManager.startingSubStage;

        totalCrystals = 0;
        totalShards = 0;

        isReady = false;

    }

	void Start ()
    {

        // In the tutorial scene the run is not started on load, and UpdateUI skips its sub-stage
        // checks there.
        if (Application.loadedLevelName != "Tutorial_Scene")
        {
            StartRunning();
        }

    }

    public void StartRunning()
    {
        lastPosX = _transform.position.x;
        stageStart = _transform.position.x;

        isRunning = true;
        runStartTime = 0;

        stageScore = 0;

        CharacterMovement._instance.StartRunning();
    }

    static public float GetScreenBottom()
    {
        return -Camera.main.orthographicSize;
    }
	
	void Update () {
	
        if (!isRunning)
        {
            return;
        }

        UpdateUI();

	}

    void UpdateUI()
    {
        if (isReady)
        {
            if (!LevelManager.isStagingArea)
            {
                UILogic.UpdateScoreLabel(GetStageScore());

                if (!LevelManager.isEndlessMode)
                {
                    UILogic.UpdateDistanceMeter(GetDistance());
                }
                // stageScore grows by the x progress since the previous frame. For example, moving
                // from 10.0 to 10.2 adds 0.2.
                stageScore += (_transform.position.x) - preupdatePosX;
                preupdatePosX = _transform.position.x;
            }
            
        }

        if (Application.loadedLevelName != "Tutorial_Scene") {
            if (!GameController.hasStarted || !isRunning)
            {
                return;
            }

            // Sub-stages advance only outside endless mode, and only once GameController reports
            // the game has started.
            if (GetDistance() > nextSubStageDist && !LevelManager.isEndlessMode)
            {
                NextSubStageReached();
            }
        }
    }

    public static void RestoreLayerCollision()
    {
        // This turns collisions between physics layers 8 and 9 back on.
        Physics2D.IgnoreLayerCollision(8, 9, false);
    }
       

    void OnDrawGizmos()
    {
        if (!_transform)
            return;

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(_transform.position, _transform.localScale);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(_transform.position + new Vector3(0, -0.1f, 0), _transform.localScale);
    }

    public float GetDistance()
    {
        // lastPosX is set only in StartRunning, so this is the x progress since the run began plus
        // the skipped sub-stages. For example, x progress 30, startingSubStage 2 and interval 100
        // give 230.
        distanceTravelled = _transform.position.x - lastPosX + (startingSubStage * LevelManager.currentStage.GetCheckpointInterval());
        return distanceTravelled;
    }

    public void PlayFlash()
    {
        particle_flash.Play();
    }

    public void ShowAbilityBar(bool show)
    {
        NGUITools.SetActive(abilityBar.gameObject, show);
        powerBarGrid.Reposition();
    }

    public void DoBasePickup(int additionalScore = 5, AudioClip clip = null)
    {
        AddScore(additionalScore);
        Jukebox.PlaySFXClip(clip == null ? sfx_pickup : clip);
        UpdatePickupText();
    }

    public void RainbowCollected(int scoreValue, AudioClip clip)
    {
        // Each rainbow moves runStartTime forward by pickupLife (5), clamped so it never passes
        // Time.time. For example, runStartTime 8 and Time.time 10 give 13, which is clamped to 10.
        runStartTime += pickupLife;

        if ((Time.time - runStartTime) < 0)
            runStartTime = Time.time;

        abilityBar.AddPower(1);
        GameController.endData.rainbowsCollected += 1;

        noRainbows++;
        DoBasePickup(scoreValue, clip);
        rainbowsTweener.Play(true);
        
    }

    public void ShardCollected(int scoreValue, AudioClip clip)
    {
        // DoBasePickup refreshes the labels before the shard count is incremented, so the labels
        // are refreshed again afterwards to show the new count.
        DoBasePickup(scoreValue, clip);
        GameController.endData.shardsCollected += 1;
        noShards++;
        UpdatePickupText();
        shardsTweener.Play(true);
    }

    public void UpdatePickupText()
    {
        shardsCollected.text = "x" + noShards.ToString();
        rainbowsCollected.text = "x" + noRainbows.ToString();
    }

    public void CrystalCollected(int no = 1)
    {
        PickupManager.CreditCrystals((uint)no);
    }

    public void ResetPickups()
    {
        noRainbows = 0;
        noShards = 0;
        noCrystals = 0;
    }

    public void ToggleReady()
    {
        isReady = true;
    }

    public void NextSubStageReached()
    {
        if (LevelManager.isStagingArea)
            return;
        
        // Sub-stages run from 0 to 4; passing the fifth checkpoint wraps the count to 0 and ends
        // the stage instead of playing the checkpoint effects.
        currentSubStage++;

        if (currentSubStage > 4)
        {
            currentSubStage = 0;
            EndStage();
        }
        else
        {
            CheckpointManager.DoTweenEffect(currentSubStage);
            CheckpointManager.DoParticles(currentSubStage);
        }

        Debug.Log("SUB-STAGE REACHED: " + currentSubStage);
        // The next threshold is one interval past the current sub-stage. For example, sub-stage 2
        // with interval 100 gives 300.
        nextSubStageDist = (currentSubStage + 1) * LevelManager.currentStage.GetCheckpointInterval();

    }

    public void NewStage(int substage = 0)
    {
        stageScore = 0;

        // The stage's shards and crystals are added to the running totals before ResetPickups
        // clears the per-stage counts.
        totalCrystals += noCrystals;
        totalShards += noShards;
        noRainbows = 0;
        noCrystals = 0;

        UpdatePickupText();

        noShards %= 5;

        runStartTime = Time.time - runStartTime;

        currentSubStage = substage;
        nextSubStageDist = (currentSubStage + 1) * LevelManager.currentStage.GetCheckpointInterval();
        // stageStart marks where this stage began, so EndStage measures only this stage's
        // distance.
        stageStart = _transform.position.x;
        startingSubStage = substage;
        ResetPickups();

        RewardsScreen._instance.ResetGivenRewards();

    }

    public static float GetStageScore()
    {
        return stageScore;
    }

    public void EndStage()
    {
        // The x distance covered in this stage, plus the stage's pickup score, is added to
        // totalScore.
        runStartTime -= _transform.position.x - stageStart;
        totalScore   += _transform.position.x - stageStart;

        totalScore += stageScore;
        preupdatePosX = 0;

        isReady = false;

        PlayFlash();

        GameController.StageCompleted();
    }

    public void EndGame()
    {
        // This guard lets EndGame run only once per run; it also blocks it when the run never
        // started.
        if (!isRunning)
            return;

        isRunning = false;

        Jukebox.PlaySFXClip(CloudSFX.GetEndClip());

        GameController.endData.endDistance = GetDistance();

        GameController.EndGame();
    }

    void OnLevelWasLoaded(int level)
    {
        // Any scene load clears the second chance.
        hasSecondChance = false;
    }

    public void AddScore(int score)
    {
        stageScore += score;
    }

    public static int GetTotalScore()
    {
        // The banked totalScore plus the current stage's score, truncated to an int.
        return (int)(_instance.totalScore + stageScore);
    }

    public void DoParticles(int jumpNo)
    {
        if (tailParticles == null)
        {
            tailParticles = GetComponentInChildren<ParticleSystem>();
        }

        // Jump numbers 0, 1 and 2 set the tail colour; any other value leaves the colour
        // unchanged.
        switch (jumpNo)
        {
            case 0:
                tailParticles.startColor = Color.white;
                break;
            case 1:
                tailParticles.startColor = Color.green;
                break;
            case 2:
                tailParticles.startColor = Color.red;
                break;
        }
    }
}
