/*
 * Persistent audio singleton that keeps music and SFX volumes and the AudioSources that play them.
 * It loads the saved volumes (default 0.4), picks or creates the sources kept in static fields
 * across scenes, and drives two exposed mixer parameters. Volumes in the 0..1 range map linearly
 * to -80..0 dB, so 0.4 gives -48. ChangeMusicVolume and ChangeSFXVolume only move the mixer, while
 * SaveSoundPreferences also stores the values.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Jukebox : MonoBehaviour {

    public const string PREF_SFXVOLUME = "PREF_SFXVOLUME";
    public const string PREF_MUSICVOLUME = "PREF_MUSICVOLUME";

    public static Jukebox _instance;

    private static float sfxVolume = 0f;
    private static float musicVolume = 0f;

    public AudioMixer masterMixer;
    public AudioMixerGroup sfxGroup;

    public AudioSource musicOverride;
    public AudioSource sfxOverride;

    public static AudioSource _musicPlayer;
    public static AudioSource _sfxPlayer;

    void Awake()
    {
        if (!_instance)
            _instance = this;
        else if (_instance != this)
            Destroy(this.gameObject);

        sfxVolume = PPExt.GetPlayerPrefFloat(PREF_SFXVOLUME, 0.4f);
        musicVolume = PPExt.GetPlayerPrefFloat(PREF_MUSICVOLUME, 0.4f);
        // Override sources only fill empty static slots, so sources kept from an earlier scene
        // take precedence.
        if (musicOverride && !_musicPlayer)
            _musicPlayer = musicOverride;
        if (sfxOverride && !_sfxPlayer)
            _sfxPlayer = sfxOverride;

        if(!_musicPlayer)
            _musicPlayer = GetComponent<AudioSource>();
        // The SFX source is routed into sfxGroup so that the sfxVolume mixer parameter affects it.
        if (!_sfxPlayer)
            _sfxPlayer = _instance.gameObject.AddComponent<AudioSource>();

        _sfxPlayer.playOnAwake = false;
        _sfxPlayer.outputAudioMixerGroup = sfxGroup;

        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // Music starts only when the source's own volume is not zero.
        if (_musicPlayer && _musicPlayer.volume != 0f)
            _musicPlayer.Play();

        UpdateMixerVolume();

    }

    public static void PlaySFXClip(AudioClip clip)
    {
        _sfxPlayer.PlayOneShot(clip);
    }

    public static float GetSFXVolume()
    {
        return sfxVolume;
    }

    public static float GetMusicVolume()
    {
        return musicVolume;
    }

    public static void UpdateNGUISound()
    {
        
    }

    
    /// <summary>
    /// Stores both volumes, updates the static copies read by the getters, then reapplies them to
    /// the mixer.
    /// </summary>
    public static void SaveSoundPreferences(float musicVol, float sfxVol)
    {
        PPExt.SetPlayerPrefFloat(PREF_MUSICVOLUME, musicVol);
        PPExt.SetPlayerPrefFloat(PREF_SFXVOLUME, sfxVol);
        musicVolume = musicVol;
        sfxVolume = sfxVol;
        UpdateNGUISound();
        _instance.UpdateMixerVolume();
    }

    public void UpdateMixerVolume()
    {
        if (masterMixer)
        {
            UpdateNGUISound();

            masterMixer.SetFloat("musicVolume", Mathf.Lerp(-80f, 0f, musicVolume));
            masterMixer.SetFloat("sfxVolume", Mathf.Lerp(-80f, 0f, sfxVolume));
        }
    }

    /// <summary>
    /// Previews a volume without saving it; it needs an instance with a mixer assigned.
    /// </summary>
    public static void ChangeMusicVolume(float volume)
    {
        _instance.masterMixer.SetFloat("musicVolume", Mathf.Lerp(-80f, 0f, volume));
    }

    public static void ChangeSFXVolume(float volume)
    {
        _instance.masterMixer.SetFloat("sfxVolume", Mathf.Lerp(-80f, 0f, volume));
    }

}
