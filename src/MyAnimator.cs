using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's own sprite animator: shows the frames of one clip at a time on its SpriteRenderer,
/// at the clip's frame rate. Clips are picked by name or by index.
/// </summary>
public class MyAnimator : MonoBehaviour {

    [System.Serializable]
    public class Clip {
        public string name;
        public Sprite[] frames;
        public float frameRate = 12;
        // A clip that does not loop, and has no clip to go on to, stays on its last frame.
        public bool loop = true;
        // Method names sent to this object when the frame of the same index shows, each with its string
        // argument after a space where the method takes one; empty for none.
        public string[] frameEvents = new string[0];
    }

    [Header("Clips")]
    public List<Clip> clips = new List<Clip>();
    public SpriteRenderer spriteRenderer;

    public int currentClip = 0;
    private int nextClip = -1;
    private int currentFrame = 0;
    private float frameTime = 0;
    private bool playing = false;

    void Awake() {
        if (!spriteRenderer) {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
    }

    void Start() {
        ChangeAnimationClip(currentClip);
    }

    void Update() {
        if (!playing) {
            return;
        }

        Clip clip = clips[currentClip];
        frameTime += Time.deltaTime;

        if (frameTime >= 1 / clip.frameRate) {
            frameTime -= 1 / clip.frameRate;

            if (currentFrame < clip.frames.Length - 1) {
                ShowFrame(currentFrame + 1);
            }
            else if (nextClip >= 0) {
                ChangeAnimationClip(nextClip);
            }
            else if (clip.loop) {
                ShowFrame(0);
            }
            else {
                playing = false;
            }
        }
    }

    public void ChangeAnimationClip(string name) {
        ChangeAnimationClip(clips.FindIndex(clip => clip.name == name));
    }

    /// <summary>
    /// Plays the clip from its first frame, then nextClipIndex once it ends (-1 for none). Asking
    /// for the clip that is already playing leaves it running, so callers may ask every frame.
    /// </summary>
    public void ChangeAnimationClip(int clipIndex, int nextClipIndex = -1) {
        if (clipIndex == currentClip && playing) {
            return;
        }

        currentClip = clipIndex;
        nextClip = nextClipIndex;
        frameTime = 0;
        playing = true;
        ShowFrame(0);
    }

    private void ShowFrame(int frame) {
        Clip clip = clips[currentClip];
        currentFrame = frame;
        spriteRenderer.sprite = clip.frames[frame];

        if (frame < clip.frameEvents.Length && !string.IsNullOrEmpty(clip.frameEvents[frame])) {
            string[] message = clip.frameEvents[frame].Split(' ');
            if (message.Length > 1) {
                SendMessage(message[0], message[1], SendMessageOptions.DontRequireReceiver);
            }
            else {
                SendMessage(message[0], SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
