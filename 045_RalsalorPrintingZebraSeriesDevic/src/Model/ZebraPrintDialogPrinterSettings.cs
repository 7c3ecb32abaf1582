/*
 * Holds the Zebra print-dialog settings for one device and media pair and tracks whether the user
 * has changed them. The public Init must run first: it records the ids, builds the shift tooltip,
 * loads stored values through the print settings service and syncs the three combo selections to
 * those values. Each tracked setter then marks the state dirty and re-evaluates the reset command.
 * Finish writes the settings back only when something changed, and the reset command restores the
 * defaults through the service and then repeats the load.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Common.Models;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.GridReliant.Thermo.ViewModels;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.ViewModel;
using Ralsalor.Printing.ZebraSeriesDevices.Services;
using IPrintSettingsService = Ralsalor.Printing.Services.IPrintSettingsService;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model {
	public class ZebraPrintDialogPrinterSettings : BindableBase, IZebraPrintDialogPrinterSettings {
		private readonly IPrintSettingsService _printSettingsService;
		private readonly IMarkerShiftTooltipFactory _markerShiftTooltipFactory;
		private decimal _autoSize;
		private int _printModeValue;
		private int _darknessLevel;
		private int _printSpeed;
		private decimal _labelHomeY;
		private decimal _labelHomeX;
		private bool _mirror;
		private decimal _labelTop;
		private int _backFeedValue;
		private decimal _tearOffPosition;
		private ComboModel<BackFeed> _selectedBackFeedItem;
		private ComboModel<int> _selectedPrintSpeedItem;
		private ComboModel<PrintMode> _selectedPrintModeItem;
		private IMarkerShiftTooltipViewModel _tooltipViewModel;
		private readonly List<ComboModel<PrintMode>> _printModeItems;
		private readonly List<ComboModel<int>> _printSpeedItems;
		private readonly List<ComboModel<BackFeed>> _backFeedItems;
		/// <summary>
		/// This flag is set by SaveState and cleared by each load, so it means "edited since the
		/// last load". Finish and the reset command both read it.
		/// </summary>
		private bool _anySettingChanged;
		/// <summary>
		/// This is true when the last load could not apply stored settings, which keeps reset
		/// enabled even before any edit.
		/// </summary>
		private bool _tryingToResetSettings;
		private int _deviceId;
		private int _mediaId;
		private readonly DelegateCommand _resetToDefaultCommand;
		private IResolution _resolution;

		public IMarkerShiftTooltipViewModel TooltipViewModel { get => _tooltipViewModel; private set => _tooltipViewModel = value; }
		public ZebraPrintDialogPrinterSettings(IPrintSettingsService printSettingsService, IEventAggregator eventAggregator, IMarkerShiftTooltipFactory markerShiftTooltipFactory) {
			_printSettingsService = printSettingsService;
			_markerShiftTooltipFactory = markerShiftTooltipFactory;
			// The command's enabled state is only re-evaluated when RaiseCanExecuteChanged is
			// called, which SaveState and OnResetToDefaultClicked do.
			_resetToDefaultCommand = new DelegateCommand(OnResetToDefaultClicked, IsResetToDefaultEnabled);
			// Each entry's Value is matched against BackFeedValue by its int cast during Init, so
			// every stored back-feed value needs exactly one entry here.
			_backFeedItems = new List<ComboModel<BackFeed>> {
				new ComboModel<BackFeed>(Resources.PrintDialogPrinterSettingsBackFeedA, BackFeed.A) { Comment = Resources.PrintDialogPrinterSettingsBackFeedAComment },
				new ComboModel<BackFeed>(Resources.PrintDialogPrinterSettingsBackFeedB, BackFeed.B) { Comment = Resources.PrintDialogPrinterSettingsBackFeedBComment },
				new ComboModel<BackFeed>(Resources.PrintDialogPrinterSettingsBackFeedN, BackFeed.N) { Comment = Resources.PrintDialogPrinterSettingsBackFeedNComment },
				new ComboModel<BackFeed>(Resources.PrintDialogPrinterSettingsBackFeedO, BackFeed.O) { Comment = Resources.PrintDialogPrinterSettingsBackFeedOComment},
				new ComboModel<BackFeed>("10%", BackFeed.Percentage10) { Comment = "" },
				new ComboModel<BackFeed>("20%", BackFeed.Percentage20) { Comment = "" },
				new ComboModel<BackFeed>("30%", BackFeed.Percentage30) { Comment = "" },
				new ComboModel<BackFeed>("40%", BackFeed.Percentage40) { Comment = "" },
				new ComboModel<BackFeed>("50%", BackFeed.Percentage50) { Comment = "" },
				new ComboModel<BackFeed>("60%", BackFeed.Percentage60) { Comment = "" },
				new ComboModel<BackFeed>("70%", BackFeed.Percentage70) { Comment = "" },
				new ComboModel<BackFeed>("80%", BackFeed.Percentage80) { Comment = "" },
				new ComboModel<BackFeed>("90%", BackFeed.Percentage90) { Comment = "" },
			};
			// The values are speeds in inches per second, as the labels show. There is no 7, so a
			// stored PrintSpeed of 7 makes the Single lookup in Init throw.
			_printSpeedItems = new List<ComboModel<int>> {
				new ComboModel<int>("2 in./Sec", 2) { Comment = "2ips"},
				new ComboModel<int>("3 in./Sec", 3) { Comment = "3ips"},
				new ComboModel<int>("4 in./Sec", 4) { Comment = "4ips"},
				new ComboModel<int>("5 in./Sec", 5) { Comment = "5ips"},
				new ComboModel<int>("6 in./Sec", 6) { Comment = "6ips"},
				new ComboModel<int>("8 in./Sec", 8) { Comment = "8ips"},
				new ComboModel<int>("9 in./Sec", 9) { Comment = "9ips"},
				new ComboModel<int>("10 in./Sec", 10) { Comment = "10ips"},
				new ComboModel<int>("11 in./Sec", 11) { Comment = "11ips"},
				new ComboModel<int>("12 in./Sec", 12) { Comment = "12ips"},
			};
			_printModeItems = new List<ComboModel<PrintMode>> {
				new ComboModel<PrintMode>("None", PrintMode.None) { Comment = Resources.PrintDialogPrinterSettingsPrintModeNoneComment},
				new ComboModel<PrintMode>(Resources.PrintDialogPrinterSettingsPrintModeT, PrintMode.T) { Comment = ""},
				new ComboModel<PrintMode>(Resources.PrintDialogPrinterSettingsPrintModeP, PrintMode.P) { Comment = "Peel Off"},
				new ComboModel<PrintMode>(Resources.PrintDialogPrinterSettingsPrintModeR, PrintMode.R) { Comment = "Applicator"},
				new ComboModel<PrintMode>(Resources.PrintDialogPrinterSettingsPrintModeA, PrintMode.A) { Comment = "Applicator"},
				new ComboModel<PrintMode>(Resources.PrintDialogPrinterSettingsPrintModeC, PrintMode.C) { Comment = "Applicator"},
				new ComboModel<PrintMode>(Resources.PrintDialogPrinterSettingsPrintModeD, PrintMode.D) { Comment = ""},
				new ComboModel<PrintMode>(Resources.PrintDialogPrinterSettingsPrintModeF, PrintMode.F) { Comment = ""},
			};
			// GetEvent may return null, in which case no subscription is made. Events with no
			// payload or no device details are ignored, and otherwise Resolution is looked up from
			// the device's dots per millimetre.
			eventAggregator.GetEvent<SelectedDeviceChangedEvent>()?.Subscribe(x => {
				if (x?.DeviceDetails == null) {
					return;
				}
				Resolution = Resolutions.Instance.GetByDpm(x.DeviceDetails.DotsPerMillimeter);
			});
		}

		public List<ComboModel<PrintMode>> PrintModeItems => _printModeItems;

		/// <summary>
		/// Selecting an item pushes its value into PrintModeValue, and that setter's own equality
		/// check decides whether the state is marked changed.
		/// </summary>
		public ComboModel<PrintMode> SelectedPrintModeItem {
			get => _selectedPrintModeItem;
			set {
				if (Equals(value, _selectedPrintModeItem)) {
					return;
				}
				_selectedPrintModeItem = value;
				PrintModeValue = (int)_selectedPrintModeItem.Value;
				RaisePropertyChanged();
			}
		}

		public List<ComboModel<int>> PrintSpeedItems => _printSpeedItems;

		public ComboModel<int> SelectedPrintSpeedItem {
			get => _selectedPrintSpeedItem;
			set {
				if (Equals(value, _selectedPrintSpeedItem)) {
					return;
				}
				_selectedPrintSpeedItem = value;
				PrintSpeed = _selectedPrintSpeedItem.Value;
				RaisePropertyChanged();
			}
		}

		public List<ComboModel<BackFeed>> BackFeedItems => _backFeedItems;

		public ComboModel<BackFeed> SelectedBackFeedItem {
			get => _selectedBackFeedItem;
			set {
				if (Equals(value, _selectedBackFeedItem)) {
					return;
				}
				_selectedBackFeedItem = value;
				BackFeedValue = (int)_selectedBackFeedItem.Value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// The defaults are written first, so the Init that follows reloads them, and the command
		/// is then re-evaluated against the cleared change flag.
		/// </summary>
		private void OnResetToDefaultClicked() {
			_printSettingsService.ResetToDefault(_deviceId, _mediaId);
			Init();
			_resetToDefaultCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Reset is enabled after any tracked edit, or when stored settings could not be applied.
		/// </summary>
		private bool IsResetToDefaultEnabled() {
			return _anySettingChanged || _tryingToResetSettings;
		}

		public DelegateCommand ResetToDefault {
			get {
				return _resetToDefaultCommand;
			}
		}

		public string DataTemplateName => "ZebraPrintSettingsListView";

		/// <summary>
		/// This value is constant: every instance reports a tear-off warning.
		/// </summary>
		public bool TearOffWarning => true;

		/// <summary>
		/// The setter raises no change notification; the value is set from the device-changed
		/// subscription.
		/// </summary>
		public IResolution Resolution {
			get {
				return _resolution;
			}
			set {
				_resolution = value;
			}
		}

		public decimal TearOffPosition {
			get => _tearOffPosition;
			set {
				if (value == _tearOffPosition) {
					return;
				}
				_tearOffPosition = value;
				RaisePropertyChanged();
				SaveState();
			}
		}

		public int BackFeedValue {
			get => _backFeedValue;
			set {
				if (value == _backFeedValue) {
					return;
				}
				_backFeedValue = value;
				RaisePropertyChanged();
				SaveState();
			}
		}

		public decimal LabelTop {
			get => _labelTop;
			set {
				if (value == _labelTop) {
					return;
				}
				_labelTop = value;
				RaisePropertyChanged();
				SaveState();
			}
		}

		/// <summary>
		/// Mirror does not call SaveState, so changing it alone neither enables reset nor causes
		/// Finish to save.
		/// </summary>
		public bool Mirror {
			get => _mirror;
			set {
				if (value == _mirror) {
					return;
				}
				_mirror = value;
				RaisePropertyChanged();
			}
		}

		public decimal LabelHomeX {
			get => _labelHomeX;
			set {
				if (value == _labelHomeX) {
					return;
				}
				_labelHomeX = value;
				RaisePropertyChanged();
				SaveState();
			}
		}

		public decimal LabelHomeY {
			get => _labelHomeY;
			set {
				if (value == _labelHomeY) {
					return;
				}
				_labelHomeY = value;
				RaisePropertyChanged();
				SaveState();
			}
		}

		public int PrintSpeed {
			get => _printSpeed;
			set {
				if (value == _printSpeed) {
					return;
				}
				_printSpeed = value;
				RaisePropertyChanged();
				SaveState();
			}
		}

		public int DarknessLevel {
			get => _darknessLevel;
			set {
				if (value == _darknessLevel) {
					return;
				}
				_darknessLevel = value;
				RaisePropertyChanged();
				SaveState();
			}
		}

		public int PrintModeValue {
			get => _printModeValue;
			set {
				if (value == _printModeValue) {
					return;
				}
				_printModeValue = value;
				RaisePropertyChanged();
				SaveState();
			}
		}

		/// <summary>
		/// Like Mirror, AutoSize changes do not mark the settings as changed.
		/// </summary>
		public decimal AutoSize {
			get {
				return _autoSize;
			}
			set {
				if (value == _autoSize) {
					return;
				}
				_autoSize = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// mediaDimension must not be null, because its Id and the tooltip factory both read it.
		/// The ids stored here are the ones used by the private Init and by the reset command.
		/// </summary>
		public void Init(int deviceId, IMediaDimension mediaDimension) {
			_deviceId = deviceId;
			_mediaId = mediaDimension.Id;
			TooltipViewModel = _markerShiftTooltipFactory.CreateViewModel(mediaDimension);
			Init();
		}

		/// <summary>
		/// This saves to the ids passed in here rather than the ones stored by Init. When nothing
		/// tracked has changed, it writes nothing.
		/// </summary>
		public void Finish(int deviceId, int mediaDimensionId) {
			if (_anySettingChanged) {
				_printSettingsService.SaveSettingsFrom(this, deviceId, mediaDimensionId);
			}
		}

		/// <summary>
		/// This marks the state dirty and notifies the reset button. Every tracked setter calls it
		/// after a real value change.
		/// </summary>
		private void SaveState() {
			_anySettingChanged = true;
			ResetToDefault.RaiseCanExecuteChanged();
		}

		private void Init() {
			// Any setter calls made while stored values are applied run SaveState, which is why
			// the change flag is cleared only after this step.
			_tryingToResetSettings = !_printSettingsService.ApplyStoredSettingsTo(this, _deviceId, _mediaId);
			_anySettingChanged = false;
			// Single throws if the current value matches no entry or more than one. Because each
			// selected item carries the same value the property already holds, the value setters
			// return early, and the settings stay unchanged after loading.
			SelectedBackFeedItem = BackFeedItems.Single(x => (int)x.Value == BackFeedValue);
			SelectedPrintModeItem = PrintModeItems.Single(x => (int)x.Value == PrintModeValue);
			SelectedPrintSpeedItem = PrintSpeedItems.Single(x => x.Value == PrintSpeed);
		}
	}
}
