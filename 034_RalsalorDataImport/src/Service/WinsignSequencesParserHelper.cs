/*
 * Parses the individual blocks of a sequence string, each identified by its leading digit and
 * matched with a regex anchored at the start of the remaining text. If its pattern does not match,
 * a method throws WinsignParseException. Otherwise it returns the text after the consumed block,
 * so the caller can loop until nothing is left. Generated parts are built by
 * CreateDynamicSequencePart, which sets their counts, padding and repeat flag; each method then
 * sets the part's own start, end and sequence type.
 */
namespace Ralsalor.DataImport.Service
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Core.DataImport;
    using Core.ViewModels;
    using Norbeza.Core.Components.Enums;

    public class WinsignSequencesParserHelper : IWinsignSequencesParserHelper
    {
        /// <summary>
        /// A '1' followed by a four-digit length of the literal text that comes next.
        /// </summary>
        private readonly Regex textRegex = new Regex(@"\A1(\d\d\d\d)");
        private readonly Regex fontSizeRegex = new Regex(@"\A4(\d\d\d\d)");
        private readonly Regex fontTypeRegex = new Regex(@"\A1(\d\d\d\d|\d\d)(1|2|3)(B?)(I?)(U?)");
        /// <summary>
        /// Letter-run block: after its fixed prefix come three-digit start and end character codes,
        /// then single-digit fields and a two-digit tail. The hex pattern has the same shape with a
        /// different first digit.
        /// </summary>
        private readonly Regex textSequenceRegex = new Regex(@"\A50393(\d\d\d)(0|2)(\d)(\d)(\d)(1|2)(0|2)(0|1)(\d\d)");
        /// <summary>
        /// Numeric block: a four-digit start and end, two three-digit fields, any single padding
        /// character and four 0/1 flags. It must then be followed by end of text, '0' or SPAC.
        /// </summary>
        private readonly Regex numericSequenceRegex = new Regex(@"\A2(\d\d\d\d)(\d\d\d\d)(\d\d\d)(\d\d\d)(.)(0|1)(0|1)(0|1)(0|1)($|0|SPAC)");
        private readonly Regex hexSequenceRegex = new Regex(@"\A60393(\d\d\d)(0|2)(\d)(\d)(\d)(1|2)(0|2)(0|1)(\d\d)");

        /// <summary>
        /// Keyed by the single digit that fontTypeRegex group 2 captures.
        /// </summary>
        private readonly IDictionary<string, Alignment> alignment = new Dictionary<string, Alignment>()
        {
            { "1", Alignment.Left },
            { "2", Alignment.Right },
            { "3", Alignment.Center },
        };

        public string ProcessText(string sequenceText, IList<ISequencePart> parts)
        {
            var match = this.textRegex.Match(sequenceText);
            if (!match.Success)
            {
                throw new WinsignParseException(sequenceText);
            }

            int textLength = int.Parse(match.Groups[1].Value, CultureInfo.CurrentCulture);
            // Example: "10003abcX" gives the text "abc" and returns "X". A length longer than the
            // remaining text makes Substring throw ArgumentOutOfRangeException rather than a
            // WinsignParseException.
            string text = sequenceText.Substring(match.Groups[0].Value.Length, textLength);
            parts.Add(new WinsignSequencePart(text));
            return sequenceText.Substring(match.Groups[0].Value.Length + textLength);
        }

        public Tuple<string, FontFormatInfo> ProcessFontSize(string sequenceText)
        {
            var match = this.fontSizeRegex.Match(sequenceText);
            if (!match.Success)
            {
                throw new WinsignParseException(sequenceText);
            }

            int textLength = int.Parse(match.Groups[1].Value, CultureInfo.CurrentCulture);
            string fontName = sequenceText.Substring(match.Groups[0].Value.Length, textLength);
            int seqStart = textLength + match.Groups[0].Value.Length;
            string restSeq = sequenceText.Substring(seqStart);
            match = this.fontTypeRegex.Match(restSeq);
            if (!match.Success)
            {
                throw new WinsignParseException(restSeq);
            }

            // The size is the captured number divided by ten, and a result of exactly 1 is
            // replaced with 1.3. Example: "40005Arial101202B" gives font "Arial", size 12.0, Right
            // alignment and bold.
            decimal fontSize = (decimal)int.Parse(match.Groups[1].Value, CultureInfo.CurrentCulture) / 10;
            string nextSequence = restSeq.Substring(match.Groups[0].Value.Length);
            if (fontSize == 1)
            {
                fontSize = (decimal)1.3;
            }

            // The regex admits only 1, 2 or 3 here, so the key is always present.
            var alignment = this.alignment[match.Groups[2].Value];
            bool isBold = !string.IsNullOrEmpty(match.Groups[3].Value);
            bool isItalic = !string.IsNullOrEmpty(match.Groups[4].Value);
            bool isUnderline = !string.IsNullOrEmpty(match.Groups[5].Value);
            return new Tuple<string, FontFormatInfo>(nextSequence, new FontFormatInfo(fontName, fontSize, isBold, isItalic, isUnderline, alignment));
        }

        public string ProcessNumericSequence(string sequenceText, IList<ISequencePart> parts)
        {
            var match = this.numericSequenceRegex.Match(sequenceText);
            if (!match.Success)
            {
                throw new WinsignParseException(sequenceText);
            }

            var groups = match.Groups;

            var part = CreateDynamicSequencePart(groups);
            part.StartValue = groups[1].Value;
            part.EndValue = groups[2].Value;
            parts.Add(part);
            // Start and end are kept as the captured four-digit strings, leading zeros included.
            return sequenceText.Substring(match.Groups[0].Value.Length);
        }

        private static WinsignSequencePart CreateDynamicSequencePart(GroupCollection groups)
        {
            // The same group numbers are read for the numeric, hex and letter patterns. Groups 3
            // and 4 give the two counts, the first character of group 5 gives the padding, group 7
            // gives the repeat flag and group 8 gives the padding flags.
            int numberOfEach = int.Parse(groups[3].Value, CultureInfo.CurrentCulture);
            int step = int.Parse(groups[4].Value, CultureInfo.CurrentCulture);
            bool repeatedNumberGeneration = groups[7].Value == "1";
            bool isLeftPadding = groups[8].Value == "1";
            bool paddingEnabled = groups[8].Value != "0";
            return new WinsignSequencePart(isLeftPadding, paddingEnabled, numberOfEach, step, groups[5].Value[0], repeatedNumberGeneration);
        }

        public string ProcessHexSequence(string sequenceText, IList<ISequencePart> parts)
        {
            var match = this.hexSequenceRegex.Match(sequenceText);
            if (!match.Success)
            {
                throw new WinsignParseException(sequenceText);
            }

            var groups = match.Groups;

            var part = CreateDynamicSequencePart(groups);
            // Start and end are written in decimal and stored as uppercase hex strings, so "255"
            // becomes "FF".
            part.StartValue = int.Parse(groups[1].Value, CultureInfo.CurrentCulture).ToString("X", CultureInfo.CurrentCulture);
            part.EndValue = int.Parse(groups[2].Value, CultureInfo.CurrentCulture).ToString("X", CultureInfo.CurrentCulture);
            part.SequenceType = SequenceType.HexNumeric;
            parts.Add(part);
            return sequenceText.Substring(match.Groups[0].Value.Length);
        }

        public string ProcessTextSequence(string sequenceText, IList<ISequencePart> parts)
        {
            var match = this.textSequenceRegex.Match(sequenceText);
            if (!match.Success)
            {
                throw new WinsignParseException(sequenceText);
            }

            var groups = match.Groups;

            var part = CreateDynamicSequencePart(groups);
            // Start and end are character codes, so "065" becomes "A". A start at or below 'Z'
            // makes an uppercase run, and anything above it a lowercase run.
            char start = (char)int.Parse(groups[1].Value, CultureInfo.CurrentCulture);
            part.StartValue = start.ToString(CultureInfo.CurrentCulture);
            part.EndValue = ((char)int.Parse(groups[2].Value, CultureInfo.CurrentCulture)).ToString(CultureInfo.CurrentCulture);
            part.SequenceType = start <= 'Z' ? SequenceType.Uppercase : SequenceType.Lowercase;
            parts.Add(part);
            return sequenceText.Substring(match.Groups[0].Value.Length);
        }
    }
}
