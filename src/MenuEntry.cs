/*
 * Inspector-set data for one menu entry: text colours, navigation neighbours, and target objects
 * with action names and parameters for selection, up/down and left/right input. Only Start holds
 * logic here, gathering child text meshes on request and sizing the indicator offset from the
 * first label.
 */
using UnityEngine;

public class MenuEntry : MonoBehaviour
{
    [Header("Main Setings")]
    public bool isToggle;
    public bool selectionLocked = false;
    public bool playMenuSelectSoundWhenToggle = false;

    [Header("Color Settings")]
    public bool getAllTextMeshes;
    public TextMesh[] textMeshes;
    public Color activeColor;
    public Color inactiveColor;

    [Header("Indicator")]
    public bool updateIndicatorPositionOffset;
    public Vector3 indicatorPositionOffset;
    
    [Header("Navigation")]
    public MenuEntry menuEntryUp;
    public MenuEntry menuEntryDown;
    public MenuEntry menuEntryLeft;
    public MenuEntry menuEntryRight;

    [Header("Action")]
    public GameObject actionHolder;
    public string actionName;
    public string actionParameter;
    public bool loadOnlyWithParameterSet;

    [Header("Action on Selection Change")]
    public GameObject onSelectActionHolder;
    public string onSelectActionName;
    public string onSelectActionParameter;

    [Header("Up/Down Action")]
    public GameObject upDownActionHolder;
    public string upActionName;
    public string downActionName;

    [Header("Left/Right Action")]
    public GameObject leftRightActionHolder;
    public string leftActionName;
    public string rightActionName;

    void Start()
    {
        if (getAllTextMeshes)
        {
            // Replaces any array assigned in the Inspector with every TextMesh on this object and
            // its children.
            textMeshes = GetComponentsInChildren<TextMesh>();
        }

        if (textMeshes.Length > 0)
        {
            if (textMeshes[0] && updateIndicatorPositionOffset)
            {
                // The offset grows with label length: "PLAY" has 4 characters, giving -((4 / 2 *
                // 0.5) + 0.75) = -1.75.
                indicatorPositionOffset.x = -((textMeshes[0].text.Length / 2f * 0.5f) + 0.75f);
            }
        }
    }
}
