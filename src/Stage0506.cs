/*
 * Fades a white full-screen sprite in or out by changing only its alpha. WhiteFadeIn and
 * WhiteFadeOut set the direction, and Update applies it each frame until the alpha reaches its end
 * value.
 */
using UnityEngine;

public class Stage0506 : MonoBehaviour
{
    public static Stage0506 instance;

    private Color whiteFadeColor = Color.white;
    private enum WhiteFadeState
    {
        Idle,
        FadeIn,
        FadeOut
    }
    private WhiteFadeState whiteFadeState = WhiteFadeState.Idle;
    private float whiteFadeAlpha = 0;
    [Header("White Fader")]
    public SpriteRenderer whiteFader;

    private void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (whiteFadeState == WhiteFadeState.FadeIn)
        {
            // At 0.3 per second a fade-in from 0 takes about 3.3 seconds, while the fade-out below
            // at 2 per second takes about 0.5 seconds.
            whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 1.0f, 0.3f * Time.deltaTime);

            if (whiteFadeAlpha == 1.0f)
            {
                whiteFadeState = WhiteFadeState.Idle;
            }

            whiteFadeColor.a = whiteFadeAlpha;
            whiteFader.color = whiteFadeColor;
        }
        else if (whiteFadeState == WhiteFadeState.FadeOut)
        {
            whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 0.0f, 2.0f * Time.deltaTime);

            if (whiteFadeAlpha == 0)
            {
                whiteFadeState = WhiteFadeState.Idle;
            }

            whiteFadeColor.a = whiteFadeAlpha;
            whiteFader.color = whiteFadeColor;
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
