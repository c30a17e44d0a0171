/*
 * Shows a controller connect or disconnect notice. SetControllerNotification fills the localized
 * uppercase action text and the controller name. BeginCountdown starts a timer, and once
 * notificationTime runs out the animator gets the Hide trigger. The static instance field holds
 * the last instance to wake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerNotification : MonoBehaviour
{
    public static ControllerNotification instance;

    public enum Action { Connect, Disconnect }
    
    public Action action;
    /// <summary>
    /// Seconds before hiding; Update counts this field down in place, so the value is used up and
    /// not restored.
    /// </summary>
    public float notificationTime = 2f;
    public Animator animator;

    [Header("Text Settings")]
    public Text textAction; 
    public Text textControllerName;

    bool countdown;

    void Awake ()
    {
        instance = this;
    }

    void Update ()
    {
        if (countdown)
        {
            if (notificationTime > 0)
            {
                // Unscaled time keeps the countdown moving even when Time.timeScale is zero.
                notificationTime -= Time.unscaledDeltaTime;
            }
            else if (countdown)
            {
                animator.SetTrigger("Hide");
            }
        }
    }

    public void SetControllerNotification (Action action, string controllerName)
    {
        if (action == Action.Connect)
        {
            textAction.text = StringLocalization.GetLocalizedString("[CONTROLLER_CONNECTED]", StringLocalization.CharacterCasing.Upper);
        }
        else if (action == Action.Disconnect)
        {
            textAction.text = StringLocalization.GetLocalizedString("[CONTROLLER_DISCONNECTED]", StringLocalization.CharacterCasing.Upper);
        }

        textControllerName.text = controllerName;
    }

    public void BeginCountdown ()
    {
        countdown = true;
    }

    public void Destroy ()
    {
        Destroy(gameObject);
    }
}
