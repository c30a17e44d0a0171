/*
 * A serializable dialog entry pairing a speaking character with multiline text that can be edited
 * in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogMessage {
    public enum Character {
        James = 1,
        Lulu = 2,
        Dominika = 3,
        Vampire = 4,
        WitchTaxi = 5,
    }

    public DialogMessage.Character character;
    [Multiline] public string dialogText;
}
