/*
 * Plays its "ImpactSound" clip once, on the first frame the synth controller reports itself
 * initialized, retrying the check every frame until then.
 */
using UnityEngine;

public class Boss03DrippingGooImpact : MonoBehaviour
{
    public SfxrSynthController sfxrSynthController;
    private bool impactSoundPlayed;

    private void Update()
    {
        if (!impactSoundPlayed && sfxrSynthController && sfxrSynthController.isInitialized)
        {
            impactSoundPlayed = true;
            sfxrSynthController.PlayAudioClip("ImpactSound");
        }
    }
}
