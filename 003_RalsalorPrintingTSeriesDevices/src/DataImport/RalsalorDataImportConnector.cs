/*
 * Connects the Ralsalor marker type to the data import pipeline. RalsalorSettingsContext stores
 * how three text rows, the copy count and eight template values are taken from data columns or
 * constants. The connector builds such contexts from a default JSON string or from the settings
 * view model. Marker creation, row conversion and validation are handed to injected services,
 * while the connector itself supplies column labels and the SQL query that reads markings by
 * group. The order of the template settings, of the column labels and of the default column
 * indexes must stay the same for the three to line up.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.TSeriesDevices.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
    /// <summary>
    /// Only Row1 to Row3, Quantity and TemplateSettings are serialized; the named template
    /// properties are rebuilt from TemplateSettings when the JSON constructor runs.
    /// </summary>
    public class RalsalorSettingsContext : IRalsalorSettingsContext
    {
        /// <summary>
        /// Newtonsoft.Json calls this constructor, matching parameters to JSON properties by name.
        /// templateSettings needs at least eight entries, read by position as width, frame,
        /// orientation, alignment, font size, font width, font spacing and margin; fewer entries
        /// throw ArgumentOutOfRangeException. The list itself is copied, but the entries are shared
        /// with the caller.
        /// </summary>
        [JsonConstructor]
        public RalsalorSettingsContext(SettingsContext row1, SettingsContext row2, SettingsContext row3, SettingsContext quantity,
            IList<SettingsContext> templateSettings)
        {
            Row1 = row1;
            Row2 = row2;
            Row3 = row3;
            Quantity = quantity;

            Width = templateSettings[0];
            Frame = templateSettings[1];
            Orientation = templateSettings[2];
            Alignment = templateSettings[3];
            FontSize = templateSettings[4];
            FontWidth = templateSettings[5];
            FontSpacing = templateSettings[6];
            Margin = templateSettings[7];

            TemplateSettings = new List<SettingsContext>(templateSettings);
        }

        /// <summary>
        /// Lets callers pass the eight template settings as separate arguments or as an array, as
        /// BuildContextFrom does.
        /// </summary>
        public RalsalorSettingsContext(SettingsContext row1, SettingsContext row2, SettingsContext row3, SettingsContext quantity,
            params SettingsContext[] otherSettings)
            : this(row1, row2, row3, quantity, otherSettings.ToList())
        {
        }

        public SettingsContext Row1 { get; }

        public SettingsContext Row2 { get; }

        public SettingsContext Row3 { get; }

        public SettingsContext Quantity { get; }

        /// <summary>
        /// Ignored properties are not written to JSON; each value is kept, at its fixed position,
        /// inside TemplateSettings.
        /// </summary>
        [JsonIgnore]
        public SettingsContext Width { get; }

        [JsonIgnore]
        public SettingsContext Frame { get; }

        [JsonIgnore]
        public SettingsContext Orientation { get; }

        [JsonIgnore]
        public SettingsContext Alignment { get; }

        [JsonIgnore]
        public SettingsContext FontSize { get; }

        [JsonIgnore]
        public SettingsContext FontWidth { get; }

        [JsonIgnore]
        public SettingsContext FontSpacing { get; }

        [JsonIgnore]
        public SettingsContext Margin { get; }

        public IList<SettingsContext> TemplateSettings { get; }
    }

    public abstract class RalsalorDataImportConnector : IDataImportConnector
    {
        /// <summary>
        /// Every entry is column-based: Row1 to Row3 read columns 0 to 2, Quantity reads column 3,
        /// and the eight template settings read columns 4 to 11, matching the label order of
        /// CreateColumnNames.
        /// </summary>
        private const string WinSignDefaultContext =
            "{\"Row1\":{\"IsConstValue\":false,\"ConstValue\":\"\",\"ColumnIndex\":0},\"Row2\":{\"IsConstValue\":false,\"ConstValue\":\"\",\"ColumnIndex\":1},\"Row3\":{\"IsConstValue\":false,\"ConstValue\":\"\",\"ColumnIndex\":2},\"Quantity\":{\"IsConstValue\":false,\"ConstValue\":\"1\",\"ColumnIndex\":3},\"TemplateSettings\":[{\"IsConstValue\":false,\"ConstValue\":\"0\",\"ColumnIndex\":4},{\"IsConstValue\":false,\"ConstValue\":\"0\",\"ColumnIndex\":5},{\"IsConstValue\":false,\"ConstValue\":\"0\",\"ColumnIndex\":6},{\"IsConstValue\":false,\"ConstValue\":\"1\",\"ColumnIndex\":7},{\"IsConstValue\":false,\"ConstValue\":\"3\",\"ColumnIndex\":8},{\"IsConstValue\":false,\"ConstValue\":\"0\",\"ColumnIndex\":9},{\"IsConstValue\":false,\"ConstValue\":\"1\",\"ColumnIndex\":10},{\"IsConstValue\":false,\"ConstValue\":\"0\",\"ColumnIndex\":11}]}";

        /// <summary>
        /// Walks the linked list of markings for the group named by :group_name, starting at the
        /// group's FirstMarkingId and following NextMarkingId until it is -1. The LIMIT ends the
        /// recursion after a million rows. The joins then fetch each visited marking's columns.
        /// </summary>
        private const string QueryText =
            @"
WITH RECURSIVE
  cnt(x) AS 
  (SELECT FirstMarkingId FROM tblGroup Where GroupName = :group_name 
      UNION ALL
      SELECT NextMarkingId
      FROM cnt, tblMarking WHERE tblMarking.MarkingId = cnt.x AND tblMarking.NextMarkingId <> -1
      Limit 1000000)
SELECT MarkingText, Quantity, AutomaticLength, MarkingLength, Frame, TextDirection, LeftMargin, AllCenter, MarkingWidth, CharSpace,PPExpansion FROM cnt
Inner Join tblMarking as marker on marker.MarkingId = cnt.x
Inner Join tblGroup as tgroup on marker.GroupId = tgroup.GroupId";

        private readonly IImportedMarkersFactory _importedMarkersFactory;
        private readonly ISerializer _serializer;
        private readonly Func<IRalsalorSettingsAreaViewModel> _createRalsalorSettingsAreaViewModel;
        private readonly IWinsignDataConverter _winsignDataConverter;
        private readonly IRalsalorValidationService _ralsalorValidationService;

        public abstract bool IsSupported(int printerId);

        protected RalsalorDataImportConnector(ISerializer serializer,
            IImportedMarkersFactory importedMarkersFactory,
            Func<IRalsalorSettingsAreaViewModel> createRalsalorSettingsAreaViewModel,
            IWinsignDataConverter winsignDataConverter,
            IRalsalorValidationService ralsalorValidationService)
        {
            _serializer = serializer;
            _importedMarkersFactory = importedMarkersFactory;
            _createRalsalorSettingsAreaViewModel = createRalsalorSettingsAreaViewModel;
            _winsignDataConverter = winsignDataConverter;
            _ralsalorValidationService = ralsalorValidationService;
        }

        /// <summary>
        /// Only the first frame and the first text box of the template seed the view model; either
        /// one is null when the template lacks it.
        /// </summary>
        public ISettingsAreaViewModel CreateSettingsAreaViewModel(IColumnsViewModel columns, string contentTemplate,
            IMarkerSettingsContextBase settingsContext, IMedia media, MarkerOrientation markerOrientation)
        {
            var parts = _serializer.Deserialize<List<IComponentSettings>>(contentTemplate);
            var frameSettings = parts.OfType<IFrameSettings>().FirstOrDefault();
            var textBoxSettings = parts.OfType<ITextBoxSettings>().FirstOrDefault();

            var viewModel = _createRalsalorSettingsAreaViewModel();
            viewModel.Init(columns, frameSettings, textBoxSettings, settingsContext);

            return viewModel;
        }

        /// <summary>
        /// Deserializes the constant on each call, so every caller gets a separate context
        /// instance.
        /// </summary>
        public IMarkerSettingsContextBase CreateWinSignContext(int columnsCount, bool doubleSide)
        {
            return _serializer.Deserialize<RalsalorSettingsContext>(WinSignDefaultContext);
        }

        /// <summary>
        /// settingsAreaViewModel must be an IRalsalorSettingsAreaViewModel; any other type leaves
        /// viewModel null, and the next line throws NullReferenceException. viewModel.Settings must
        /// list the eight template settings in the order the context constructor reads them.
        /// </summary>
        public IMarkerSettingsContextBase BuildContextFrom(ISettingsAreaViewModel settingsAreaViewModel, bool doubleSide)
        {
            var viewModel = settingsAreaViewModel as IRalsalorSettingsAreaViewModel;
            var row1 = GetCustomValuesFrom(viewModel, viewModel.Row1Settings);
            var row2 = GetCustomValuesFrom(viewModel, viewModel.Row2Settings);
            var row3 = GetCustomValuesFrom(viewModel, viewModel.Row3Settings);
            var quantity = GetCustomValuesFrom(viewModel, viewModel.CountSettings);
            var templateSettings = viewModel.Settings.Select(x => GetCustomValuesFrom(viewModel, x)).ToArray();

            return new RalsalorSettingsContext(row1, row2, row3, quantity, templateSettings);
        }

        /// <summary>
        /// A setting without a selected column becomes a constant holding its value; otherwise it
        /// stores the column index and keeps the value beside it.
        /// </summary>
        private static SettingsContext GetCustomValuesFrom(IRalsalorSettingsAreaViewModel viewModel, IMarkerSettingsViewModel settings)
        {
            if (!settings.IsColumnSelected)
                return new SettingsContext(settings.Value.Value);

            var columnIndex = viewModel.GetColumnIndex(settings.SelectedColumn);
            return new SettingsContext(columnIndex, settings.Value.Value);
        }

        /// <summary>
        /// The context is cast with as, so a context of another type reaches the factory as null.
        /// </summary>
        public IList<IMarker> CreateMarkersFor(IMedia media, int deviceId, int controllerIndex, TemplateInfo templateInfo,
            IList<IDataRow> rows, IMarkerSettingsContextBase context)
        {
            return _importedMarkersFactory.CreateFor(controllerIndex, templateInfo.MarkerTemplate, templateInfo.IsDocumentTemplate, rows, context as IRalsalorSettingsContext);
        }

        /// <summary>
        /// Each label's position is the column index used by the default context, 0 to 11.
        /// </summary>
        public IList<string> CreateColumnNames(int expectedColumnCount)
        {
            return new List<string>
            {
                Resources.Row1SettingsLabel,
                Resources.Row2SettingsLabel,
                Resources.Row3SettingsLabel,
                Resources.CountSettingsLabel,
                Resources.WidthSettingsLabel,
                Resources.FrameSettingsLabel,
                Resources.OrientationSettingsLabel,
                Resources.AlignmentSettingsLabel,
                Resources.FontSizeSettingsLabel,
                Resources.FontWidthSettingsLabel,
                Resources.FontSpacingSettingsLabel,
                Resources.MarginSettingsLabel,
            };
        }

        public IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide)
        {
            return _winsignDataConverter.ConvertToDataRow(rows);
        }

        /// <summary>
        /// Uses the same as cast as CreateMarkersFor, so a context of another type reaches the
        /// validation service as null.
        /// </summary>
        public bool CheckValidation(IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext)
        {
            return _ralsalorValidationService.Validate(rows, settingsContext as IRalsalorSettingsContext);
        }

        public IList<string> GetErrors(IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext, bool isContinuous)
        {
            return _ralsalorValidationService.GetErrors(rows, settingsContext as IRalsalorSettingsContext);
        }

        /// <summary>
        /// Pairs the query with the names of the columns it reads and two subsets of those names,
        /// in the form DataImportQueryInfo takes.
        /// </summary>
        public DataImportQueryInfo CreateDataImportQueryInfo()
        {
            return new DataImportQueryInfo(QueryText,
                new[]
                {
                    "MarkingText", "Quantity", "AutomaticLength", "MarkingLength", "Frame", "TextDirection", "LeftMargin", "AllCenter",
                    "MarkingWidth", "CharSpace"
                },
                new[] { "MarkingText", "MarkingLength", "MarkingWidth" }, new[] { "MarkingWidth" });
        }
    }
}
