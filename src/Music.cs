using UnityEngine;

/// <summary>
/// Plays one music track at a time on its AudioSource and lives from the first scene on. The
/// tracks themselves are audio assets; audioClipType names the one that is playing.
/// </summary>
public class Music : MonoBehaviour
{
    public static Music instance;

    public enum AudioClipType
    {
        Menu,
        Stage01,
        Stage02,
        Stage05,
        Stage06,
        Stage07,
        BossFight,
        ProloguePart01,
        ProloguePart02,
        Epilogue
    }

    [Header("Music Settings")]
    public AudioClipType audioClipType;

    private AudioSource audioSource;
    private bool fadingOut;
    private float fadeOutSpeed;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        audioSource = gameObject.AddComponent<AudioSource>();

        // The Options menu saves the volume in steps of 0 to 10.
        Globals.musicMasterVolume = PlayerPrefs.GetInt("volume.music", 10) / 10f;
        audioSource.volume = Globals.musicMasterVolume;
    }

    void Update()
    {
        if (fadingOut)
        {
            // Unscaled, so a fade also ends while the game is paused.
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, 0f, fadeOutSpeed * Time.unscaledDeltaTime);

            if (audioSource.volume == 0f)
            {
                Stop();
            }
        }
    }

    public void Play(AudioClipType type, bool loop = false)
    {
        audioClipType = type;
        fadingOut = false;

        audioSource.loop = loop;
        audioSource.volume = Globals.musicMasterVolume;
        audioSource.Play();
    }

    /// <summary>
    /// Lowers the volume to zero over fadeOutTime seconds, then stops the track.
    /// </summary>
    public void FadeOut(float fadeOutTime)
    {
        fadingOut = true;
        fadeOutSpeed = fadeOutTime > 0f ? audioSource.volume / fadeOutTime : float.MaxValue;
    }

    public bool IsPlaying()
    {
        return audioSource.isPlaying;
    }

    public bool IsFadingOut()
    {
        return fadingOut;
    }

    public void Stop()
    {
        fadingOut = false;
        audioSource.Stop();
        audioSource.volume = Globals.musicMasterVolume;
    }

    public void SetMusicMixerVolume(float v)
    {
        if (!fadingOut)
        {
            audioSource.volume = v;
        }
    }
}
