using UnityEngine;

/// <summary>
/// The stage card shown when a stage starts: the stage number and name, and the level. After
/// cardTime it gives way to a fade in. Globals.fading stays true meanwhile.
/// </summary>
public class SceneTransition : MonoBehaviour
{
	[Header("Text Settings")]
	public TextMesh textStageName;
	public TextMesh textLevel;

	[Header("Time Settings")]
	public float cardTime = 2f;

	private int selectedStage;
	private int selectedLevel;
	private int selectedSegment;

	void Awake()
	{
		Globals.fading = true;
	}

	void Update()
	{
		// Unscaled time, like the fades.
		cardTime -= Time.unscaledDeltaTime;

		if (cardTime <= 0f)
		{
			// The fade in takes over Globals.fading.
			enabled = false;
			UserInterface.instance.InstantiateFadeIn();
			Destroy(gameObject);
		}
	}

	public void SetSelectedStage(int s)
	{
		selectedStage = s;
	}

	public void SetSelectedLevel(int l)
	{
		selectedLevel = l;
	}

	public void SetSelectedSegment(int s)
	{
		selectedSegment = s;
	}

	/// <summary>
	/// Writes the card's texts: "01 - name" as on the stage select screen, and "01-06", with the
	/// segment added when there is one ("01-05-2").
	/// </summary>
	public void Refresh()
	{
		string stage = selectedStage.ToString("00");

		textStageName.text = stage + " - " + StringLocalization.GetLocalizedString("[STAGE_" + stage + "_NAME]", StringLocalization.CharacterCasing.Normal);
		textLevel.text = stage + "-" + selectedLevel.ToString("00") + (selectedSegment > 0 ? "-" + selectedSegment : "");
	}
}
