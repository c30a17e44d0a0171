/*
 * Options menu for video and audio settings. Awake builds the list of selectable resolutions and
 * localizes the On/Off words, and Start finds the current screen size in that list and fills every
 * value label. Stepping through resolutions only rewrites the resolution label;
 * MenuEntryChangeResolution later parses that label back, applies it and rebuilds the
 * camera-dependent objects. Resolution and volume values therefore live in label text, which
 * ChangeVolume and MenuEntryCheckResolution parse, while toggles and volumes are also saved to
 * PlayerPrefs. Back, reached through the Cancel key in Update, returns control to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuOptions : MonoBehaviour
{
    [Header("Menu Settings")]
    public Menu menuOptionsSetKeyboard;
    public Menu menuOptionsSetJoystick;
    public Menu menuOptions;
    public Menu menuMain;

    [Header("Other References")]
    public MenuOptionsSetKeyboard menuOptionsSetKeyboard2;
    public MenuOptionsSetJoystick menuOptionsSetJoystick2;
    public MenuOptions menuOptions2;
    public MenuMain menuMain2;
    public GameObject joystickOptionsControllerInstructions;

    [Header("Menu Indicator Transform")]
    public Transform menuJoystickIndicator;

    /// <summary>
    /// Selects which volume ChangeVolume edits: its label, PlayerPrefs key, global and mixer.
    /// </summary>
    private enum VolumeType
    {
        Sounds,
        Music
    }

    /// <summary>
    /// Selectable sizes; currentResolutionIndex points into this list and wraps at both ends.
    /// </summary>
    private List<Resolution> resolutions = new List<Resolution>();
    private int currentResolutionIndex = 0;
    /// <summary>
    /// Base 456x256 size whose whole multiples make the selectable steps.
    /// </summary>
    private Resolution nativeResolution;

    [Header("Videos Settings")]
    public TextMesh textFullscreenValue;
    public TextMesh textResolutionValue;
    public TextMesh textVSyncValue;
    public TextMesh textPixelPerfectValue;

    [Header("Audio Settings")]
    public TextMesh textSoundsValue;
    public TextMesh textMusicValue;

    private string localizedStringOn = "On";
    private string localizedStringOff = "Off";

    void Awake()
    {
        bool showAllResolutions = false;

        // Treats the last entry of Screen.resolutions as the largest size available.
        Resolution highestResolution = Screen.resolutions[Screen.resolutions.Length - 1];
        nativeResolution = new Resolution
        {
            width = 456,
            height = 256,
            refreshRate = Screen.currentResolution.refreshRate
        };

        if (showAllResolutions)
        {
            // NOTE: Most games should only need to allow a very limited range of resolutions, but in our case,
            // we allow the player to select any arbitrary resolution at any point as long as it is equal
            // to or lower than the current resolution, so that we don't need to first enable fullscreen
            // in order for the player to be able to select the maximum resolution (like SNES games do).
            // This version might add quite a few resolutions too many, but what's a few extra on an options menu?

            resolutions.Add(new Resolution
            {
                width = 456,
                height = 256,
                refreshRate = Screen.currentResolution.refreshRate
            });

            resolutions.Add(new Resolution
            {
                width = 912,
                height = 512,
                refreshRate = Screen.currentResolution.refreshRate
            });

            foreach (Resolution resolution in Screen.resolutions)
            {
                if (!resolutions.Contains(new Resolution
                {
                    width = resolution.width,
                    height = resolution.height,
                    refreshRate = Screen.currentResolution.refreshRate
                }))
                {
                    resolutions.Add(new Resolution
                    {
                        width = resolution.width,
                        height = resolution.height,
                        refreshRate = Screen.currentResolution.refreshRate
                    });
                }
            }
        }
        else // Only show down to native SNES resolution steps
        {
            // The largest size goes first, at index 0, followed by the multiples of the native
            // size.
            resolutions.Add(Screen.resolutions[Screen.resolutions.Length - 1]);

            bool resolutionLoop = true;
            int resolutionMultiplier = 1;
            
            while (resolutionLoop)
            {
                Resolution resolutionToAdd = new Resolution
                {
                    width = nativeResolution.width * resolutionMultiplier,
                    height = nativeResolution.height * resolutionMultiplier,
                    refreshRate = Screen.currentResolution.refreshRate
                };

                resolutionMultiplier++;

                // The size must be strictly smaller in both dimensions. With a largest size of
                // 1920x1080, the loop adds 456x256, 912x512, 1368x768 and 1824x1024, then stops at
                // 2280x1280.
                if (resolutionToAdd.width < highestResolution.width && resolutionToAdd.height < highestResolution.height)
                {
                    resolutions.Add(resolutionToAdd);
                }
                else
                {
                    resolutionLoop = false;
                }
            }
        }

        // Runs in Awake, so Start and the toggles below already use the localized words.
        localizedStringOn = StringLocalization.GetLocalizedString("[ON]", StringLocalization.CharacterCasing.Normal);
        localizedStringOff = StringLocalization.GetLocalizedString("[OFF]", StringLocalization.CharacterCasing.Normal);
    }

    void Start()
    {
        // Width and height must both match exactly; with no match the index stays 0, the largest
        // size.
        for (int i = 0; i < resolutions.Count; i++)
        {
            if (Screen.width == resolutions[i].width)
            {
                if (Screen.height == resolutions[i].height)
                {
                    currentResolutionIndex = i;
                }
            }
        }

        textFullscreenValue.text = Screen.fullScreen ? localizedStringOn : localizedStringOff;
        // Shows the actual screen size, which may not be in the list.
        textResolutionValue.text = "< " + Screen.width  + "x" + Screen.height + " >";
        textVSyncValue.text = QualitySettings.vSyncCount == 0 ? localizedStringOff : localizedStringOn;
        // A missing key counts as 1, so pixel-perfect is on by default.
        textPixelPerfectValue.text = PlayerPrefs.GetInt("pixelPerfect", 1) == 0 ? localizedStringOff : localizedStringOn;
        // Volumes run from 0 to 10, default 10, and are padded to two digits so the label always
        // reads like "< 07 >"; ChangeVolume reads the digits back from characters 2 and 3.
        textSoundsValue.text = "< " + PlayerPrefs.GetInt("volume.sounds", 10).ToString("00") + " >";
        textMusicValue.text = "< " + PlayerPrefs.GetInt("volume.music", 10).ToString("00") + " >";
    }

    void Update()
    {
        // Cancel is ignored while a screen fade runs or while the options Menu is loading.
        if (!Globals.fading && !menuOptions.loading)
        {
            if (Globals.CancelKeyDown())
            {
                Back();
            }
        }
    }

    public void MenuEntryToggleFullscreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
        textFullscreenValue.text = Screen.fullScreen ? localizedStringOff : localizedStringOn;
    }

    public void MenuEntryTogglePixelPerfect()
    {
        int pixelPerfectOnOff = PlayerPrefs.GetInt("pixelPerfect", 1);
        // Flips 0 to 1 and any other stored value to 0.
        pixelPerfectOnOff = pixelPerfectOnOff == 0 ? 1 : 0;
        PlayerPrefs.SetInt("pixelPerfect", pixelPerfectOnOff);

        textPixelPerfectValue.text = pixelPerfectOnOff == 0 ? localizedStringOff : localizedStringOn;

        if (pixelPerfectOnOff == 0)
        {
            // Turning it off clears the main camera's render texture and destroys the
            // pixel-perfect camera's GameObject; turning it on asks UserInterface to create one.
            Camera.main.targetTexture = null;
            Destroy(FindObjectOfType<PixelPerfectCamera>().gameObject);
        }
        else if (pixelPerfectOnOff == 1)
        {
            UserInterface.instance.InstantiatePixelPerfectCamera();
        }
    }

    public void SelectPreviousResolution()
    {
        // Wraps around: with five entries, stepping back from index 0 lands on 4. Only the label
        // changes; nothing is applied until MenuEntryChangeResolution.
        if (currentResolutionIndex > 0)
        {
            currentResolutionIndex--;
        }
        else
        {
            currentResolutionIndex = resolutions.Count - 1;
        }

        textResolutionValue.text = "< " + resolutions[currentResolutionIndex].width + "x" + resolutions[currentResolutionIndex].height + " >";
    }

    public void SelectNextResolution()
    {
        // Wraps forward from the last entry to index 0.
        if (currentResolutionIndex < resolutions.Count - 1)
        {
            currentResolutionIndex++;
        }
        else
        {
            currentResolutionIndex = 0;
        }

        textResolutionValue.text = "< " + resolutions[currentResolutionIndex].width + "x" + resolutions[currentResolutionIndex].height + " >";
    }

    public void MenuEntryChangeResolution()
    {
        string newResolutionString = textResolutionValue.text;
        // Strips the outer brackets: "< 1368x768 >" becomes " 1368x768 ", which splits into "
        // 1368" and "768 "; int.Parse accepts the surrounding spaces.
        newResolutionString = newResolutionString.Substring(1, newResolutionString.Length - 2);
        string[] newResolution = newResolutionString.Split('x');
        Screen.SetResolution(int.Parse(newResolution[0]), int.Parse(newResolution[1]), Screen.fullScreen);

        // Camera size and black bars are set up after the resolution call, then the pixel-perfect
        // camera is replaced with a fresh one.
        if (CameraOrtographicSize.instance)
        {
            CameraOrtographicSize.instance.Setup();
        }

        if (BlackBars.instance)
        {
            BlackBars.instance.Setup();
        }

        PixelPerfectCamera ppc = FindObjectOfType<PixelPerfectCamera>();

        if (ppc)
        {
            Destroy(ppc.gameObject);
        }

        if (UserInterface.instance)
        {
            UserInterface.instance.InstantiatePixelPerfectCamera();
        }

        // Camera height is fixed at 8 units and width follows the aspect: at 1920x1080 the aspect
        // is about 1.78 and the width about 14.2.
        Globals.mainCameraAspect = (float)Screen.width / (float)Screen.height;
        Globals.mainCameraWidth = Globals.mainCameraAspect * 8;
        Globals.mainCameraHeight = 8;
        // Trim removes the spaces left by the split, so the label keeps the "< WxH >" format that
        // both parsing methods expect.
        textResolutionValue.text = "< " + newResolution[0].Trim() + "x" + newResolution[1].Trim() + " >";

        if (PixelPerfectCamera.instance)
        {
            PixelPerfectCamera.instance.SetupCamera();
        }

        // Every AlignToCameraWidth object re-aligns to the new camera width.
        AlignToCameraWidth[] alignToCameraWidth = Object.FindObjectsOfType<AlignToCameraWidth>();
        
        for (int i = 0; i < alignToCameraWidth.Length; i++)
        {
            alignToCameraWidth[i].Align();
        }
    }

    public void MenuEntryCheckResolution()
    {
        string newResolutionString = textResolutionValue.text;
        newResolutionString = newResolutionString.Substring(1, newResolutionString.Length - 2);
        string[] newResolution = newResolutionString.Split('x');

        // Restores the label to the real screen size when it shows a size that was browsed but not
        // applied.
        if (Screen.width != int.Parse(newResolution[0]) || Screen.height != int.Parse(newResolution[1]))
        {
            textResolutionValue.text = "< " + Screen.width + "x" + Screen.height + " >";
        }
    }

    public void MenuEntryToggleVSync()
    {
        // Flips 0 to 1 and any other count to 0, then saves the new count.
        QualitySettings.vSyncCount = QualitySettings.vSyncCount == 0 ? 1 : 0;
        PlayerPrefs.SetInt("vSyncCount", QualitySettings.vSyncCount);

        textVSyncValue.text = QualitySettings.vSyncCount == 0 ? localizedStringOff : localizedStringOn;
    }

    public void MenuEntryToggleIncreaseSoundsVolume()
    {
        ChangeVolume(MenuOptions.VolumeType.Sounds, 1);
    }

    public void MenuEntryToggleDecreaseSoundsVolume()
    {
        ChangeVolume(MenuOptions.VolumeType.Sounds, -1);
    }

    public void MenuEntryToggleIncreaseMusicVolume()
    {
        ChangeVolume(MenuOptions.VolumeType.Music, 1);
    }

    public void MenuEntryToggleDecreaseMusicVolume()
    {
        ChangeVolume(MenuOptions.VolumeType.Music, -1);
    }

    private void ChangeVolume(VolumeType volumeType, int value)
    {
        // The current volume comes from the label digits, not from PlayerPrefs.
        int volumeToChange = int.Parse(volumeType == MenuOptions.VolumeType.Sounds ? textSoundsValue.text.Substring(2, 2) : textMusicValue.text.Substring(2, 2));

        // Only the sign of value matters. The step is always 1 and the result stays within 0 to
        // 10, so +1 at 10 still rewrites 10.
        if (value < 0 && volumeToChange > 0)
        {
            volumeToChange--;
        }
        else if (value > 0 && volumeToChange < 10)
        {
            volumeToChange++;
        }

        if (volumeType == MenuOptions.VolumeType.Sounds)
        {
            PlayerPrefs.SetInt("volume.sounds", volumeToChange);
            // The mixer level is the step divided by ten: 7 becomes 0.7.
            Globals.soundsMasterVolume = volumeToChange / 10f;
            Sound.instance.SetSoundsMixerVolume(Globals.soundsMasterVolume);
            textSoundsValue.text = "< " + volumeToChange.ToString("00") + " >";
        }
        else if (volumeType == MenuOptions.VolumeType.Music)
        {
            PlayerPrefs.SetInt("volume.music", volumeToChange);
            Globals.musicMasterVolume = volumeToChange / 10f;
            Music.instance.SetMusicMixerVolume(Globals.musicMasterVolume);
            textMusicValue.text = "< " + volumeToChange.ToString("00") + " >";
        }
    }

    public void MenuEntrySetKeyboard(string playerNumber)
    {
        // The keyboard and joystick entries both open the same control mapper when UserInterface
        // exists.
        if (UserInterface.instance)
        {
            UserInterface.instance.InstantiateControlMapper();
        }
    }

    public void MenuEntrySetJoystick(string playerNumber)
    {
        if (UserInterface.instance)
        {
            UserInterface.instance.InstantiateControlMapper();
        }
    }

    public void Back()
    {
        // Acts only while the options Menu is enabled. It then moves the LerpTransform target 4.5
        // units above the main menu and switches both Menu/controller pairs back.
        if (menuOptions.enabled)
        {
            LerpTransform.instance.SetTargetPosition(menuMain.transform.position + Vector3.up * 4.5f);

            menuOptions.enabled = false;
            menuOptions2.enabled = menuOptions.enabled;
            menuMain.enabled = true;
            menuMain2.enabled = menuMain.enabled;
        }
    }
}
