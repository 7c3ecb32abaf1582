/*
 * Builds the settings panel for importing data onto MK markers. Init takes the column list, the
 * marker's component settings, an optional saved context and the media, computes the cell grid,
 * and then fills three bound collections: preview images, editable grid fields and nine general
 * template rows. Back-side images and fields get their Top increased by MarkerHeight, and the side
 * command moves every item by that amount so the chosen side appears at its grid position. Saved
 * context entries are matched to the generated rows by list position. Validate passes the whole
 * view model to the validation service and then gathers the errors of each row.
 */
namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using Microsoft.Practices.Prism;
    using Microsoft.Practices.Prism.ViewModel;


    using Ralsalor.Core;
    using Ralsalor.Core.DataImport;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.Views.Behavior;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;
    using Ralsalor.Printing.MkSeriesDevices.Services;
    using Ralsalor.Printing.MkSeriesDevices.ViewModels;
    using Ralsalor.Core.TemplateSelectors;

    /// <summary>
    /// Adds no members to ISettingsAreaViewModel; it only gives the MK settings area a type of its
    /// own.
    /// </summary>
    public interface IMkSettingsAreaViewModel : ISettingsAreaViewModel
    {
    }

    /// <summary>
    /// Most members read DocumentMedia, _gridDimension or _columns without checking for null, so
    /// they are usable only after Init has run.
    /// </summary>
    public class MkSettingsAreaViewModel : NotificationObject, IMkSettingsAreaViewModel, IDataTemplateNameProvider
    {
        private IColumnsViewModel _columns;
        private readonly IMarkerSettingsViewModelFactory _markerSettingsViewModelFactory;
        private readonly IMkValidationService _mkValidationService;
        private readonly Func<IMarkerCanvasImageViewModel> _createCanvasImageViewModel;
        private readonly IMarkerComponentsPositionCalculator _componentsPositionCalculator;
        private readonly IMediaCommandService[] _mediaCommandServices;
        /// <summary>
        /// Initial text of the Count row.
        /// </summary>
        private const string DefaultCount = "1";
        /// <summary>
        /// Stored value meaning the template's own setting is kept. Every combo dictionary below,
        /// and the font lists, map the "from template" label to it.
        /// </summary>
        private const string FromTemplateValue = "-1";
        private int _markerWidth;
        private IMedia _documentMedia;
        private decimal _viewBoxScale;
        private IMarkerGridDimension _gridDimension;
        /// <summary>
        /// Side currently shown. SideChanged compares against it, so a repeated selection does not
        /// shift the items a second time.
        /// </summary>
        private int _area;
        private IList<IComponentSettings> _componentSettings;
        private IMkSettingsContext _settingsContext;

        /// <summary>
        /// Alignment combo options as display label to stored value. Enum members are stored as
        /// their numeric text through the "D" format.
        /// </summary>
        private readonly IDictionary<string, string> _alignmentDictionary = new Dictionary<string, string>
                                                                               {
                                                                                   {
                                                                                       Properties.Resources.DataImportFromTemplateValueLabel,
                                                                                       FromTemplateValue
                                                                                   },
                                                                                   {
                                                                                       Properties.Resources.DataImportAlignmentLeftComboOption,
                                                                                       Alignment.Left.ToString("D")
                                                                                    },
                                                                                   {
                                                                                       Properties.Resources.DataImportAlignmenCenterComboOption,
                                                                                       Alignment.Center.ToString("D")
                                                                                   },
                                                                                   {
                                                                                       Properties.Resources.DataImportAlignmentRightComboOption,
                                                                                       Alignment.Right.ToString("D")
                                                                                   }
                                                                               };

        /// <summary>
        /// Cut option choices in the same label-to-value form. The row that uses them is enabled
        /// only for continuous media.
        /// </summary>
        private readonly IDictionary<string, string> _cutOptionDictionary = 
            new Dictionary<string, string>
        {
            {
                Properties.Resources.DataImportFromTemplateValueLabel,
                FromTemplateValue
            },
            {
                Properties.Resources.RibbonCutOptionNone,
                CutOption.None.ToString("D")
            },
            {
                Properties.Resources.RibbonCutOptionSolidLine,
                CutOption.SolidLine.ToString("D")
            },
            {
                Properties.Resources.RibbonCutOptionCut,
                CutOption.Cut.ToString("D")
            },
            {
                Properties.Resources.RibbonCutOptionPerforate,
                CutOption.Perforate.ToString("D")
            }
        };

        /// <summary>
        /// Shared by the Bold, Italic and Underline rows, which store "1" for yes and "0" for no.
        /// </summary>
        private readonly IDictionary<string, string> _yesNoDictionary = new Dictionary<string, string>
                                                                       {
                                                                           {
                                                                               Properties.Resources.DataImportFromTemplateValueLabel,
                                                                               FromTemplateValue
                                                                           },
                                                                           {
                                                                               Properties.Resources.DataImportYesComboOption,
                                                                               "1"
                                                                           },
                                                                           {
                                                                               Properties.Resources.DataImportNoComboOption,
                                                                               "0"
                                                                           }
                                                                       };

        /// <summary>
        /// Only stores dependencies and creates the empty collections and the side command. No
        /// content exists until Init. CanvasCornerRadius searches mediaCommandServices in array
        /// order.
        /// </summary>
        public MkSettingsAreaViewModel(
            IMarkerSettingsViewModelFactory markerSettingsViewModelFactory,
            IMkValidationService mkValidationService, 
            Func<IMarkerCanvasImageViewModel> createCanvasImageViewModel,
            IMarkerComponentsPositionCalculator componentsPositionCalculator,
            IMediaCommandService[] mediaCommandServices
            )
        {
            _markerSettingsViewModelFactory = markerSettingsViewModelFactory;
            _mkValidationService = mkValidationService;
            _createCanvasImageViewModel = createCanvasImageViewModel;
            _componentsPositionCalculator = componentsPositionCalculator;
            _mediaCommandServices = mediaCommandServices;

            // The command can always execute; SideChanged itself ignores null and repeated sides.
            SideChangedCommand = new StructDelegateCommand<int>(SideChanged, x => true);
            Settings = new ObservableCollection<IMarkerSettingsViewModel>();
            EditableComponents = new ObservableCollection<IGridMarkerSettingsViewModel>();
            Images = new ObservableCollection<IMarkerCanvasImageViewModel>();
        }

        /// <summary>
        /// Items are moved relative to where they already are, so an unchanged side must be skipped
        /// or they would be shifted twice.
        /// </summary>
        private void SideChanged(int? selectedSide)
        {
            if (!selectedSide.HasValue || _area == selectedSide.Value)
            {
                return;
            }

            _area = selectedSide.Value;
            UpdatePreviewMarkerComponentCoordinates();
        }

        private void UpdatePreviewMarkerComponentCoordinates()
        {
            // Back items were placed MarkerHeight further down when generated. Showing the back
            // therefore lifts every item by MarkerHeight, and showing the front lowers it again.
            // For example, with MarkerHeight 36 a back field at grid top 10 starts at 46, moves to
            // 10 for the back view and returns to 46 for the front. A front field at 10 goes to
            // -26 and then back to 10.
            var totalMarkerHeightModifier = _area == MarkerArea.Back 
                ? -MarkerHeight 
                : MarkerHeight;
            foreach (var image in Images)
            {
                image.Top += totalMarkerHeightModifier;
            }

            foreach (var settings in EditableComponents)
            {
                settings.Top += totalMarkerHeightModifier;
            }
        }

        /// <summary>
        /// Can run again; each call rebuilds Images, EditableComponents and Settings from scratch.
        /// </summary>
        public void Init(
            IColumnsViewModel columns,
            IList<IComponentSettings> settings, 
            IMkSettingsContext settingsContext, 
            IMedia media)
        {
            _columns = columns;

            // Calculate default cell dimensions based on placeholder values
            var textComponents = settings.OfType<ITextBoxSettings>().Select(z => new TextModel
                                                                                {
                                                                                    Id = z.Id,
                                                                                    Value = "XXXXX"
                                                                                }).ToList();

            var mediaHeightInCm = media.MediaDimension.MediaHeight/10;
            _gridDimension =
                _componentsPositionCalculator.CalculateMarkerGridDimension(mediaHeightInCm, settings, textComponents,
                                                                           false, 0);
            // Single throws unless the settings contain exactly one IFrameSettings.
            var frameSettings = settings.OfType<IFrameSettings>().Single();

            // A double-sided frame marks the marker as having two headers. The back-side grid is
            // looked up separately wherever cells are resolved.
            IsDoubleHeader = frameSettings is IDoubleSideFrameSettings;

            _settingsContext = settingsContext;
            _componentSettings = settings;
            DocumentMedia = media;
            // The layout uses 12 units per frame width unit, so a width of 50 gives 600.
            MarkerWidth = (int) (frameSettings.Width*12);
            // A zero frame width falls back to the content width, which is twice the left margin
            // plus the summed column widths. With a margin of 2 and columns of 100 and 150 this
            // gives 2*2*12 + 250 = 298.
            if (frameSettings.Width == 0)
            {
                MarkerWidth = (int)(frameSettings.MarginLeftInMm * 2 * 12) + _gridDimension.ColumnsDimension.Sum();
            }

            // IsDoubleHeader has an auto setter that raises nothing, so the change is announced
            // here.
            RaisePropertyChanged(() => IsDoubleHeader);
            // The new items are placed for the front, so the remembered side starts there too.
            _area = MarkerArea.Front;
            // DocumentMedia, _componentSettings and _settingsContext must already be set at this
            // point. The images read the media colour and MarkerHeight, and the fields and
            // template rows read the context and ContinousMedia.
            GenerateImages();
            GenerateEditableComponenets();


            // UpdateSettings resolves saved column indexes against _columns, which was assigned at
            // the start of Init.
            Settings.Clear();
            Settings.AddRange(CreateTemplateSettingsModel(frameSettings, settingsContext));
        }

        /// <summary>
        /// Only components with a positive ColSpan and RowSpan become editable fields.
        /// </summary>
        private void GenerateEditableComponenets()
        {
            EditableComponents.Clear();
            EditableComponents.AddRange(CreateTextBoxesSettingsModel(_componentSettings.OfType<IEditableGridComponentSettings>(), _settingsContext));
        }

        private void GenerateImages()
        {
            // Null when the grid is single-sided; back images then fall back to the front grid.
            var doubleSideGridDimension = _gridDimension as IDoubleSideMarkerGridDimension;
            Images.Clear();
            foreach (var imageComponent in _componentSettings.OfType<IImageSettings>())
            {

                // Row and Col index the chosen grid directly, so an image placed outside the
                // computed grid throws here.
                var cell = (imageComponent.Area == MarkerArea.Back && doubleSideGridDimension != null
                                ? doubleSideGridDimension.BackSide
                                : _gridDimension).CellsDimension[imageComponent.Row][imageComponent.Col];
                var canvasImageViewModel = _createCanvasImageViewModel.Invoke().Init(imageComponent, cell, DocumentMedia.Color.ForegroundColorCode);
                // Back images are drawn MarkerHeight lower, the same offset the fields get and the
                // one SideChanged reverses.
                if (imageComponent is IGridComponentSettings && ((IGridComponentSettings) imageComponent).Area == MarkerArea.Back)
                {
                    canvasImageViewModel.Top += MarkerHeight;
                }
                Images.Add(canvasImageViewModel);
            }
        }


        /// <summary>
        /// Set once per Init. The setter announces every property that Init and the view read from
        /// the media, so bindings recompute them.
        /// </summary>
        public IMedia DocumentMedia
        {
            get
            {
                return _documentMedia;
            }
            private set
            {
                if (Equals(value, _documentMedia))
                {
                    return;
                }

                _documentMedia = value;

                RaisePropertyChanged(() => DocumentMedia);
                RaisePropertyChanged(() => MarkerBackground);
                RaisePropertyChanged(() => MarkerHeight);
                RaisePropertyChanged(() => ViewBoxMaxHeight);
                RaisePropertyChanged(() => ViewBoxMaxWidth);
                RaisePropertyChanged(() => ContinousMedia);
                RaisePropertyChanged(() => CanvasCornerRadius);
                RaisePropertyChanged(() => MediaShape);
                RaisePropertyChanged(() => ForegroundColor);
            }
        }

        public bool ContinousMedia
        {
            get { return DocumentMedia.MediaDimension.MediaType.IsContinous; }
        }

        public string MarkerBackground
        {
            get { return DocumentMedia.Color.MediaColorCode; }
        }

        /// <summary>
        /// Asks the first injected media command service that reports support for the current
        /// dimension for a radius at the current scale. With no match it throws
        /// NotSupportedException naming the media type code.
        /// </summary>
        public int CanvasCornerRadius
        {
            get
            {
                IMediaDimension dimension = _documentMedia?.MediaDimension;
                IMediaCommandService service = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(dimension));
                if (service == null)
                {
                    throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "Media type: '{0}' not supported.", dimension.MediaType.Code));
                }
                return service.GetCanvasCornerRadius(dimension, (double) ViewBoxScale);
            }
        }

        public string MediaShape
        {
            get { return DocumentMedia?.MediaDimension.ShapeDescription; }
        }

        /// <summary>
        /// Only ladder media have an overlay. For any other dimension type, or with no media, this
        /// is null.
        /// </summary>
        public string OverlayShape
        {
            get 
            {
                var dimension = DocumentMedia?.MediaDimension as ILadderMediaDimension;

                return dimension?.OverlayDescription; 
            }
        }

        public string ForegroundColor
        {
            get { return DocumentMedia?.Color.ForegroundColorCode; }
        }

        /// <summary>
        /// The media height is divided by 10 and truncated before being scaled by 12, so 35 gives 3
        /// and then 36. The same value separates back-side items from front-side ones.
        /// </summary>
        public int MarkerHeight
        {
            get { return ((int)(DocumentMedia.MediaDimension.MediaHeight / 10m)) * 12; }

        }

        public int MarkerWidth
        {
            get { return _markerWidth; }
            private set
            {
                if (value == _markerWidth)
                {
                    return;
                }

                _markerWidth = value;

                RaisePropertyChanged(() => MarkerWidth);
            }
        }

        /// <summary>
        /// Zero is the fit choice in ScaleDictionary. The setter announces the sizes and the corner
        /// radius that depend on the scale.
        /// </summary>
        public decimal ViewBoxScale
        {
            get { return _viewBoxScale; }
            set
            {
                if (value == _viewBoxScale)
                {
                    return;
                }

                _viewBoxScale = value;

                RaisePropertyChanged(() => ViewBoxScale);
                RaisePropertyChanged(() => ViewBoxMaxHeight);
                RaisePropertyChanged(() => ViewBoxMaxWidth);
                RaisePropertyChanged(() => CanvasCornerRadius);
            }
        }

        /// <summary>
        /// Preview scale choices. The value 0 means fit, which ViewBoxMaxHeight and ViewBoxMaxWidth
        /// turn into fixed limits.
        /// </summary>
        public IDictionary<string, decimal> ScaleDictionary { get; } = new Dictionary<string, decimal>
                                                                       {
                                                                           {
                                                                               Properties.Resources.DataImportGridScaleFit,
                                                                               0
                                                                           },
                                                                           {
                                                                               "100%",
                                                                               1
                                                                           },
                                                                           {
                                                                               "75%",
                                                                               .75m
                                                                           },
                                                                           {
                                                                               "50%",
                                                                               .5m
                                                                           }
                                                                       };

        public decimal ViewBoxMaxHeight
        {
            // With fit selected the box is capped at 300. Otherwise it is the marker height times
            // the scale, so 36 at 0.5 gives 18.
            get { return ViewBoxScale == 0 ? 300 : MarkerHeight * ViewBoxScale; }
        }

        public decimal ViewBoxMaxWidth
        {
            // Same rule with a fixed 915 for fit, so a width of 600 at 0.75 gives 450.
            get { return ViewBoxScale == 0 ? 915 : MarkerWidth * ViewBoxScale; }
        }

        /// <summary>
        /// Builds one grid field per editable component that spans at least one row and one column.
        /// It then applies the saved text box context in order.
        /// </summary>
        private IEnumerable<IGridMarkerSettingsViewModel> CreateTextBoxesSettingsModel(
            IEnumerable<IEditableGridComponentSettings> editableSettings, IMkSettingsContext settingsContext)
        {
            var doubleSideGridDimension = _gridDimension as IDoubleSideMarkerGridDimension;
            var list = new List<IGridMarkerSettingsViewModel>();
            // Components with a zero span are skipped, so positions in this list can differ from
            // positions in the component list.
            foreach (var textSettings in editableSettings.Where(x => x.ColSpan > 0 && x.RowSpan > 0))
            {
                var cellDimension =
                    (textSettings.Area == MarkerArea.Back && doubleSideGridDimension != null
                         ? doubleSideGridDimension.BackSide
                         : _gridDimension).CellsDimension[textSettings.Row][textSettings.Col];
                // Fields start empty. The last argument tells the factory whether the component is
                // a barcode.
                var markerSettings = _markerSettingsViewModelFactory.CreateWithGridFor(
                    textSettings.Id.ToString(), string.Empty,
                    _markerSettingsViewModelFactory.CreateTextSettingsValue(string.Empty), cellDimension,
                    textSettings is IBarcodeSettings);
                // Variable sequence fields stay read-only.
                if (textSettings is IVariableSequenceSettings)
                {
                    markerSettings.IsEnabled = false;
                }
                if (textSettings.Area == MarkerArea.Back)
                {
                    markerSettings.Top += MarkerHeight;
                }
                list.Add(markerSettings);
            }

            if (settingsContext == null)
            {
                return list;
            }

            var settingsList = settingsContext.TextBoxes;
            // Saved entries are paired by position. TextBoxes must therefore be in the same order
            // and hold at least as many entries as the fields built above, or the indexing throws.
            for (int i = 0; i < list.Count; i++)
            {
                UpdateSettings(list[i], settingsList[i]);
            }

            return list;
        }

        /// <summary>
        /// Builds the nine general rows in a fixed order: count, marker length, font family, font
        /// size, alignment, bold, italic, underline, cut option. MkSettingsContext reads its saved
        /// list by the same indexes, so the two orders must change together.
        /// </summary>
        private IEnumerable<IMarkerSettingsViewModel> CreateTemplateSettingsModel(IFrameSettings frameSettings, IMkSettingsContext settingsContext)
        {
            var list = new List<IMarkerSettingsViewModel>();

            // Font names map to themselves, plus the template label mapped to FromTemplateValue.
            var fontNames = FontSettings.GetFontNamesList().ToDictionary(x => x, x => x);
            fontNames.Add(Properties.Resources.DataImportFromTemplateValueLabel, FromTemplateValue);

            // Sizes are formatted with the current culture for both the label and the value.
            var fontSizes = FontSettings.FontSizes.ToDictionary(x => x.ToString(CultureInfo.CurrentCulture),
                                                                x => x.ToString(CultureInfo.CurrentCulture));
            fontSizes.Add(Properties.Resources.DataImportFromTemplateValueLabel, FromTemplateValue);

            list.Add(_markerSettingsViewModelFactory.CreateFor(Properties.Resources.DataImportCountSettingsLabel,
                                                               Properties.Resources.DataImportCountSettingsDescription,
                                                               _markerSettingsViewModelFactory.CreateTextSettingsValue(DefaultCount)));


            var markerLengthSetting =  _markerSettingsViewModelFactory.CreateFor(
                Properties.Resources.DataImportMarkerLengthSettingsLabel,
                Properties.Resources.DataImportMarkerLengthSettingsDescription,
                _markerSettingsViewModelFactory.CreateTextSettingsValue(frameSettings.Width.ToString(CultureInfo.CurrentCulture)));
            // Marker length and cut option can only be edited on continuous media and are disabled
            // otherwise.
            markerLengthSetting.IsEnabled = ContinousMedia;
            list.Add(markerLengthSetting);


            list.Add(_markerSettingsViewModelFactory.CreateFor(
                Properties.Resources.DataImportFontFamilyNameSettingsLabel,
                Properties.Resources.DataImportFontFamilyNameSettingsDescription,
                _markerSettingsViewModelFactory.CreateComboSettingsValue(FromTemplateValue, fontNames)));
            list.Add(_markerSettingsViewModelFactory.CreateFor(
                Properties.Resources.DataImportFontSizeSettingsLabel,
                Properties.Resources.DataImportFontSizeSettingsDescription,
                _markerSettingsViewModelFactory.CreateComboSettingsValue(FromTemplateValue, fontSizes)));
            list.Add(_markerSettingsViewModelFactory.CreateFor(
                Properties.Resources.DataImportAlignmentSettingsLabel,
                Properties.Resources.DataImportAlignmentSettingsDescription,
                _markerSettingsViewModelFactory.CreateComboSettingsValue(FromTemplateValue, _alignmentDictionary)));
            list.Add(_markerSettingsViewModelFactory.CreateFor(
                Properties.Resources.DataImportBoldSettingsLabel,
                Properties.Resources.DataImportBoldSettingsDescription,
                _markerSettingsViewModelFactory.CreateComboSettingsValue(FromTemplateValue, _yesNoDictionary)));
            
            list.Add(_markerSettingsViewModelFactory.CreateFor(
                Properties.Resources.DataImportItalicSettingsLabel,
                Properties.Resources.DataImportItalicSettingsDescription,
                _markerSettingsViewModelFactory.CreateComboSettingsValue(FromTemplateValue, _yesNoDictionary)));

            list.Add(_markerSettingsViewModelFactory.CreateFor(
                Properties.Resources.DataImportUnderlineSettingsLabel,
                Properties.Resources.DataImportUnderlineSettingsDescription,
                _markerSettingsViewModelFactory.CreateComboSettingsValue(FromTemplateValue, _yesNoDictionary)));

            var cutOptionSetting = _markerSettingsViewModelFactory.CreateFor(
                Properties.Resources.DataImportCutOptionSettingsLabel,
                Properties.Resources.DataImportCutOptionSettingsDescription,
                _markerSettingsViewModelFactory.CreateComboSettingsValue(FromTemplateValue, _cutOptionDictionary));
            cutOptionSetting.IsEnabled = ContinousMedia;
            list.Add(cutOptionSetting);

            if (settingsContext == null)
            {
                return list;
            }


            var settingsList = settingsContext.Settings;
            // Same positional pairing as for the text boxes, so Settings needs at least nine
            // entries.
            for (int i = 0; i < list.Count; i++)
            {
                UpdateSettings(list[i], settingsList[i]);
            }


            return list;
        }

        /// <summary>
        /// A null entry leaves the row unchanged. Otherwise a column is selected only for
        /// non-constant entries whose ColumnIndex lies within the current columns. The constant
        /// value is copied in every case, so a column-bound row still carries the saved constant.
        /// </summary>
        private void UpdateSettings(IMarkerSettingsViewModel markerSettings, SettingsContext settings)
        {
            var markerSettingsViewModel = markerSettings;

            if (settings == null)
            {
                return;
            }
            if (!settings.IsConstValue && settings.ColumnIndex >= 0 && settings.ColumnIndex < _columns.Columns.Count)
            {
                // The as cast yields null when the column is not an IRadColumnViewModel.
                markerSettingsViewModel.SelectedColumn = _columns.Columns[settings.ColumnIndex] as IRadColumnViewModel;
            }
            markerSettingsViewModel.Value.Value = settings.ConstValue;
        }

        public string DataTemplateName
        {
            get { return "MkSettingsAreaView"; }
        }

        /// <summary>
        /// Lets the validation service check the rows against this model first. It then returns the
        /// errors of all editable fields followed by those of the template rows.
        /// </summary>
        public IList<string> Validate(IList<IDataRow> rows)
        {
            _mkValidationService.Validate(rows, this);

            var list = new List<IMarkerSettingsViewModel>(EditableComponents); 
            list.AddRange(Settings);
            return list.SelectMany(x => x.ValidationErrors).ToList();
        }

        public ObservableCollection<IMarkerSettingsViewModel> Settings { get; }

        public ObservableCollection<IGridMarkerSettingsViewModel> EditableComponents { get; }

        public ObservableCollection<IMarkerCanvasImageViewModel> Images { get; }

        public bool IsDoubleHeader { get; private set; }

        public StructDelegateCommand<int> SideChangedCommand { get; }

        /// <summary>
        /// Reverse of the ColumnIndex lookup in UpdateSettings: gives a column's position in the
        /// current column list.
        /// </summary>
        public int GetColumnIndex(IRadColumnViewModel columnViewModel)
        {
            return _columns.Columns.IndexOf(columnViewModel);
        }
    }
}
