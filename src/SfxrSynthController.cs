using UnityEngine;

/// <summary>
/// Plays the game's synthesized sound effects by name. Each clip plays on its own AudioSource, on
/// a child object named after the clip; the synth parameters of each clip are audio assets.
/// </summary>
public class SfxrSynthController : MonoBehaviour
{
    [HideInInspector] public bool isInitialized;

    void Start()
    {
        // There is nothing to synthesize ahead of time here, so the clips are ready at once.
        isInitialized = true;
    }

    public void PlayAudioClip(string type)
    {
        Utils.PlayAudioSource(GetAudioSource(gameObject, type));
    }

    /// <summary>
    /// The AudioSource of the child named clipName under holder, made on the first play.
    /// </summary>
    public static AudioSource GetAudioSource(GameObject holder, string clipName)
    {
        foreach (AudioSource audioSource in holder.GetComponentsInChildren<AudioSource>())
        {
            if (audioSource.gameObject.name == clipName)
            {
                return audioSource;
            }
        }

        GameObject clip = new GameObject(clipName);
        clip.transform.SetParent(holder.transform);

        AudioSource newAudioSource = clip.AddComponent<AudioSource>();
        newAudioSource.volume = Globals.soundsMasterVolume;
        return newAudioSource;
    }
}
