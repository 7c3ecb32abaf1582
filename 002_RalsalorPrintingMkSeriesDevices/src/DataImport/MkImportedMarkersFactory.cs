/*
 * Builds one marker per imported data row, filling its data from the configured text-box lines
 * and, when needed, giving it its own template. CreateFor takes the document template if one is
 * passed, or otherwise generates one from the first row's front and back row counts, then
 * deserializes it into component settings. Rows share that template only when it is a document
 * template, its settings check passes, and the row's non-empty line count equals the template's
 * grid line count. Any other row gets a cloned, restyled and reserialized copy. Line keys are
 * computed once per call and shared by every marker.
 */
namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Ralsalor.Core.DataImport;
    using Ralsalor.Core.MarkerComponents;
    using Norbeza.Infrastructure.Serializers;
    using Ralsalor.Core.Services;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;

    public class MkImportedMarkersFactory : IMkImportedMarkersFactory
    {
        /// <summary>
        /// A setting whose value equals this text leaves the template as it is. It is used for the
        /// settings check and for font family.
        /// </summary>
        private const string NotUpdateSettings = "-1";

        private readonly ISerializer _serializer;
        private readonly IComponentSettingsService _componentSettingsService;
        private readonly IMkDeviceMarkerTemplateGenerator _markerTemplateGenerator;
        private readonly IMarkerComponentSettingsService _markerComponentSettingsService;

        public MkImportedMarkersFactory(
            ISerializer serializer,
            IComponentSettingsService componentSettingsService,
            IMkDeviceMarkerTemplateGenerator markerTemplateGenerator,
            IMarkerComponentSettingsService markerComponentSettingsService)
        {
            _serializer = serializer;
            _componentSettingsService = componentSettingsService;
            _markerTemplateGenerator = markerTemplateGenerator;
            _markerComponentSettingsService = markerComponentSettingsService;
        }

        /// <summary>
        /// Each row becomes one marker, in input order. Ordering numbers start two past
        /// controllerIndex: with controllerIndex 3, rows 0 and 1 get 5 and 6.
        /// </summary>
        public IList<IMarker> CreateFor(
            IMedia media,
            int deviceId,
            int controllerIndex,
            string documentTemplate,
            bool isDocumentTemplate,
            IList<IDataRow> rows,
            IMkSettingsContext context)
        {
            // Scales the media height down by ten, so 120 becomes 12.0. The result is passed on to
            // row removal.
            decimal mediaHeight = media.MediaDimension.MediaHeight / 10m;
            bool shouldUpdateTemplates = isDocumentTemplate && !String.IsNullOrEmpty(documentTemplate);
            string template = this.GetTemplate(media, deviceId, documentTemplate, rows, !String.IsNullOrEmpty(documentTemplate), context.DoubleSide);
            IList<SettingsContext> allMarkerLines = this.GetLinesSettings(context, rows);
            var allSettings = _serializer.Deserialize<List<IComponentSettings>>(template);
            // Only grid components with non-zero column and row spans count as template lines.
            var gridSettings = allSettings.OfType<IEditableGridComponentSettings>()
                .Where(x => x.ColSpan != 0 && x.RowSpan != 0).ToList();
            int templateLinesCount = gridSettings.Count();
            // Single throws unless the template holds exactly one frame.
            bool useDocumentTemplate = CheckIfUseDocumentTemplate(allSettings.OfType<IFrameSettings>().Single(), context);
            bool settingsMatch = shouldUpdateTemplates && useDocumentTemplate;
            // Variable sequences count toward templateLinesCount but give no ids for reuse.
            var linesIds = gridSettings.Where(x => !(x is IVariableSequenceSettings))
                .Select(x => x.Id).ToList();
            var guids = this.GetLinesIds(settingsMatch, templateLinesCount, allMarkerLines, linesIds);
            List<IMarker> result = new List<IMarker>();

            for (int i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                var notNullableRows = GetNotNullableRows(allMarkerLines, row);
                // A shared template is used only if the settings match and this row fills exactly
                // as many lines as the template has. With 3 template lines and 2 filled lines, a
                // new template is built.
                bool shouldGenerateNewMarkerTemplate = !settingsMatch || (templateLinesCount != notNullableRows.Count);
                Marker newMarker = CreateMarker(controllerIndex + 2 + i, context, allMarkerLines, row, guids);

                if (shouldGenerateNewMarkerTemplate)
                {
                    // Rows can be removed only when the template has more lines than this row
                    // fills.
                    newMarker.MarkerTemplate = this.CreateMarkerTemplate(context, row, allSettings, mediaHeight, templateLinesCount > notNullableRows.Count, media.MediaDimension.MediaType);
                }

                result.Add(newMarker);
            }

            return result;
        }

        /// <summary>
        /// Keeps the lines that have content for this row: a dynamic line with a non-null cell, or
        /// a constant line with a non-empty value.
        /// </summary>
        private static List<SettingsContext> GetNotNullableRows(IList<SettingsContext> allMarkerLines, IDataRow row)
        {
            return allMarkerLines.Where(x =>
                (IsDynamicDataNotNullable(row, x) ||
                 x.IsConstValue && !String.IsNullOrEmpty(x.ConstValue))).ToList();
        }

        /// <summary>
        /// A column index past the end of the row counts as empty here, so no index error is
        /// thrown.
        /// </summary>
        private static bool IsDynamicDataNotNullable(IDataRow row, SettingsContext x)
        {
            return !x.IsConstValue && row.RowData.Count > x.ColumnIndex && row.RowData[x.ColumnIndex] != null;
        }

        /// <summary>
        /// Template ids are returned unchanged only when the settings match and the template line
        /// count equals the number of marker lines. Otherwise ids are paired with lines by
        /// position.
        /// </summary>
        private List<Guid> GetLinesIds(bool useDocumentTemplate, int templateLinesCount, IList<SettingsContext> allMarkerLines, List<Guid> guids)
        {
            if (useDocumentTemplate && templateLinesCount == allMarkerLines.Count)
            {
                return guids;
            }

            return GenarateLinesGuids(allMarkerLines, guids).ToList();
        }

        /// <summary>
        /// Gives each line the template id at its position, or a fresh Guid once the ids run out.
        /// With 3 lines and 2 ids the result is id0, id1 and a new Guid.
        /// </summary>
        private static IList<Guid> GenarateLinesGuids(IList<SettingsContext> allMarkerLines, List<Guid> guids)
        {
            return allMarkerLines.Select((x, index) => guids.Count > index ? guids[index] : Guid.NewGuid()).ToList();
        }

        private string GetTemplate(IMedia media, int deviceId, string documentTemplate, IList<IDataRow> rows, bool importToDocumentTemplate, bool doubleSide)
        {
            if (importToDocumentTemplate)
            {
                return documentTemplate;
            }

            // Only the first row decides the generated layout. With no rows, one front row and one
            // back row are used.
            int frontsRows = rows.FirstOrDefault()?.FrontRows ?? 1;
            int backRows = rows.FirstOrDefault()?.BackRows ?? 1;

            // A back count of zero is raised to one, while a front count of zero is passed on
            // unchanged.
            if (backRows == 0)
            {
                backRows = 1;
            }

            return _markerTemplateGenerator.CreateImportTemplate(frontsRows, backRows, media, deviceId, doubleSide);
        }

        private static Marker CreateMarker(int orderingNumber, IMkSettingsContext context, IList<SettingsContext> allMarkerLines, IDataRow row, IList<Guid> ids)
        {
            Marker newMarker = new Marker
            {
                NumberOfCopies = CalculateIntegerValue(row, context.Count),
                OrderingNumber = orderingNumber
            };
            AddMarkerData(allMarkerLines, ids, newMarker, row);
            return newMarker;
        }

        /// <summary>
        /// Keys are taken by position, so ids needs at least as many entries as allMarkerLines.
        /// Each line adds one data entry, even when its value is empty or null.
        /// </summary>
        private static void AddMarkerData(IList<SettingsContext> allMarkerLines, IList<Guid> ids, IMarker marker, IDataRow row)
        {
            for (int i = 0; i < allMarkerLines.Count; i++)
            {
                Guid key = ids[i];
                SettingsContext markerLine = allMarkerLines[i];

                MarkerData data = new MarkerData
                {
                    Key = key,
                    Marker = marker,
                    Value = GetValue(row, markerLine),
                };

                marker.Data.Add(data);
            }
        }

        private IList<SettingsContext> GetLinesSettings(IMkSettingsContext context, IList<IDataRow> rows)
        {
            // A line is kept if a dynamic column has a value in any row, or if a constant value is
            // set. A column index past the end of a row counts as an empty cell, as in GetValue.
            return context.TextBoxes.Where(x => !x.IsConstValue && rows.Any(row => row.RowData.Count > x.ColumnIndex && row.RowData[x.ColumnIndex] != null) || !String.IsNullOrEmpty(x.ConstValue)).ToList();
        }

        private static decimal CalculateDecimalValue(IDataRow row, SettingsContext quantity)
        {
            string value = GetValue(row, quantity);
            decimal result;

            // Parsing uses the current culture. An empty, null or non-numeric value throws
            // ArgumentException with the value as its message.
            if (!Decimal.TryParse(value, out result))
            {
                throw new ArgumentException(value);
            }

            return result;
        }

        private static int CalculateIntegerValue(IDataRow row, SettingsContext quantity)
        {
            string value = GetValue(row, quantity);
            int result;

            // An empty cell, or a column past the end of the row, yields an empty string and
            // therefore throws here.
            if (!Int32.TryParse(value, out result))
            {
                throw new ArgumentException(value);
            }

            return result;
        }

        /// <summary>
        /// The entry at index 0 is not checked. The entry at index 1 and every later entry must be
        /// constants, and every entry from index 2 on must equal NotUpdateSettings.
        /// </summary>
        private static bool CheckIfUseDocumentTemplate(IFrameSettings frame, IMkSettingsContext context)
        {
            var notFrameSettings = context.Settings.Skip(2).ToList();

            if (notFrameSettings.All(x => x.IsConstValue) && (context.Settings[1]).IsConstValue)
            {
                if (notFrameSettings.All(x => x.ConstValue == NotUpdateSettings))
                {
                    // The match is on exact text in the current culture, so a width stored as
                    // 12.50 must be given as "12.50", not "12.5".
                    return context.Settings[1].ConstValue == frame.Width.ToString(CultureInfo.CurrentCulture);
                }
            }

            return false;
        }

        /// <summary>
        /// A constant line ignores the row. A dynamic line returns the cell, which may be null, or
        /// an empty string when the column is past the end of the row.
        /// </summary>
        private static string GetValue(IDataRow row, SettingsContext settingsContext)
        {
            if (settingsContext.IsConstValue)
            {
                return settingsContext.ConstValue;
            }

            if (row.RowData.Count <= settingsContext.ColumnIndex)
            {
                return String.Empty;
            }

            return row.RowData[settingsContext.ColumnIndex];
        }

        private MarkerTemplate CreateMarkerTemplate(IMkSettingsContext context, IDataRow row, IList<IComponentSettings> documentSettings, decimal mediaHeight, bool canRemoveRows, IMediaType mediaType)
        {
            // Works on a clone so that changes for one row do not leak into the shared settings or
            // into later rows.
            var clonedSettings = _componentSettingsService.Clone(documentSettings);
            var frame = clonedSettings.OfType<IFrameSettings>().Single();

            this.RemoveNullableRows(row, mediaHeight, canRemoveRows, clonedSettings);

            // On continuous media the length value sets the frame width, and Decimal.Parse throws
            // on a value that is not a number. A negative cut option keeps the template's option.
            if (mediaType.IsContinous)
            {
                var length = GetValue(row, context.MarkerLength);
                int cutOption = CalculateIntegerValue(row, context.CutOption);

                frame.Width = Decimal.Parse(length, CultureInfo.CurrentCulture);

                if (cutOption >= 0)
                {
                    frame.CutOption = (CutOption)cutOption;
                }
            }

            List<ITextBoxSettings> textBoxes = clonedSettings.OfType<ITextBoxSettings>().ToList();
            List<IGridComponentSettings> grids = clonedSettings.OfType<IGridComponentSettings>().ToList();

            string fontFamily = GetValue(row, context.FontFamily);
            // Each style below is applied only when its value is not a "keep" marker. Font family
            // uses the "-1" text, font size needs a value above zero, and the other styles need a
            // value of zero or more.
            if(fontFamily != NotUpdateSettings)
            {
                textBoxes.ForEach(x => x.FontFamily = fontFamily);
            }

            decimal fontSize = CalculateDecimalValue(row, context.FontSize);
            if(fontSize > Decimal.Zero)
            {
                textBoxes.ForEach(x => x.FontSize = fontSize);
            }

            int alignment = CalculateIntegerValue(row, context.Alignment);
            if(alignment >= 0)
            {
                Alignment align = (Alignment) alignment;

                // Alignment is applied to every grid and to the frame as well.
                grids.ForEach(x => x.Alignment = align);

                frame.Alignment = align;
            }

            int bold = CalculateIntegerValue(row, context.Bold);
            if(bold >= 0)
            {
                var value = (Bold)bold;
                
                textBoxes.ForEach(x => x.Bold = value);
            }

            int italic = CalculateIntegerValue(row, context.Italic);

            if(italic >= 0)
            {
                var value = (Italic)italic;

                textBoxes.ForEach(x => x.Italic = value);
            }

            int underline = CalculateIntegerValue(row, context.Underline);

            if(underline >= 0)
            {
                var value = (Underline)underline;

                textBoxes.ForEach(x => x.Underline = value);
            }

            // The row's template is the modified clone, serialized back to text.
            var content = _serializer.Serialize(clonedSettings);
            return new MarkerTemplate
            {
                Content = content
            };
        }

        private void RemoveNullableRows(IDataRow row, decimal mediaHeight, bool canRemoveRows, IList<IComponentSettings> settings)
        {
            if (!canRemoveRows)
            {
                return;
            }

            // The last eight entries of the row are dropped. The remaining entries are indexed
            // front rows first, then back rows.
            var rowData = row.RowData.Take(row.RowData.Count - 8).ToList();

            // Walks back from the last back row and removes trailing rows whose cell is null,
            // stopping at the first filled one. Removing from the end keeps the lower indices
            // valid. With FrontRows 2 and BackRows 3, indices 4 and 3 can be removed as back rows
            // 2 and 1, and back row 0 always stays.
            for (int i = row.FrontRows + row.BackRows - 1; i > row.FrontRows && rowData[i] == null; i--)
            {
                _markerComponentSettingsService.RemoveRow(null, settings, mediaHeight, i - row.FrontRows, MarkerArea.Back);
            }

            // The same is done for the front area, where row 0 is never removed.
            for (int i = row.FrontRows - 1; i > 0 && rowData[i] == null; i--)
            {
                _markerComponentSettingsService.RemoveRow(null, settings, mediaHeight, i, MarkerArea.Front);
            }
        }
    }
}
