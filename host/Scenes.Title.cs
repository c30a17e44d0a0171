/*
 * Registers a builder that assembles the title scene in code. TitleMenu makes each menu as a Menu
 * plus its screen script. TitleEntry appends each entry and links it to the one added just before
 * it. TitleSides later adds left and right actions to chosen entries. Because entries are only
 * appended here, later steps reach them by index, so the order of the TitleEntry calls fixes which
 * entry each index names. The builder ends by handing each screen script the Menu objects and
 * scripts of the screens it moves between.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene_03_TitleScreen: the main menu with the high scores, the difficulty select beside it, the
/// options above, the character select and the stage select to the left. The camera sits in a
/// holder that LerpTransform slides from menu to menu; a "&gt;" text marks each menu's entry.
/// </summary>
public static partial class Scenes
{
	static partial void TitleScreen()
	{
		// The lambda is only stored in the builders map under the scene's name; nothing is built
		// until it is invoked.
		builders["Scene_03_TitleScreen"] = () =>
		{
			UserInterface ui = Common();
			ui.pixelPerfectCameraPrefab = Prefab<Camera>("Pixel Perfect Camera").gameObject.AddComponent<PixelPerfectCamera>();
			Add<ColorScheme>("Color Scheme");
			LerpTransform cameraHolder = Add<LerpTransform>("Camera Holder");
			cameraHolder.moveSpeed = 5f;
			// Parenting the main camera under the holder lets the LerpTransform carry the camera
			// when it moves.
			Camera.main.transform.SetParent(cameraHolder.transform);

			// Main menu, below the logo.
			MenuMain main = TitleMenu<MenuMain>("Main Menu", 0f, -2.5f, true);
			// TitleMenu returns only the script, so the Menu on the same GameObject is fetched
			// back here.
			Menu menuMain = main.GetComponent<Menu>();
			main.menuMain = menuMain;
			main.menuMain2 = main;
			main.highscore1P = Text("", main.transform, -6f, 4f, "Highscore 1P");
			main.highscore2P = Text("", main.transform, 6f, 4f, "Highscore 2P");
			// Both play entries fire the same MenuPlay action; only the parameter, "false" or
			// "true", tells the one- and two-player games apart.
			TitleEntry(menuMain, "[PLAY_1P]", 0f, 0f, main.gameObject, "MenuPlay", "false");
			TitleEntry(menuMain, "[PLAY_2P]", 0f, -1f, main.gameObject, "MenuPlay", "true");
			TitleEntry(menuMain, "[OPTIONS]", 0f, -2f, main.gameObject, "MenuOptions");
			TitleEntry(menuMain, "[LEADERBOARDS]", 0f, -3f, main.gameObject, "MenuLeaderboards");
			TitleEntry(menuMain, "[QUIT]", 0f, -4f, main.gameObject, "MenuQuit");

			// Difficulty select, beside the main menu; hidden until a game is chosen.
			MenuDifficultySelect difficulty = TitleMenu<MenuDifficultySelect>("Difficulty Select", 8f, -4.5f, true);
			Menu menuDifficulty = difficulty.GetComponent<Menu>();
			difficulty.gameObject.SetActive(false);
			TitleEntry(menuDifficulty, "[NORMAL]", 0f, 0f, difficulty.gameObject, "MenuSelectDifficulty", "Normal");
			TitleEntry(menuDifficulty, "[HARDCORE]", 0f, -1f, difficulty.gameObject, "MenuSelectDifficulty", "Hardcore");

			// Options, above.
			MenuOptions options = TitleMenu<MenuOptions>("Options", 0f, 16f, false);
			Menu menuOptions = options.GetComponent<Menu>();
			// Passing "" for the parameter lets the value text be given; the returned value
			// TextMesh is kept so the options script can rewrite it.
			options.textFullscreenValue = TitleEntry(menuOptions, "[FULLSCREEN]", 0f, 4f, options.gameObject, "MenuEntryToggleFullscreen", "", "On");
			options.textResolutionValue = TitleEntry(menuOptions, "[RESOLUTION]", 0f, 3f, options.gameObject, "MenuEntryChangeResolution", "", "< 1920x1080 >");
			options.textVSyncValue = TitleEntry(menuOptions, "[VSYNC]", 0f, 2f, options.gameObject, "MenuEntryToggleVSync", "", "On");
			options.textPixelPerfectValue = TitleEntry(menuOptions, "[PIXEL_PERFECT]", 0f, 1f, options.gameObject, "MenuEntryTogglePixelPerfect", "", "On");
			// With no holder and no action, confirming the volume lines does nothing; only the
			// side actions set below act on them.
			options.textSoundsValue = TitleEntry(menuOptions, "[SOUNDS_VOLUME]", 0f, 0f, null, "", "", "< 10 >");
			options.textMusicValue = TitleEntry(menuOptions, "[MUSIC_VOLUME]", 0f, -1f, null, "", "", "< 10 >");
			TitleEntry(menuOptions, "[SET_KEYBOARD_PLAYER]", 0f, -2f, options.gameObject, "MenuEntrySetKeyboard", "1");
			TitleEntry(menuOptions, "[SET_KEYBOARD_PLAYER]", 0f, -3f, options.gameObject, "MenuEntrySetKeyboard", "2");
			TitleEntry(menuOptions, "[SET_CONTROLLER_PLAYER]", 0f, -4f, options.gameObject, "MenuEntrySetJoystick", "1");
			TitleEntry(menuOptions, "[SET_CONTROLLER_PLAYER]", 0f, -5f, options.gameObject, "MenuEntrySetJoystick", "2");
			TitleEntry(menuOptions, "[BACK]", 0f, -6f, options.gameObject, "Back");
			// Entries 0 to 5 are the lines from fullscreen to music, so 6 to 9 are the four SET_
			// lines. Even indexes get " 1" and odd ones " 2" (6→1, 7→2, 8→1, 9→2), matching their
			// parameters and telling apart the shared label keys.
			for (int i = 6; i < 10; i++)
			{
				menuOptions.menuEntries[i].GetComponentInChildren<StringLocalization>().suffixText = i % 2 == 0 ? " 1" : " 2";
			}
			// Index 1 is the resolution line, 4 the sounds line and 5 the music line, by the order
			// of the calls above.
			TitleSides(menuOptions.menuEntries[1], options.gameObject, "SelectPreviousResolution", "SelectNextResolution");
			TitleSides(menuOptions.menuEntries[4], options.gameObject, "MenuEntryToggleDecreaseSoundsVolume", "MenuEntryToggleIncreaseSoundsVolume");
			TitleSides(menuOptions.menuEntries[5], options.gameObject, "MenuEntryToggleDecreaseMusicVolume", "MenuEntryToggleIncreaseMusicVolume");
			foreach (MenuEntry entry in menuOptions.menuEntries)
			{
				// Only the action name is checked, so fullscreen, VSync and pixel perfect become
				// toggles. The volume lines do not, since their action is "", even though their
				// side actions start with MenuEntryToggle.
				entry.isToggle = entry.actionName.StartsWith("MenuEntryToggle");
				if (entry != menuOptions.menuEntries[1])
				{
					// Leaving the resolution line unapplied puts its label back.
					entry.onSelectActionHolder = options.gameObject;
					entry.onSelectActionName = "MenuEntryCheckResolution";
				}
			}
			// Each screen script holds both a Menu and its script, the fields ending in 2, for
			// every screen it links to.
			options.menuOptions = menuOptions;
			options.menuOptions2 = options;
			options.menuMain = menuMain;
			options.menuMain2 = main;
			main.menuOptions = menuOptions;
			main.menuOptions2 = options;

			// Character select, to the left: player one's menu holds the screen's script, player two's
			// menu (hidden in a one-player game) sends its entries' actions to it.
			MenuCharacterSelect characters = TitleMenu<MenuCharacterSelect>("Character Select Player 01", -32f, 0f, false, "1P");
			Menu menuCharacters01 = characters.GetComponent<Menu>();
			// With T as Menu, TitleMenu returns the Menu itself and adds no second component; this
			// menu starts enabled with a "2P" indicator.
			Menu menuCharacters02 = TitleMenu<Menu>("Character Select Player 02", -32f, 0f, true, "2P");
			menuCharacters02.playerNumber = Player.PlayerNumber.Two;
			menuCharacters02.gameObject.SetActive(false);
			// The selectors are the menus' indicators: blank sprites marked with the player's text.
			characters.selectorPlayer01 = menuCharacters01.menuIndicator.AddComponent<SpriteRenderer>();
			characters.selectorPlayer02 = menuCharacters02.menuIndicator.AddComponent<SpriteRenderer>();
			string[] names = { "James", "Lulu", "Dominika" };
			SpriteRenderer[,] portraits = new SpriteRenderer[3, 3];
			ColorSwap[,] colorSwaps = new ColorSwap[3, 3];
			// For each character, one entry is added to each player's menu, so entry i in either
			// menu is character i. They sit at x = -6, 0 and 6.
			for (int i = 0; i < 3; i++)
			{
				string number = (i + 1).ToString();
				for (int player = 1; player <= 2; player++)
				{
					Menu menu = player == 1 ? menuCharacters01 : menuCharacters02;
					// Player two's entries have an empty label, so they are named "Entry" and get
					// no text. The parameter joins player and character, e.g. "2|1" for player two
					// on the first character.
					TitleEntry(menu, player == 1 ? names[i] : "", 6f * (i - 1), 0f, characters.gameObject, "SelectChar", player + "|" + number);
					MenuEntry entry = menu.menuEntries[i];
					// This overrides the true that TitleEntry set for labelled entries. The offset
					// of -1 or -2 keeps the two players' indicators on separate rows.
					entry.updateIndicatorPositionOffset = false;
					entry.indicatorPositionOffset = new Vector3(0f, -player, 0f);
					entry.isToggle = true;
					entry.selectionLocked = true;
					entry.onSelectActionHolder = characters.gameObject;
					entry.onSelectActionName = "ChangePlayer0" + player + "SelectorSprite";
					entry.onSelectActionParameter = number;
					entry.upDownActionHolder = characters.gameObject;
					entry.upActionName = "ChangePlayer0" + player + "ColorUp";
					entry.downActionName = "ChangePlayer0" + player + "ColorDown";
				}
				// The full portrait and its left and right halves.
				string[] parts = { " Full", " Half Left", " Half Right" };
				// The three portrait parts share one position above their character's entry, each
				// with its own ColorSwap.
				for (int part = 0; part < 3; part++)
				{
					portraits[i, part] = Add<SpriteRenderer>(names[i] + parts[part], characters.transform);
					portraits[i, part].transform.localPosition = new Vector3(6f * (i - 1), 4f, 0f);
					colorSwaps[i, part] = ColorSwapOn(portraits[i, part]);
				}
			}
			// The first index follows the names array and the second follows the parts array.
			characters.portraitJamesFull = portraits[0, 0];
			characters.portraitJamesHalfLeft = portraits[0, 1];
			characters.portraitJamesHalfRight = portraits[0, 2];
			characters.portraitLuluFull = portraits[1, 0];
			characters.portraitLuluHalfLeft = portraits[1, 1];
			characters.portraitLuluHalfRight = portraits[1, 2];
			characters.portraitDominikaFull = portraits[2, 0];
			characters.portraitDominikaHalfLeft = portraits[2, 1];
			characters.portraitDominikaHalfRight = portraits[2, 2];
			characters.portraitJamesFullColorSwap = colorSwaps[0, 0];
			characters.portraitJamesHalfLeftColorSwap = colorSwaps[0, 1];
			characters.portraitJamesHalfRightColorSwap = colorSwaps[0, 2];
			characters.portraitLuluFullColorSwap = colorSwaps[1, 0];
			characters.portraitLuluHalfLeftColorSwap = colorSwaps[1, 1];
			characters.portraitLuluHalfRightColorSwap = colorSwaps[1, 2];
			characters.portraitDominikaFullColorSwap = colorSwaps[2, 0];
			characters.portraitDominikaHalfLeftColorSwap = colorSwaps[2, 1];
			characters.portraitDominikaHalfRightColorSwap = colorSwaps[2, 2];

			// Stage select, further left; stages not yet unlocked carry a lock.
			MenuStageSelect stages = TitleMenu<MenuStageSelect>("Stage Select", -64f, 0f, false);
			Menu menuStages = stages.GetComponent<Menu>();
			string[] firstLevels = { "Level_01_00", "Level_02_01", "Level_03_01", "Level_04_01", "Level_05_01", "Level_06_01", "Level_07_01" };
			for (int i = 0; i < firstLevels.Length; i++)
			{
				string number = (i + 1).ToString();
				// Labels run "01" to "07" at x = 3*(i-3), from -9 to 9. All sit at y 0, so
				// TitleEntry links them left and right instead of up and down.
				TitleEntry(menuStages, "0" + number, 3f * (i - 3), 0f, stages.gameObject, "LoadScene", firstLevels[i]);
				MenuEntry entry = menuStages.menuEntries[i];
				entry.onSelectActionHolder = stages.gameObject;
				entry.onSelectActionName = "SetSelectedStageAnimator";
				entry.onSelectActionParameter = number;
				// Animators are added in entry order, so stageAnimators[i] belongs to entry i,
				// whose one-based number is its select parameter.
				stages.stageAnimators.Add(entry.gameObject.AddComponent<Animator>());
				// The first stage gets no lock; each other stage's lock holds its one-based stage
				// number.
				if (i > 0)
				{
					IsStageLocked stageLock = Add<IsStageLocked>("Lock", entry.transform);
					stageLock.stage = i + 1;
					stageLock.spriteRenderer = stageLock.gameObject.AddComponent<SpriteRenderer>();
				}
			}
			stages.stageNameBanner = Add<SpriteRenderer>("Stage Name Banner", stages.transform);
			stages.textStageName = Text("", stages.transform, 0f, 3f, "Stage Name");

			// The difficulty, character and stage screens are wired only now, after all of them
			// exist.
			difficulty.menuMain = menuMain;
			difficulty.menuMain2 = main;
			difficulty.menuDifficultySelect = menuDifficulty;
			difficulty.menuDifficultySelect2 = difficulty;
			difficulty.menuCharacterSelectPlayer01 = menuCharacters01;
			difficulty.menuCharacterSelectPlayer02 = menuCharacters02;
			difficulty.menuCharacterSelectPlayer01_2 = characters;
			main.menuDifficultySelect = menuDifficulty;
			main.menuDifficultySelect2 = difficulty;
			characters.menuDifficultySelect = menuDifficulty;
			characters.menuDifficultySelect2 = difficulty;
			characters.menuCharacterSelectPlayer01 = menuCharacters01;
			characters.menuCharacterSelectPlayer02 = menuCharacters02;
			characters.menuCharacterSelect2 = characters;
			characters.menuStageSelect = menuStages;
			characters.menuStageSelect2 = stages;
			stages.menuCharacterSelectPlayer01 = menuCharacters01;
			stages.menuCharacterSelectPlayer02 = menuCharacters02;
			stages.menuCharacterSelectPlayer01_2 = characters;
			stages.menuStageSelect = menuStages;
			stages.menuStageSelect2 = stages;
		};
	}

	/// <summary>
	/// A menu object holding a Menu and its screen script T, each enabled or not as the scene starts,
	/// with its indicator, a "&gt;" by default.
	/// </summary>
	static T TitleMenu<T>(string name, float x, float y, bool enabled, string indicator = ">") where T : Behaviour
	{
		// The position is set in world space, so the x and y given place the whole menu in the
		// scene.
		Menu menu = Add<Menu>(name);
		menu.transform.position = new Vector3(x, y, 0f);
		menu.menuIndicator = Text(indicator, menu.transform, 0f, 0f, "Indicator").gameObject;
		// If T is Menu, the cast returns the menu itself; otherwise T is added to the same
		// GameObject beside it.
		T script = menu as T ?? menu.gameObject.AddComponent<T>();
		// The Menu and the script share one enabled flag; when T is Menu, both assignments hit the
		// same component.
		menu.enabled = script.enabled = enabled;
		return script;
	}

	/// <summary>
	/// An entry under the menu, below the previous one, firing actionName on actionHolder; its label
	/// (a [KEY] is localized) blinks; with a value (its text as the Inspector holds it until the
	/// script fills it) the value's text is returned.
	/// </summary>
	static TextMesh TitleEntry(Menu menu, string label, float x, float y, GameObject actionHolder, string actionName, string actionParameter = "", string value = null)
	{
		// An empty label yields an object named "Entry" and, below, no label text.
		MenuEntry entry = Add<MenuEntry>(label == "" ? "Entry" : label, menu.transform);
		entry.transform.localPosition = new Vector3(x, y, 0f);
		entry.activeColor = Color.white;
		entry.inactiveColor = new Color(0.5f, 0.5f, 0.5f);
		entry.actionHolder = actionHolder;
		entry.actionName = actionName;
		entry.actionParameter = actionParameter;
		List<TextMesh> texts = new List<TextMesh>();
		if (label != "")
		{
			texts.Add(Text(label, entry.transform, 0f, 0f, "Label"));
			// The indicator offset is only switched on for entries that show a label.
			entry.updateIndicatorPositionOffset = true;
		}
		if (value != null)
		{
			// The value text sits 8 units right of the label, in the entry's local space.
			texts.Add(Text(value, entry.transform, 8f, 0f, "Value"));
		}
		entry.textMeshes = texts.ToArray();

		// Up and Down (or Left and Right in a row) step through the entries in order.
		if (menu.menuEntries.Count > 0)
		{
			MenuEntry previous = menu.menuEntries[menu.menuEntries.Count - 1];
			// Only the entry added just before is linked, and the ends do not wrap. An exact match
			// on local y means the same row, which gives left/right links, as on the stage row at
			// y 0. Any other y gives up/down links, as on the main menu at 0, -1 and so on.
			if (y == previous.transform.localPosition.y)
			{
				previous.menuEntryRight = entry;
				entry.menuEntryLeft = previous;
			}
			else
			{
				previous.menuEntryDown = entry;
				entry.menuEntryUp = previous;
			}
		}
		menu.menuEntries.Add(entry);
		// The value is added after any label, so the last text is the value whenever one was
		// given; without a value the result is null.
		return value != null ? texts[texts.Count - 1] : null;
	}

	/// <summary>
	/// Only left/right actions are set; the navigation links that TitleEntry made stay as they
	/// were.
	/// </summary>
	static void TitleSides(MenuEntry entry, GameObject holder, string leftActionName, string rightActionName)
	{
		entry.leftRightActionHolder = holder;
		entry.leftActionName = leftActionName;
		entry.rightActionName = rightActionName;
	}
}
