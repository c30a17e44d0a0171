/*
 * Keeps one Sound object alive across scene loads and plays each effect by passing a fixed clip
 * name to SfxrSynthController.GetAudioSource, which returns the child AudioSource of that name
 * under this object or makes one, and then hands it to Utils.PlayAudioSource. Awake must run
 * before any Play call, since it sets instance and the master volume that new sources copy. The
 * named Play methods differ only in the clip name they pass.
 */
using UnityEngine;

/// <summary>
/// The shared sound effects, each played by name on its own AudioSource. Lives from the first
/// scene on. The bool of each Play method lets the sound play while the screen is fading.
/// </summary>
public class Sound : MonoBehaviour
{
    public static Sound instance;

    [Header("Sfxr Settings")]
    public SfxrSynthController sfxrSynthController;
    public SfxrSynthController sfxrFootstepSounds;

    void Awake()
    {
        // A second copy, as when the first scene loads again, destroys itself and returns before
        // it could replace instance.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        // Both controllers sit on this object, so their clips and the ones played below share one
        // set of child sources.
        sfxrSynthController = gameObject.AddComponent<SfxrSynthController>();
        sfxrFootstepSounds = gameObject.AddComponent<SfxrSynthController>();

        // The Options menu saves the volume in steps of 0 to 10.
        Globals.soundsMasterVolume = PlayerPrefs.GetInt("volume.sounds", 10) / 10f;
    }

    private void Play(string soundName, bool playEvenWhenTheScreenIsFading)
    {
        // The first play of a name, say "Blip", makes a child named Blip; later plays find and
        // reuse it.
        Utils.PlayAudioSource(SfxrSynthController.GetAudioSource(gameObject, soundName), playEvenWhenTheScreenIsFading);
    }

    public void PlayShortExplosion01Sound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("ShortExplosion01", playEvenWhenTheScreenIsFading);
    }

    public void PlayBlipSound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("Blip", playEvenWhenTheScreenIsFading);
    }

    public void PlayEnemyFlyer01ShotSound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("EnemyFlyer01Shot", playEvenWhenTheScreenIsFading);
    }

    public void PlayEnemyWalker02ShotSound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("EnemyWalker02Shot", playEvenWhenTheScreenIsFading);
    }

    public void PlayEnemyDeathSound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("EnemyDeath", playEvenWhenTheScreenIsFading);
    }

    public void PlayLootboxDestroySound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("LootboxDestroy", playEvenWhenTheScreenIsFading);
    }

    public void PlayBlockBreakSound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("BlockBreak", playEvenWhenTheScreenIsFading);
    }

    public void PlayBoss01ShotSound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("Boss01Shot", playEvenWhenTheScreenIsFading);
    }

    public void PlayBulletType01ImpactSound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("BulletType01Impact", playEvenWhenTheScreenIsFading);
    }

    public void PlayTrapFireballJumpSound(bool playEvenWhenTheScreenIsFading = false)
    {
        Play("TrapFireballJump", playEvenWhenTheScreenIsFading);
    }

    public void SetSoundsMixerVolume(float v)
    {
        // Only sources already made change; a clip first played later takes
        // Globals.soundsMasterVolume when its source is made.
        foreach (AudioSource audioSource in GetComponentsInChildren<AudioSource>())
        {
            audioSource.volume = v;
        }
    }
}
