/*
 * Connects MK10 and MK10Dh printers to the generic data import. It reports which printer codes it
 * handles and turns serialized templates and settings contexts into settings-area view models and
 * back. It also builds the import column names and hands marker creation, WinSign conversion and
 * validation to injected services. CreateWinSignContext and CreateColumnNames use the same column
 * layout: a run of per-row columns followed by eight fixed setting columns, so the row count is
 * the column count minus eight. It also supplies a recursive SQL query that reads chains of
 * markings out of a database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.DataImport;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Properties;

namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    public class MkDataImportConnector : IDataImportConnector
    {
        /// <summary>
        /// Factory delegate, so each CreateSettingsAreaViewModel call gets a new view model instead
        /// of sharing one.
        /// </summary>
        private readonly Func<IMkSettingsAreaViewModel> _createSettingsAreaViewModel;
        private readonly ISerializer _serializer;
        private readonly IMkImportedMarkersFactory _importedMarkersFactory;
        private readonly IMkWinsignDataConverter _winsignDataConverter;
        private readonly IMkValidationService _mkValidationService;

        public MkDataImportConnector(
            Func<IMkSettingsAreaViewModel> createSettingsAreaViewModel,
            ISerializer serializer,
            IMkImportedMarkersFactory importedMarkersFactory,
            IMkWinsignDataConverter winsignDataConverter,
            IMkValidationService mkValidationService)
        {
            _createSettingsAreaViewModel = createSettingsAreaViewModel;
            _serializer = serializer;
            _importedMarkersFactory = importedMarkersFactory;
            _winsignDataConverter = winsignDataConverter;
            _mkValidationService = mkValidationService;
        }

        public bool IsSupported(int printerId)
        {
            // Only these two printer codes are accepted; every other id returns false.
            return (printerId == PrintersCodes.Mk10) || (printerId == PrintersCodes.Mk10Dh);
        }

        public ISettingsAreaViewModel CreateSettingsAreaViewModel(
            IColumnsViewModel columns,
            string contentTemplate,
            IMarkerSettingsContextBase settingsContext,
            IMedia media)
        {
            // The content template is deserialized into the component settings list given to Init,
            // and the context is cast with as, so a context of another type reaches Init as null.
            var markerSettingsViewModels = _serializer.Deserialize<List<Core.MarkerComponents.IComponentSettings>>(contentTemplate);
            var mkSettingsContext = settingsContext as IMkSettingsContext;
            var mkSettingsAreaViewModel = _createSettingsAreaViewModel();
            // The new instance is initialized with columns, settings, context and media before it
            // is handed back.
            mkSettingsAreaViewModel.Init(columns, markerSettingsViewModels, mkSettingsContext, media);
            return mkSettingsAreaViewModel;
        }

        public IMarkerSettingsContextBase CreateWinSignContext(int columnsCount, bool doubleSide)
        {
            // Columns beyond the eight fixed settings are per-row columns. For example,
            // columnsCount 10 gives rows 0 and 1 with empty values and puts the fixed settings at
            // indices 2 to 9. With 8 or fewer columns the loop does not run.
            var rowSettingCount = columnsCount - 8;
            List<SettingsContext> rowSettingContext = new List<SettingsContext>();
            for (int i = 0; i < rowSettingCount; i++)
                rowSettingContext.Add(new SettingsContext(i, string.Empty));

            // These are the default values for the eight fixed columns, in the same order as the
            // labels built by CreateColumnNames. Each is bound to the column index that follows
            // the row columns, and the ninth entry carries only a value, with no column index.
            List<SettingsContext> settings = new List<SettingsContext>
            {
                new SettingsContext(rowSettingCount, "1"),
                new SettingsContext(rowSettingCount + 1, "20"),
                new SettingsContext(rowSettingCount + 2, "Arial"),
                new SettingsContext(rowSettingCount + 3, "3"),
                new SettingsContext(rowSettingCount + 4, "-1"),
                new SettingsContext(rowSettingCount + 5, "-1"),
                new SettingsContext(rowSettingCount + 6, "-1"),
                new SettingsContext(rowSettingCount + 7, "-1"),
                new SettingsContext("-1")
            };
            return new MkSettingsContext(rowSettingContext, settings, doubleSide);
        }

        public IMarkerSettingsContextBase BuildContextFrom(ISettingsAreaViewModel settingsAreaViewModel, bool doubleSide)
        {
            var viewModel = settingsAreaViewModel as IMkSettingsAreaViewModel;
            // Editable components become the per-row contexts and Settings become the fixed ones.
            // Both go through ToContext, so each keeps either a column binding or a literal value.
            var markers = viewModel.EditableComponents.Select(x => ToContext(viewModel, x)).ToArray();
            var mkSettingsContext = viewModel.Settings.Select(x => ToContext(viewModel, x)).ToArray();
            return new MkSettingsContext(markers, mkSettingsContext, doubleSide);
        }

        private static SettingsContext ToContext(IMkSettingsAreaViewModel areaViewModel, IMarkerSettingsViewModel viewModel)
        {
            // Without a selected column, the setting keeps only its literal value. With one, it
            // stores the column index as resolved by the area view model, together with the value.
            if (!viewModel.IsColumnSelected)
            {
                return new SettingsContext(viewModel.Value.Value);
            }
            return new SettingsContext(areaViewModel.GetColumnIndex(viewModel.SelectedColumn), viewModel.Value.Value);
        }

        public IList<IMarker> CreateMarkersFor(IMedia media, int deviceId, int controllerIndex, TemplateInfo templateInfo, IList<IDataRow> rows, IMarkerSettingsContextBase context)
        {
            // Single-step templates pass a null template path to the factory; all others pass the
            // marker template path.
            string path = templateInfo.IsSingleStep ? null : templateInfo.MarkerTemplate;
            return _importedMarkersFactory.CreateFor(media, deviceId, controllerIndex, path, templateInfo.IsDocumentTemplate, rows, context as IMkSettingsContext);
        }

        public IList<string> CreateColumnNames(int expectedColumnCount)
        {
            var names = new List<string>
            {
                Resources.DataImportCountSettingsLabel,
                Resources.DataImportMarkerLengthSettingsLabel,
                Resources.DataImportFontFamilyNameSettingsLabel,
                Resources.DataImportFontSizeSettingsLabel,
                Resources.DataImportAlignmentSettingsLabel,
                Resources.DataImportBoldSettingsLabel,
                Resources.DataImportItalicSettingsLabel,
                Resources.DataImportUnderlineSettingsLabel
            };
            // Inserting at index i puts the row labels ahead of the eight setting labels, numbered
            // from 1. For example, expectedColumnCount 10 yields two row labels formatted with 1
            // and 2, followed by count, marker length, font family, font size, alignment, bold,
            // italic and underline.
            int rowsCount = expectedColumnCount - 8;
            for (var i = 0; i < rowsCount; i++)
            {
                names.Insert(i, string.Format(CultureInfo.CurrentCulture, Resources.DataImportRowSettingsLabel, i + 1));
            }
            return names;
        }

        public IParsedData ConvertToDataRow(IList<IWinsignData> rows, bool doubleSide)
        {
            return _winsignDataConverter.ConvertToDataRow(rows, doubleSide);
        }

        public bool Validate(IList<IDataRow> rows, IMarkerSettingsContextBase settingsContext)
        {
            IMkSettingsContext context = settingsContext as IMkSettingsContext;
            return _mkValidationService.Validate(rows, context);
        }
        /// <summary>
        /// The recursive query starts at the FirstMarkingId of the group matched by the :group_name
        /// parameter and follows each marking's NextMarkingId. A marking whose NextMarkingId is -1
        /// is still returned but ends the chain, and LIMIT 1000000 caps the recursion. The
        /// collected ids are then joined back to tblMarking and tblGroup to read the marking
        /// columns.
        /// </summary>
        private const string QueryString = @"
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

        public DataImportQueryInfo CreateDataImportQueryInfo()
        {
            // Bundles the query text with three lists of column names, passed in this order.
            return new DataImportQueryInfo(
                QueryString,
                new List<string>
                {
                    "Quantity",
                    "MarkingLength",
                    "TextDirection",
                    "MarkingWidth"
                },
                new List<string>
                {
                    "AutomaticLength",
                    "ExpansionMargin"
                },
                new List<string>
                {
                    "MarkingText"
                });
        }
    }
}
