using UnityEngine;

/// <summary>
/// The game's one sound player, kept across scene loads: sounds play while the SOUND setting is on,
/// the menu music and the in-game atmosphere loop while MUSIC is on.
/// </summary>
public class MusicManagerControl : MonoBehaviour
{
    private static MusicManagerControl instance;

    public AudioClip ButtonClip;
    public AudioClip[] StarClips = new AudioClip[3];
    public AudioClip WooshMenuClip;
    public AudioClip CubeActivatedClip;
    public AudioClip FinalClip;
    public AudioClip MenuClip;
    public AudioClip IngameAtmoClip;

    AudioSource soundSource;
    AudioSource menuSource;
    AudioSource atmoSource;

    // Creates the player when no scene holds one.
    public static MusicManagerControl Get()
    {
        if (instance == null)
        {
            new GameObject("MusicManager").AddComponent<MusicManagerControl>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        soundSource = AddSource(false);
        menuSource = AddSource(true);
        atmoSource = AddSource(true);

        PlayMenu();
    }

    AudioSource AddSource(bool loop)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.loop = loop;
        source.playOnAwake = false;
        return source;
    }

    public void PlayButton() { PlaySound(ButtonClip); }
    public void GetStar(int i) { PlaySound(StarClips[i]); }
    public void PlayWooshMenu() { PlaySound(WooshMenuClip); }
    public void GetCubeActivated() { PlaySound(CubeActivatedClip); }
    public void PlayFinal() { PlaySound(FinalClip); }

    void PlaySound(AudioClip clip)
    {
        // A missing key counts as on, as in ToggleButton.
        if (Game.Get().GetBoolForKey(Game.SOUND, true))
        {
            Play(soundSource, clip);
        }
    }

    public void PlayMenu() { PlayMusic(menuSource, MenuClip); }
    public void StopMenu() { menuSource.Stop(); }

    public void PlayIngameAtmo()
    {
        atmoSource.volume = 1f;
        PlayMusic(atmoSource, IngameAtmoClip);
    }

    public void StopIngameAtmo() { atmoSource.Stop(); }

    // Lowered under the finish screen.
    public void ReduceIngameAtmo() { atmoSource.volume = 0.3f; }

    void PlayMusic(AudioSource source, AudioClip clip)
    {
        if (Game.Get().GetBoolForKey(Game.MUSIC, true) && !source.isPlaying)
        {
            Play(source, clip);
        }
    }

    void Play(AudioSource source, AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }

    public void ToggleMasterVolumen()
    {
        AudioListener.volume = AudioListener.volume > 0 ? 0 : 1;
    }
}
