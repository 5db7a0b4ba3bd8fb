// The game's scenes, as Unity's editor would hold them: each builder creates the scene's objects with
// the real src/ components, wires their inspector fields and the data from src/Resources, and wires
// each button to the script method the scene calls. Construction only; the game's logic is in src/.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>Scene builders in build order; the tests load scenes built by these as well.</summary>
public static partial class Scenes
{
    static bool registered;

    /// <summary>Registers the scenes once: Splash (0), Main_Menu (1), then the rest.</summary>
    public static void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        Application.RegisterScene("Splash", Splash);
        Application.RegisterScene("Main_Menu", MainMenu);
        Application.RegisterScene("Loading_Screen", Loading);
        Application.RegisterScene("Game_Scene", Game);
        Application.RegisterScene("Tutorial_Scene", Tutorial);
        Application.RegisterScene("Cinematics_Scene", Cinematic);
    }

    public static void Splash()
    {
        MainCamera();
        AddJukebox();
        Obj("UI Root");
        Add<SplashScreen>("SplashScreen");
    }

    public static void Loading()
    {
        MainCamera();
        AddJukebox();
        GameObject ui = Obj("UI Root");
        Label("Label_Loading", ui, "Loading...");
        LoadingScreen screen = Add<LoadingScreen>("LoadingScreen");
        screen.progressBar = Add<UIProgressBar>("ProgressBar_Loading", ui);
        screen.progressBar.value = 0f;
    }

    public static void Cinematic()
    {
        MainCamera();
        AddJukebox();
        GameObject ui = Obj("UI Root");
        Cinematics cinematics = Add<Cinematics>("Cinematics");
        cinematics.frame = Add<UI2DSprite>("Cinematic_Frame", ui);
        Button("Button_Skip", ui, cinematics.Skip);
    }

    // ---- building blocks ----

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A label that plays its own tweens when asked (UIPlayTween on it).</summary>
    static UILabel TweenLabel(string name, GameObject parent, out UIPlayTween tween)
    {
        UILabel label = Label(name, parent);
        tween = label.gameObject.AddComponent<UIPlayTween>();
        return label;
    }

    static UIButton Button(string name, GameObject parent, params EventDelegate.Callback[] calls)
    {
        UIButton button = Add<UIButton>(name, parent);
        foreach (EventDelegate.Callback call in calls)
        {
            EventDelegate.Add(button.onClick, call);
        }
        return button;
    }

    static GameObject ButtonObj(string name, GameObject parent, params EventDelegate.Callback[] calls)
    {
        return Button(name, parent, calls).gameObject;
    }

    static UISlider Slider(string name, GameObject parent, EventDelegate.Callback onChange = null)
    {
        UISlider slider = Add<UISlider>(name, parent);
        if (onChange != null)
        {
            EventDelegate.Add(slider.onChange, onChange);
        }
        return slider;
    }

    static ParticleSystem Particles(string name, GameObject parent = null)
    {
        return Add<ParticleSystem>(name, parent);
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Ground the character stands on: tagged Clouds, on the clouds' layer 9.</summary>
    static GameObject Ground(GameObject go)
    {
        go.tag = "Clouds";
        go.layer = 9;
        return go;
    }

    /// <summary>Sets a private [SerializeField] field, as the editor's serializer does.</summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>Holder of a scene's prefabs: inactive, so its children are never awakened.</summary>
    static GameObject PrefabHolder()
    {
        return Obj("Prefabs", null, false);
    }

    static Camera MainCamera()
    {
        GameObject go = Obj("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = 10f;
        return camera;
    }

    /// <summary>Every scene has one so it plays on its own; a second one removes itself.</summary>
    static void AddJukebox()
    {
        GameObject go = Obj("Jukebox");
        AudioSource music = go.AddComponent<AudioSource>();
        music.clip = Clip("Music");
        music.loop = true;
        Jukebox jukebox = go.AddComponent<Jukebox>();
        jukebox.masterMixer = new AudioMixer { name = "Master" };
        jukebox.sfxGroup = new AudioMixerGroup { name = "SFX" };
    }

    /// <summary>A blank placeholder clip from src/Resources/Audio.</summary>
    static AudioClip Clip(string name)
    {
        return Resources.Load<AudioClip>("Audio/" + name);
    }

    static AchievementController AddAchievements()
    {
        AchievementController achievements = Add<AchievementController>("AchievementController");
        achievements.achievements = Resources.Load<Achievements>("Achievements");
        return achievements;
    }

    /// <summary>The dialog box; yes and OK accept, no cancels, unless OK is wired to confirm.</summary>
    static DialogLogic Dialog(GameObject ui, bool okConfirms = false)
    {
        GameObject go = Obj("Dialog", ui);
        go.AddComponent<UIPlayTween>();
        go.AddComponent<AudioSource>();
        DialogLogic dialog = go.AddComponent<DialogLogic>();
        GameObject box = Obj("DialogBox", go, false);
        dialog.dialogBox = box;
        dialog.titleLabel = Label("Dialog_Title", box);
        dialog.contentLabel = Label("Dialog_Content", box);
        dialog.contentSprite = Add<UI2DSprite>("Dialog_Sprite", box);
        dialog.confirmOption = Obj("Dialog_Confirm", box);
        Button("Dialog_Yes", dialog.confirmOption, dialog.OnAccept);
        Button("Dialog_No", dialog.confirmOption, dialog.OnCancel);
        dialog.okOption = okConfirms ? ButtonObj("Dialog_OK", box, dialog.OnConfirm) : ButtonObj("Dialog_OK", box, dialog.OnAccept);
        dialog.shareOption = Obj("Dialog_Share", box);
        Button("Dialog_ShareIntent", dialog.shareOption, dialog.ShareViaIntent);
        Button("Dialog_Facebook", dialog.shareOption, dialog.FacebookPressed);
        Button("Dialog_Twitter", dialog.shareOption, dialog.TwitterPressed);
        Button("Dialog_Close", dialog.shareOption, dialog.OnCancel);
        return dialog;
    }

    /// <summary>
    /// The monster: tagged Player on layer 8, a body with a 1x1 box, the art with its animator, tail
    /// and flash particles, cosmetic attachments, and Character with CharacterMovement.
    /// </summary>
    static Character Player(Vector2 position)
    {
        GameObject go = Obj("Player");
        go.tag = "Player";
        go.layer = 8;
        go.transform.position = position;
        go.AddComponent<Rigidbody2D>();
        BoxCollider2D box = Box(go, 1f, 1f);
        GameObject art = Obj("Body", go);
        art.AddComponent<SpriteRenderer>();
        art.AddComponent<Animator>();
        MonsterCosmetics cosmetics = go.AddComponent<MonsterCosmetics>();
        cosmetics.currentHead = Add<SpriteRenderer>("Head", art);
        cosmetics.currentFace = Add<SpriteRenderer>("Face", art);
        cosmetics.currentBack = Add<SpriteRenderer>("Back", art);
        go.AddComponent<OnCloudCollision>();

        Character character = go.AddComponent<Character>();
        CharacterMovement movement = go.AddComponent<CharacterMovement>();
        SetField(movement, "_collider", box);
        movement.groundMask = 1 << 9;
        movement.sfx_jump = Clip("Jump");
        character.sfx_pickup = Clip("Pickup");
        character._movement = movement;
        character.tailParticles = Particles("Tail", go);
        character.particle_flash = Particles("Flash", go);
        return character;
    }

    /// <summary>A follower of the character's x at height 0 (StagingCollider), solid ground when wide.</summary>
    static GameObject Floor(string name, float width)
    {
        GameObject go = Ground(Obj(name));
        go.AddComponent<StagingCollider>();
        Box(go, width, 1f);
        return go;
    }
}
