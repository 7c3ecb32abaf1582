/*
 * Adapts a data import pipeline to one printer family by implementing IDataImportConnector. It
 * builds the settings view model from a serialized template and creates settings contexts, either
 * as a default layout from a column count or from the user's choices in that view model. It hands
 * marker creation, WinSign conversion and validation to injected services, and supplies a
 * recursive marking query. CreateWinSignContext and CreateColumnNames share one column layout: row
 * text columns first, then eight setting columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;

using Ralsalor.Core;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Properties;
using Ralsalor.Rendering.Drawing;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public class GridReliantDataImportConnector : IDataImportConnector
    {
        /// <summary>
        /// Factory called once per CreateSettingsAreaViewModel call, so each call gets a new view
        /// model instance.
        /// </summary>
        private readonly Func<IGridReliantSettingsAreaViewModel> createSettingsAreaViewModel;
        private readonly ISerializer serializer;
        private readonly IGridReliantImportedMarkersFactory importedMarkersFactory;
        private readonly IGridReliantWinsignDataConverter winsignDataConverter;
        private readonly IGridReliantValidationService mkValidationService;

        /// <summary>
        /// Walks a linked list of markings: it starts at the group's FirstMarkingId and follows
        /// NextMarkingId, and the recursion stops at a marking whose NextMarkingId is -1, so -1
        /// never joins cnt. Limit caps the walk at 1,000,000 ids, which also ends a loop in the
        /// chain. The caller binds :group_name.
        /// </summary>
        private const string MarkingLoopQuery = @"
WITH RECURSIVE
  cnt(x) AS 
  (SELECT FirstMarkingId FROM tblGroup Where GroupName = :group_name 
      UNION ALL
      SELECT NextMarkingId
      FROM cnt, tblMarking WHERE tblMarking.MarkingId = cnt.x AND tblMarking.NextMarkingId <> -1
      Limit 1000000)
SELECT MarkingText, Quantity, AutomaticLength, MarkingLength, TextDirection, MarkingWidth FROM cnt
Inner Join tblMarking as marker on marker.MarkingId = cnt.x
Inner Join tblGroup as tgroup on marker.GroupId = tgroup.GroupId";

        public GridReliantDataImportConnector(Func<IGridReliantSettingsAreaViewModel> createSettingsAreaViewModel, ISerializer serializer, IGridReliantImportedMarkersFactory importedMarkersFactory, IGridReliantWinsignDataConverter winsignDataConverter, IGridReliantValidationService mkValidationService)
        {
            this.createSettingsAreaViewModel = createSettingsAreaViewModel;
            this.serializer = serializer;
            this.importedMarkersFactory = importedMarkersFactory;
            this.winsignDataConverter = winsignDataConverter;
            this.mkValidationService = mkValidationService;
        }

        /// <summary>
        /// Support is decided only by the printer id, through PrintersCodes.
        /// </summary>
        public bool IsSupported(int printerId) => PrintersCodes.IsGridReliantPrinter(printerId);

        public ISettingsAreaViewModel CreateSettingsAreaViewModel(IColumnsViewModel columns, string contentTemplate, IMarkerSettingsContextBase settingsContext, IMedia media, MarkerOrientation markerOrientation)
        {
            // The template text is deserialized into component settings; an `as` cast lets a
            // context of another type reach Init as null.
            var markerTemplate = serializer.Deserialize<List<IComponentSettings>>(contentTemplate);
            var grdSettingsContext = settingsContext as IGridReliantSettingsContext;

            var viewModel = createSettingsAreaViewModel();
            viewModel.Init(columns, markerTemplate, grdSettingsContext, media, markerOrientation);
            return viewModel;
        }

        public IMarkerSettingsContextBase CreateWinSignContext(int columnsCount, bool doubleSide)
        {
            // Everything past the last eight columns is a row column. For example, columnsCount 11
            // gives row contexts 0..2 and general settings at indices 3..10. With eight or fewer
            // columns the loop adds nothing.
            var grdMarkerSettings = columnsCount - 8;

            List<SettingsContext> grdMarkerSettingsList = new List<SettingsContext>();
            for (int i = 0; i < grdMarkerSettings; i++)
                grdMarkerSettingsList.Add(new SettingsContext(i, string.Empty));

            // The first eight general entries point at the columns right after the row columns, in
            // order; the last two use the constructor without a column index.
            List<SettingsContext> generalSettingsList = new List<SettingsContext>()
            {
                new SettingsContext(grdMarkerSettings, MarkerConstants.AutomaticLength),
                new SettingsContext(grdMarkerSettings + 1, MarkerConstants.MarkerLength),
                new SettingsContext(grdMarkerSettings + 2, MarkerConstants.FontFamily),
                new SettingsContext(grdMarkerSettings + 3, MarkerConstants.FontSize),
                new SettingsContext(grdMarkerSettings + 4, MarkerConstants.IsBold),
                new SettingsContext(grdMarkerSettings + 5, MarkerConstants.IsBold),
                new SettingsContext(grdMarkerSettings + 6, MarkerConstants.IsBold),
                new SettingsContext(grdMarkerSettings + 7, MarkerConstants.IsBold),
                new SettingsContext(MarkerConstants.IsBold),
                new SettingsContext(MarkerConstants.IsBold),
            };

            return new GridReliantSettingsContext(grdMarkerSettingsList, generalSettingsList, doubleSide);
        }

        public IMarkerSettingsContextBase BuildContextFrom(ISettingsAreaViewModel settingsAreaViewModel, bool doubleSide)
        {
            // A direct cast, so any other view model type throws InvalidCastException instead of
            // yielding null.
            var areaViewModel = (IGridReliantSettingsAreaViewModel)settingsAreaViewModel;
            // The local function captures areaViewModel so both projections below resolve column
            // indexes against the same view model.
            SettingsContext HelpWithContextBuild(IMarkerSettingsViewModel markerSettings) => CreateSettingsContext(areaViewModel, markerSettings);

            // Editable components become the row list and Settings the general list, each keeping
            // the view model's order.
            var editableComponents = areaViewModel.EditableComponents.Select(component => HelpWithContextBuild(component)).ToArray();
            var settingsContext = areaViewModel.Settings.Select(setting => HelpWithContextBuild(setting)).ToArray();
            return new GridReliantSettingsContext(editableComponents, settingsContext, doubleSide);
        }

        /// <summary>
        /// With no column selected, the context carries only the value; otherwise the view model
        /// turns the selected column into its index and stores it beside the value.
        /// </summary>
        private static SettingsContext CreateSettingsContext(IGridReliantSettingsAreaViewModel areaViewModel, IMarkerSettingsViewModel markerSettings)
        {
            if (!markerSettings.IsColumnSelected)
                return new SettingsContext(markerSettings.Value.Value);

            return new SettingsContext(areaViewModel.GetColumnIndex(markerSettings.SelectedColumn), markerSettings.Value.Value);
        }

        public IList<IMarker> CreateMarkersFor(IMedia media, int deviceId, int controllerIndex, TemplateInfo templateInfo, IList<IDataRow> rows, IMarkerSettingsContextBase context)
        {
            // Single-step templates pass a null marker template, so the factory builds markers
            // without one.
            var markerTemplate = templateInfo.IsSingleStep ? null : templateInfo.MarkerTemplate;
            var grdContextSettings = context as IGridReliantSettingsContext;

            return importedMarkersFactory.CreateFor(media, deviceId, controllerIndex, markerTemplate, templateInfo.IsDocumentTemplate, rows, grdContextSettings);
        }

        public IList<string> CreateColumnNames(int expectedColumnCount)
        {
            // These eight labels match the eight setting columns, which come after the row
            // columns.
            IList<string> markerHeaders = new List<string>()
            {
                Resources.DataImportCountSettingsLabel,
                Resources.DataImportMarkerLengthSettingsLabel,
                Resources.DataImportFontFamilyNameSettingsLabel,
                Resources.DataImportFontSizeSettingsLabel,
                Resources.DataImportAlignmentSettingsLabel,
                Resources.DataImportBoldSettingsLabel,
                Resources.DataImportItalicSettingsLabel,
                Resources.DataImportUnderlineSettingsLabel,
            };

            // Row labels are inserted at the front in order, so rows come before settings. For
            // example, expectedColumnCount 10 inserts labels numbered 1 and 2 at indices 0 and 1,
            // for ten headers in all.
            var rowNumber = expectedColumnCount - 8;
            for (int i = 0; i < rowNumber; i++)
                markerHeaders.Insert(i, string.Format(CultureInfo.CurrentCulture, Resources.DataImportRowSettingsLabel, i + 1));

            return markerHeaders;
        }

        public IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide) => winsignDataConverter.ConvertToDataRow(rows, doubleSide);

        /// <summary>
        /// The `as` cast passes null to the validation service when the context is of another type;
        /// GetErrors does the same.
        /// </summary>
        public bool CheckValidation(IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext) => mkValidationService.CheckValidation(rows, settingsContext as IGridReliantSettingsContext);

        public IList<string> GetErrors(IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext, bool isContinuous) => mkValidationService.GetErrors(rows, settingsContext as IGridReliantSettingsContext, isContinuous);

        /// <summary>
        /// The captions are grouped into three arrays that follow the query's SELECT order: text,
        /// quantity and both length fields first, then text direction, then marking width.
        /// </summary>
        public DataImportQueryInfo CreateDataImportQueryInfo() => new DataImportQueryInfo(MarkingLoopQuery, new string[] { Parameters.MarkingTextCaption, Parameters.QuantityCaption, Parameters.AutomaticLengthCaption, Parameters.MarkingLengthCaption }, new string[] { Parameters.TextDirectionCaption }, new string[] { Parameters.MarkingWidthCaption });
    }
}
