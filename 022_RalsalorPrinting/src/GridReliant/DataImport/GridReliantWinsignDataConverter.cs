/*
 * Turns Winsign records into printable data rows. Each record's marking text goes to the RTF
 * parser when it contains the RTF prefix, and to the sequence parser otherwise. Front and back
 * line counts are set to the largest found across all records, so every row has the same column
 * layout. Eight formatting columns follow the line columns: quantity, marking length, font family,
 * doubled font size, alignment, bold, italic and underline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.GridReliant.DataImport
{
        /// <summary>
    /// Конвертер данных КИЗ-кода в формат строки данных для печати
    /// </summary>
    public class GridReliantWinsignDataConverter : IGridReliantWinsignDataConverter
    {
        /// <summary>
        /// Written in the length column when a record's marking length is negative.
        /// </summary>
        private const string _defaultValue = "#ERROR";
        
        /// <summary>
        /// Number of leading characters cut off the marking text before the sequence parser sees
        /// it.
        /// </summary>
        private const int PartsCount = 8;

        private readonly IDataRowFactory _dataRowFactory = null;
        private readonly IWinsignSequencesParser _winsignSequencesParser = null;
        private readonly IGridReliantWinsignRtfParser _winsignRtfParser = null;
            
        /// <summary>
        /// Конструктор
        /// </summary>
        public GridReliantWinsignDataConverter(
            IDataRowFactory dataRowFactory,
            IWinsignSequencesParser winsignSequencesParser,
            IGridReliantWinsignRtfParser winsignRtfParser)
        {
            _dataRowFactory = dataRowFactory;
            _winsignSequencesParser = winsignSequencesParser;
            _winsignRtfParser = winsignRtfParser;
        }
        
        /// <inheritdoc cref="IGridReliantWinsignDataConverter.ConvertToDataRow" />
        public IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide)
        {
            var data = new List<IDataRow>();

            // Returns early on empty input; otherwise the Max calls below would throw on an empty
            // sequence.
            if (rows.Count <= 0)
                return new ParsedData(data);

            var parsed = rows.Select(x => new Tuple<IWinsignData, WinsignSequenceParsedData>(x, ParseMarkingTextData(x))).ToList();
            // Max also throws if any parsed record has an empty Data list. Example: records with 2
            // and 3 front lines give 3 for all rows.
            var frontLinesCount = parsed.Max(x => x.Item2.Data.Max(p => p.FrontLinesCount));
            // Without double-sided printing the back count is 0, so ToDataRowParts drops every
            // back part.
            var backLinesCount = doubleSide ? parsed.Max(x => x.Item2.Data.Max(p => p.BackLinesCount)) : 0;
            
            foreach (var pair in parsed)
            {
                data.AddRange(pair.Item2.Data.Select(item =>
                {
                    var parts = ToDataRowParts(item, frontLinesCount, backLinesCount);

                    // Column order after the line columns is fixed. The font size is doubled and
                    // then truncated: 10.5 becomes 21 and 10.25 becomes 20.
                    parts.AddRange(new[]
                    {
                        pair.Item1.Quantity.ToString(CultureInfo.CurrentCulture),
                        MarkingLengthToString(pair.Item1),
                        pair.Item2.FontFamily,
                        ((int)(pair.Item2.FontSize * 2)).ToString(CultureInfo.CurrentCulture),
                        pair.Item2.Alignment.ToString(WinsignSequenceParsedData.AlignmentFormat),
                        (pair.Item2.Bold ? Bold.On : Bold.Off).ToString(WinsignSequenceParsedData.AlignmentFormat),
                        (pair.Item2.Italic ? Italic.On : Italic.Off).ToString(WinsignSequenceParsedData.AlignmentFormat),
                        (pair.Item2.Underline ? Underline.On : Underline.Off).ToString(WinsignSequenceParsedData.AlignmentFormat)
                    });

                    // The line counts are passed along so the factory can tell line columns apart
                    // from the trailing formatting columns.
                    return _dataRowFactory.CreatFor(frontLinesCount, backLinesCount, parts.ToArray());
                }));
            }

            return new ParsedData(data);
        }

        /// <summary>
        /// Pads the front and back blocks with nulls up to the common counts. Example: Parts
        /// [a,b,c] with FrontLinesCount 2, frontLines 3 and backLines 2 gives [a,b,null,c,null].
        /// Back parts beyond backLines are cut off.
        /// </summary>
        private static List<string> ToDataRowParts(WinsignSequenceParts part, int frontLines, int backLines)
        {
            var front = part.Parts.Take(part.FrontLinesCount).ToList();
            while (front.Count < frontLines)
                front.Add(null);

            front.AddRange(part.Parts.Skip(part.FrontLinesCount).Take(backLines));
            while (front.Count < frontLines + backLines)
                front.Add(null);
            return front;
        }

        private WinsignSequenceParsedData ParseMarkingTextData(IWinsignData data)
        {
            // Ordinal search. When the prefix is found, the text from the prefix to the end goes
            // to the RTF parser and anything before it is discarded.
            var index = data.MarkingText.IndexOf(WinsignSequenceParser.RtfPrefixStr, System.StringComparison.Ordinal);
            if (index != -1)
                return _winsignRtfParser.Parse(data.MarkingText.Substring(index));

            // Substring throws if the text is shorter than PartsCount characters.
            return _winsignSequencesParser.Parse(data.MarkingText.Substring(PartsCount));
        }
        
        /// <summary>
        /// The negative check comes first, so a negative length yields #ERROR even when automatic
        /// length is set. Otherwise the stored value is divided by 10: 125 becomes 12.5, formatted
        /// with the current culture.
        /// </summary>
        private static string MarkingLengthToString(IWinsignData data)
        {
            if (data.MarkingLength < 0)
                return _defaultValue;
            
            if (!data.AutomaticLength)
                return (data.MarkingLength / 10m).ToString(CultureInfo.CurrentCulture);

            return WinsignSequenceParsedData.AutomaticToken;
        }
    }
}
