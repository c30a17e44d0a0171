/*
 * Holds the three text meshes of a dialog box; SetCharacterInfo writes the speaker's name and
 * color only if the name mesh is assigned.
 */
using UnityEngine;

public class Dialog : MonoBehaviour {
    public TextMesh textCharacterName;
    public TextMesh textDialogMessage;
    public TextMesh textNextIndicator;

    public void SetCharacterInfo(string characterName, Color textColor) {
        if (textCharacterName) {
            textCharacterName.text = characterName;
            textCharacterName.color = textColor;
        }
    }
}
