/*
 * Print dialog settings for the T2000 that add a length adjustment mode (absolute or relative) and
 * a length adjustment value. The mode sets the allowed range and precision: absolute allows -7.5
 * to 7.5 with one decimal, relative allows -5 to 5 with two. Changing the mode clamps and rounds
 * the current value. _isBulkChange is raised during construction, reload and device change, so
 * only user edits call MarkIsDirty. ReloadSettings stores backup values, and a device change
 * restores them when the device's ROM version allows changing the mode; otherwise it forces
 * absolute.
 */
using System;
using Prism.Events;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices.ViewModel;
using Ralsalor.Common.Extensions;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core;
using Ralsalor.Printers.TSeries;
using MathExt = Ralsalor.Common.Extensions.MathExtension;

namespace Ralsalor.Printing.TSeriesDevices.T2000.ViewModel
{
    public class T2000PrintDialogPrinterSettingsViewModel : PrintDialogPrinterSettingsViewModel, IT2000PrintDialogPrinterSettingsViewModel
    {
        /// <summary>
        /// Lowest ROM version, compared with &gt;=, at which the adjustment mode may be changed.
        /// </summary>
        private const int _printLengthAdjmentFeaturedRomVersion = 1402;

        private decimal _minimalAdjustmentValue;
        private decimal _maximalAdjustmentValue;
        private int _adjustmentValueDecimalDigits;
        /// <summary>
        /// Null is read as absolute by SelectedLengthAdjustmentMode.
        /// </summary>
        private int? _lengthAdjustmentMode;
        private bool _isAdjustmentModeChangeEnabled;
        private decimal _printLengthAdjustment;
        private bool _isBulkChange;
        /// <summary>
        /// Captured in ReloadSettings and restored when a device that supports mode changes is
        /// selected.
        /// </summary>
        private decimal _backupPrintLengthAdjustment;
        private int _backupLengthAdjustmentMode;
        /// <summary>
        /// Remembered so Init can apply the device rules again after the base initialization.
        /// </summary>
        private IDeviceViewModel _currentDeviceViewModel;

        public T2000PrintDialogPrinterSettingsViewModel(IEventAggregator eventAggregator, IPrintSettingsService printSettingsService)
            : base(eventAggregator, printSettingsService)
        {
            _isAdjustmentModeChangeEnabled = false;

            // The mode is still null here, so the absolute range and precision are set without
            // marking the settings dirty.
            _isBulkChange = true;
            UpdateSelectedLengthAdjustmentModeValues();
            _isBulkChange = false;
        }

        public override string DataTemplateName => DataTemplatesCodes.T2000PrintDialogPrinterSettingsViewModel;

        /// <summary>
        /// Omogućava ili onemogućava mogućnost promjene načina prilagodbe dužine ispisa
        /// </summary>
        public bool IsAdjustmentModeChangeEnabled
        {
            get => _isAdjustmentModeChangeEnabled;
            set
            {
                _isAdjustmentModeChangeEnabled = value;
                RaisePropertyChanged(nameof(IsAdjustmentModeChangeEnabled));
            }
        }

        protected override void UpdateSettingsOnDeviceChange(IDeviceViewModel deviceViewModel)
        {
            // Raised before the base call, so no property change made during this method,
            // including in the base, marks the settings dirty.
            _isBulkChange = true;
            _currentDeviceViewModel = deviceViewModel;

            base.UpdateSettingsOnDeviceChange(deviceViewModel);

            // Without Ralsalor device details the mode is fixed to absolute and cannot be changed.
            if (!(deviceViewModel?.DeviceDetails is IRalsalorDeviceDetails ralsalorDeviceDetails))
            {
                IsAdjustmentModeChangeEnabled = false;

                LengthAdjustmentMode = (int)LengthAdjustmentModes.AbsoluteValue;

                _isBulkChange = false;
                return;
            }

            //ovdje se radi takva provjera zato što u već spremljenim ispissima nije postojala mogućnost da se mijenja način prilagodbe dužine ispisa
            //i da se te vrijednosti ne smiju dirati
            IsAdjustmentModeChangeEnabled = ralsalorDeviceDetails.RomVersion >= _printLengthAdjmentFeaturedRomVersion;

            if (!IsAdjustmentModeChangeEnabled)
            {
                // Read before the mode is forced. A relative value is zeroed rather than carried
                // over: relative 4.25 would otherwise become absolute 4.2 after rounding to one
                // digit.
                bool relative = SelectedLengthAdjustmentMode == LengthAdjustmentModes.Relative;
                LengthAdjustmentMode = (int)LengthAdjustmentModes.AbsoluteValue;

                if (relative)
                    _printLengthAdjustment = 0;

                // Called explicitly because assigning a mode equal to the current one does not run
                // the setter callback, and the value may just have been zeroed without
                // notification.
                UpdateSelectedLengthAdjustmentModeValues();
                _isBulkChange = false;
                return;
            }

            // The mode is restored first so its range is in place before the saved value is
            // assigned.
            LengthAdjustmentMode = _backupLengthAdjustmentMode;
            PrintLengthAdjustment = _backupPrintLengthAdjustment;
            _isBulkChange = false;
        }

