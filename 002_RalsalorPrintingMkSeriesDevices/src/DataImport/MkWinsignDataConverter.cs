/*
 * Turns imported Winsign records into flat data rows for the marker import. Each record's marking
 * text is parsed into one or more markers with shared formatting: by the RTF parser when it
 * contains an RTF document, and by the sequence parser otherwise. Every marker becomes one row.
 * The row holds its text lines, padded to a front and back line count common to all records,
 * followed by eight setting values: quantity, width, font family, font size, alignment, bold,
 * italic and underline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    public class MkWinsignDataConverter : IMkWinsignDataConverter
    {
        private const string InvalidValue = "#ERROR";
        /// <summary>
        /// Offset where the sequence text starts in non-RTF marking text; ParseRowData needs at
        /// least this many characters.
        /// </summary>
        private const int SequenceStartIndex = 8;
        
        private readonly IDataRowFactory _dataRowFactory;
        private readonly Ralsalor.Core.DataImport.IWinsignSequencesParser _winsignSequencesParser;
        private readonly IMkWinsignRtfParser _winsignRtfParser;

        public MkWinsignDataConverter(IDataRowFactory dataRowFactory, Ralsalor.Core.DataImport.IWinsignSequencesParser winsignSequencesParser, IMkWinsignRtfParser winsignRtfParser)
        {
            _dataRowFactory = dataRowFactory;
            _winsignSequencesParser = winsignSequencesParser;
            _winsignRtfParser = winsignRtfParser;
        }
        
        public IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide)
        {
            var dataRows = new List<IDataRow>();

            // Each record is parsed once and paired with its result, so quantity and length can
            // still be read from the record later.
            var parsedRows = rows.Select(x => new Tuple<IWinsignData, WinsignSequenceParsedData>(x, ParseRowData(x))).ToList();
            // Largest front line count over every marker of every record, which gives all rows the
            // same column layout. Max throws on an empty sequence, so at least one record, each
            // with at least one marker, is required.
            var maxFrontRowCount = parsedRows.Max(x => x.Item2.Data.Select(item => item.FrontLinesCount).Max());
            // When the marker is not double-sided the back count is 0, and GetMarkerRows then
            // drops every back line.
            var maxBackRowCount = doubleSide ? parsedRows.Max(x => x.Item2.Data.Select(item => item.BackLinesCount).Max()) : 0;
            
            foreach (var parsedRow in parsedRows)
            {
                var winsignData = parsedRow.Item1;
                var data = parsedRow.Item2;

                dataRows.AddRange(data.Data.Select(markerRows =>
                {
                    var markerRowsWithSettings = GetMarkerRows(markerRows, maxFrontRowCount, maxBackRowCount);
                    // Font size is doubled and truncated, so 1.5 becomes "3" and 1.3 becomes "2".
                    // Alignment and the style flags are written as their enum numbers.
                    markerRowsWithSettings.AddRange(new List<string>
                    {
                        winsignData.Quantity.ToString(CultureInfo.CurrentCulture),
                        CalculateWidth(winsignData),
                        data.FontFamily,
                        ((int) (data.FontSize * 2)).ToString(CultureInfo.CurrentCulture),
                        ((int) data.Alignment).ToString("D"),
                        (data.Bold ? (int) Bold.Bold : (int) Bold.Normal).ToString("D"),
                        (data.Italic ? (int) Italic.Italic : (int) Italic.Normal).ToString("D"),
                        (data.Underline ? (int) Underline.Underline : (int) Underline.Normal).ToString("D")
                    });
                    return _dataRowFactory.CreatFor(maxFrontRowCount, maxBackRowCount, markerRowsWithSettings.ToArray());
                }));
            }

            return new ParsedData(dataRows);
        }

        /// <summary>
        /// Example: with a front count of 2, a maximum front of 3, a maximum back of 2 and parts a,
        /// b, c, the result is a, b, null, c, null.
        /// </summary>
        private static List<string> GetMarkerRows(WinsignSequenceParts markerRows, int maxFrontRowCount,
            int maxBackRowCount)
        {
            var markerRowsWithSettings = markerRows.Parts.Take(markerRows.FrontLinesCount).ToList();

            while (markerRowsWithSettings.Count < maxFrontRowCount)
            {
                markerRowsWithSettings.Add(null);
            }

            // Parts after the front count are back lines, trimmed to maxBackRowCount.
            markerRowsWithSettings.AddRange(markerRows.Parts.Skip(markerRows.FrontLinesCount).Take(maxBackRowCount));

            while (markerRowsWithSettings.Count < maxFrontRowCount + maxBackRowCount)
            {
                markerRowsWithSettings.Add(null);
            }

            return markerRowsWithSettings;
        }

        private Core.DataImport.WinsignSequenceParsedData ParseRowData(IWinsignData winsignData)
        {
            // Ordinal search for the RTF header; any text before it is dropped.
            var index = winsignData.MarkingText.IndexOf(@"{\rtf", StringComparison.Ordinal);

            if (index != -1)
            {
                return _winsignRtfParser.Parse(winsignData.MarkingText.Substring(index));
            }

            return _winsignSequencesParser.Parse(winsignData.MarkingText.Substring(SequenceStartIndex));
        }

        private static string CalculateWidth(IWinsignData winsignData)
        {
            // Only a fixed length is converted, by dividing by ten: 125 gives "12.5", written with
            // the current culture's separator. Any other AutomaticLength value gives InvalidValue.
            if (winsignData.AutomaticLength == false)
            {
                return ((decimal) winsignData.MarkingLength / 10).ToString(CultureInfo.CurrentCulture);
            }

            return InvalidValue;
        }
    }

}
