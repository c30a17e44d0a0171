/*
 * Drives a health bar whose fill width is the bar transform's x scale, eased toward the last
 * health value set, and slides the whole bar between its start position and an offset hide
 * position. SetHealthAndBlink also shows a blink overlay at the old width that then follows the
 * bar's scale and fades out over one second. Hide with a delay can destroy the object once the
 * slide ends.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public Transform bar;

    /// <summary>
    /// Starts at zero width, so the bar grows in from empty to the first health value.
    /// </summary>
    private Vector3 localScale = new Vector3(0.0f, 1.0f, 1.0f);

    public float showHideSpeed = 4.0f;
    public Vector3 relativeHidePosition = Vector3.down * 2.0f;

    public enum VisibleStatus { Idle, Show, Hide }
    [Header("Show & Hide Settings")]
    public VisibleStatus visibleStatus;
    public bool startHidden;
    private bool destroyOnHide;
    private Vector3 showPosition;
    private Vector3 hidePosition;

    [Header("Blink Settings")]
    public Transform barBlink;
    public SpriteRenderer barBlinkRenderer;
    public enum BarBlinkStatus { Idle, FadingOut };
    public BarBlinkStatus barBlinkStatus = BarBlinkStatus.Idle;
    private Color blinkColor;

    private float health;

    void Start()
    {
        bar.localScale = localScale;

        showPosition = transform.localPosition;
        // With the default offset of two units down and speed 4, a full slide takes 0.5 seconds.
        hidePosition = transform.localPosition + relativeHidePosition;

        if (startHidden)
        {
            transform.localPosition = hidePosition;
        }

        if (barBlink)
        {
            blinkColor = barBlinkRenderer.color;
            // The overlay keeps its sprite color but starts fully transparent.
            blinkColor.a = 0.0f;
            barBlinkRenderer.color = blinkColor;
        }
    }

    void Update()
    {
        // Fill width changes by at most 1.5 per second: dropping from 1.0 to 0.4 takes 0.4
        // seconds.
        localScale.x = Mathf.MoveTowards(localScale.x, health, 1.5f * Time.deltaTime);
        bar.transform.localScale = localScale;

        if (visibleStatus == VisibleStatus.Show)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, showPosition, showHideSpeed * Time.deltaTime);

            if (transform.localPosition == showPosition)
            {
                visibleStatus = VisibleStatus.Idle;
            }
        }
        else if (visibleStatus == VisibleStatus.Hide)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, hidePosition, showHideSpeed * Time.deltaTime);

            if (transform.localPosition == hidePosition)
            {
                if (destroyOnHide)
                {
                    Destroy(gameObject);
                }
                else
                {
                    visibleStatus = VisibleStatus.Idle;
                }
            }
        }

        if (barBlinkStatus == BarBlinkStatus.FadingOut)
        {
            // The overlay follows the bar's eased width while it fades.
            barBlink.localScale = bar.localScale;

            if (barBlinkRenderer.color.a == 0.0f)
            {
                barBlinkStatus = BarBlinkStatus.Idle;
            }
            else
            {
                // Alpha falls by 1 per second, so a blink from full opacity lasts one second.
                blinkColor.a = Mathf.MoveTowards(blinkColor.a, 0.0f, Time.deltaTime);
                barBlinkRenderer.color = blinkColor;
            }
        }
    }

    public void SetHealthAndBlink(float health, bool updateHealthBarImmediately = false)
    {
        if (barBlink)
        {
            // Without an overlay the call only sets health.
            barBlinkStatus = BarBlinkStatus.FadingOut;

            blinkColor.a = 1.0f;
            barBlinkRenderer.color = blinkColor;
            barBlink.transform.localScale = bar.transform.localScale;
        }

        SetHealth(health, updateHealthBarImmediately);
    }

    public void SetHealth(float health, bool updateHealthBarImmediately = false)
    {
        this.health = health;

        if (updateHealthBarImmediately)
        {
            // Skips easing so the bar jumps straight to the new width.
            localScale.x = health;
            bar.transform.localScale = localScale;
        }
    }

    public void Show ()
    {
        visibleStatus = VisibleStatus.Show;
    }

    public void Hide (float delayTime, bool destroyOnHide = false)
    {
        this.destroyOnHide = destroyOnHide;
        // destroyOnHide is stored first, then the parameterless Hide is called by name after the
        // delay, so the end of the slide decides whether to destroy.
        Invoke("Hide", delayTime);
    }

    public void Hide()
    {
        visibleStatus = VisibleStatus.Hide;
    }
}
