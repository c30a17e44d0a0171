/*
 * Lays out a row of up to two glyph sprites and a text label, swapping each sprite for the glyph
 * ShowControllerGlyphs returns for its action. The row is then aligned to a left or right anchor.
 * A row with waitForThisController stays enabled until that row reports isDone, then shifts by
 * that row's full width to sit beside it. Rows join a static list in Start and leave it in
 * OnDestroy. ResetControllerInstruction restores the sprites and reruns the layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerInstruction : MonoBehaviour
{
    public enum Alignment { None, Left, Right }
    public enum AlignBy { Unit, Pixel }

    [Header("Action 01 Settings")]
    public string actionName;
    public SpriteRenderer spriteRenderer;
    Sprite initialSprite;

    [Header("Action 02 Settings")]
    public string actionName2;
    public SpriteRenderer spriteRenderer2;
    Sprite initialSprite2;

    [Header("Action Label Settings")]
    public TextMesh textLabel;

    [Header("Alignment settings")]
    public Alignment alignment;
    public AlignBy alignBy;

    [Header("Other Settings")]
    public bool isDone;
    public ControllerInstruction waitForThisController;
    public Vector2 offSet;
    float initialPositionY;
    /// <summary>
    /// Shared by all instances; ControlMapperScreen walks it to reset every row.
    /// </summary>
    public static List<ControllerInstruction> controllerInstructions = new List<ControllerInstruction>();
    /// <summary>
    /// Receives the static list itself, not a copy, so every instance's field refers to the same
    /// list.
    /// </summary>
    public List<ControllerInstruction> controllerInstructions2 = new List<ControllerInstruction>();

    void Start ()
    {
        controllerInstructions.Add(this);
        controllerInstructions2 = controllerInstructions;
        // Align adds offSet.y to this scene height, so realigning never moves the row further.
        initialPositionY = transform.localPosition.y;
        UpdateControllerInstructions();
    }

    void UpdateControllerInstructions ()
    {
        if (spriteRenderer)
        {
            // The sprite is saved before the glyph replaces it. ResetControllerInstruction puts it
            // back first, so this keeps capturing the authored sprite and never an earlier glyph.
            // A null glyph leaves the authored sprite showing.
            initialSprite = spriteRenderer.sprite;
            Sprite glyph = ShowControllerGlyphs.instance.GetGlyph(actionName, false);
            
            if (glyph)
            {
                spriteRenderer.sprite = glyph;
            }
        }

        if (spriteRenderer2)
        {
            initialSprite2 = spriteRenderer2.sprite;

            if (spriteRenderer)
            {
                // Places the second glyph in world space after the first glyph's width plus a 0.25
                // gap. For example, a first glyph 1.0 wide at x 2 puts this one at x 3.25. Each
                // assigned renderer needs a sprite, since its bounds are read.
                spriteRenderer2.transform.position = new Vector3(spriteRenderer.transform.position.x + spriteRenderer.sprite.bounds.size.x + 0.25f, spriteRenderer2.transform.position.y, spriteRenderer2.transform.position.z);
            }
            else
            {
                spriteRenderer2.transform.position = new Vector3(0, spriteRenderer2.transform.position.y, spriteRenderer2.transform.position.z);
            }
            
            Sprite glyph = ShowControllerGlyphs.instance.GetGlyph(actionName2, false);

            if (glyph)
            {
                spriteRenderer2.sprite = glyph;
            }
        }

        if (textLabel)
        {
            // The label's local x is each present glyph's width plus 0.25, summed; widths 1.0 and
            // 0.5 give 2.0, and no glyphs give 0.
            if (spriteRenderer && spriteRenderer2)
            {
                textLabel.transform.localPosition = new Vector3(spriteRenderer.sprite.bounds.size.x + 0.25f + spriteRenderer2.sprite.bounds.size.x + 0.25f, textLabel.transform.localPosition.y, textLabel.transform.localPosition.z);
            }
            else if (spriteRenderer && !spriteRenderer2)
            {
                textLabel.transform.localPosition = new Vector3(spriteRenderer.sprite.bounds.size.x + 0.25f, textLabel.transform.localPosition.y, textLabel.transform.localPosition.z);
            }
            else if (!spriteRenderer && spriteRenderer2)
            {
                textLabel.transform.localPosition = new Vector3(spriteRenderer2.sprite.bounds.size.x + 0.25f, textLabel.transform.localPosition.y, textLabel.transform.localPosition.z);
            }
            else
            {
                textLabel.transform.localPosition = new Vector3(0, textLabel.transform.localPosition.y, textLabel.transform.localPosition.z);
            }
        }

        // Every row aligns here with no extra offset, waiting rows included; those align again in
        // Update.
        Align(Vector3.zero);

        // With no predecessor the row finishes now, and disabling it stops Update.
        if (!waitForThisController)
        {
            isDone = true;
            enabled = false;
        }
    }

    void Update ()
    {
        if (waitForThisController && waitForThisController.isDone)
        {
            float distFromGlyphs = waitForThisController.spriteRenderer ? waitForThisController.spriteRenderer.sprite.bounds.size.x + 0.25f : 0;
            float distFromGlyphs2 = waitForThisController.spriteRenderer2 ? waitForThisController.spriteRenderer2.sprite.bounds.size.x + 0.25f : 0;
            float totalDistGlyphs = distFromGlyphs + distFromGlyphs2;
            float distFromText = waitForThisController.textLabel ? waitForThisController.textLabel.GetComponent<Renderer>().bounds.size.x : 0;
            // The predecessor's full width plus a 0.5 gap. One glyph 1.0 wide and text 2.0 wide
            // give 1.25 + 2.0 + 0.5 = 3.75. Left rows move right by this amount and Right rows
            // move left.
            float distCorrected = totalDistGlyphs + distFromText + 0.5f;

            Align(new Vector3(distCorrected, 0, 0));
            isDone = true;
            enabled = false;
        }
    }

    void Align(Vector3 extraOffset)
    {
        float distFromGlyphs = spriteRenderer? spriteRenderer.sprite.bounds.size.x + 0.25f : 0;
        float distFromGlyphs2 = spriteRenderer2 ? spriteRenderer2.sprite.bounds.size.x + 0.25f : 0;
        float totalDistGlyphs = distFromGlyphs + distFromGlyphs2;
        float distFromText = textLabel ? textLabel.GetComponent<Renderer>().bounds.size.x : 0;
        // The row's own width: glyphs with their 0.25 gaps plus the rendered text.
        float distCorrected = totalDistGlyphs + distFromText + 0;
        float distToSetPos = 0;

        if (alignBy == AlignBy.Unit)
        {
            // Unit mode adds offSet.x as is. Left starts the row at minus the anchor; Right
            // subtracts the row width so its end lands on the anchor, e.g. anchor 8 and width 3
            // give x 5. Alignment None leaves the position unchanged.
            distToSetPos = PixelArtUtils.NearestPoint(XResolution.WIDTH / 45f);
            if (alignment == Alignment.Left)
            {
                transform.localPosition = new Vector3(-distToSetPos + offSet.x + extraOffset.x, initialPositionY + offSet.y, transform.localPosition.z);
            }
            else if (alignment == Alignment.Right)
            {
                transform.localPosition = new Vector3(distToSetPos + offSet.x - distCorrected - extraOffset.x, initialPositionY + offSet.y, transform.localPosition.z);
            }

            
        }
        else if (alignBy == AlignBy.Pixel)
        {
            // Pixel mode scales offSet.x by pixelSize and folds it into the anchor, so a positive
            // value moves Left rows further negative and Right rows further positive.
            distToSetPos = PixelArtUtils.NearestPoint(XResolution.WIDTH / 45f) + offSet.x * PixelArtUtils.pixelSize;
            if (alignment == Alignment.Left)
            {
                transform.localPosition = new Vector3(-distToSetPos + extraOffset.x, initialPositionY + offSet.y, transform.localPosition.z);
            }
            else if (alignment == Alignment.Right)
            {
                transform.localPosition = new Vector3(distToSetPos - distCorrected - extraOffset.x, initialPositionY + offSet.y, transform.localPosition.z);
            }

        }
    }

    public void ResetControllerInstruction ()
    {
        if (spriteRenderer)
        {
            spriteRenderer.sprite = initialSprite;
        }

        if (spriteRenderer2)
        {
            spriteRenderer2.sprite = initialSprite2;
        }

        // Re-enabling lets a waiting row run Update again once its predecessor is done after the
        // relayout.
        isDone = false;
        enabled = true;

        UpdateControllerInstructions();
    }

    private void OnDestroy()
    {
        // Keeps the shared list free of destroyed rows before it is iterated again.
        controllerInstructions.Remove(this);
        controllerInstructions2 = controllerInstructions;
    }

}
