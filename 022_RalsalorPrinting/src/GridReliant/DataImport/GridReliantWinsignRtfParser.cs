/*
 * Reads RTF marking text into one WinsignSequenceParts that holds one text line per paragraph,
 * together with the font details. Characters above 127 are escaped as RTF unicode before the
 * Telerik import. Formatting is read from each paragraph's first inline. Font, bold, italic,
 * underline and alignment are overwritten by each later paragraph, so the last one decides them.
 * Magnitude is taken from the first paragraph that contains a run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.DataImport;
using Telerik.Windows.Documents.Flow.FormatProviders.Rtf;
using Telerik.Windows.Documents.Flow.Model;
using Telerik.Windows.Documents.Flow.Model.Styles;
using Telerik.Windows.Documents.Flow.Model.Styles.Core;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    /// <summary>
    /// Парсер форматированного текста, полученного из БД (поле markingText)
    /// </summary>
    public class GridReliantWinsignRtfParser : IGridReliantWinsignRtfParser
    {
        /// <inheritdoc />
        public WinsignSequenceParsedData Parse(string documentRtf)
        {
            // Only the first section is read; blocks that are not paragraphs are skipped.
            var document = new RtfFormatProvider().Import(PrepareDocumentString(documentRtf));
            var texts = new List<string>();
            // -1 means the magnitude is not determined yet; GetMagnitude computes it only while
            // the value is still -1.
            decimal magnitude = -1;
            string fontFamily = "";
            var isBold = false;
            var isItalic = false;
            var isUnderline = false;
            // Stays 0 only when the section has no paragraphs.
            Norbeza.Core.Components.Enums.Alignment alignment = 0;

            foreach (var block in document.Sections[0].Blocks)
            {
                var paragraph = block as Paragraph;
                if (paragraph == null)
                    continue;

                // Each getter receives the value so far; it keeps that value for a paragraph with
                // no inlines and replaces it otherwise.
                magnitude = GetMagnitude(paragraph, magnitude);
                isBold = GetIsBold(paragraph, isBold);
                isItalic = GetIsItalic(paragraph, isItalic);
                isUnderline = GetIsUnderline(paragraph, isUnderline);
                fontFamily = GetFontFamily(paragraph, fontFamily);
                // Unlike the other getters, alignment does not fall back to an earlier value, so
                // even an empty paragraph sets it.
                alignment = GetAlignment(paragraph);

                // Only Run inlines add text; other inline types are left out of the line.
                var text = string.Join(string.Empty, paragraph.Inlines.OfType<Run>().Select(x => x.Text).ToList());

                texts.Add(AdjustSymbols(text));
            }

            return new WinsignSequenceParsedData(new List<WinsignSequenceParts>
            {
                new WinsignSequenceParts(texts)
            }, magnitude, fontFamily, isBold, isItalic, isUnderline, alignment);
        }

        #region Private methods

        /// <summary>
        /// Shifts private-use characters by fixed offsets: 0xE042–0xF8FF up by 0x3AE, and
        /// 0xE000–0xE041 up by 0xB0 (0xE000 becomes 0xE0B0). A character shifted by the first rule
        /// ends up at 0xE3F0 or above, so the second rule never shifts it again.
        /// </summary>
        private static string AdjustSymbols(string text)
        {
            // Некоторые символы библиотеки зашифрованы не так, как нужно для маркера, поэтому надо произвести замену
            var chars = text.ToCharArray();
            for (var i = 0; i < chars.Length; i++)
            {
                if (chars[i] >= 0xE042 && chars[i] <= 0xF8FF)
                    chars[i] = (char)(chars[i] + 0x3AE);

                if (chars[i] >= 0xE000 && chars[i] < 0xE042)
                    chars[i] = (char)(chars[i] + 0xB0);
            }

            return new string(chars);
        }

        /// <summary>
        /// Left and Right map directly; every other Telerik alignment, justify included, becomes
        /// Center.
        /// </summary>
        private static Norbeza.Core.Components.Enums.Alignment GetAlignment(Paragraph paragraph)
        {
            var alignment = paragraph.TextAlignment;
            switch (alignment)
            {
                case Telerik.Windows.Documents.Flow.Model.Styles.Alignment.Left:
                    return Norbeza.Core.Components.Enums.Alignment.Left;
                case Telerik.Windows.Documents.Flow.Model.Styles.Alignment.Right:
                    return Norbeza.Core.Components.Enums.Alignment.Right;
                default:
                    return Norbeza.Core.Components.Enums.Alignment.Center;
            }
        }

        /// <summary>
        /// An empty paragraph keeps the previous font. A paragraph whose first inline is not a run
        /// resets the font to null.
        /// </summary>
        private static string GetFontFamily(Paragraph paragraph, string origin)
        {
            var value = origin;
            if (paragraph.Inlines.Count <= 0)
                return value;
                
            if (!(paragraph.Inlines[0] is Run run))
                return null;

            // Takes the first family name stored in the run's own local value.
            return run.FontFamily.LocalValue.FamilyNames.Values.FirstOrDefault();
        }
        
        /// <summary>
        /// An empty paragraph keeps the previous value. If the first inline is not a run, the null
        /// weight is not Bold, so the result is false.
        /// </summary>
        private static bool GetIsBold(Paragraph paragraph, bool origin)
        {
            var value = origin;
            if (paragraph.Inlines.Count <= 0)
                return value;
                
            var fontWeight = (paragraph.Inlines[0] as Run)?.FontWeight;

            return fontWeight == FontWeights.Bold;
        }

        /// <summary>
        /// Same fallback as bold: keeps the previous value for an empty paragraph and gives false
        /// when the first inline is not a run.
        /// </summary>
        private static bool GetIsItalic(Paragraph paragraph, bool origin)
        {
            var value = origin;
            if (paragraph.Inlines.Count <= 0)
                return value;
                
            var fontStyle = (paragraph.Inlines[0] as Run)?.FontStyle;

            return fontStyle == FontStyles.Italic;
        }

        /// <summary>
        /// Only the Single underline pattern counts; any other pattern gives false.
        /// </summary>
        private static bool GetIsUnderline(Paragraph paragraph, bool origin)
        {
            var value = origin;
            if (paragraph.Inlines.Count <= 0)
                return value;
                
            if (!(paragraph.Inlines[0] is Run run))
                return false;

            return run.Underline.Pattern == UnderlinePattern.Single;
        }
        
        /// <summary>
        /// Magnitude is the run's font size divided by the default for the FontSize property. With
        /// a size of 24 and a default of 12, the result is 2.
        /// </summary>
        private static decimal GetMagnitude(Paragraph paragraph, decimal origin)
        {
            var value = origin;
            // Takes the first run anywhere in the paragraph, whereas the other getters look only
            // at the first inline.
            var run = paragraph.Inlines.OfType<Run>().FirstOrDefault();
            if (run == null || value != -1) 
                return value;

            var current = run.FontSize;
            var defaultValue = ((IStyleProperty)run.Properties.FontSize).PropertyDefinition.GetDefaultValueAsObject() as double? ?? -1;

            value = (decimal)(current / defaultValue);

            return value;
        }

        private static string PrepareDocumentString(string documentRtf)
        {
            var sb = new StringBuilder();
            foreach (var symbol in documentRtf)
            {
                if (symbol <= 127)
                {
                    sb.Append(symbol);
                }
                else
                {
                    sb.Append("\\uc0\\u" + Convert.ToUInt32(symbol) + " ");
                }
            }

            return sb.ToString();
        }
        
        #endregion
    }
}
