using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs, normal time and no dialog handlers left from an earlier
/// test, with the example's scenes registered; it then loads its scene and plays as a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The same clouds and pickups whatever ran before, as in a fresh start of the game.
        typeof(UnityEngine.Random).GetField("rng", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(1));
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Localization.language = "English";
        DialogLogic.isShowing = false;
        foreach (FieldInfo field in typeof(DialogLogic).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(null, null);
            }
        }
        LevelManager.startingStage = 0;
        LevelManager.startingSubStage = 0;
        LevelManager.isEndlessMode = false;
    }

    /// <summary>A test fails when the game logged an exception while it played.</summary>
    public void Dispose()
    {
        Assert.DoesNotContain("Exception", Log);
    }

    protected static void Load(string scene, int frames = 3)
    {
        Application.LoadLevel(scene);
        Application.RunFrames(frames);
    }

    /// <summary>Loads Game_Scene at that stage for a player who has seen the tutorial offer; ready when asked.</summary>
    protected static void StartStage(bool ready = true, int stage = 0)
    {
        PlayerPrefs.SetInt(PPExt.PREF_HASTUTORIALPLAYED, 1);
        LevelManager.startingStage = stage;
        Load("Game_Scene");
        if (ready)
        {
            Click("Button_Ready");
        }
    }

    /// <summary>Runs on without a tap until the run ends and the end panels come up.</summary>
    protected static void FallOff()
    {
        for (int i = 0; i < 600 && !Active("Panel_EndStage"); i++)
        {
            Application.RunFrames(1);
        }
        Assert.True(Active("Panel_EndStage"), "the run did not end");
    }

    protected static void Wait(float seconds)
    {
        Application.RunFrames((int)Math.Ceiling(seconds / Time.unscaledDeltaTime));
    }

    protected static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, "no active object named " + name);
        return go;
    }

    /// <summary>Clicks the active object of that name as NGUI would, then runs a frame.</summary>
    protected static void Click(string name)
    {
        Assert.True(UICamera.Click(Find(name)), name + " took no click");
        Application.RunFrames(1);
    }

    protected static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<UILabel>().text;
    }

    /// <summary>What the game has written to the console since the test began.</summary>
    protected string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>One touch, as the example gives it: Input sees it and the touch area (when up) is hit; a frame runs.</summary>
    protected static void Tap()
    {
        Input.Tap();
        GameObject area = GameObject.Find("Tap_Area");
        if (area != null)
        {
            UICamera.Click(area);
        }
        Application.RunFrames(1);
    }

    /// <summary>
    /// Plays the run as a player who watches the clouds ahead: taps when jumping now lands higher
    /// than any later jump would. Stops when done() holds, the run ends or maxFrames have passed.
    /// </summary>
    protected static void Play(Func<bool> done, int maxFrames = 4000)
    {
        Rigidbody2D body = Character._instance.GetComponent<Rigidbody2D>();
        int jumps = 2;
        for (int f = 0; f < maxFrames && Character.IsRunning && !done(); f++)
        {
            CharacterMovement move = CharacterMovement._instance;
            Vector2 p = Character._transform.position;
            if (move.IsGrounded && !move.IsJumping)
            {
                jumps = 2;
            }
            List<Bounds> clouds = new List<Bounds>();
            foreach (BoxCollider2D c in UnityEngine.Object.FindObjectsOfType<BoxCollider2D>())
            {
                Bounds b = c.bounds;
                if (c.enabled && !c.isTrigger && c.gameObject.layer == 9 && c.GetComponent<StagingCollider>() == null
                    && b.max.x > p.x - 1f && b.min.x < p.x + 25f)
                {
                    clouds.Add(b);
                }
            }
            float g = -Physics2D.gravity.y * body.gravityScale;
            float vx = CharacterMovement.MoveSpeed;
            if (jumps > 0 && Landing(clouds, p, new Vector2(vx, CharacterMovement.JumpForce * Step), g, false, jumps - 1, 0)
                > Landing(clouds, p, new Vector2(vx, body.velocity.y), g, move.IsGrounded, jumps, 5) + 0.1f)
            {
                jumps--;
                Tap();
            }
            else
            {
                Application.RunFrames(1);
            }
        }
    }

    const float Step = 0.02f;

    /// <summary>
    /// Height of the highest cloud top the path from p can land on, jumping at most jumps more times
    /// (from step first on, every fifth step); -infinity when it falls or hits a cloud's side.
    /// </summary>
    static float Landing(List<Bounds> clouds, Vector2 p, Vector2 v, float g, bool onGround, int jumps, int first)
    {
        float best = float.NegativeInfinity;
        for (int i = 0; i < 100; i++)
        {
            if (jumps > 0 && i >= first && i % 5 == 0)
            {
                best = Math.Max(best, Landing(clouds, p, new Vector2(v.x, CharacterMovement.JumpForce * Step), g, false, jumps - 1, 0));
            }
            v.y -= g * Step;
            Vector2 n = p + v * Step;
            bool supported = false;
            foreach (Bounds b in clouds)
            {
                if (n.x + 0.5f < b.min.x || n.x - 0.5f > b.max.x)
                {
                    continue;
                }
                if (v.y <= 0f && p.y - 0.5f >= b.max.y - 0.05f && n.y - 0.5f <= b.max.y && n.x + 0.5f > b.min.x + 0.3f && n.x - 0.5f < b.max.x - 0.1f)
                {
                    if (!onGround)
                    {
                        return Math.Max(best, b.max.y);
                    }
                    n.y = b.max.y + 0.5f;
                    v.y = 0f;
                    supported = true;
                }
                else if (v.y > 0f && p.y + 0.5f <= b.min.y + 0.05f && n.y + 0.5f >= b.min.y)
                {
                    n.y = b.min.y - 0.5f;
                    v.y = 0f;
                }
                else if (n.y - 0.5f < b.max.y - 0.05f && n.y + 0.5f > b.min.y + 0.05f)
                {
                    return best;
                }
            }
            onGround = supported;
            p = n;
            if (p.y < -9f)
            {
                return best;
            }
        }
        return Math.Max(best, p.y - 0.5f);
    }
}
