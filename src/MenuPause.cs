/*
 * Pause menu that sits in front of the main camera and sizes its backdrop to its text. It offers
 * resume, restart, controls and exit through GameController and UserInterface.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPause : MonoBehaviour
{
    public List<TextMesh> textMenuEntries = new List<TextMesh>();
    public SpriteRenderer spriteRenderer;
    public TextMesh textTitle;

    void Start()
    {
        // Parented to the main camera at local z 10 so it follows the view.
        transform.SetParent(Camera.main.transform);
        transform.localPosition = new Vector3(0, 0, 10);

        int titleSize = 0;

        if (textTitle)
        {
            titleSize = textTitle.text.Length;
        }

        int maxSize = 0;

        foreach (TextMesh tm in textMenuEntries)
        {
            if (tm && tm.text.Length > maxSize)
                maxSize = tm.text.Length;
        }

        // The backdrop width is the larger of title length + 4 and longest entry + 6, at 0.5 per
        // character. A title of 5 and an entry of 8 give 9 vs 14, so the width is 7. Skipped when
        // no entry has text.
        if (spriteRenderer && maxSize > 0)
        {
            if ((titleSize + 4) > (maxSize + 6))
                spriteRenderer.size = new Vector2((titleSize + 4) * 0.5f, spriteRenderer.size.y);
            else
                spriteRenderer.size = new Vector2((maxSize + 6) * 0.5f, spriteRenderer.size.y);
        }
    }

    public void MenuResume()
    {
        GameController.instance.Unpause();
    }

    public void MenuRestart()
    {
        if (Music.instance)
        {
            Music.instance.Stop();
        }

        // Player stats are rebuilt from the restart snapshots before the scene reloads.
        GameController.player01Stats = GameController.GetPlayerStats(GameController.player01StatsRestart, GameController.player01Stats);
        GameController.player02Stats = GameController.GetPlayerStats(GameController.player02StatsRestart, GameController.player02Stats);

        GameController.restartingScene = true;

        if (ObjectSpawner.instance)
        {
            ObjectSpawner.instance.RemoveNotCollectedExtraLife();
        }

        string sceneName = SceneManager.GetActiveScene().name;

        // Reloads the current scene. Enum.Parse here is case-sensitive and throws unless the scene
        // name matches a Globals.SceneName member.
        UserInterface.instance.FadeOut((Globals.SceneName)System.Enum.Parse(typeof(Globals.SceneName), sceneName), true, false, false,0.5f);
    }

    public void MenuControls()
    {
        if (UserInterface.instance)
        {
            UserInterface.instance.InstantiateControlMapper();
        }
    }

    public void MenuExit()
    {
        if (Music.instance)
        {
            Music.instance.Stop();
        }

        UserInterface.instance.FadeOut(Globals.SceneName.Scene_03_TitleScreen,true, false, false, 0.5f);
    }
}
