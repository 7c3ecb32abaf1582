/*
 * Manages the hot folder whose path is kept in the default settings. It reads and saves that path,
 * checks that the folder exists, tests for a file by name, and writes PDF documents into it.
 * Validate and WriteFile show a warning dialog themselves when they fail, so callers only need to
 * act on the returned false.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using Core;
    using Core.ViewModels;
    using PdfSharpCore.Pdf;
    using System;
    using System.IO;
    using Core.Wrappers;
    using Resources = Core.Properties.Resources;
    using static Core.ViewModels.WorkBenchViewModelBase;

    #endregion

    public class EpsonHotFolderService : IEpsonHotFolderService
    {
        #region private members

        private readonly IDefaultSettingsWrapper _defaultSettingsWrapper;
        private readonly ILocalStorageWrapper _localStorageWrapper;
        private readonly Core.Interaction.IInteractionViewModel _interactionViewModel;

        #endregion

        #region constructors

        public EpsonHotFolderService(IDefaultSettingsWrapper defaultSettingsWrapper,
            ILocalStorageWrapper localStorageWrapper,
            Core.Interaction.IInteractionViewModel interactionViewModel)
        {
            this._defaultSettingsWrapper = defaultSettingsWrapper;
            this._localStorageWrapper = localStorageWrapper;
            this._interactionViewModel = interactionViewModel;
        }

        #endregion

        #region public methods

        public bool Validate()
        {
            // Validates the stored path, so a missing or unset setting gives the warning and
            // false.
            return Validate(_defaultSettingsWrapper.EpsonHotFolderPath);
        }

        public bool Validate(string directory)
        {
            if (_localStorageWrapper.Directory.Exists(directory))
            {
                return true;
            }

            _interactionViewModel.ShowWarningDialog(Resources.Error, Resources.SelectWritableFolderError);

            return false;
        }

        public string GetDirectory()
        {
            return _defaultSettingsWrapper.EpsonHotFolderPath;
        }

        public void SetDirectory(string directory)
        {
            _defaultSettingsWrapper.EpsonHotFolderPath = directory;
            // The new path is saved right away, not just kept in memory.
            _defaultSettingsWrapper.Save();
        }

        public bool ContainsFile(string fileName)
        {
            // The file name is combined with the current setting on every call, so a SetDirectory
            // call affects later checks.
            var filePath = _localStorageWrapper.Path.Combine(GetDirectory(), fileName);

            return _localStorageWrapper.File.Exists(filePath);
        }

        public bool WriteFile(string fileName, PdfDocument document)
        {
            try
            {
                // The PDF is saved to a random file in the temporary folder first, so the hot
                // folder only receives it once the save stream is closed.
                var tempPath = _localStorageWrapper.Path.GetTemporaryPath();
                var tempName = _localStorageWrapper.Path.GetRandomFileName();
                var tempFilePath = _localStorageWrapper.Path.Combine(tempPath, tempName);
                var filePath = _localStorageWrapper.Path.Combine(GetDirectory(), fileName);

                using (var stream = new FileStream(tempFilePath, FileMode.OpenOrCreate))
                {
                    document.Save(stream, true);
                }

                // The move runs after the using block has disposed the stream.
                _localStorageWrapper.File.Move(tempFilePath, filePath);

                return true;
            }
            catch (Exception)
            {
                // Any exception from saving or moving ends up here, with the file name in the
                // message.
                _interactionViewModel.ShowWarningDialog(Resources.Error,
                    string.Format(Printing.Spooling.Properties.Resources.EpsonHotFolderWriteErrorFormat, fileName));
                return false;
            }
        }

        #endregion
    }
}
