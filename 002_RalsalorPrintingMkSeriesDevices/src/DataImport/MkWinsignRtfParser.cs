/*
 * Reads a Winsign marking written in RTF and turns it into one marker's text lines plus
 * formatting. The RTF is first rewritten so that every character above 127 becomes an RTF Unicode
 * escape, and is then imported with the Telerik RTF provider. Each paragraph of the first section
 * becomes one text line, with its run texts joined and private-use characters shifted. Font size
 * comes from the first paragraph that has a run. Bold, italic, underline, font family and
 * alignment are overwritten by each later paragraph, so the last paragraph wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.MarkerComponents;
using Telerik.Windows.Documents.Flow.FormatProviders.Rtf;
using Telerik.Windows.Documents.Flow.Model;
using Telerik.Windows.Documents.Flow.Model.Styles;
using Alignment = Ralsalor.Core.MarkerComponents.Alignment;
using FlowAlignment = Telerik.Windows.Documents.Flow.Model.Styles.Alignment;

namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    public class MkWinsignRtfParser : IMkWinsignRtfParser
    {
        public WinsignSequenceParsedData Parse(string documentRtf)
        {
            var reader = new RtfFormatProvider();
            var formattedDocument = reader.Import(RepairRtf(documentRtf));
            var parts = new List<string>();
            // The value -1 marks the font size as not yet found; CalculateFontSize only sets the
            // size while it still holds this value.
            var fontSize = decimal.MinusOne;
            var fontFamily = "";
            var bold = false;
            var italic = false;
            var underline = false;
            var alignment = Alignment.Left;

            // Only the first section is read, and blocks that are not paragraphs add no line.
            foreach (var block in formattedDocument.Sections[0].Blocks)
            {
                if (block is Paragraph paragraph)
                {
                    fontSize = CalculateFontSize(paragraph, fontSize);
                    bold = CalculateBold(paragraph, bold);
                    italic = CalculateItalic(paragraph, italic);
                    underline = CalculateUnderline(paragraph, underline);
                    fontFamily = CalculateFontFamily(paragraph, fontFamily);
                    alignment = CalculateAlignment(paragraph);

                    // Only Run inlines supply text; other inline kinds are left out of the line.
                    var text = string.Join(string.Empty, paragraph.Inlines.OfType<Run>().Select(x => x.Text).ToList());
                    parts.Add(EncodeRalsalorSymbols(text));
                }
            }

            // All lines go into a single WinsignSequenceParts, so an RTF marking always yields
            // exactly one marker.
            var winsignSequenceParts = new List<WinsignSequenceParts> { new WinsignSequenceParts(parts) };
            return new WinsignSequenceParsedData(winsignSequenceParts, fontSize, fontFamily, bold, italic, underline, alignment);
        }

        private static string EncodeRalsalorSymbols(string sourceText)
        {
            const int ralsalorLettersStart = 0xE042;
            const int ralsalorNumbersStart = 0xE000;

            var sourceTextArray = sourceText.ToCharArray();

            // Characters from 0xE042 to 0xF8FF move up by 958, and those from 0xE000 up to but not
            // including 0xE042 move up by 176. For example, 0xE000 becomes 0xE0B0 and 0xE042
            // becomes 0xE400. A character moved by the first rule lands at 0xE400 or above, so the
            // second rule cannot shift it again.
            for (var i = 0; i < sourceTextArray.Length; i++)
            {
                if (sourceTextArray[i] >= ralsalorLettersStart && sourceTextArray[i] <= 0xF8FF)
                {
                    sourceTextArray[i] = (char)(sourceTextArray[i] + 958);
                }

                if (sourceTextArray[i] >= ralsalorNumbersStart && sourceTextArray[i] < ralsalorLettersStart)
                {
                    sourceTextArray[i] = (char)(sourceTextArray[i] + 176);
                }
            }

            return new string(sourceTextArray);
        }

        private static Alignment CalculateAlignment(Paragraph paragraph)
        {
            // Only left and right are kept; every other alignment value maps to Center.
            switch (paragraph.TextAlignment)
            {
                case (FlowAlignment.Left):
                    return Alignment.Left;
                case (FlowAlignment.Right):
                    return Alignment.Right;
                default:
                    return Alignment.Center;
            }
        }

        /// <summary>
        /// Reads only the first inline. A paragraph with no inlines keeps the previous value, and a
        /// first inline that is not a Run gives null.
        /// </summary>
        private static string CalculateFontFamily(Paragraph paragraph, string sourceFontFamily)
        {
            var fontFamily = sourceFontFamily;

            if (paragraph.Inlines.Count > 0)
            {
                var run = paragraph.Inlines[0] as Run;
                return run?.FontFamily.LocalValue.FamilyNames.Values.FirstOrDefault();
            }

            return fontFamily;
        }

        /// <summary>
        /// Follows the same pattern as CalculateFontFamily, except that a first inline that is not
        /// a Run gives false; CalculateItalic works the same way.
        /// </summary>
        private static bool CalculateBold(Paragraph paragraph, bool sourceBold)
        {
            var bold = sourceBold;

            if (paragraph.Inlines.Count > 0)
            {
                var run = paragraph.Inlines[0] as Run;
                return run?.FontWeight.Equals(FontWeights.Bold) ?? false;
            }

            return bold;
        }

        private static bool CalculateItalic(Paragraph paragraph, bool sourceItalic)
        {
            var italic = sourceItalic;

            if (paragraph.Inlines.Count > 0)
            {
                var run = paragraph.Inlines[0] as Run;
                return run?.FontStyle.Equals(FontStyles.Italic) ?? false;
            }

            return italic;
        }

        private static bool CalculateUnderline(Paragraph paragraph, bool sourceUnderline)
        {
            var underline = sourceUnderline;

            if (paragraph.Inlines.Count > 0)
            {
                var run = paragraph.Inlines[0] as Run;
                // Only a single underline pattern counts; any other pattern, or a first inline
                // that is not a Run, gives false.
                return run?.Underline.Pattern == UnderlinePattern.Single;
            }

            return underline;
        }

        /// <summary>
        /// The size is relative to the property's default, so a run of 16 with a default of 8 gives
        /// 2. It is set only while sourceFontSize is still -1, so later paragraphs never change it.
        /// </summary>
        private static decimal CalculateFontSize(Paragraph paragraph, decimal sourceFontSize)
        {
            var fontSize = sourceFontSize;
            var element = paragraph.Inlines.OfType<Run>().FirstOrDefault();

            if (element != null)
            {
                if (fontSize == decimal.MinusOne)
                {
                    var runFontSize = element.FontSize;
                    var defaultRunFontSize = element.Properties.FontSize.PropertyDefinition.GetDefaultValueAsObject() as double? ?? -1;
                    fontSize = (decimal) (runFontSize / defaultRunFontSize);
                }
            }

            return fontSize;
        }

        private static string RepairRtf(string sequence)
        {
            var repairedString = new System.Text.StringBuilder();

            foreach (var item in sequence)
            {
                if (item > 127)
                {
                    repairedString.Append("\\u" + System.Convert.ToUInt32(item) + "?");
                }
                else
                {
                    repairedString.Append(item);
                }
            }

            return repairedString.ToString();
        }
    }
}
