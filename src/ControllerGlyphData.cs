using System;
using UnityEngine;
using Rewired;

/// <summary>
/// The button pictures of one joystick model, found by its hardware Guid. The sprites are art.
/// </summary>
public class ControllerGlyphData : ScriptableObject
{
    public ControllerEntry controllerEntry;

    [Serializable]
    public class JoystickInfo
    {
        public Guid Guid;
    }

    [Serializable]
    public class GlyphEntry
    {
        public int elementIdentifierId;
        public Sprite glyph;
        public Sprite glyphPositive;
        public Sprite glyphNegative;
    }

    [Serializable]
    public class ControllerEntry
    {
        public JoystickInfo joystick;
        public GlyphEntry[] glyphs = new GlyphEntry[0];

        /// <summary>
        /// The picture of one element; an axis has one for each direction.
        /// </summary>
        public Sprite GetGlyph(int elementIdentifierId, AxisRange axisRange)
        {
            foreach (GlyphEntry glyphEntry in glyphs)
            {
                if (glyphEntry.elementIdentifierId == elementIdentifierId)
                {
                    return axisRange == AxisRange.Positive ? glyphEntry.glyphPositive : axisRange == AxisRange.Negative ? glyphEntry.glyphNegative : glyphEntry.glyph;
                }
            }

            return null;
        }
    }
}
