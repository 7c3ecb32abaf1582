/*
 * Turns imported data rows into printable markers. A template comes either from the supplied
 * document template or from the device template generator, and is deserialized into component
 * settings. The filtered editable components and the column contexts of the grid settings are then
 * matched up. For each row, a marker is built that carries one data entry per context, keyed by
 * component or freshly generated ids. Unless the row fills exactly the template's editable
 * components, the marker also gets its own template, with per-row frame, font and layout overrides
 * applied and empty trailing optional rows removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using Bold = Norbeza.Core.Components.Enums.Bold;
using CutOption = Norbeza.Core.Components.Enums.CutOption;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using Italic = Norbeza.Core.Components.Enums.Italic;
using Underline = Norbeza.Core.Components.Enums.Underline;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public class GridReliantImportedMarkersFactory : IGridReliantImportedMarkersFactory
    {
        /// <summary>
        /// Every multimarker setting after the position entry must hold this const value for
        /// IsMarkerLengthConstValue to return true.
        /// </summary>
        private const string NumberOfCopiesInvalid = "-1";
        private readonly ISerializer _serializer;
        private readonly IComponentSettingsService _componentSettingsService;
        private readonly IMkDeviceMarkerTemplateGenerator _markerTemplateGenerator;
        private readonly IMarkerComponentSettingsService _markerComponentSettingsService;
        private readonly IComponentDataSourceService _componentDataSourceService;

        public GridReliantImportedMarkersFactory(
            ISerializer serializer,
            IComponentSettingsService componentSettingsService,
            IMkDeviceMarkerTemplateGenerator markerTemplateGenerator,
            IMarkerComponentSettingsService markerComponentSettingsService,
            IComponentDataSourceService componentDataSourceService)
        {
            _serializer = serializer;
            _componentSettingsService = componentSettingsService;
            _markerTemplateGenerator = markerTemplateGenerator;
            _markerComponentSettingsService = markerComponentSettingsService;
            _componentDataSourceService = componentDataSourceService;
        }

        /// <summary>
        /// The marker at row index i gets ordering number controllerIndex + 2 + i, so with
        /// controllerIndex 0 the first row gets 2. Markers come back in row order, one per row.
        /// </summary>
        public IList<IMarker> CreateFor(IMedia media, int deviceId, int controllerIndex, string documentTemplate, bool isDocumentTemplate, IList<IDataRow> rows, IGridReliantSettingsContext context)
        {
            var height = (decimal)media.MediaDimension.MediaHeight / 10;
            // isTemplate needs both the flag and a non-empty template. GetTemplateContent only
            // checks that the template is non-empty, so a non-empty template is used even when the
            // flag is false.
            var isTemplate = isDocumentTemplate && !string.IsNullOrEmpty(documentTemplate);

            var content = GetTemplateContent(media, deviceId, documentTemplate, rows, !string.IsNullOrEmpty(documentTemplate), context.DoubleSide);

            var settingsContexts = GetSettingsContexts(context, rows);

            var dataSettings = _serializer.Deserialize<List<IComponentSettings>>(content);

            // A component counts only if its ColSpan and RowSpan are both non-zero and the data
            // source service reports it as editable.
            var components = dataSettings.OfType<IComponentDataSourceSettings>().Where(x => EditableComponent(x)).ToList();
            var componentSettingsCount = components.Count;

            // Single throws unless the template holds exactly one frame.
            var isMarkerLengthConstValue = IsMarkerLengthConstValue(dataSettings.OfType<IFrameSettings>().Single(), context);
            // dataImport is true only for a real document template whose multimarker settings are
            // all constant and whose position matches the frame width.
            var dataImport = isTemplate && isMarkerLengthConstValue;

            var components_ids = components.Select(a => a.Id).ToList();
            var contextIds = EnsureIdsEnough(dataImport, componentSettingsCount, settingsContexts, components_ids);
            var markers = new List<IMarker>();

            for (var i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                var rowSettingsContexts = GetImportRowData(settingsContexts, row);

                // When every editable component of the template has data in this row, the marker
                // is left without a template of its own. Otherwise one is built, and optional rows
                // are trimmed if the row supplies fewer values than there are components.
                var rowHasOnlyMarkerLength = dataImport && componentSettingsCount == rowSettingsContexts.Count;
                // The marker gets data for all column contexts, not only those with a value in
                // this row. Missing cells become empty strings, and ids are matched to contexts by
                // position.
                var marker = CreateMarker(controllerIndex + 2 + i, context, settingsContexts, row, contextIds);

                if (!rowHasOnlyMarkerLength)
                {
                    marker.MarkerTemplate = CreateMarkerTemplate(context, row, dataSettings, height, rowSettingsContexts.Count < componentSettingsCount, media.MediaDimension);
                }

                markers.Add(marker);
            }

            return markers;
        }

        private static List<SettingsContext> GetImportRowData(IList<SettingsContext> contexts, IDataRow row)
        {
            // Keeps contexts whose column holds a non-null cell in this row, plus constant
            // contexts with a non-empty value.
            return contexts.Where(a => (IsDataOnRowOnIndex(row, a) || (a.IsConstValue && !string.IsNullOrEmpty(a.ConstValue)))).ToList();
        }

        private static bool IsDataOnRowOnIndex(IDataRow row, SettingsContext context)
        {
            return !context.IsConstValue && row.RowData.Count > context.ColumnIndex && row.RowData[context.ColumnIndex] != null;
        }

        /// <summary>
        /// The template's own component ids are reused only in data-import mode with exactly one
        /// context per component. Otherwise ids are paired with contexts by position and padded
        /// with new Guids.
        /// </summary>
        private static List<Guid> EnsureIdsEnough(bool dataImport, int componentSettingsCount, IList<SettingsContext> settingsContexts, List<Guid> components_ids)
        {
            if (!dataImport || componentSettingsCount != settingsContexts.Count)
            {
                return EnsureCopiesExist(settingsContexts, components_ids);
            }

            return components_ids;
        }

        private static List<Guid> EnsureCopiesExist(IEnumerable<SettingsContext> settingsContexts, IList<Guid> ids)
        {
            // With 4 contexts and 2 ids the result is [ids[0], ids[1], new, new]. Ids beyond the
            // context count are dropped.
            return settingsContexts
                .Select((p, index) => ids.Count <= index ? Guid.NewGuid() : ids[index])
                .ToList();
        }

        private string GetTemplateContent(IMedia media, int deviceId, string documentTemplate, IList<IDataRow> rows, bool isTemplate,
            bool doubleSide)
        {
            if (isTemplate)
            {
                return documentTemplate;
            }

            // Row counts come from the first row, so every row is assumed to share the same
            // layout. With no rows, both counts default to 1.
            var frontRows = rows.FirstOrDefault()?.FrontRows ?? 1;
            var backRows = rows.FirstOrDefault()?.BackRows ?? 1;

            // A back row count of 0 is raised to 1 before the template is generated. The front
            // count is passed through unchanged.
            if (backRows == 0)
            {
                backRows = 1;
            }

            return _markerTemplateGenerator.CreateImportTemplate(frontRows, backRows, media, deviceId, doubleSide);
        }

        private static Marker CreateMarker(int orderingNumber, IGridReliantSettingsContext context, IList<SettingsContext> contexts, IDataRow row, IList<Guid> ids)
        {
            var marker = new Marker
            {
                NumberOfCopies = GetNumberOfCopies(row,context.Count),
                OrderingNumber = orderingNumber
            };

            CreateAndAttachMarkerData(contexts, ids, marker, row);

            return marker;
        }

        /// <summary>
        /// The ids list must have at least contexts.Count entries, which EnsureIdsEnough supplies
        /// for the non-matching case.
        /// </summary>
        private static void CreateAndAttachMarkerData(IList<SettingsContext> contexts, IList<Guid> ids, IMarker marker, IDataRow row)
        {
            for (var j = 0; j < contexts.Count; j++)
            {
                var id = ids[j];
                var context = contexts[j];

                var markerData = new MarkerData
                {
                    Key = id,
                    Marker = marker,
                    Value = GetColumnValueAsString(row, context)
                };
                marker.Data.Add(markerData);
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a non-empty ConstValue keeps a context
        /// whatever IsConstValue says. A constant context with an empty value is dropped.
        /// </summary>
        private static IList<SettingsContext> GetSettingsContexts(IGridReliantSettingsContext context, IList<IDataRow> rows)
        {
            // A column context is kept when at least one row has a value in that column; rows too
            // short to reach the column count as having no value there.
            return context.TextBoxes.Where(x => !x.IsConstValue && rows.Any(c => c.RowData.Count > x.ColumnIndex && c.RowData[x.ColumnIndex] != null) ||
                                                    !string.IsNullOrEmpty(x.ConstValue)).ToList();
        }

        private static decimal GetColumnValueAsDecimal(IDataRow row, SettingsContext markerLengthContext)
        {
            var val = GetColumnValueAsString(row, markerLengthContext);

            // decimal.TryParse uses the current culture. An empty value from a missing column
            // makes this throw, with the raw value as the message.
            if (!decimal.TryParse(val, out decimal result))
            {
                throw new ArgumentException(val);
            }

            return result;
        }

        /// <summary>
        /// Despite its name, this parses any integer column. Callers use it for the cut option,
        /// alignment, orientation and style flags, and a negative value means the template's
        /// setting is kept.
        /// </summary>
        private static int GetNumberOfCopies(IDataRow importRow, SettingsContext context)
        {
            var val = GetColumnValueAsString(importRow, context);

            if (!int.TryParse(val, out int result))
            {
                throw new ArgumentException(val);
            }

            return result;
        }

        private static bool IsMarkerLengthConstValue(IFrameSettings frameSettings, IGridReliantSettingsContext context)
        {
            // Settings[1] is treated as the multimarker position and every entry from index 2
            // onward as a multimarker value.
            var multimarkerContexts = context.Settings.Skip(2).ToList();
            var multimarkerPosition = context.Settings[1];

            var hasMultimarkerContexts = multimarkerContexts.All(a => a.IsConstValue) && multimarkerPosition.IsConstValue;

            if (!hasMultimarkerContexts)
            {
                return false;
            }

            if(multimarkerContexts.All(a => a.ConstValue == NumberOfCopiesInvalid))
            {
                // Width is formatted with the current culture, so a width of 50.5 matches "50,5"
                // under a comma-decimal culture but not "50.5".
                return multimarkerPosition.ConstValue == frameSettings.Width.ToString(CultureInfo.CurrentCulture);
            }

            return false;
        }

        /// <summary>
        /// Constant contexts return ConstValue as is, which may be null or empty. A row too short
        /// for the column gives an empty string, and an existing cell is returned unchanged,
        /// including null.
        /// </summary>
        private static string GetColumnValueAsString(IDataRow row, SettingsContext context)
        {
            if (context.IsConstValue)
            {
                return context.ConstValue;
            }

            if (row.RowData.Count <= context.ColumnIndex)
            {
                return string.Empty;
            }

            return row.RowData[context.ColumnIndex];
        }

        private MarkerTemplate CreateMarkerTemplate(IGridReliantSettingsContext context, IDataRow row, IList<IComponentSettings> settings, decimal height, bool shouldRemoveOptionalRows, IMediaDimension mediaDimension)
        {
            var mediaTypeIsContinous = mediaDimension.MediaType.IsContinous;
            // All edits below go to the list returned by Clone. The shared settings list passed in
            // is not modified here.
            var templateComponents = _componentSettingsService.Clone(settings);
            var frame = templateComponents.OfType<IFrameSettings>().Single();

            RemoveOptionalRows(row, height, shouldRemoveOptionalRows, templateComponents);

            if (mediaTypeIsContinous)
            {
                // Only continuous media take their frame width and cut option from the row.
                // decimal.Parse throws if the marker length is not a number in the current
                // culture.
                var markerLength = GetColumnValueAsString(row, context.MarkerLength);
                int cutOptionValue = GetNumberOfCopies(row, context.CutOption);

                frame.Width = decimal.Parse(markerLength, CultureInfo.CurrentCulture);
                if (cutOptionValue >= 0)
                {
                    var cutOption = (CutOption)cutOptionValue;
                    frame.CutOption = cutOption;
                }
            }

            var textBoxes = templateComponents.OfType<ITextBoxSettings>().ToList();
            var gridElements = templateComponents.OfType<IGridComponentSettings>().ToList();

            var fontFamily = GetColumnValueAsString(row, context.FontFamily);
            // A font family equal to Consts.ObsoletColumnName leaves the template fonts as they
            // are.
            if (fontFamily != Consts.ObsoletColumnName)
            {
                textBoxes.ForEach(a => a.FontFamily = fontFamily);
            }

            var alignment = GetNumberOfCopies(row, context.Alignment);
            if (alignment >= 0) // valid enum
            {
                var alignmentVal = (Norbeza.Core.Components.Enums.Alignment)alignment;
                gridElements.ForEach(a => a.Alignment = alignmentVal);
                // Alignment is applied to the frame as well as the grid elements, while
                // orientation is applied to grid elements only.
                frame.Alignment = alignmentVal;
            }

            var orientation = GetNumberOfCopies(row,context.Orientation);
            if (orientation >= 0) // valid enum
            {
                gridElements.ForEach(a => a.Orientation = (Norbeza.Core.Components.Enums.Orientation)orientation);
            }

            var bold = GetNumberOfCopies(row, context.Bold);
            if (bold >= 0)
            {
                var boldValue = (Bold)bold;
                textBoxes.ForEach(a => a.Bold = boldValue);
            }

            var italic = GetNumberOfCopies(row, context.Italic);
            if (italic >= 0)
            {
                var italicValue = (Italic)italic;
                textBoxes.ForEach(a => a.Italic = italicValue);
            }

            var underline = GetNumberOfCopies(row, context.Underline);
            if (underline >= 0)
            {
                var underlineValue = (Underline)underline;
                textBoxes.ForEach(a => a.Underline = underlineValue);
            }

            var decimalFontSize = GetColumnValueAsDecimal(row, context.FontSize);
            if (decimalFontSize >= 0)
            {
                textBoxes.ForEach(a => a.FontSize = decimalFontSize);
            }

            var serializedFrame = _serializer.Serialize(templateComponents);

            return new MarkerTemplate
            {
                Content = serializedFrame
            };
        }

        private void RemoveOptionalRows(IDataRow row, decimal height, bool shouldRemoveOptionalRows, IList<IComponentSettings> templateComponents)
        {
            if (!shouldRemoveOptionalRows)
            {
                return;
            }

            // The last 8 entries of RowData are excluded, leaving one entry per text row: front
            // rows first, then back rows.
            var columnList = row.RowData.Take(row.RowData.Count - 8).ToList();

            // With FrontRows 2 and BackRows 3, back rows sit at indices 2 to 4. The loop checks
            // index 4, then 3, and removes back rows 2 and 1 while they stay null. Index 2, the
            // first back row, is never removed.
            var currentRow = row.FrontRows + row.BackRows - 1;

            // Rows are removed from the end toward the start, stopping at the first row that has a
            // value, so only trailing empty rows go.
            for (; currentRow > row.FrontRows; currentRow--)
            {
                if (columnList[currentRow] != null)
                {
                    break;
                }

                if (columnList[currentRow] == null)
                {
                    _markerComponentSettingsService.RemoveRow(null, templateComponents, height, currentRow - row.FrontRows, MarkerArea.Back);
                }
            }

            // The front pass works the same way and never removes front row 0. It passes the
            // absolute index, because front rows start at index 0.
            currentRow = row.FrontRows - 1;

            for (; currentRow > 0; currentRow--)
            {
                if (columnList[currentRow] != null)
                {
                    break;
                }

                if (columnList[currentRow] == null)
                {
                    _markerComponentSettingsService.RemoveRow(null, templateComponents, height, currentRow, MarkerArea.Front);
                }
            }
        }

        /// <summary>
        /// A zero span in either direction marks the component as empty, and it is excluded even
        /// when the service reports it as editable.
        /// </summary>
        private bool EditableComponent(IComponentDataSourceSettings a)
        {
            var componentEmpty = a.ColSpan == 0 || a.RowSpan == 0;
            var isEditable = _componentDataSourceService.IsEditable(a);

            return !componentEmpty && isEditable;
        }
    }
}
