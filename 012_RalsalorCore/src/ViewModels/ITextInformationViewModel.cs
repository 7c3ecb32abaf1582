/*
 * Layout data for one text within a line: its type, font style and size, reserved and bounding
 * rectangles, position, widths, height, and baseline, diacritics and script offsets. Only the
 * external leading and the TextBlock margin can be set.
 */
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using System.Windows;

namespace Ralsalor.Core.ViewModels
{
    public interface ITextInformationViewModel
    {
        TextTypes Type { get; }

        IFontStyle FontStyle { get; }

        IGraphicsRect ReservedSize { get; }

        IGraphicsRect BoundingBox { get; }

        double FontSize { get; }

        double Width { get; }

        double InlineWidth { get; }

        double Height { get; }

        double X { get; }

        double Y { get; }

        double BaselineOffset { get; }

        double DiacriticsOffset { get; }

        double ScriptOffset { get; }

        string Text { get; }

        double FontExternalLeading { get; set; }

        Thickness TextBlockMargin { get; set; }
    }
}
