/*
 * Plays the "ShockSound" clip through the shared sound synth when both sound objects exist.
 */
using UnityEngine;

// [TrapShock]
public class TrapShock : MonoBehaviour {
    private void PlayShockSound() {
        if (Sound.instance && Sound.instance.sfxrSynthController) {
            Sound.instance.sfxrSynthController.PlayAudioClip("ShockSound");
        }
    }
}
