/*
 * View model for the MK print dialog's settings for one device and media size. Init records the
 * device and media ids, shows either the double-head or the single-head fields, builds the
 * marker-shift tooltip and loads stored values through the print settings service. Edits to the
 * numeric settings mark the model as changed and refresh the reset command. Finish saves through
 * the same service only when something changed, and a device-change subscription keeps Resolution
 * in step with the selected MK device.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Model
{
	using System.Windows;
	using Common.Models;
	using CLSCompliantAttribute = System.CLSCompliantAttribute;
	using Ralsalor.Core.Events;
	using Ralsalor.Core.Printing;
	using Ralsalor.Database.Core.Printing;
	using Ralsalor.Printing.Services;

	using Core;
	using Core.Models;
	using Prism.Commands;
	using Prism.Events;
	using Prism.Mvvm;
	using Ralsalor.Domain.Entities.AppSettings;
	using Services;
	using Ralsalor.Printing.GridReliant.Thermo.ViewModels;

	[CLSCompliant(false)]
	public class MkPrintDialogPrinterSettings :
		BindableBase, IMkPrintDialogPrinterSettings
	{
		private bool _cutCompensation;
		private decimal _contentStartHorizontalDelta;
		private decimal _contentStartVerticalDelta;
		private decimal _contentStartVerticalDeltaOnFrontSide;
		private int _printSpeed;
		private int _heatValue;
		private int _cutDepth;
		private readonly IEventAggregator _eventAggregator;
		private readonly IPrintSettingsService _printSettingsService;
		private readonly IMarkerShiftTooltipFactory _markerShiftTooltipFactory;
		private bool _rotateBackSide;
		private decimal _printLengthAdjustment;
		private Visibility _singleHeadPropertiesVisibility;
		private Visibility _doubleHeadPropertiesVisibility;
		private IMarkerShiftTooltipViewModel _tooltipViewModel;
		/// <summary>
		/// Set by the numeric setters and cleared after each load from the service; gates both
		/// saving in Finish and the reset command.
		/// </summary>
		private bool IsSettingsChanged { get; set; }
		/// <summary>
		/// Holds the negation of ApplyStoredSettingsTo's result, so a false result keeps reset
		/// enabled even without edits.
		/// </summary>
		private bool IsResetAvailable { get; set; }
		private int DeviceId { get; set; }
		private int MediaDimensionId { get; set; }
		private readonly DelegateCommand _resetToDefault;
		public string DataTemplateName =>Strings.MkPrintDialogSettings;
		public DelegateCommand ResetToDefault => _resetToDefault;
		public decimal AutoSize { get; set; }
		public IMarkerShiftTooltipViewModel TooltipViewModel
		{
			get
			{
				return _tooltipViewModel;
			}
			private set
			{
				_tooltipViewModel = value;
				RaisePropertyChanged(nameof(TooltipViewModel));
			}
		}

		public MkPrintDialogPrinterSettings(IEventAggregator eventAggregator,
			IPrintSettingsService printSettingsService,
			IMarkerShiftTooltipFactory markerShiftTooltipFactory)
		{
			_eventAggregator = eventAggregator;
			_printSettingsService = printSettingsService;
			_markerShiftTooltipFactory = markerShiftTooltipFactory;
			_resetToDefault = new DelegateCommand(OnResetToDefaultExecuted, OnResetToDefaultCanExecute);

			// The null-conditional means no subscription is made if the aggregator returns no
			// event; a null payload or non-MK device details leave Resolution unchanged.
			eventAggregator.GetEvent<SelectedDeviceChangedEvent>()?.Subscribe(x =>
			{
				// Обновляем параметр в том случае, если текущий активный принтер - MK-200
				// иначе MK-200 может использовать неправильный Resolution, если локальные настройки отсутствуют
				if (x?.DeviceDetails is IMkDeviceDetails details)
				{
					// Resolution is picked by the device's dots-per-millimetre value.
					Resolution = Resolutions.Instance.GetByDpm(x.DeviceDetails.DotsPerMillimeter);
				}
			});
		}

		/// <summary>
		/// Resets stored values in the service, reloads them into this model, then makes the
		/// command re-query CanExecute, since the reload changed both flags.
		/// </summary>
		private void OnResetToDefaultExecuted()
		{
			_printSettingsService.ResetToDefault(DeviceId, MediaDimensionId);
			InitializeFromService();

			_resetToDefault.RaiseCanExecuteChanged();
		}

		private bool OnResetToDefaultCanExecute()
		{
			return IsSettingsChanged || IsResetAvailable;
		}

		/// <summary>
		/// The reset command and InitializeFromService use the ids stored here, so calling either
		/// before Init uses zero ids. Device Mk10Dh shows only the double-head fields; every other
		/// id shows only the single-head fields.
		/// </summary>
		public void Init(int deviceId, IMediaDimension mediaDimension)
		{
			DeviceId = deviceId;
			MediaDimensionId = mediaDimension.Id;

			DoubleHeadPropertiesVisibility =
				(deviceId == PrintersCodes.Mk10Dh) ? Visibility.Visible : Visibility.Collapsed;

			SingleHeadPropertiesVisibility =
				(deviceId == PrintersCodes.Mk10Dh) ? Visibility.Collapsed : Visibility.Visible;

			TooltipViewModel = _markerShiftTooltipFactory.CreateViewModel(mediaDimension);

			InitializeFromService();
		}

		private void InitializeFromService()
		{
			// The service receives this instance; any setter it calls would set IsSettingsChanged,
			// so the flag is cleared afterwards to count only later edits.
			IsResetAvailable = !_printSettingsService.ApplyStoredSettingsTo(
				this, DeviceId, MediaDimensionId);
			IsSettingsChanged = false;
		}

		/// <summary>
		/// Saves with the ids passed here rather than those stored by Init; with no recorded edits
		/// nothing is written.
		/// </summary>
		public void Finish(int deviceId, int mediaDimensionId)
		{
			if (IsSettingsChanged)
			{
				_printSettingsService.SaveSettingsFrom(this, deviceId, mediaDimensionId);
			}
		}

		public bool CutCompensation
		{
			get
			{
				return _cutCompensation;
			}
			// Unlike the numeric settings, this setter does not mark the model as changed, so
			// toggling it alone is not saved by Finish.
			set
			{
				if (value == _cutCompensation)
				{
					return;
				}
				_cutCompensation = value;
				RaisePropertyChanged(nameof(CutCompensation));
			}
		}

		public bool RotateBackSide
		{
			get
			{
				return _rotateBackSide;
			}
			// Publishes PrintSettingsChangedEvent with true instead of marking the model as
			// changed, so this toggle alone neither enables reset nor triggers a save.
			set
			{
				if (value == _rotateBackSide)
				{
					return;
				}
				_rotateBackSide = value;

				_eventAggregator.GetEvent<PrintSettingsChangedEvent>().Publish(true);
				RaisePropertyChanged(nameof(RotateBackSide));
			}
		}

		public Visibility DoubleHeadPropertiesVisibility
		{
			get
			{
				return _doubleHeadPropertiesVisibility;
			}
			private set
			{
				SetProperty(ref _doubleHeadPropertiesVisibility, value, nameof(DoubleHeadPropertiesVisibility));
			}
		}

		public Visibility SingleHeadPropertiesVisibility
		{
			get
			{
				return _singleHeadPropertiesVisibility;
			}
			private set
			{
				SetProperty(ref _singleHeadPropertiesVisibility, value, nameof(SingleHeadPropertiesVisibility));
			}
		}

		public decimal ContentStartHorizontalDelta
		{
			get
			{
				return _contentStartHorizontalDelta;
			}
			set
			{
				// Equal values return early, so reassigning the same value neither marks the
				// settings changed nor raises notifications; the other setters use the same guard.
				if (value == _contentStartHorizontalDelta)
				{
					return;
				}
				_contentStartHorizontalDelta = value;

				OnSettingValueChanged();
				RaisePropertyChanged(nameof(ContentStartHorizontalDelta));
			}
		}

		public decimal ContentStartVerticalDeltaOnFrontSide
		{
			get
			{
				return _contentStartVerticalDeltaOnFrontSide;
			}
			set
			{
				if (value == _contentStartVerticalDeltaOnFrontSide)
				{
					return;
				}
				_contentStartVerticalDeltaOnFrontSide = value;

				OnSettingValueChanged();
				RaisePropertyChanged(nameof(ContentStartVerticalDeltaOnFrontSide));
			}
		}

		/// <summary>
		/// Shared by every numeric setter: flags unsaved edits and lets the reset command
		/// re-evaluate its enabled state.
		/// </summary>
		private void OnSettingValueChanged()
		{
			IsSettingsChanged = true;
			_resetToDefault.RaiseCanExecuteChanged();
		}

		public decimal ContentStartVerticalDelta
		{
			get
			{
				return _contentStartVerticalDelta;
			}
			set
			{
				if (value == _contentStartVerticalDelta)
				{
					return;
				}
				_contentStartVerticalDelta = value;

				OnSettingValueChanged();
				RaisePropertyChanged(nameof(ContentStartVerticalDelta));
			}
		}

		public int PrintSpeed
		{
			get
			{
				return _printSpeed;
			}
			set
			{
				if (value == _printSpeed)
				{
					return;
				}
				_printSpeed = value;

				OnSettingValueChanged();
				RaisePropertyChanged(nameof(PrintSpeed));
			}
		}

		public int HeatValue
		{
			get
			{
				return _heatValue;
			}
			set
			{
				if (value == _heatValue)
				{
					return;
				}
				_heatValue = value;

				OnSettingValueChanged();
				RaisePropertyChanged(nameof(HeatValue));
			}
		}

		public int CutDepth
		{
			get
			{
				return _cutDepth;
			}
			set
			{
				if (value == _cutDepth)
				{
					return;
				}
				_cutDepth = value;

				OnSettingValueChanged();
				RaisePropertyChanged(nameof(CutDepth));
			}
		}

		public decimal PrintLengthAdjustment
		{
			get
			{
				return _printLengthAdjustment;
			}
			set
			{
				if(value == _printLengthAdjustment)
				{
					return;
				}
				_printLengthAdjustment = value;

				OnSettingValueChanged();
				RaisePropertyChanged(nameof(PrintLengthAdjustment));
			}
		}

		public bool TearOffWarning => true;
		/// <summary>
		/// A plain auto-property without change notification; the device-change subscription
		/// assigns it.
		/// </summary>
		public IResolution Resolution { get; set; }
	}
}
