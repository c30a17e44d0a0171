/*
 * Fades a full-screen white sprite in or out. WhiteFadeIn and WhiteFadeOut only pick the
 * direction. Update then moves the alpha 0.3 per second up (about 3.3 s from clear to opaque) or 2
 * per second down (0.5 s), and goes Idle at the end. Changing direction mid-fade continues from
 * the current alpha.
 */
using UnityEngine;
using Rewired;

public class Stage0206 : MonoBehaviour
{
    public static Stage0206 instance;

    [Header("White Fader")]
    public SpriteRenderer whiteFader;
    enum WhiteFadeState { Idle, FadeIn, FadeOut };
    WhiteFadeState whiteFadeState;
    /// <summary>
    /// The sprite's colour is written only while a fade runs, so it keeps its scene colour until
    /// the first call.
    /// </summary>
    float whiteFadeAlpha = 0.0f;
    Color whiteFadeColor = Color.white;


    void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        switch (whiteFadeState)
        {
            case WhiteFadeState.FadeIn:
                whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 1.0f, 0.3f * Time.deltaTime);
                if (whiteFadeAlpha == 1.0f)
                    whiteFadeState = WhiteFadeState.Idle;

                whiteFadeColor.a = whiteFadeAlpha;
                whiteFader.color = whiteFadeColor;
                break;
            case WhiteFadeState.FadeOut:
                whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 0.0f, (1.0f / 0.5f) * Time.deltaTime);
                if (whiteFadeAlpha == 0.0f)
                    whiteFadeState = WhiteFadeState.Idle;

                whiteFadeColor.a = whiteFadeAlpha;
                whiteFader.color = whiteFadeColor;
                break;
        }
    }

    public void WhiteFadeIn()
    {
        whiteFadeState = WhiteFadeState.FadeIn;
    }

    public void WhiteFadeOut()
    {
        whiteFadeState = WhiteFadeState.FadeOut;
    }
}
