/*
 * Drives device backup and restore from a backstage page. OnLoaded builds a fresh printer list
 * through the injected factory and watches its SelectedDevice, and both commands are enabled only
 * while a device is selected and no operation is running. Backup and Restore set IsBusy, clear
 * progress and message, hook the service's progress callback once, await the service, and then
 * report either the error or, for a restore, a summary of the restored file versions.
 */
using System;
using System.ComponentModel;
using Ralsalor.Core;
using Prism.Commands;
using Prism.Mvvm;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.Resources;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Ribbon.ViewModels
{
    using System.Text;
    using Ralsalor.Core.Versioning;

    public class BackupPrinterViewModel : BindableBase, IBackupPrinterViewModel
    {
        private readonly Func<IPrintersListViewModel> _createPrintersListViewModel;
        private readonly IRalsalorBackupService _ralsalorBackupService;
        private IPrintersListViewModel _printersListViewModel;
        private double _progressValue;
        private bool _isBusy;
        private string _errorMessage;
        /// <summary>
        /// Read once from application settings in the constructor and never changed while this
        /// instance lives.
        /// </summary>
        private readonly bool _isEnabled;
        private readonly DelegateCommand _backupCommand;
        private readonly DelegateCommand _restoreCommand;

        public bool IsEnabled => _isEnabled;

        public IPrintersListViewModel PrintersListViewModel
        {
            get => _printersListViewModel;
            private set => SetProperty(ref _printersListViewModel, value);
        }

        public DelegateCommand BackupCommand => _backupCommand;
        public DelegateCommand RestoreCommand => _restoreCommand;

        public double ProgressValue
        {
            get => _progressValue;
            set => SetProperty(ref _progressValue, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            // Raising CanExecuteChanged on each change disables both buttons when an operation
            // starts and enables them again when IsBusy goes back to false.
            set => SetProperty(ref _isBusy, value, () =>
            {
                BackupCommand.RaiseCanExecuteChanged();
                RestoreCommand.RaiseCanExecuteChanged();
            });
        }

        public BackupPrinterViewModel(
            Func<IPrintersListViewModel> createPrintersListViewModel,
            IRalsalorBackupService ralsalorBackupService, 
            IApplicationSettingsWrapper applicationSettingsWrapper)
        {
            _createPrintersListViewModel = createPrintersListViewModel;
            _ralsalorBackupService = ralsalorBackupService;
            _isEnabled = applicationSettingsWrapper.DeviceBackupSupported;
            _backupCommand = new DelegateCommand(Backup, CanExecuteBackup);
            _restoreCommand = new DelegateCommand(Restore, CanExecuteRestore);
        }

        private bool CanExecuteRestore()
        {
            return PrintersListViewModel?.SelectedDevice != null && IsBusy == false;
        }

        private bool CanExecuteBackup()
        {
            return PrintersListViewModel?.SelectedDevice != null && IsBusy == false;
        }

        /// <summary>
        /// Returns progress to 0 and clears the previous message before a new operation starts.
        /// </summary>
        private void Reset()
        {
            ProgressValue = 0d;
            ErrorMessage = string.Empty;
        }

        private async void Restore()
        {
            IsBusy = true;
            Reset();
            var device = PrintersListViewModel.SelectedDevice;
            // Subscribes only when no handler is attached yet, so repeated runs do not add
            // ProgressChanged a second time and update the bar twice.
            if(_ralsalorBackupService.ProgressChanged == null)
                _ralsalorBackupService.ProgressChanged += ProgressChanged;

            var response = await _ralsalorBackupService.RestoreAsync(device);
            if (response.Success == false)
            {
                ErrorMessage = response.Error;
            }
            else
            {
                
                // X8 prints each version as eight upper-case hex digits, zero-padded, so a version
                // of 255 shows as 000000FF; when FileVersions is null the value part is empty.
                var superSn = $"{Core.ApplicationConstants.SuperSerialNumber}: {response.FileVersions?.SuperSerialNumberVersion:X8}";
                var cloudSn = $"{Core.ApplicationConstants.CloudSerialNumber}: {response.FileVersions?.CloudSerialNumberVersion:X8}";
                var licenseSnHeaderLabel = $"{Core.ApplicationConstants.LicenseSerialNumber}: ";
                // Falls back to "-" when there is no license version to show.
                var licenseSn = $"{licenseSnHeaderLabel}{string.Join($"{Environment.NewLine}{new StringBuilder().Append(' ', licenseSnHeaderLabel.Length)}", response.FileVersions?.LicenseSerialNumberVersion?.ConvertToString() ?? "-")}";
                var raisePrice = $"{Core.ApplicationConstants.RaisePrice}: {response.FileVersions?.RaisePriceVersion:X8}";
                // The success summary also goes into ErrorMessage, so one bound field shows either
                // the failure text or the restored versions.
                var errorMessage = StringResource.DeviceBackup_RestoreSuccessfullMessage(superSn, cloudSn, licenseSn, raisePrice);
                ErrorMessage = errorMessage;
            }

            IsBusy = false;
        }

        private async void Backup()
        {
            IsBusy = true;
            Reset();
            var device = PrintersListViewModel.SelectedDevice;
            if(_ralsalorBackupService.ProgressChanged == null)
                _ralsalorBackupService.ProgressChanged += ProgressChanged;

            // Unlike Restore, a successful backup writes no message, so ErrorMessage stays empty
            // after Reset.
            var response = await _ralsalorBackupService.BackupAsync(device);
            if (response.Success == false)
            {
                ErrorMessage = response.Error;
            }
            IsBusy = false;
        }

        private void ProgressChanged(object sender, Ralsalor.Core.Events.ProgressChangedEventArgs e)
        {
            ProgressValue = e.Value;
        }

        /// <summary>
        /// Detaches from the old list before replacing it, so a stale list raising SelectedDevice
        /// no longer refreshes these commands. Each load gets a new list from the factory, and the
        /// commands stay disabled until a device is selected in it.
        /// </summary>
        public void OnLoaded()
        {
            if (PrintersListViewModel != null)
            {
                PrintersListViewModel.PropertyChanged -= PrinterListOnPropertyChanged;
                PrintersListViewModel = null;
            }
            PrintersListViewModel = _createPrintersListViewModel();
            PrintersListViewModel.PropertyChanged += PrinterListOnPropertyChanged;
        }

        private void PrinterListOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, because only the selected device affects whether
            // the commands can run.
            if (e.PropertyName != nameof(IPrintersListViewModel.SelectedDevice))
                return;
            
            BackupCommand.RaiseCanExecuteChanged();
            RestoreCommand.RaiseCanExecuteChanged();
        }
    }
}
