/*
 * Holds the printer settings shown in a print dialog: speed, density, the folder and file name
 * used for saving on the printer, and the memory usage of the selected device. Init records the
 * device and media dimension ids and loads stored values through IPrintSettingsService. Finish
 * writes the values back only after MarkIsDirty, and the reset command restores the service
 * defaults and reloads. A SelectedDeviceChangedEvent subscription resizes the folder list and
 * updates the memory info, and the IDataErrorInfo indexer validates FileName and publishes each
 * outcome as an event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Common.Models;
using Ralsalor.Core.Events;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.Properties;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.ViewModel
{
    /// <summary>
    /// Derived classes provide DataTemplateName and may override Init, ReloadSettings,
    /// UpdateSettingsOnDeviceChange and the two length adjustment properties. The service receives
    /// this object itself when it loads and saves settings.
    /// </summary>
    public abstract class PrintDialogPrinterSettingsViewModel : BindableBase,
        IPrintDialogPrinterSettingsViewModel, ITSeriesStorablePrinterSettings, IDataErrorInfo
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IPrintSettingsService _printSettingsService;
        /// <summary>
        /// Taken only by DeviceChanged, so device updates that arrive on different threads run one
        /// at a time.
        /// </summary>
        private readonly object _synchronizationObject;

        private bool _isDirty;
        /// <summary>
        /// True when the last ApplyStoredSettingsTo returned false; together with _isDirty it keeps
        /// the reset command enabled.
        /// </summary>
        private bool _isReseted;

        private Visibility _memoryInfoVisibility = Visibility.Collapsed;

        private int _deviceId;
        private int _mediaDimensionId;

        private readonly DelegateCommand _resetToDefaultCommand;


        protected PrintDialogPrinterSettingsViewModel(IEventAggregator eventAggregator,
            IPrintSettingsService printSettingsService)
        {
            _eventAggregator = eventAggregator;
            _printSettingsService = printSettingsService;

            // CanExecute is re-evaluated only when RaiseCanExecuteChanged is called, which
            // MarkIsDirty and OnResetToDefault do after changing the flags.
            _resetToDefaultCommand = new DelegateCommand(OnResetToDefault, () => CanResetToDefault);
            // Defaults are density 3, speed 1 (the Medium entry below) and folder 1.
            PrintDensity = PrintDensityDefaultValue;
            PrintSpeed = PrintSpeedDefaultValue;
            FolderName = FolderNameDefaultValue;
            Resolution = Resolutions.Instance.GetByDpm(12m);

            _printDensities = new List<int> { 1, 2, 3, 4, 5 };

            // PrintSpeed stores the combo value 0, 1 or 2; the label text comes from resources.
            _printSpeeds = new List<ComboModel<int>>
            {
                new ComboModel<int>(Resources.PrintDialogPrinterSettingsPrintSpeedLow, 0),
                new ComboModel<int>(Resources.PrintDialogPrinterSettingsPrintSpeedMedium, 1),
                new ComboModel<int>(Resources.PrintDialogPrinterSettingsPrintSpeedHigh, 2)
            };

            // Created before the subscription below, because DeviceChanged locks on it.
            _synchronizationObject = new object();
            _folderNames = new ObservableCollection<ComboModel<int>>();
            // Starts with three folders, the count used for every device except code 26.
            LoadFolderNames(3);

            // The null-conditional skips subscribing when no event is returned; with Prism
            // defaults, the handler runs on the publisher's thread.
            _eventAggregator.GetEvent<SelectedDeviceChangedEvent>()?
                .Subscribe(DeviceChanged);
        }

        private void DeviceChanged(IDeviceViewModel deviceViewModel)
        {
            lock (_synchronizationObject)
            {
                // Example: a device with code 26 gets 10 folders and, if its details carry memory
                // space, a visible usage figure. Any other device, or null, gets 3 folders and
                // hidden memory info.
                var folderNamesCount = 3;
                // Hidden first so that a device without memory details never shows the previous
                // device's figure; MemoryUsedPercent itself keeps its old value.
                MemoryInfoVisibility = Visibility.Collapsed;
                if (deviceViewModel != null &&
                    deviceViewModel.DeviceCode == 26)
                {
                    folderNamesCount = 10;

                    if(deviceViewModel.DeviceDetails is IRalsalorDeviceDetails printerDetails &&
                        printerDetails.MemorySpace != null)
                    {
                        MemoryInfoVisibility = Visibility.Visible;

                        // The used share is floored: a limit of 1000 and 245 free give 755 * 100.0
                        // / 1000 = 75.5, shown as 75.
                        MemoryUsedPercent = (int)Math.Floor(
                            (printerDetails.MemorySpace.StorageLimit - printerDetails.MemorySpace.StorageFree) * 100.0 /
                            printerDetails.MemorySpace.StorageLimit);
                    }
                }

                // The derived hook runs inside the lock and before the folder list is resized.
                UpdateSettingsOnDeviceChange(deviceViewModel);
                FolderNamesChange(folderNamesCount);
            }
        }

        private void FolderNamesChange(int folderNamesCount)
        {
            // An unchanged count leaves the list, the selection and the notifications untouched.
            if (FolderNames.Count == folderNamesCount)
            {
                return;
            }

            // A selection beyond the new count falls back to folder 1, for example folder 7 when
            // going from 10 folders to 3.
            if (FolderName > folderNamesCount)
            {
                FolderName = FolderNameDefaultValue;
            }

            LoadFolderNames(folderNamesCount);
        }

        protected virtual void UpdateSettingsOnDeviceChange(IDeviceViewModel deviceViewModel)
        {
        }

        public Visibility MemoryInfoVisibility
        {
            get => _memoryInfoVisibility;
            private set
            {
                _memoryInfoVisibility = value;
                RaisePropertyChanged(nameof(MemoryInfoVisibility));
            }
        }

        public int MemoryUsedPercent
        {
            get => _memoryUsedPercent;
            private set => SetProperty(ref _memoryUsedPercent, value);
        }

        /// <summary>
        /// Rebuilds entries 1 to n whose text and value match; D1 sets only a minimum width, so 10
        /// shows as "10". Raising FolderName afterwards lets a bound selector find the current
        /// value among the new items.
        /// </summary>
        private void LoadFolderNames(int ralsalorProgramsAmount)
        {
            FolderNames.Clear();

            for (var i = 0; i < ralsalorProgramsAmount; i++)
            {
                FolderNames.Add(new ComboModel<int>(string.Format(
                        CultureInfo.InvariantCulture, @"{0:D1}", i + 1), i + 1));
            }

            RaisePropertyChanged(nameof(FolderName));
        }

        public DelegateCommand ResetToDefault => _resetToDefaultCommand;

        public IList<int> PrintDensities => _printDensities;

        public IList<ComboModel<int>> PrintSpeeds => _printSpeeds;

        public ObservableCollection<ComboModel<int>> FolderNames => _folderNames;

        public int PrintSpeed
        {
            get => _printSpeed;
            set
            {
                if (value == _printSpeed)
                {
                    return;
                }

                _printSpeed = value;
                RaisePropertyChanged(nameof(PrintSpeed));
            }
        }

        public int PrintDensity
        {
            get => _printDensity;
            set
            {
                if (value == _printDensity)
                {
                    return;
                }

                _printDensity = value;
                RaisePropertyChanged(nameof(PrintDensity));
            }
        }

        public virtual decimal PrintLengthAdjustment { get; set; }

        public virtual int? LengthAdjustmentMode { get; set; }

        public string FileName
        {
            get => _fileName;
            set
            {
                if (value == _fileName)
                {
                    return;
                }

                _fileName = value;
                RaisePropertyChanged(nameof(FileName));
            }
        }

        public int FolderName
        {
            get => _folderName;
            set
            {
                if (value == _folderName)
                {
                    return;
                }

                _folderName = value;
                RaisePropertyChanged(nameof(FolderName));
            }
        }

        public bool OverridePrinterSettings
        {
            get => _overridePrinterSettings;
            set
            {
                if (value == _overridePrinterSettings)
                {
                    return;
                }

                _overridePrinterSettings = value;
                RaisePropertyChanged(nameof(OverridePrinterSettings));
            }
        }

        public bool SaveOnPrinter
        {
            get => _saveOnPrinter;
            set
            {
                if (value == _saveOnPrinter)
                {
                    return;
                }

                _saveOnPrinter = value;
                RaisePropertyChanged(nameof(SaveOnPrinter));
                RaisePropertyChanged(nameof(SaveOnPrinterVisibility));
                RaisePropertyChanged(nameof(PrinterSettingsVisibility));
            }
        }

        /// <summary>
        /// Both visibilities depend on SaveOnPrinter, whose setter raises their change notifications.
        /// </summary>
        public Visibility SaveOnPrinterVisibility => SaveOnPrinter
            ? Visibility.Visible
            : Visibility.Collapsed;

        public Visibility PrinterSettingsVisibility => SaveOnPrinter
            ? Visibility.Collapsed
            : Visibility.Visible;

        /// <summary>
        /// Only FileName can fail. Every lookup publishes whether the requested property is valid,
        /// so subscribers see the result of the latest lookup, and lookups for other properties
        /// publish true.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var result = columnName == nameof(FileName) ? ValidateFileName() : string.Empty;

                _eventAggregator.GetEvent<PrintDialogPrinterSettingsValidationInfoEvent>().Publish(
                    string.IsNullOrEmpty(result));

                return result;
            }
        }

        /// <summary>
        /// Checked only while SaveOnPrinter is on. An empty name fails, and so does any character
        /// outside 0x20 to 0x7E, the printable ASCII range, so "LABEL_1" passes and "Etikett ä"
        /// fails.
        /// </summary>
        private string ValidateFileName()
        {
            if (SaveOnPrinter == false)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(FileName))
            {
                return Resources.PrinterSettingsValidationEmptyFileName;
            }

            return FileName.ToCharArray().Any(x => x < 0x20 || x > 0x7e) ? Resources.PrinterSettingsValidationUnsuportedCharacters : string.Empty;
        }

        /// <summary>
        /// No object-level error; everything is reported per property through the indexer.
        /// </summary>
        public string Error => null;

        public bool TearOffWarning => false;

        public IResolution Resolution { get; set; }

        public abstract string DataTemplateName { get; }

        /// <summary>
        /// Keeps the ids for the reset command and loads stored settings; a null mediaDimension
        /// throws when its Id is read.
        /// </summary>
        public virtual void Init(int deviceId, IMediaDimension mediaDimension)
        {
            _deviceId = deviceId;
            _mediaDimensionId = mediaDimension.Id;
            ReloadSettings();
        }

        /// <summary>
        /// Saves under the ids passed here, which need not match those given to Init, and only if
        /// MarkIsDirty ran since the last reload.
        /// </summary>
        public void Finish(int deviceId, int mediaDimensionId)
        {
            if (_isDirty)
            {
                _printSettingsService.SaveSettingsFrom(this, deviceId, mediaDimensionId);
            }
        }

        /// <summary>
        /// The base setters never call this, so only derived classes mark edits; without it, Finish
        /// saves nothing.
        /// </summary>
        protected void MarkIsDirty()
        {
            _isDirty = true;
            _resetToDefaultCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The service resets first so that the reload reads the defaults back; the final raise
        /// updates the button from the new flags.
        /// </summary>
        private void OnResetToDefault()
        {
            _printSettingsService.ResetToDefault(_deviceId, _mediaDimensionId);
            ReloadSettings();
            _resetToDefaultCommand.RaiseCanExecuteChanged();
        }

        private bool CanResetToDefault => _isDirty || _isReseted;

        /// <summary>
        /// ApplyStoredSettingsTo returning false sets _isReseted, and _isDirty is always cleared
        /// here, so an override that skips base keeps both flags unchanged.
        /// </summary>
        protected virtual void ReloadSettings()
        {
            _isReseted = _printSettingsService.ApplyStoredSettingsTo(this, _deviceId, _mediaDimensionId) == false;
            _isDirty = false;
        }

        #region Variables

        // ReSharper disable once InconsistentNaming
        private bool _overridePrinterSettings;

        // ReSharper disable once InconsistentNaming
        private bool _saveOnPrinter;

        // ReSharper disable once InconsistentNaming
        private readonly IList<int> _printDensities;

        // ReSharper disable once InconsistentNaming
        private readonly IList<ComboModel<int>> _printSpeeds;

        // ReSharper disable once InconsistentNaming
        private readonly ObservableCollection<ComboModel<int>> _folderNames;

        // ReSharper disable once InconsistentNaming
        private int _printSpeed;

        // ReSharper disable once InconsistentNaming
        private int _printDensity;

        // ReSharper disable once InconsistentNaming
        private string _fileName;

        // ReSharper disable once InconsistentNaming
        private int _folderName;
        private const int PrintDensityDefaultValue = 3;

        private const int PrintSpeedDefaultValue = 1;
        /// <summary>
        /// Also the fallback when the selected folder exceeds a new folder count.
        /// </summary>
        private const int FolderNameDefaultValue = 1;

        private int _memoryUsedPercent;

        #endregion Variables
    }
}
