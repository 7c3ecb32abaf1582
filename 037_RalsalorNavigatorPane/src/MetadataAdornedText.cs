/*
 * Pairs one character with its position and baseline alignment; Index alone is settable so a
 * reordered list can be renumbered in place.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.NavigatorPane
{
    public class MetadataAdornedText
    {
        public int Index { get; set; }
        public char Character { get; }
        public BaselineAlignment Alignment { get; }

        public MetadataAdornedText(int index, char character, BaselineAlignment alignment)
        {
            Index = index;
            Character = character;
            Alignment = alignment;
        }
    }
}
