/*
 * Turns imported data rows into printable markers, using a serialized document template and a
 * settings context that maps each marker property to a data column or to a constant. CreateFor
 * first picks which of the three row settings carry data and deserializes the template. It then
 * checks whether the template's frame and first text box match the constant settings. When they
 * match and the text box count fits, the template's text box ids are reused; otherwise ids are
 * paired by position or newly generated. Each row then yields a marker with its copy count,
 * ordering number, an optional freshly built template and one data entry per chosen row setting,
 * and every value is read through GetValueFromDataOrFromConstValue, with unparsable text throwing
 * ArgumentException.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Factories;
using Ralsalor.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Alignment = Ralsalor.Core.MarkerComponents.Alignment;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
    public class ImportedMarkersFactory : IImportedMarkersFactory
    {
        private readonly ISerializer _serializer;
        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        public ImportedMarkersFactory(ISerializer serializer, IMarkerSettingsFactory markerSettingsFactory)
        {
            _serializer = serializer;
            _markerSettingsFactory = markerSettingsFactory;
        }

        /// <summary>
        /// Returns one marker per row in row order, so an empty rows list gives an empty result.
        /// isDocumentTemplate only permits reuse of the template's ids; reuse also needs the match
        /// check to pass.
        /// </summary>
        public IList<IMarker> CreateFor(int controllerIndex, string documentTemplate, bool isDocumentTemplate, IList<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var markers = new List<IMarker>();

            // Keeps Row1 to Row3, in that order, when they hold a non-empty constant or point at a
            // column that at least one row fills with a non-null value. Because && binds tighter
            // than ||, a column-based setting with a non-empty ConstValue is kept too.
            var settingsContexts = GetSettingsContextValidRows(context, rows);
            var parts = _serializer.Deserialize<List<IComponentSettings>>(documentTemplate);

            // Counts the template's text boxes. The count decides both whether ids are reused and,
            // per row, whether a new template is built.
            var constValuesCount = parts.OfType<ITextBoxSettings>().Count();
            var isSavedTemplate = IsCreatedByWinSign(parts, context) && isDocumentTemplate;
            var textPartIds = parts.OfType<ITextBoxSettings>().Select(p => p.Id).ToList();
            // Example: a template with text boxes A and B and three chosen settings gives [A, B,
            // new id]; with exactly two settings and a matching saved template it gives [A, B].
            // Either way dataInParts holds one id per entry of settingsContexts, which
            // SaveDataIntoTextParts indexes in step.
            var dataInParts = isSavedTemplate && constValuesCount == settingsContexts.Count
                ? textPartIds
                : CreateNewIdForParts(settingsContexts, textPartIds);

            for (var i = 0; i < rows.Count; i++)
            {
                var data = rows[i];
                // Narrows the chosen settings to those this row fills, so a row whose third column
                // is empty gets a template with only two text boxes.
                var rowsContexts = settingsContexts
                    .Where(x => !x.IsConstValue && data.RowData.Count > x.ColumnIndex && data.RowData[x.ColumnIndex] != null
                                || !string.IsNullOrEmpty(x.ConstValue))
                    .ToList();

                // Example: controllerIndex 5 numbers the rows 7, 8, 9 and so on.
                var orderingNumber = controllerIndex + 2 + i;
                // GetQuantity throws ArgumentException when the quantity value is missing, null or
                // not an integer, which aborts the whole call rather than skipping the row.
                var marker = new Marker
                {
                    NumberOfCopies = GetQuantity(data, context.Quantity),
                    OrderingNumber = orderingNumber,
                };

                // A template built here has one text box per row context, each taking the id that
                // its settings context holds in dataInParts.
                if (!isSavedTemplate || constValuesCount != rowsContexts.Count)
                    marker.MarkerTemplate = CreateMarkerTemplate(context, data, rowsContexts,
                        dataInParts.Where((id, j) => rowsContexts.Contains(settingsContexts[j])).ToList());

                // Stores a value for every chosen setting, not only those filled in this row. An
                // absent column is stored as an empty string and a null cell as null.
                SaveDataIntoTextParts(settingsContexts, dataInParts, marker, data);

                markers.Add(marker);
            }

            return markers;
        }

        /// <summary>
        /// Pairs each settings context with the template id at the same position and makes a new
        /// Guid once the template runs out of text boxes. Template ids beyond the context count are
        /// dropped.
        /// </summary>
        private static List<Guid> CreateNewIdForParts(IList<SettingsContext> context, List<Guid> dataInParts)
        {
            return context.Select((x, i) => dataInParts.Count <= i ? Guid.NewGuid() : dataInParts[i]).ToList();
        }

        /// <summary>
        /// Needs dataInParts to have at least as many ids as settingsContexts; entries are appended
        /// to marker.Data in settings order.
        /// </summary>
        private static void SaveDataIntoTextParts(IList<SettingsContext> settingsContexts, IList<Guid> dataInParts, IMarker marker,
            IDataRow data)
        {
            for (var index = 0; index < settingsContexts.Count; index++)
            {
                var id = dataInParts[index];
                var context = settingsContexts[index];
                var item = new MarkerData
                {
                    Key = id,
                    Marker = marker,
                    Value = GetValueFromDataOrFromConstValue(data, context)
                };

                marker.Data.Add(item);
            }
        }

        /// <summary>
        /// Template values are read per row, so a column-mapped width or font can differ between
        /// markers. The frame goes first in the serialized list, followed by one text box per entry
        /// in rows, taking ids from dataInParts in the same order.
        /// </summary>
        private MarkerTemplate CreateMarkerTemplate(IRalsalorSettingsContext context, IDataRow data, ICollection<SettingsContext> rows,
            IList<Guid> dataInParts)
        {
            var frameType = ParseEnumValueFromContext<FrameType>(data, context.Frame);
            var marginMode = ParseEnumValueFromContext<MarginMode>(data, context.Margin);
            var width = ParseNumberValueFromContext(data, context.Width);
            var alignment = ParseEnumValueFromContext<Alignment>(data, context.Alignment);
            var fontSize = ParseNumberValueFromContext(data, context.FontSize);
            var fontWidth = ParseEnumValueFromContext<FontWidth>(data, context.FontWidth);
            var fontSpacing = ParseEnumValueFromContext<Spacing>(data, context.FontSpacing);
            var orientation = ParseEnumValueFromContext<Orientation>(data, context.Orientation);

            var parts = new List<IComponentSettings>
            {
                _markerSettingsFactory.CreateFrameSettingsFor(frameType,
                    marginMode,
                    width,
                    GetLeftByAlignment(alignment),
                    GetLeftPositionByAlignment(alignment)
                )
            };

            for (var rowsIndex = 0; rowsIndex < rows.Count; rowsIndex++)
            {
                var partId = dataInParts[rowsIndex];
                var textSettings = _markerSettingsFactory
                    .NewTextBoxSettingsBuilder()
                    .WithId(partId)
                    .WithProperties()
                    .WithFontSize(fontSize)
                    .WithFontWidth(fontWidth)
                    .WithSpacing(fontSpacing)
                    .WithAlignment(GetLeftByAlignment(alignment))
                    .WithOrientation(orientation)
                    .WithMarginMode(marginMode)
                    .Build();

                parts.Add(textSettings);
            }

            var serializedTemplate = _serializer.Serialize(parts);

            return new MarkerTemplate
            {
                Content = serializedTemplate
            };
        }

        /// <summary>
        /// Uses the Alignment's underlying number as the frame's left position, with CenterAll
        /// forced to 0.
        /// </summary>
        private static int GetLeftPositionByAlignment(Alignment alignment)
        {
            if (alignment == Alignment.CenterAll)
                return 0;

            return (int)alignment;
        }

        /// <summary>
        /// The left alignments (Left2 to Left5) map to TopLeft and CenterAll to MiddleCenter; every
        /// other value becomes TopRight.
        /// </summary>
        private static Norbeza.Core.Components.Enums.Alignment GetLeftByAlignment(Alignment alignment)
        {
            if (alignment == Alignment.CenterAll)
                return Norbeza.Core.Components.Enums.Alignment.MiddleCenter;

            // Relies on the declared order of the Alignment enum: any value at or above Left2
            // counts as a left alignment.
            return alignment >= Alignment.Left2
                ? Norbeza.Core.Components.Enums.Alignment.TopLeft
                : Norbeza.Core.Components.Enums.Alignment.TopRight;
        }

        /// <summary>
        /// Only a context whose every template setting is constant can match. That is also why the
        /// values below can be parsed with a null row, since constants never touch the row. Single
        /// throws InvalidOperationException unless the template holds exactly one frame setting.
        /// </summary>
        private static bool IsCreatedByWinSign(IList<IComponentSettings> parts, IRalsalorSettingsContext context)
        {
            if (!context.TemplateSettings.All(x => x.IsConstValue))
                return false;

            var frameType = ParseEnumValueFromContext<FrameType>(null, context.Frame);
            var marginMode = ParseEnumValueFromContext<MarginMode>(null, context.Margin);
            var width = ParseNumberValueFromContext(null, context.Width);
            var alignment = ParseEnumValueFromContext<Alignment>(null, context.Alignment);

            var frameSetting = parts.OfType<IFrameSettings>().Single();

            var isFrameConfigEquals = IsFrameSettingsEquals(frameSetting, alignment)
                                      && frameSetting != null
                                      && frameSetting.FrameType == frameType
                                      && frameSetting.MarginMode == marginMode
                                      && frameSetting.Width == width;

            // Only the first text box is compared, so later text boxes may differ without changing
            // the result.
            var isDataPartConfig = IsTextPartSettingsEquals(parts, context, alignment, marginMode);

            return isFrameConfigEquals && isDataPartConfig;
        }

        private static bool IsFrameSettingsEquals(IFrameSettings settings, Alignment alignment)
        {
            return settings.Alignment == GetLeftByAlignment(alignment) &&
                settings.Left == GetLeftPositionByAlignment(alignment);
        }

        /// <summary>
        /// Returns false when the template has no text box.
        /// </summary>
        private static bool IsTextPartSettingsEquals(IEnumerable<IComponentSettings> parts, IRalsalorSettingsContext context, Alignment alignment,
            MarginMode marginMode)
        {
            var fontSize = ParseNumberValueFromContext(null, context.FontSize);
            var fontWidth = ParseEnumValueFromContext<FontWidth>(null, context.FontWidth);
            var fontSpacing = ParseEnumValueFromContext<Spacing>(null, context.FontSpacing);
            var orientation = ParseEnumValueFromContext<Orientation>(null, context.Orientation);

            var textSettings = parts.OfType<ITextBoxSettings>().FirstOrDefault();

            return textSettings != null
                && textSettings.FontSize == fontSize
                && textSettings.FontWidth == fontWidth
                && textSettings.Spacing == fontSpacing
                && textSettings.Alignment == GetLeftByAlignment(alignment)
                && textSettings.Orientation == orientation
                && textSettings.MarginMode == marginMode;
        }

        /// <summary>
        /// Drops row settings that would give an empty text part in every row, so ids and text
        /// boxes are only created for rows that some data can fill.
        /// </summary>
        private static IList<SettingsContext> GetSettingsContextValidRows(IRalsalorSettingsContext context, IList<IDataRow> rows)
        {
            var settingsContexts = new List<SettingsContext>
            {
                context.Row1,
                context.Row2,
                context.Row3
            }.Where(x => !x.IsConstValue
                         && rows.Any(row => row.RowData.Count > x.ColumnIndex && row.RowData[x.ColumnIndex] != null)
                         || !string.IsNullOrEmpty(x.ConstValue))
            .ToList();
            return settingsContexts;
        }

        /// <summary>
        /// int.TryParse rejects text such as "2.0" or an empty cell, and the ArgumentException then
        /// carries that text as its message.
        /// </summary>
        private static int GetQuantity(IDataRow row, SettingsContext settingsContext)
        {
            var value = GetValueFromDataOrFromConstValue(row, settingsContext);

            if (!int.TryParse(value, out var itemInt))
            {
                throw new ArgumentException(value);
            }

            return itemInt;
        }

        /// <summary>
        /// decimal.TryParse uses the current culture, so the decimal separator in the data must
        /// match the machine's number format.
        /// </summary>
        private static decimal ParseNumberValueFromContext(IDataRow data, SettingsContext settingsContext)
        {
            var value = GetValueFromDataOrFromConstValue(data, settingsContext);

            if (!decimal.TryParse(value, out var item))
            {
                throw new ArgumentException(value);
            }

            return item;
        }

        /// <summary>
        /// Enum.TryParse ignores case and also accepts any integer text, even one with no named
        /// member, so "7" succeeds whatever T declares.
        /// </summary>
        private static T ParseEnumValueFromContext<T>(IDataRow data, SettingsContext settingsContext) where T : struct
        {
            var value = GetValueFromDataOrFromConstValue(data, settingsContext);

            if (!Enum.TryParse(value, true, out T item))
            {
                throw new ArgumentException(value);
            }

            return item;
        }

        /// <summary>
        /// Constants are returned without looking at the row, so callers may pass a null row for
        /// constant settings. A column beyond the row's length gives an empty string, while an
        /// existing null cell comes back as null.
        /// </summary>
        private static string GetValueFromDataOrFromConstValue(IDataRow row, SettingsContext context)
        {
            if (context.IsConstValue)
                return context.ConstValue;

            if (row.RowData.Count <= context.ColumnIndex)
                return string.Empty;

            return row.RowData[context.ColumnIndex];
        }
    }
}
