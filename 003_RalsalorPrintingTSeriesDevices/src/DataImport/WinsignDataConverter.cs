/*
 * Turns imported Winsign rows into data rows. Each row's marking text goes to one of two parsers,
 * chosen by whether it contains the format sequence mark. Every parsed sequence becomes one data
 * row carrying its first three text parts, the parsed font size and the row's own layout settings.
 * Numeric codes for frame, orientation, width and spacing are looked up in fixed tables and
 * written as the enum's integer value. A code missing from its table, or a left margin above 5, is
 * written as "#ERROR" instead of failing the import.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core;
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
    internal class WinsignDataConverter : IWinsignDataConverter
    {
        #region Constants

        /// <summary>
        /// Placeholder written into a field whose source value has no mapping or is out of range.
        /// </summary>
        private const string Error = "#ERROR";
        /// <summary>
        /// Number of leading characters dropped from marking text that has no format sequence mark,
        /// before the sequences parser reads it.
        /// </summary>
        private const int FormatSequenceLength = 8;

        #endregion
        
        private readonly IWinsignSequencesParser _parser;
        private readonly IWinsignRtfParser _winsignRtfParser;
        private readonly IDataRowFactory _dataRowFactory;

        /// <summary>
        /// Keys 48 and 0 both map to FrameType.None; any other unlisted Frame value yields the
        /// error marker.
        /// </summary>
        private readonly IDictionary<int, FrameType> _frameTypes = new Dictionary<int, FrameType>
        {
            [48] = FrameType.None,
            [0] = FrameType.None,
            [51] = FrameType.FrameAndSeparator,
            [52] = FrameType.FrameAndLine,
            [53] = FrameType.FrameCircle,
            [50] = FrameType.FrameReverseOval,
            [49] = FrameType.FrameOval
        };

        private readonly IDictionary<int, Orientation> _orientationTypes = new Dictionary<int, Orientation>
        {
            [48] = Orientation.Forward,
            [49] = Orientation.Reverse,
            [50] = Orientation.Vertical
        };

        /// <summary>
        /// Only the exact values 0, 5 and 10 are accepted; a CharSpace of 3, for example, yields
        /// the error marker.
        /// </summary>
        private readonly IDictionary<int, Spacing> _lineSpacingTypes = new Dictionary<int, Spacing>
        {
            [0] = Spacing.OverlappingChars,
            [5] = Spacing.NormalChars,
            [10] = Spacing.WiderChars
        };

        /// <summary>
        /// Only 1000 and 500 are accepted.
        /// </summary>
        private readonly IDictionary<int, FontWidth> _fontWidthTypes = new Dictionary<int, FontWidth>
        {
            [1000] = FontWidth.Bold,
            [500] = FontWidth.Normal
        };

        public WinsignDataConverter(IWinsignSequencesParser winsignSequencesParser,
                                    IWinsignRtfParser winsignRtfParser,
                                    IDataRowFactory dataRowFactory)
        {
            _parser = winsignSequencesParser;
            _winsignRtfParser = winsignRtfParser;
            _dataRowFactory = dataRowFactory;
        }

        public IParsedData ConvertToDataRow(IList<IWinsignData> rows)
        {
            var parsedRows = new List<IDataRow>();
            foreach (var dataRow in rows)
            {
                var parsedSequences = Parse(dataRow);
                // One input row can produce several data rows, one per parsed sequence, all
                // repeating that row's quantity, length, frame and other settings.
                parsedRows.AddRange(parsedSequences.Data.Select(x => _dataRowFactory.CreatFor(3,
                                                                                               0,
                                                                                               GetPart(x, 0),
                                                                                               GetPart(x, 1),
                                                                                               GetPart(x, 2),
                                                                                               dataRow.Quantity.ToString(CultureInfo.CurrentCulture),
                                                                                               GetMarkingLength(dataRow),
                                                                                               GetFrameType(dataRow),
                                                                                               GetOrientationType(dataRow),
                                                                                               GetLeftMargin(dataRow),
                                                                                               parsedSequences.FontSize.ToString(CultureInfo.CurrentCulture),
                                                                                               GetMarkingWidth(dataRow),
                                                                                               GetCharSpace(dataRow),
                                                                                               GetPpExpansion(dataRow))));
            }

            return new ParsedData(parsedRows);
        }

        private static string GetPart(WinsignSequenceParts winsignSequenceParts, int index)
        {
            // Missing parts become null; a sequence with two parts gives null for index 2.
            return winsignSequenceParts.Parts.Count <= index ? null : winsignSequenceParts.Parts[index];
        }

        private WinsignParsedData Parse(IWinsignData winsignData)
        {
            var index = winsignData.MarkingText.IndexOf(Str.FormatSequenceMark, StringComparison.Ordinal);
            // With the mark present, the text from the mark onward goes to the RTF parser.
            // Otherwise the first eight characters are skipped, and text shorter than that makes
            // Substring throw ArgumentOutOfRangeException.
            return index != -1 ? _winsignRtfParser.Parse(winsignData.MarkingText.Substring(index)) : _parser.Parse(winsignData.MarkingText.Substring(FormatSequenceLength));
        }

        private static string GetLeftMargin(IWinsignData x)
        {
            // A left margin of zero or less is replaced by the centerline flag as 1 or 0.
            // LeftMargin 3 gives "3", LeftMargin 0 with AllCenter gives "1", and LeftMargin 7
            // gives "#ERROR".
            var result = x.LeftMargin > 0 ? x.LeftMargin : GetCenterLine(x);
            return result <= 5 ? result.ToString(CultureInfo.CurrentCulture) : Error;
        }

        private static int GetCenterLine(IWinsignData x)
        {
            return x.AllCenter ? 1 : 0;
        }

        private string GetFrameType(IWinsignData x)
        {
            var type = x.Frame;
            // Frame 51, for example, maps to FrameAndSeparator and is written as that member's
            // integer value.
            return _frameTypes.ContainsKey(type) ? ((int)_frameTypes[type]).ToString(CultureInfo.InvariantCulture) : Error;
        }

        private string GetOrientationType(IWinsignData x)
        {
            var type = x.TextDirection;
            return _orientationTypes.ContainsKey(type) ? ((int)_orientationTypes[type]).ToString(CultureInfo.InvariantCulture) : Error;
        }

        private static string GetPpExpansion(IWinsignData x)
        {
            return (x.PPExpansion ? 1 : 0).ToString(CultureInfo.CurrentCulture);
        }

        private string GetMarkingWidth(IWinsignData x)
        {
            var type = x.MarkingWidth;
            return _fontWidthTypes.ContainsKey(type) ? ((int)_fontWidthTypes[type]).ToString(CultureInfo.InvariantCulture) : Error;
        }

        private string GetCharSpace(IWinsignData x)
        {
            var type = x.CharSpace;
            return _lineSpacingTypes.ContainsKey(type) ? ((int)_lineSpacingTypes[type]).ToString(CultureInfo.CurrentCulture) : Error;
        }

        private static string GetMarkingLength(IWinsignData x)
        {
            // Length is stored in tenths, so MarkingLength 125 becomes "12.5", using the current
            // culture's decimal separator. Automatic length writes the export command's
            // WinAutomatic marker instead.
            return x.AutomaticLength ? WinsignExportCommand.WinAutomatic : ((decimal)x.MarkingLength / (decimal)10).ToString(CultureInfo.CurrentCulture);
        }
    }
}
