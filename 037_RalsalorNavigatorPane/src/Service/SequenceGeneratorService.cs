/*
 * Builds preview rows for a sequence made of several parts. Each part is expanded into a list of
 * strings: a fixed text, or a numeric, hexadecimal or letter range. All lists are then brought to
 * a common length by repeating values or adding empty entries, and padded where enabled. Row i is
 * assembled from the i-th string of every part, merging neighbours that share a baseline
 * alignment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.Service
{
    public class SequenceGeneratorService : ISequenceGeneratorService
    {
        public IEnumerable<IBaselineAlignmentText> GeneratePreviewFor(IList<ISequencePart> newSequenceParts, int minLength)
        {
            var generatedParts = newSequenceParts.Select(GenerateTexts).ToList();
            // The row count is the larger of minLength and the longest part. For example, parts
            // producing 3 and 1 values with minLength 2 give 3 rows.
            var maxCount = generatedParts.Count == 0 ? 0 : generatedParts.Max(e => e.Count);
            var length = Math.Max(minLength, maxCount);
            var tempParts = generatedParts.Select((e, i) => UpdateListForFixingSize(e, newSequenceParts[i], length)).ToList();

            var result = new BaselineAlignmentText[length];
            for (var i = 0; i < length; i++)
            {
                result[i] = new BaselineAlignmentText();
                var tempResult = tempParts.Select(e => e[i]);
                BaselineAlignmentTextPart lastAlignmentPart = null;
                foreach (var part in tempResult)
                {
                    // A part whose alignment matches the previous one is appended to that part's
                    // text, so numeric "1" then list "X" with equal alignment become one part
                    // "1X". A different alignment starts a new part.
                    if (lastAlignmentPart?.Alignment != part.Alignment)
                    {
                        result[i].Parts.Add(part);
                        lastAlignmentPart = part;
                    }
                    else
                    {
                        lastAlignmentPart.Text += part.Text;
                    }
                }
            }

            return result;
        }

        private static IList<BaselineAlignmentTextPart> UpdateListForFixingSize(IList<string> outputTexts, ISequencePart sequencePart, int minLength)
        {
            var countOfExt = outputTexts.Count;
            // Lists and parts with RepeatedNumberGeneration cycle their values to fill the missing
            // rows; other parts get empty strings.
            var isRepeated = sequencePart.RepeatedNumberGeneration || sequencePart.SequenceType == SequenceType.List;
            if (countOfExt >= minLength)
            {
                return outputTexts.Select(e => new BaselineAlignmentTextPart { Alignment = sequencePart.BaselineAlignment, Text = e }).ToList();
            }

            for (var i = countOfExt; i < minLength; i++)
            {
                // Because the list grows while it is read, index i - countOfExt walks on through
                // the added entries, so ["a","b"] filled to 5 becomes a, b, a, b, a.
                outputTexts.Add(isRepeated && countOfExt > 0 ? outputTexts[i - countOfExt] : string.Empty);
            }

            return PadFor(sequencePart, outputTexts);
        }

        private static IList<string> GenerateTexts(ISequencePart sequencePart)
        {
            if (sequencePart.SequenceType == SequenceType.List)
            {
                return new List<string>() { sequencePart.Text };
            }

            var result = new List<string>();
            // A step below 1 yields no values, so the range loops below never run with a zero or
            // negative step.
            if (sequencePart.StepNo < 1)
            {
                return result;
            }

            if (sequencePart.SequenceType == SequenceType.Hexadecimal)
            {
                return CalculateNumbersIterative(sequencePart, NumberStyles.HexNumber, "X");
            }

            if (sequencePart.SequenceType != SequenceType.Numeric)
            {
                return CalculateLettersIterative(sequencePart);
            }

            return CalculateNumbersIterative(sequencePart, NumberStyles.Number, "D");
        }

        private static List<string> CalculateLettersIterative(ISequencePart sequencePart)
        {
            var result = new List<string>();
            // Letter ranges need single-character bounds. For example, 'A' to 'E' with step 2
            // gives A, C, E, and 'E' to 'A' counts down.
            if (sequencePart.StartValue?.Length != 1 || sequencePart.EndValue?.Length != 1)
            {
                return result;
            }

            var start = sequencePart.StartValue[0];
            var end = sequencePart.EndValue[0];
            var isIncreasing = start < end;
            var step = isIncreasing ? sequencePart.StepNo : -sequencePart.StepNo;

            for (var i = start; isIncreasing ? i <= end : i >= end; i = (char)(i + step))
            {
                var value = i.ToString();
                for (var j = 0; j < sequencePart.NumberOfEach; j++)
                {
                    result.Add(value);
                }
            }

            return result;
        }

        private static IList<string> CalculateNumbersIterative(ISequencePart sequencePart, NumberStyles style, string format)
        {
            var result = new List<string>();
            // Bounds are parsed with the current culture in the given style. For hexadecimal, "A"
            // to "F" gives 10 to 15, formatted back as A to F. An unparsable bound yields no
            // values.
            if (!long.TryParse(sequencePart.StartValue, style, CultureInfo.CurrentCulture, out var from) || !long.TryParse(sequencePart.EndValue, style, CultureInfo.CurrentCulture, out var to))
            {
                return result;
            }

            var isIncreasing = from < to;
            var step = isIncreasing ? sequencePart.StepNo : -sequencePart.StepNo;

            for (var i = from; isIncreasing ? i <= to : i >= to; i += step)
            {
                var value = i.ToString(format, CultureInfo.CurrentCulture);
                // Each value is repeated NumberOfEach times, so 1 to 2 with NumberOfEach 2 gives
                // 1, 1, 2, 2.
                for (var j = 0; j < sequencePart.NumberOfEach; j++)
                {
                    result.Add(value);
                }
            }

            // Numeric values are padded among themselves here, before any filler rows are added.
            return PadFor(sequencePart, result).Select(x => x.Text).ToList();
        }

        private static IList<BaselineAlignmentTextPart> PadFor(ISequencePart sequencePart, IList<string> outputList)
        {
            if (!sequencePart.IsPaddingEnabled)
            {
                return outputList.Select(x => new BaselineAlignmentTextPart { Alignment = sequencePart.BaselineAlignment, Text = x }).ToList();
            }

            // Padding applies only when lengths differ. For example, 8, 9, 10 with left padding
            // and '0' become 08, 09, 10.
            var minLength = outputList.Min(i => i.Length);
            var maxLength = outputList.Max(i => i.Length);
            return outputList.Select(x => new BaselineAlignmentTextPart { Alignment = sequencePart.BaselineAlignment, Text = minLength == maxLength ? x : FixSize(sequencePart, x, maxLength) }).ToList();
        }

        private static string FixSize(ISequencePart sequencePart, string text, int expectedLength)
        {
            // Empty filler rows added by UpdateListForFixingSize stay empty.
            if (text.Length == expectedLength || text.Length == 0) return text;

            // Only the first character of PaddingChar is used; IsLeftPadding selects PadLeft,
            // otherwise the text is padded on the right.
            return !sequencePart.IsLeftPadding
                ? text.PadRight(expectedLength, sequencePart.PaddingChar[0])
                : text.PadLeft(expectedLength, sequencePart.PaddingChar[0]);
        }
    }
}
