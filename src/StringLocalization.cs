using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Replaces the TextMesh text, used as the lookup key, with its translation and copies it to every
/// TextMesh on this object and its children.
/// </summary>
public class StringLocalization : MonoBehaviour
{
	[Header("Options")]
	public CharacterCasing characterCasing = CharacterCasing.Normal;

	[Header("Prefix & Suffix")]
	public string prefixText;
	public string suffixText;

	[Header("Resize Sprite Renderer")]
	public SpriteRenderer spriteRenderer;
	public float characterMultiplier = 0.5f;
	public float sizeOffset = 2;

	private TextMesh textMesh;
	private TextMesh[] extraTextMeshes;

	/// <summary>
	/// Shared by all instances, so the files are read once and the language is fixed at that time.
	/// </summary>
	private static bool dictionariesLoaded;
	private static Dictionary<string, string> dictionaryEnglish = new Dictionary<string, string>();
	private static Dictionary<string, string> dictionaryPortuguese = new Dictionary<string, string>();
	public static SystemLanguage systemLanguage;  // SystemLanguage.English; SystemLanguage.Portuguese
	/// <summary>
	/// When true, the first load takes the OS language and overwrites any language set earlier.
	/// </summary>
	public static bool setSystemLanguage = true;

	void Awake ()
	{
        // Load Dictionaries
        if (!dictionariesLoaded) LoadDictionaries();

		// Get Sprite Text
		textMesh = GetComponent<TextMesh>();
		if (textMesh)
		{
			// Get Localized String
			string localizedText = GetLocalizedString(textMesh.text, systemLanguage);

			// Add Prefix & Suffix
			localizedText = prefixText + localizedText + suffixText;
			
			// Adjust Characters Casing
			if (characterCasing == CharacterCasing.Lower)
			{
				localizedText = localizedText.ToLower();
			}
			else if (characterCasing == CharacterCasing.Upper)
			{
				localizedText = localizedText.ToUpper();
			}

			// Assign To Sprite
			extraTextMeshes = GetComponentsInChildren<TextMesh>();
			// GetComponentsInChildren also returns this object's own TextMesh, so it is updated
			// here too.
			foreach (TextMesh extraTextMesh in extraTextMeshes)
			{
				if (extraTextMesh) extraTextMesh.text = localizedText;
			}

			// Adjust Sprite Renderer
			if (spriteRenderer)
			{
				// Adjust Size
				spriteRenderer.size = new Vector2(localizedText.Length * characterMultiplier + sizeOffset, spriteRenderer.size.y);
			}
		}
	}

	// Get Localized String
	public static string GetLocalizedString (string stringId, CharacterCasing characterCasing = CharacterCasing.Normal)
	{
        // Load Dictionaries
        if (!dictionariesLoaded) LoadDictionaries();

		// Get Localized String
		string localizedText = GetLocalizedString(stringId, systemLanguage);
			
		// Adjust Characters Casing
		if (characterCasing == CharacterCasing.Lower)
		{
			localizedText = localizedText.ToLower();
		}
		else if (characterCasing == CharacterCasing.Upper)
		{
			localizedText = localizedText.ToUpper();
		}

		return localizedText;
	}

	// Get Localized String
	private static string GetLocalizedString (string stringId, SystemLanguage systemLanguage)
	{
        // Load Dictionaries
        if (!dictionariesLoaded) LoadDictionaries();

		// Get Localized String
		if (systemLanguage == SystemLanguage.Portuguese)
		{
			if (dictionaryPortuguese.ContainsKey(stringId))
			{
				return dictionaryPortuguese[stringId];
			}
		}
		else
		{
			if (dictionaryEnglish.ContainsKey(stringId))
			{
				return dictionaryEnglish[stringId];
			}
		}

		// Can't Find String Key, Return Original String
		return stringId;
	}

	// Load Dictionaries
	private static void LoadDictionaries ()
	{
		// Get System Language
		if (setSystemLanguage) systemLanguage = Application.systemLanguage;

		// Load Dictionary For English
		LoadDictionary(SystemLanguage.English, ref dictionaryEnglish);

		// Load Dictionary For Portuguese
		LoadDictionary(SystemLanguage.Portuguese, ref dictionaryPortuguese);

		// Set Dictionaries Loaded To True
		dictionariesLoaded = true;
	}

    // Load Dictionary
    private static void LoadDictionary (SystemLanguage systemLanguage, ref Dictionary<string, string> dictionary)
    {
		// Read Data From Text File
		string textData = ((TextAsset)Resources.Load("Localization\\" + systemLanguage.ToString())).text;
		string[] dictionaryLines = textData.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        // Parse Lines
        if (dictionaryLines != null)
        {
			foreach (string dictionaryLine in dictionaryLines)
			{
				// Store String Lines On Global Dictionary
				string[] dictionaryLineParts = dictionaryLine.Split(new char[] { '|' });
				// Lines without exactly one | are skipped; a repeated key makes Add throw.
				if (dictionaryLineParts.Length == 2)
				{
					dictionary.Add(dictionaryLineParts[0].Trim(), dictionaryLineParts[1].Trim());
				}
			}
        }
    }

	public enum CharacterCasing
	{
		Lower,
		Normal,
		Upper
	}
}
