/*
 * Builds the settings area for importing data onto grid-based markers, and keeps its on-screen
 * preview geometry in step with the chosen media. Init must run first: it stores the columns,
 * component settings and optional saved context, sizes the marker in navigator dots, and asks the
 * position calculator for the grid's cell sizes. From those it fills the image and editable-cell
 * collections, then the list of general import settings. When a saved context is supplied, its
 * entries are restored onto the new view models by position. The side command shifts every preview
 * item by one marker height, and Validate gathers the errors left on all setting view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Models;
using Ralsalor.Core;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Enums;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Properties;
using Prism.Mvvm;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IEditableGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IEditableGridComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using Alignment = Norbeza.Core.Components.Enums.Alignment;
using CutOption = Norbeza.Core.Components.Enums.CutOption;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;
using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
using IComponentTextDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentTextDataSource;
using IComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentVariableDataSource;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using Orientation = Norbeza.Core.Components.Enums.Orientation;

namespace Ralsalor.Printing.GridReliant.DataImport
{
	public class GridReliantSettingsAreaViewModel : BindableBase, 
		IGridReliantSettingsAreaViewModel
	{
		private IColumnsViewModel _columns;
		private readonly IResolution _navigatorResolution;
		private readonly IMarkerSettingsViewModelFactory _markerSettingsViewModelFactory;
		private readonly IGridReliantValidationService _mkValidationService;
		private readonly Func<IMarkerCanvasImageViewModel> _createCanvasImageViewModel;
		private readonly IMarkerComponentsPositionCalculator _componentsPositionCalculator;
		/// <summary>
		/// Value stored for the "from template" choice, which is the first entry of every combo
		/// dictionary below and the default selection of each combo setting.
		/// </summary>
		private const string cutSettingFromTemplate = "1";
		private const string cutSettingFromComponent = "-1";
		private const string cutOptionOther = "0";
		/// <summary>
		/// Canvas bounds used by ViewBoxMaxHeight and ViewBoxMaxWidth when the scale is 0, which is
		/// the "Fit" choice.
		/// </summary>
		private const decimal DefaultViewBoxMaxHeight = 300;
		private const decimal DefaultViewBoxMaxWidth = 915;
		private int _markerWidth;
		private IMedia _documentMedia;
		private decimal _viewBoxScale;
		private IMarkerGridDimension _markerGridDimension;
		private int _markerHeight;
		private IList<IComponentSettings> _settings;
		private IGridReliantSettingsContext _settingsContext;
		/// <summary>
		/// Currently displayed marker side, compared with MarkerArea.Back; it starts at 0 and
		/// changes only through SideChangedCommand.
		/// </summary>
		private int _markerHeightSetting;
		private MarkerOrientation _markerOrientation;

		/// <summary>
		/// Combo dictionaries map a localized display label to the string value stored in the
		/// setting; each begins with the "from template" entry.
		/// </summary>
		private readonly IDictionary<string, string> _alignmentDictionary = new Dictionary<string, string>
		{
			{Resources.DataImportFromTemplateValueLabel, cutSettingFromTemplate },
			{Resources.DataImportAlignmentLeftComboOption, Alignment.Left.ToString()},
			{Resources.DataImportAlignmenCenterComboOption, Alignment.Center.ToString()},
			{Resources.DataImportAlignmentRightComboOption, Alignment.Right.ToString()},
		};

		private readonly IDictionary<string, string> _cutOptionDictionary = new Dictionary<string, string>
		{
			{Resources.DataImportFromTemplateValueLabel, cutSettingFromTemplate },
			{Resources.RibbonCutOptionNone, CutOption.None.ToString()},
			{Resources.RibbonCutOptionSolidLine, CutOption.SolidLine.ToString()},
			{Resources.RibbonCutOptionCut, CutOption.Cut.ToString()},
			{Resources.RibbonCutOptionPerforate, CutOption.Perforate.ToString()},
			{Resources.RibbonCutOptionDashedLine, CutOption.DashedLine.ToString()},
		};

		private readonly IDictionary<string, string> _isCheckedDictionary = new Dictionary<string, string>
		{
			{Resources.DataImportFromTemplateValueLabel, cutSettingFromTemplate },
			{Resources.DataImportYesComboOption, bool.TrueString},
			{Resources.DataImportNoComboOption, bool.FalseString},
		};

		private readonly IDictionary<string, string> _orientationDictionary = new Dictionary<string, string>
		{
			{ Resources.DataImportFromTemplateValueLabel, cutSettingFromTemplate },
			{ Resources.RibbonOrientationHorizontalButton,  Orientation.Horizontal.ToString() },
			{ Resources.RibbonOrientationVerticalButton, Orientation.Vertical.ToString() },
			{ Resources.RibbonOrientationVerticalMirroredButton, Orientation.VerticalMirrored.ToString() },
			{ Resources.RibbonOrientationHorizontalMirroredButton, Orientation.HorizontalMirrored.ToString() },
		};
		/// <summary>
		/// Scale choices shown to the user; "Fit" maps to 0, which the ViewBoxMax properties read
		/// as "use the default bounds" rather than as a multiplier.
		/// </summary>
		private readonly IDictionary<string, decimal> _scaleDictionary = new Dictionary<string, decimal>()
		{
			{ Resources.DataImportGridScaleFit, 0.0m },
			{ @"100%", 1.0m },
			{ @"75%", 0.75m },
			{ @"50%", 0.5m },
		};

		public GridReliantSettingsAreaViewModel(IMarkerSettingsViewModelFactory markerSettingsViewModelFactory,
			IGridReliantValidationService mkValidationService,
			Func<IMarkerCanvasImageViewModel> createCanvasImageViewModel,
			IMarkerComponentsPositionCalculator componentsPositionCalculator)
		{
			_markerSettingsViewModelFactory = markerSettingsViewModelFactory;
			_mkValidationService = mkValidationService;
			_createCanvasImageViewModel = createCanvasImageViewModel;
			_componentsPositionCalculator = componentsPositionCalculator;
			// The command can always execute; repeated or empty side values are filtered in the
			// handler instead.
			SideChangedCommand = new StructDelegateCommand<int>(OnSideChangedCommandExecuted, e => true);
			Settings = new ObservableCollection<IMarkerSettingsViewModel>();
			EditableComponents = new ObservableCollection<IGridMarkerSettingsViewModel>();
			Images = new ObservableCollection<IMarkerCanvasImageViewModel>();
			// Preview geometry is measured in dots of the navigator resolution, so all widths,
			// heights and offsets below use this one scale.
			_navigatorResolution = Resolutions.Instance.Navigator;
		}

		private void OnSideChangedCommandExecuted(int? e)
		{
			// Ignoring a null or unchanged side matters because each accepted change shifts items
			// by a full marker height, and applying the same side twice would shift them twice.
			if (!e.HasValue || _markerHeightSetting == e.Value)
			{
				return;
			}

			_markerHeightSetting = e.Value;
			UpdateMarkerComponentsLocation();
		}

		private void UpdateMarkerComponentsLocation()
		{
			// Switching to Back moves everything up by MarkerHeight, and any other side moves it
			// down again. Example with MarkerHeight 240: a front item at Top 10 and a back item
			// placed at 250 by Init become -230 and 10 on Back, and return to 10 and 250 on the
			// next switch.
			var delta = _markerHeightSetting == MarkerArea.Back ? -MarkerHeight : MarkerHeight;
			foreach (var image in Images)
			{
				image.Top += delta;
			}

			foreach (var editable in EditableComponents)
			{
				editable.Top += delta;
			}
		}

		/// <summary>
		/// Expects exactly one IFrameSettings among the settings, because Single throws on none or
		/// several. The order of steps matters: media, MarkerHeight and the grid dimension must be
		/// set before the image, editable and general settings are built, since those read them.
		/// </summary>
		public void Init(IColumnsViewModel columns, IList<IComponentSettings> settings, IGridReliantSettingsContext settingsContext, IMedia media, MarkerOrientation markerOrientation)
		{
			_columns = columns;
			// Empty text models with the components' ids are passed to the calculator, so the grid
			// is sized from the template settings rather than from imported values.
			var textBoxModels = settings
				.OfType<ITextBoxSettings>()
				.Select(e => new TextViewModel(string.Empty) { Id = e.Id }).ToList<ITextViewModel>();

			var frameSettings = settings.OfType<IFrameSettings>().Single();

			IsDoubleHeader = frameSettings is IDoubleSideFrameSettings;

			_settingsContext = settingsContext;
			_settings = settings;
			DocumentMedia = media;
			MarkerOrientation = markerOrientation;
			MarkerWidth = (int)(frameSettings.Width * _navigatorResolution.DotsPerMillimeter);

			// A horizontal marker takes its height from the media height and a vertical one from
			// the media width, each divided by 10 to get millimetres.
			var markerHeightInMm = markerOrientation == MarkerOrientation.Horizontal
						 ? media.MediaDimension.MediaHeight / 10
						 : media.MediaDimension.MediaWidth / 10;

			// Here the resolution is truncated to an integer before multiplying, whereas
			// MarkerWidth above truncates the product.
			MarkerHeight = markerHeightInMm * (int)_navigatorResolution.DotsPerMillimeter;
			_markerGridDimension = _componentsPositionCalculator.CalculateMarkerGridDimension(markerHeightInMm, settings, textBoxModels, false, 0, _navigatorResolution);

			// A frame width of 0 means the length follows the content: twice the left margin plus
			// all column widths. Example: margin 2 mm at 8 dots/mm with columns of 100 and 60 dots
			// gives 32 + 160 = 192.
			if (frameSettings.Width == 0)
			{
				MarkerWidth = (int)(frameSettings.MarginLeftInMm * 2 * _navigatorResolution.DotsPerMillimeter) + _markerGridDimension.ColumnsDimension.Sum();
			}

			// IsDoubleHeader is an auto-property with no notification of its own, so the change is
			// announced here.
			RaisePropertyChanged(nameof(IsDoubleHeader));
			InitGridPictureVm();
			InitEditableComponents();
			Settings.Clear();
			// Settings is cleared and refilled in place rather than replaced, so bindings to the
			// same collection stay valid across repeated Init calls.
			Settings.AddRange(AddInitSettings(frameSettings, settingsContext));
		}

		private void InitEditableComponents()
		{
			EditableComponents.Clear();
			EditableComponents.AddRange(CreateEditableSettings(_settings.OfType<IEditableGridComponentSettings>(), _settingsContext));
		}

		private void InitGridPictureVm()
		{
			var dim = (_markerGridDimension as IDoubleSideMarkerGridDimension);
			Images.Clear();
			foreach (var imageTemplate in _settings.OfType<IImageSettings>())
			{
				// Back-side images take their cell size from the back grid when the dimension is
				// double-sided; otherwise, and for the front, the main grid is indexed by Row then
				// Col.
				var size = (imageTemplate.Area == MarkerArea.Back && dim != null ? dim.BackSide : _markerGridDimension).CellsDimension[imageTemplate.Row][imageTemplate.Col];
				var image = (this._createCanvasImageViewModel()).Init(imageTemplate, size, DocumentMedia.Color.ForegroundColorCode);

				if (imageTemplate.Area == MarkerArea.Back)
				{
					// Back-side items are laid out one marker height below the front, which is the
					// offset UpdateMarkerComponentsLocation later moves back and forth.
					image.Top += MarkerHeight;
				}

				Images.Add(image);
			}
		}
		#region ISettingsArea Members

		/// <summary>
		/// Получить/Задать выбранный материал
		/// </summary>
		public IMedia DocumentMedia
		{
			get { return _documentMedia; }

			// Changing the media changes colours, shape, continuity and the canvas bounds, so
			// every dependent property is announced along with it.
			private set
			{
				if (Equals(value, _documentMedia))
				{
					return;
				}
				_documentMedia = value;
				RaisePropertyChanged(nameof(DocumentMedia));
				RaisePropertyChanged(nameof(MarkerBackground));
				RaisePropertyChanged(nameof(MarkerHeight));
				RaisePropertyChanged(nameof(ViewBoxMaxHeight));
				RaisePropertyChanged(nameof(ViewBoxMaxWidth));
				RaisePropertyChanged(nameof(ContinousMedia));
				RaisePropertyChanged(nameof(MediaShape));
				RaisePropertyChanged(nameof(ForegroundColor));
			}
		}

		/// <summary>
		/// Decides whether the marker length and cut option settings are editable in
		/// AddInitSettings.
		/// </summary>
		public bool ContinousMedia => DocumentMedia.MediaDimension.MediaType.IsContinous;

		/// <summary>
		/// Получить список доступных состояний масштаба рабочей области
		/// </summary>
		public IDictionary<string, decimal> ScaleDictionary
		{
			get { return _scaleDictionary; }
		}

		/// <summary>
		/// Задать/Получить ориентацию маркера
		/// </summary>
		public MarkerOrientation MarkerOrientation
		{
			get { return _markerOrientation; }
			private set
			{
				_markerOrientation = value;
				RaisePropertyChanged(nameof(MarkerOrientation));
			}
		}

		/// <summary>
		/// Получить цвет фона маркера
		/// </summary>
		public string MarkerBackground
		{
			get
			{
				return DocumentMedia.Color.MediaColorCode;
			}
		}

		/// <summary>
		/// Получить описание формы маркера
		/// </summary>
		public string MediaShape
		{
			get
			{
				return DocumentMedia?.MediaDimension.ShapeDescription;
			}
		}

		public string OverlayShape
		{
			get
			{
				return GetOverlayShape();
			}
		}

		/// <summary>
		/// Получить цвет переднего плана
		/// </summary>
		public string ForegroundColor
		{
			get { return DocumentMedia?.Color.ForegroundColorCode; }
		}

		/// <summary>
		/// Получить описание формы накладки
		/// </summary>
		private string GetOverlayShape()
		{
			// Media without an overlay dimension yields an empty string instead of null.
			var overlayDimension = DocumentMedia?.MediaDimension as IOverlayMediaDimension;
			return overlayDimension != null ? overlayDimension.OverlayDescription : string.Empty;
		}

		/// <summary>
		/// Получить/Задать высотy маркера [points]
		/// </summary>
		public int MarkerHeight
		{
			get
			{
				return _markerHeight;
			}
			// Unlike MarkerWidth and ViewBoxScale, this setter has no equality check, so it
			// notifies on every assignment.
			private set
			{
				_markerHeight = value;
				RaisePropertyChanged(nameof(MarkerHeight));
				RaisePropertyChanged(nameof(ViewBoxMaxHeight));
			}
		}

		/// <summary>
		/// Получить/Задать ширину маркера [points]
		/// </summary>
		public int MarkerWidth
		{
			get
			{
				return _markerWidth;
			}
			private set
			{
				if (value == _markerWidth)
				{
					return;
				}
				_markerWidth = value;
				RaisePropertyChanged(nameof(MarkerWidth));
				RaisePropertyChanged(nameof(ViewBoxMaxWidth));
			}
		}

		/// <summary>
		/// Получить/Задать масштаб области рисования
		/// </summary>
		public decimal ViewBoxScale
		{
			get
			{
				return _viewBoxScale;
			}
			set
			{
				if (value == _viewBoxScale)
				{
					return;
				}
				_viewBoxScale = value;
				RaisePropertyChanged(nameof(ViewBoxScale));
				RaisePropertyChanged(nameof(ViewBoxMaxHeight));
				RaisePropertyChanged(nameof(ViewBoxMaxWidth));
			}
		}

		/// <summary>
		/// Получить максимальную высоту холста
		/// </summary>
		public decimal ViewBoxMaxHeight
		{
			get
			{
				// Example: with scale 0.75 and MarkerHeight 240 the canvas may grow to 180; with
				// "Fit" (0) the fixed 300 is used whatever the marker height.
				return ViewBoxScale == 0 ? DefaultViewBoxMaxHeight : MarkerHeight * ViewBoxScale;
			}
		}

		/// <summary>
		/// Получить максимальную ширину холста
		/// </summary>
		public decimal ViewBoxMaxWidth
		{
			get
			{
				return ViewBoxScale == 0 ? DefaultViewBoxMaxWidth : MarkerWidth * ViewBoxScale;
			}
		}

		/// <summary>
		/// Builds one view model per component with non-zero row and column span, sized from its
		/// grid cell. Components fed by a variable or by fixed text are shown disabled, since their
		/// value does not come from imported columns.
		/// </summary>
		private IEnumerable<IGridMarkerSettingsViewModel> CreateEditableSettings(IEnumerable<IEditableGridComponentSettings> component, IGridReliantSettingsContext context)
		{
			var dimension = _markerGridDimension as IDoubleSideMarkerGridDimension;
			var result = new List<IGridMarkerSettingsViewModel>();
			foreach (var editable in component.Where(e => e.ColSpan > 0 && e.RowSpan > 0))
			{
				var size = (editable.Area == MarkerArea.Back && dimension != null ? dimension.BackSide : _markerGridDimension).CellsDimension[editable.Row][editable.Col];
				var viewModel = _markerSettingsViewModelFactory.CreateWithGridFor(editable.Id.ToString(), string.Empty, _markerSettingsViewModelFactory.CreateTextSettingsValue(string.Empty), size, editable is IBarcodeSettings);

				// Matches either data source shape through property patterns; a component that is
				// not an IComponentDataSourceSettings stays enabled.
				if (editable is IComponentDataSourceSettings { DataSource: IComponentVariableDataSource } or IComponentDataSourceSettings { DataSource: IComponentTextDataSource { IsFixed: true } })
				{
					viewModel.IsEnabled = false;
				}

				if (editable.Area == MarkerArea.Back)
				{
					viewModel.Top += MarkerHeight;
				}

				result.Add(viewModel);
			}

			if (context == null)
			{
				return result;
			}

			var textBoxes = context.TextBoxes;

			// Saved text-box contexts are paired with the filtered components by index, so
			// context.TextBoxes must list them in the same order and have at least as many entries
			// as result.
			for (int i = 0; i < result.Count; i++)
			{
				AddValueToSettings(result[i], textBoxes[i]);
			}

			return result;
		}

		/// <summary>
		/// Produces ten general settings in a fixed order: count, marker length, font family, font
		/// size, alignment, bold, italic, underline, cut option and orientation. Saved contexts are
		/// restored by this position, so inserting or reordering entries shifts which saved value
		/// lands on which setting.
		/// </summary>
		private IEnumerable<IMarkerSettingsViewModel> AddInitSettings(IFrameSettings settings, IGridReliantSettingsContext context)
		{
			var dataImportSettings = new List<IMarkerSettingsViewModel>();
			var fontsList = FontSettings.GetFontNamesList().ToDictionary(e => e, e => e);
			fontsList.Add(Resources.DataImportFromTemplateValueLabel, cutSettingFromTemplate);
			// Font sizes are formatted with the current culture for both label and value, so the
			// stored value follows the user's number format.
			var fontSizesList = FontSettings.FontSizes.ToDictionary(e => e.ToString(CultureInfo.CurrentCulture), e => e.ToString(CultureInfo.CurrentCulture));
			// The "auto" size option is stored as bool.FalseString, alongside the numeric sizes
			// and the template choice.
			fontSizesList.Add(Resources.RibbonLabelMarkerLengthAuto,bool.FalseString);
			fontSizesList.Add(Resources.DataImportFromTemplateValueLabel,cutSettingFromTemplate);
			dataImportSettings.Add(_markerSettingsViewModelFactory.CreateFor(Resources.DataImportCountSettingsLabel,
				Resources.DataImportCountSettingsDescription,
				_markerSettingsViewModelFactory.CreateTextSettingsValue(bool.TrueString)));

			var markerLengthViewModel = _markerSettingsViewModelFactory.CreateFor(Resources.DataImportMarkerLengthSettingsLabel,
				Resources.DataImportMarkerLengthSettingsDescription,
				_markerSettingsViewModelFactory.CreateTextSettingsValue(settings.Width.ToString(CultureInfo.CurrentCulture)));
			markerLengthViewModel.IsEnabled = ContinousMedia;

			dataImportSettings.Add(markerLengthViewModel);
			dataImportSettings.Add(_markerSettingsViewModelFactory.CreateFor(Resources.DataImportFontFamilyNameSettingsLabel,
								   Resources.DataImportFontFamilyNameSettingsDescription,
								   _markerSettingsViewModelFactory.CreateComboSettingsValue(cutSettingFromTemplate, fontsList)));
			dataImportSettings.Add(_markerSettingsViewModelFactory.CreateFor(Resources.DataImportFontSizeSettingsLabel,
								   Resources.DataImportFontSizeSettingsDescription,
								   _markerSettingsViewModelFactory.CreateComboSettingsValue(cutSettingFromTemplate, fontSizesList)));
			dataImportSettings.Add(_markerSettingsViewModelFactory.CreateFor(Resources.DataImportAlignmentSettingsLabel,
								   Resources.DataImportAlignmentSettingsDescription,
								   _markerSettingsViewModelFactory.CreateComboSettingsValue(cutSettingFromTemplate, _alignmentDictionary)));
			dataImportSettings.Add(_markerSettingsViewModelFactory.CreateFor(Resources.DataImportBoldSettingsLabel,
								   Resources.DataImportBoldSettingsDescription,
								   _markerSettingsViewModelFactory.CreateComboSettingsValue(cutSettingFromTemplate, _isCheckedDictionary)));
			dataImportSettings.Add(_markerSettingsViewModelFactory.CreateFor(Resources.DataImportItalicSettingsLabel,
								   Resources.DataImportItalicSettingsDescription,
								   _markerSettingsViewModelFactory.CreateComboSettingsValue(cutSettingFromTemplate, _isCheckedDictionary)));
			dataImportSettings.Add(_markerSettingsViewModelFactory.CreateFor(Resources.DataImportUnderlineSettingsLabel,
								   Resources.DataImportUnderlineSettingsDescription,
								   _markerSettingsViewModelFactory.CreateComboSettingsValue(cutSettingFromTemplate, _isCheckedDictionary)));

			var cutOptionModel = _markerSettingsViewModelFactory.CreateFor(Resources.DataImportCutOptionSettingsLabel,
								   Resources.DataImportCutOptionSettingsDescription,
								   _markerSettingsViewModelFactory.CreateComboSettingsValue(cutSettingFromTemplate, _cutOptionDictionary));
			cutOptionModel.IsEnabled = ContinousMedia;
			dataImportSettings.Add(cutOptionModel);

			dataImportSettings.Add(_markerSettingsViewModelFactory.CreateFor(Resources.DataImportOrientation,
								   Resources.DataImportOrientationDescription,
								   _markerSettingsViewModelFactory.CreateComboSettingsValue(cutSettingFromTemplate, _orientationDictionary)));
			if (context == null)
			{
				return dataImportSettings;
			}

			var textSettingsList = context.Settings;
			// context.Settings must have an entry for each of the ten settings, in the same order
			// as they were added above.
			for (var setting = 0; setting < dataImportSettings.Count; setting++)
			{
				AddValueToSettings(dataImportSettings[setting], textSettingsList[setting]);
			}

			return dataImportSettings;
		}

		/// <summary>
		/// Applies one saved context: a null context keeps the defaults. A column is bound only for
		/// non-constant values with an index inside the current column list, and ConstValue is
		/// written to the value in every non-null case, even when a column was bound.
		/// </summary>
		private void AddValueToSettings(IMarkerSettingsViewModel dataImportSetting, SettingsContext context)
		{
			var currentSetting = dataImportSetting;
			if (context == null)
			{
				return;
			}
			if (!context.IsConstValue && context.ColumnIndex >= 0 && context.ColumnIndex < _columns.Columns.Count)
			{
				// The as-cast leaves SelectedColumn null when the column at that index is not an
				// IRadColumnViewModel.
				currentSetting.SelectedColumn = _columns.Columns[context.ColumnIndex] as IRadColumnViewModel;
			}

			currentSetting.Value.Value = context.ConstValue;
		}

		#region IDataTemplateNameProvider

		public string DataTemplateName
		{
			// Returns the class name as a string, so renaming the class changes this value.
			get { return nameof(GridReliantSettingsAreaViewModel); }
		}

		#endregion

		/// <summary>
		/// Runs the validation service against this view model first, then flattens the
		/// ValidationErrors of the editable components followed by the general settings into one
		/// list.
		/// </summary>
		public IList<string> Validate(IList<IDataRow> rows)
		{
			_mkValidationService.Validate(rows, this);
			var allSettings = new List<IMarkerSettingsViewModel>(EditableComponents);
			allSettings.AddRange(Settings);

			return allSettings.SelectMany(e => e.ValidationErrors).ToList();
		}

		#endregion IISettingsArea Members

		/// <summary>
		/// Коллекция текущих настроек печати
		/// </summary>
		public ObservableCollection<IMarkerSettingsViewModel> Settings { get; }

		public ObservableCollection<IGridMarkerSettingsViewModel> EditableComponents { get; }

		public ObservableCollection<IMarkerCanvasImageViewModel> Images { get; }

		public bool IsDoubleHeader { get; private set; }

		public StructDelegateCommand<int> SideChangedCommand { get; }

		/// <summary>
		/// Uses IList.IndexOf, so a column not present in the current list yields -1.
		/// </summary>
		public int GetColumnIndex(IRadColumnViewModel columnViewModel)
		{
			return _columns.Columns.IndexOf(columnViewModel);
		}
	}
}
