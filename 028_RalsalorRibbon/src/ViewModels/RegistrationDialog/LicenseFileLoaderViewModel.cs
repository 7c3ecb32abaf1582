/*
 * Adds loading an activation code from a file to the code-based activation view model. The command
 * opens a file dialog through the interaction view model. When the user confirms, the file's
 * content is assigned to ActivationCode, which runs the inherited validation and publishing. A
 * rejected file assigns an empty string instead.
 */
using System;
using System.IO;
using Prism.Commands;
using Prism.Ioc;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    [CLSCompliant(false)]
    public abstract class LicenseFileLoaderViewModel : ActivationCodeViewModel, ILicenseFileLoader
    {
        private readonly DelegateCommand _loadLicenseFromFileCommand;
        private readonly IInteractionViewModel _interactionViewModel;

        public DelegateCommand LoadLicenseFromFileCommand => _loadLicenseFromFileCommand;

        protected LicenseFileLoaderViewModel(IContainerProvider containerProvider, IRalsalorIdReader ralsalorIdReader, IInteractionViewModel interactionViewModel) 
            : base(interactionViewModel.EventAggregator, containerProvider,ralsalorIdReader)
        {
            _interactionViewModel = interactionViewModel;
            _loadLicenseFromFileCommand = new DelegateCommand(LoadLicenseFromFile);
        }

        private void LoadLicenseFromFile()
        {
            var notification = new SelectFileNotification
            {
                Filter = Resources.LoadLicenseFileFilterText + " (*.*)|*.*"
            };
            _interactionViewModel.ShowFileDialog(notification, OnShowActivationFileSelectDialogResult);
        }

        private static string ReadFile(string fileName)
        {
            var fileInfo = new FileInfo(fileName);
            // Only existing files whose extension is exactly ".licence" are read, and the
            // comparison is case-sensitive.
            if (!fileInfo.Exists || !fileInfo.Extension.Equals(".licence"))
            {
                return string.Empty;
            }
            try
            {
                var code = File.ReadAllText(fileInfo.FullName);
                // Length is checked before any trimming: 348 characters followed by a newline make
                // 349, so the file is rejected.
                return code.Length == HashLength ? code : string.Empty;
            }
            catch (Exception)
            {
                // ignored
            }
            return string.Empty;
        }

        private void OnShowActivationFileSelectDialogResult(SelectFileNotification notification)
        {
            // A cancelled or null dialog result leaves the current code unchanged.
            if (!notification.Result.GetValueOrDefault())
            {
                return;
            }
            ActivationCode = ReadFile(notification.FileName);
        }
    }
}
