/*
 * Builds the settings panel for one marker data import and sends validation to an
 * IRalsalorValidationService. Init fills Settings with eight format markers in a fixed order
 * (width, frame, orientation, alignment, font size, font width, spacing, margin). It then creates
 * separate Count and Row1–Row3 markers. After that it copies any column bindings and constant
 * values from an IRalsalorSettingsContext into those markers. Validate lets the service write
 * errors into the markers, then gathers those errors. The service reads Settings by position and
 * calls GetColumnIndex, so the order built here and the service's indexes must stay in step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Printing.TSeriesDevices.Properties;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
    public abstract class RalsalorSettingsAreaViewModel : IRalsalorSettingsAreaViewModel
    {
        #region Private constants
        /// <summary>
        /// Default text for the count marker. When the context has a Quantity entry, Init
        /// overwrites it with that entry's constant value.
        /// </summary>
        private const string ForceSettingsText = "1";
        #endregion

        #region Readonly and constant fields
        private readonly IMarkerSettingsViewModelFactory _markerSettingsViewModelFactory;
        private readonly IRalsalorValidationService _ralsalorValidationService;
        /// <summary>
        /// Holds exactly the eight format markers in the order GetInitialSettings builds them. The
        /// validation service takes them by index 0–7, and AddContextSettings pairs them by index,
        /// so reordering here means changing both.
        /// </summary>
        private readonly ObservableCollection<IMarkerSettingsViewModel> _settings;
        #endregion

        #region Private fields
        /// <summary>
        /// Set only by Init. InitSettings and GetColumnIndex both read it, so Init must run before
        /// GetColumnIndex is used.
        /// </summary>
        private IColumnsViewModel _columns;
        private IMarkerSettingsViewModel _countSettings;
        private IMarkerSettingsViewModel _row1Settings;
        private IMarkerSettingsViewModel _row2Settings;
        private IMarkerSettingsViewModel _row3Settings;
        #endregion

        #region Constructor
        protected RalsalorSettingsAreaViewModel(IMarkerSettingsViewModelFactory markerSettingsViewModelFactory,
                                                IRalsalorValidationService ralsalorValidationService)
        {
            _markerSettingsViewModelFactory = markerSettingsViewModelFactory;
            _ralsalorValidationService = ralsalorValidationService;

            _settings = new ObservableCollection<IMarkerSettingsViewModel>();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The service call writes errors into each marker's ValidationErrors; this method only
        /// reads them back. The errors come from Row1, then Count, then the eight format markers;
        /// Row2 and Row3 are not collected. A marker the service skipped because it was unchanged
        /// still returns the errors from its last check.
        /// </summary>
        public IList<string> Validate(IList<IDataRow> rows)
        {
            _ralsalorValidationService.Validate(rows, this);

            var allSettings = new List<IMarkerSettingsViewModel> { Row1Settings, CountSettings };
            allSettings.AddRange(Settings);

            return allSettings
                .SelectMany(x => x.ValidationErrors)
                .ToList();
        }

        public void Init(IColumnsViewModel columns,
            IFrameSettings frameSettings,
            ITextBoxSettings textboxSettings,
            IMarkerSettingsContextBase settingsContext)
        {
            // Must be assigned before GetInitialSettings runs, because AddContextSettings calls
            // InitSettings, which reads the column list to bind columns.
            _columns = columns;

            // Any other context type becomes null. The markers then keep their defaults, since
            // InitSettings returns early on a null entry.
            var context = settingsContext as IRalsalorSettingsContext;

            // Clearing first lets a repeated Init replace the eight markers instead of appending
            // eight more.
            Settings.Clear();
            Settings.AddRange(GetInitialSettings(frameSettings, textboxSettings, context));

            CountSettings = _markerSettingsViewModelFactory.CreateFor(
                Resources.CountSettingsLabel,
                Resources.CountSettingsDescription,
                _markerSettingsViewModelFactory.CreateTextSettingsValue(ForceSettingsText));

            Row1Settings = _markerSettingsViewModelFactory.CreateFor(
                Resources.Row1SettingsLabel,
                Resources.RowSettingsDescription,
                _markerSettingsViewModelFactory.CreateTextSettingsValue(string.Empty));

            Row2Settings = _markerSettingsViewModelFactory.CreateFor(
                Resources.Row2SettingsLabel,
                Resources.RowSettingsDescription,
                _markerSettingsViewModelFactory.CreateTextSettingsValue(string.Empty));

            Row3Settings = _markerSettingsViewModelFactory.CreateFor(
                Resources.Row3SettingsLabel,
                Resources.RowSettingsDescription,
                _markerSettingsViewModelFactory.CreateTextSettingsValue(string.Empty));

            // Context values are applied only after all four markers exist. A null context or a
            // null entry leaves the default text in place.
            InitSettings(CountSettings, context?.Quantity);
            InitSettings(Row1Settings, context?.Row1);
            InitSettings(Row2Settings, context?.Row2);
            InitSettings(Row3Settings, context?.Row3);
        }

        private IEnumerable<IMarkerSettingsViewModel> GetInitialSettings(IFrameSettings frameSettings,
            ITextBoxSettings textboxSettings,
            IRalsalorSettingsContext context)
        {
            var resourceManager = Resources.ResourceManager;

            // The order of this list fixes each marker's position in Settings. It must match both
            // the context array in AddContextSettings and the indexes in
            // RalsalorValidationService.Validate.
            var settings = new List<IMarkerSettingsViewModel>
            {
                _markerSettingsViewModelFactory.CreateFor(
                    Resources.WidthSettingsLabel,
                    Resources.WidthSettingsDescription,
                    _markerSettingsViewModelFactory.CreateTextSettingsValue(frameSettings?.Width.ToString(CultureInfo.CurrentCulture))),
                _markerSettingsViewModelFactory.CreateFor(
                    Resources.FrameSettingsLabel,
                    Resources.FrameSettingsDescription,
                    _markerSettingsViewModelFactory.CreateEnumSettingsValue<FrameType>(frameSettings?.FrameType.ToString(), resourceManager)),
                _markerSettingsViewModelFactory.CreateFor(
                    Resources.OrientationSettingsLabel,
                    Resources.OrientationSettingsDescription,
                    _markerSettingsViewModelFactory.CreateOrientationSettingsValue(textboxSettings?.Orientation.ToString(), resourceManager)),
                _markerSettingsViewModelFactory.CreateFor(
                    Resources.AlignmentSettingsLabel,
                    Resources.AlignmentSettingsDescription,
                    _markerSettingsViewModelFactory.CreateEnumSettingsValue<Alignment>(GetDefault(frameSettings), resourceManager)),
                _markerSettingsViewModelFactory.CreateFor(
                    Resources.FontSizeSettingsLabel,
                    Resources.FontSizeSettingsDescription,
                    _markerSettingsViewModelFactory.CreateTextSettingsValue(textboxSettings?.FontSize.ToString(CultureInfo.CurrentCulture))),
                _markerSettingsViewModelFactory.CreateFor(
                    Resources.FontWidthSettingsLabel,
                    Resources.FontWidthSettingsDescription,
                    _markerSettingsViewModelFactory.CreateFontWidthSettingsValue(textboxSettings?.FontWidth.ToString(), resourceManager)),
                _markerSettingsViewModelFactory.CreateFor(
                    Resources.FontSpacingSettingsLabel,
                    Resources.FontSpacingSettingsDescription,
                    _markerSettingsViewModelFactory.CreateEnumSettingsValue<Spacing>(textboxSettings?.Spacing.ToString(), resourceManager)),
                _markerSettingsViewModelFactory.CreateFor(
                    Resources.MarginSettingsLabel,
                    Resources.MarginSettingsDescription,
                    _markerSettingsViewModelFactory.CreateEnumSettingsValue<MarginMode>(frameSettings?.MarginMode.ToString(), resourceManager))
            };
            AddContextSettings(context, settings);

            return settings;
        }

        private void AddContextSettings(IRalsalorSettingsContext context, IList<IMarkerSettingsViewModel> settings)
        {
            // Each entry belongs to the marker at the same index in settings: entry 0 to width,
            // entry 7 to margin. With a null context, every entry is null and no marker changes.
            var settingsContext = new[]
            {
                context?.Width,
                context?.Frame,
                context?.Orientation,
                context?.Alignment,
                context?.FontSize,
                context?.FontWidth,
                context?.FontSpacing,
                context?.Margin
            };

            // The loop runs to settings.Count while the array has eight entries, so the list must
            // hold no more than eight markers.
            for (int i = 0; i < settings.Count; i++)
            {
                InitSettings(settings[i], settingsContext[i]);
            }
        }

        /// <summary>
        /// Builds the alignment default as text for the enum value factory. A null frame gives
        /// null, Alignment.Left gives "1", Alignment.Right gives "0", and any other alignment gives
        /// the frame's Left value as text.
        /// </summary>
        private static string GetDefault(IFrameSettings x)
        {
            if (x == null)
                return null;

            if (x.Alignment == Norbeza.Core.Components.Enums.Alignment.Left)
                return 1.ToString();

            if (x.Alignment == Norbeza.Core.Components.Enums.Alignment.Right)
                return 0.ToString();

            return x.Left.ToString();
        }

        /// <summary>
        /// Copies one context entry into a marker. A null entry changes nothing.
        /// </summary>
        private void InitSettings(IMarkerSettingsViewModel settings, SettingsContext context)
        {
            IMarkerSettingsViewModel target = settings;

            if (context == null)
            {
                return;
            }

            // A column is bound only for a non-constant entry whose index is within the column
            // list. An out-of-range index leaves SelectedColumn as it was. A column that is not an
            // IRadColumnViewModel is assigned as null.
            if (!context.IsConstValue && context.ColumnIndex >= 0 && context.ColumnIndex < _columns.Columns.Count)
            {
                target.SelectedColumn = _columns.Columns[context.ColumnIndex] as IRadColumnViewModel;
            }

            // Runs whether or not a column was bound, so the marker's text always becomes the
            // context's ConstValue, null included.
            target.Value.Value = context.ConstValue;
        }
        #endregion

        #region ISettingsAreaViewModel Members
        public string DataTemplateName => "SettingsTemplate";

        public IMarkerSettingsViewModel CountSettings
        {
            get => _countSettings;

            private set => _countSettings = value;
        }

        public IMarkerSettingsViewModel Row1Settings
        {
            get => _row1Settings;

            private set => _row1Settings = value;
        }

        public IMarkerSettingsViewModel Row2Settings
        {
            get => _row2Settings;

            private set => _row2Settings = value;
        }

        public IMarkerSettingsViewModel Row3Settings
        {
            get => _row3Settings;

            private set => _row3Settings = value;
        }

        public ObservableCollection<IMarkerSettingsViewModel> Settings => _settings;

        /// <summary>
        /// Returns the position of the marker's chosen column in the shared column list. The
        /// validation service uses it to pick the cell from each row's RowData.
        /// </summary>
        public int GetColumnIndex(IRadColumnViewModel columnViewModel)
        {
            return _columns.Columns.IndexOf(columnViewModel);
        }
        #endregion
    }
}
