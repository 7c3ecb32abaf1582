/*
 * Wraps an ITextInformation for display and copies its layout values into read-only properties. It
 * derives a font size in dots from the font size in millimetres and the resolution, and scales the
 * font's leading metrics by that size. It then computes a top margin that shifts the text block
 * for diacritics, script offset, and superscript or subscript.
 */
namespace Ralsalor.Printing.GridReliant.ViewModel
{
    using Common.Enums;
    using Common.Graphics;
    using Common.Models;
    using Core.ViewModels;
    using Prism.Mvvm;
    using System.Windows;
    using Ralsalor.Printing.GridReliant.Properties;

    public class TextInformationViewModel : BindableBase, ITextInformationViewModel
    {
        private Thickness _textBlockMargin;

        public TextTypes Type { get; }

        public IFontStyle FontStyle { get; }

        public IGraphicsRect ReservedSize { get; }

        public IGraphicsRect BoundingBox { get; }

        public double FontSize { get; }

        public double Width { get; }

        public double InlineWidth { get; }

        public double Height { get; }

        public double X { get; }

        public double Y { get; }

        public double BaselineOffset { get; }

        public double DiacriticsOffset { get; }

        public double ScriptOffset { get; }

        public string Text { get; }

        /// <summary>
        /// Only these two are settable; changing them after construction does not recompute
        /// TextBlockMargin.
        /// </summary>
        public double FontExternalLeading { get; set; }
        public double FontInternalLeading { get; set; }

        public Thickness TextBlockMargin
        {
            get => _textBlockMargin;
            set => SetProperty(ref _textBlockMargin, value);
        }

        public TextInformationViewModel(ITextInformation textInformation)
        {
            this.Type = textInformation.Type;
            this.FontStyle = textInformation.FontStyle;
            this.ReservedSize = textInformation.ReservedSize;
            this.BoundingBox = textInformation.BoundingBox;
            // Example: 2.5 mm at 8 dots per millimetre gives a FontSize of 20.
            this.FontSize = FontStyle.FontSizeInMm * (double)FontStyle.Resolution.DotsPerMillimeter;
            var fontMetrics = textInformation.FontMetrics;
            // Both leadings are the metric multiplied by FontSize; for example, 0.1 * 20 = 2.
            FontExternalLeading = fontMetrics.ExternalLeadingPixels * FontSize;
            FontInternalLeading = fontMetrics.InternalLeadingPixels * FontSize;
            this.X = textInformation.X;
            this.Y = textInformation.Y;
            this.BaselineOffset = textInformation.BaselineOffset;
            this.DiacriticsOffset = textInformation.DiacriticsOffset;
            this.ScriptOffset = textInformation.ScriptOffset;
            this.Text = textInformation.Text;
            Width = textInformation.Width;
            Height = textInformation.Height;
            InlineWidth = textInformation.InlineWidth;
            // Equals ScriptOffset minus DiacriticsOffset. A larger diacritics offset moves the
            // text up.
            var topOffset = (- DiacriticsOffset + ScriptOffset);
            
            // Either flag is enough. For example, with DiacriticsOffset 3, ScriptOffset 1 and
            // FontExternalLeading 2, a superscript gets -3 + 1 + 1 = -1.
            if ((Type & TextTypes.Superscript) == TextTypes.Superscript || (Type & TextTypes.Subscript) == TextTypes.Subscript)
            {
                topOffset += FontExternalLeading / 2;
            }
            
            // Only the top edge is offset; the left, right and bottom margins stay zero.
            TextBlockMargin = new Thickness(0, topOffset, 0, 0);
        }
    }
}
