/*
 * Runs the difficulty screen. Choosing "Normal" or "Hardcore" sets GameController.gameMode and
 * opens character select for one or two players, with fresh picks and unsplit portraits, while
 * cancel goes back to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuDifficultySelect : MonoBehaviour {

    [Header("Menu Settings")]
    public Menu menuMain;
    public Menu menuDifficultySelect;
    public Menu menuCharacterSelectPlayer01;
    public Menu menuCharacterSelectPlayer02;

    [Header("Other References")]
    public MenuDifficultySelect menuDifficultySelect2;
    public MenuMain menuMain2;
    public MenuCharacterSelect menuCharacterSelectPlayer01_2;

    private void Update() {

        // Cancel is ignored while a fade is running or the menu is loading.
        if (!Globals.fading) {
            if (!menuDifficultySelect.loading) {
                if (Globals.CancelKeyDown()) {
                    Back();
                }
            }
        }
    }

    /// <summary>
    /// The difficulty text must match exactly. Any other string leaves gameMode unchanged, but
    /// character select still opens.
    /// </summary>
    private void MenuSelectDifficulty(string difficulty) {
        
        if (difficulty.Equals("Normal")) {
            GameController.gameMode = GameController.GameMode.Normal;
        } else if (difficulty.Equals("Hardcore")) {
            GameController.gameMode = GameController.GameMode.Hardcore;
        }

        menuDifficultySelect.enabled = menuDifficultySelect2.enabled = false;

        // Check if two players game is enabled
		if (GameController.twoPlayersGame) {
            
            // Enable menu character select - player 02
			menuCharacterSelectPlayer02.gameObject.SetActive(true);
			menuCharacterSelectPlayer02.enabled = true;
            // Player 2's cursor starts on entry 2, which becomes character 3 through
            // MenuCharacterSelect's index + 1 rule.
            menuCharacterSelectPlayer02.SetActiveMenuEntryIndex(2, true);

		} else {
			// Disable menu character select - player 02
			menuCharacterSelectPlayer02.gameObject.SetActive(false);
		}

        // Enable menu character select - player 01
        menuCharacterSelectPlayer01.enabled = menuCharacterSelectPlayer01_2.enabled = true;
        // Player 1's cursor starts on entry 0, character 1.
        menuCharacterSelectPlayer01.SetActiveMenuEntryIndex(0, true);

        // Reset portraits enable
        menuCharacterSelectPlayer01_2.SetPortraitJamesFullEnable(true);
        menuCharacterSelectPlayer01_2.SetPortraitLuluFullEnable(true);
        menuCharacterSelectPlayer01_2.SetPortraitDominikaFullEnable(true);

		// Move to the left side
		LerpTransform.instance.SetTargetPosition(menuCharacterSelectPlayer01.transform.position);

		// Reset values.
		GameController.player01SelectedChar = -1;
		// -1 clears any picks left over from an earlier visit.
		GameController.player01SelectedColorScheme = -1;
		GameController.player02SelectedChar = -1;
		GameController.player02SelectedColorScheme = -1;
    }

    private void Back() {

        // Only acts while this menu is enabled, so repeated cancels do nothing after the switch.
        if (menuDifficultySelect.enabled) {

            // Disable menu difficulty select
            menuDifficultySelect.enabled = menuDifficultySelect2.enabled = false;

            // Enable menu main
            menuMain.enabled = menuMain2.enabled = true;
            
            // The whole difficulty GameObject is deactivated after its menu and script are
            // disabled.
            menuDifficultySelect.gameObject.SetActive(false);
        }
    }
}