        public LengthAdjustmentModes SelectedLengthAdjustmentMode => (LengthAdjustmentModes)(LengthAdjustmentMode ?? (int)LengthAdjustmentModes.AbsoluteValue);

        public decimal MinimalAdjustmentValue
        {
            get => _minimalAdjustmentValue;
            set => SetProperty(ref _minimalAdjustmentValue, value);
        }

        public decimal MaximalAdjustmentValue
        {
            get => _maximalAdjustmentValue;
            set => SetProperty(ref _maximalAdjustmentValue, value);
        }

        public int AdjustmentValueDecimalDigits
        {
            get => _adjustmentValueDecimalDigits;
            set => SetProperty(ref _adjustmentValueDecimalDigits, value);
        }

        public override int? LengthAdjustmentMode
        {
            get => _lengthAdjustmentMode;
            // The callback runs only when the value actually changes, so repeated assignments of
            // the same mode do not recompute the range.
            set => SetProperty(ref _lengthAdjustmentMode, value, UpdateSelectedLengthAdjustmentModeValues);
        }

        public override decimal PrintLengthAdjustment
        {
            get => _printLengthAdjustment;
            // Like the mode setter, this marks dirty only when the value changes outside a bulk
            // update.
            set => SetProperty(ref _printLengthAdjustment, value, OnPrintLengthAdjustmentChanged);
        }

        private void OnPrintLengthAdjustmentChanged()
        {
            if (_isBulkChange)
                return;

            MarkIsDirty();
        }

        private void UpdateSelectedLengthAdjustmentModeValues()
        {
            // Example: absolute 7.5 switched to relative is clamped to 5; relative -3.14 switched
            // to absolute stays in range and rounds to -3.1.
            MinimalAdjustmentValue = SelectedLengthAdjustmentMode == LengthAdjustmentModes.AbsoluteValue ? -7.5m : -5m;
            MaximalAdjustmentValue = SelectedLengthAdjustmentMode == LengthAdjustmentModes.AbsoluteValue ? 7.5m : 5m;
            AdjustmentValueDecimalDigits = SelectedLengthAdjustmentMode == LengthAdjustmentModes.AbsoluteValue ? 1 : 2;
            // Writes the backing field directly so OnPrintLengthAdjustmentChanged does not run;
            // the change notification is raised a few lines below.
            _printLengthAdjustment = MathExt.Clamp(_printLengthAdjustment, MinimalAdjustmentValue, MaximalAdjustmentValue);
            _printLengthAdjustment = Math.Round(_printLengthAdjustment, AdjustmentValueDecimalDigits);
            RaisePropertyChanged(nameof(SelectedLengthAdjustmentMode));
            RaisePropertyChanged(nameof(PrintLengthAdjustment));

            if (_isBulkChange)
                return;

            MarkIsDirty();
        }

        protected override void ReloadSettings()
        {
            _isBulkChange = true;

            base.ReloadSettings();

            // Taken after the base reload, so the backups hold the values just loaded; a null mode
            // becomes 0.
            _backupPrintLengthAdjustment = PrintLengthAdjustment;
            _backupLengthAdjustmentMode = LengthAdjustmentMode.GetValueOrDefault();

            // Reassigning turns a null mode into 0 and, when that changes the value, recomputes
            // the range under the bulk flag.
            LengthAdjustmentMode = _backupLengthAdjustmentMode;

            _isBulkChange = false;
        }

        public override void Init(int deviceId, IMediaDimension mediaDimension)
        {
            base.Init(deviceId, mediaDimension);
            // Skipped until UpdateSettingsOnDeviceChange has seen a device; after that, the last
            // device's rules are applied again on top of the base Init.
            if (_currentDeviceViewModel != null)
            {
                UpdateSettingsOnDeviceChange(_currentDeviceViewModel);
            }
        }
    }
}
