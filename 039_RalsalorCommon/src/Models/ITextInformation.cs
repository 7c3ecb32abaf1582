/*
 * Mutable record of one text piece as IGraphicsWrapper.DrawString consumes it: kind flags,
 * position in the run, font style and metrics, reserved size and bounding box, widths, height,
 * location and offsets. Update takes a flag that chooses whether the bounding box is used.
 */
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Common.Models
{
    public interface ITextInformation
    {
        TextTypes Type { get; set; }
        TextPositions Position { get; set; }

        IFontStyle FontStyle { get; set; }

        IGraphicsRect ReservedSize { get; set; }
        IGraphicsRect BoundingBox { get; set; }

        IFontMetrics FontMetrics { get; set; }
        IFontMetrics SymbolMetrics { get; set; }

        double Width { get; set; }
        double InlineWidth { get; set; }
        double Height { get; set; }

        double X { get; set; }
        double Y { get; set; }


        string Text { get; set; }


        double BaselineOffset { get; set; }
        double DiacriticsOffset { get; set; }
        double ScriptOffset { get; set; }

        void Update(bool useBoundingBox);
    }
}
