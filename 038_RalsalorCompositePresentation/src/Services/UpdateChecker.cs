/*
 * Checks a remote server for a newer installer and runs it after the application exits.
 * CheckForUpdates downloads the manifest text for an update branch, parses one tab-separated entry
 * per line and chooses the entry for the installed culture or else the technical culture. It
 * continues only when that entry's version is higher than the installed one. ProcessUpdate then
 * asks the user on the dispatcher, saves a temporary installer path in settings, and hooks the
 * Exit event to start a PowerShell download and silent install before shutting down. The next
 * construction deletes that saved file and clears the setting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using log4net;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Wrappers;
using Ralsalor.CompositePresentation.Registry;

namespace Ralsalor.CompositePresentation.Services
{
    internal class UpdateChecker : IUpdateChecker
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly ILoggerFacade _logger;
        private readonly IApplicationWrapper _applicationWrapper;
        private readonly IDispatcherWrapper _dispatcherWrapper;
        private readonly ISettingsWrapper _settingsWrapper;
        /// <summary>
        /// Factory that creates a fresh web client for each download; each client is disposed after
        /// use.
        /// </summary>
        private readonly Func<IWebClientWrapper> _webClientCreator;

        public UpdateChecker(IInteractionViewModel interactionViewModel, ILoggerFacade logger, IApplicationWrapper applicationWrapper, Func<IWebClientWrapper> webClientCreator, IDispatcherWrapper dispatcherWrapper, ISettingsWrapper settingsWrapper, IFileWrapper fileWrapper)
        {
            _interactionViewModel = interactionViewModel;
            _logger = logger;
            _applicationWrapper = applicationWrapper;
            _webClientCreator = webClientCreator;
            _dispatcherWrapper = dispatcherWrapper;
            _settingsWrapper = settingsWrapper;

            // Cleans up the installer left by a previous update; nothing happens when no path is
            // stored or the file is gone.
            var lastUpdateInstaller = _settingsWrapper.Default.LastUpdateInstaller;
            if (string.IsNullOrEmpty(lastUpdateInstaller) || !fileWrapper.Exists(lastUpdateInstaller))
                return;
            // IO and access errors are only logged. The finally block clears and saves the stored
            // path whether the delete succeeded or not, so each stored path gets one delete
            // attempt.
            try
            {
                fileWrapper.Delete(lastUpdateInstaller);
            }
            catch (IOException ex)
            {
                _logger.Warn("Can't delete update installer: " + lastUpdateInstaller);
                _logger.Warn(ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                _logger.Warn("Can't delete update installer: " + lastUpdateInstaller);
                _logger.Warn(ex.Message);
            }
            finally
            {
                _settingsWrapper.Default.LastUpdateInstaller = string.Empty;
                _settingsWrapper.Default.Save();
            }
        }

        public void CheckForUpdates(string updateBranch, Version userInstalledVersion, CultureInfo userInstalledVersionCurrentCulture)
        {
            // An empty string stands for both a failed download and an empty response; either one
            // ends the check without a message to the user.
            var manifestContent = GetManifestContent(updateBranch);
            if (string.IsNullOrEmpty(manifestContent))
                return;

            var manifests = GetManifests(manifestContent);
            // FirstOrDefault takes the first matching line in manifest order and compares culture
            // names case-insensitively. For an installed de-DE culture a de-DE entry wins; without
            // one, the technical culture entry is used.
            var latestManifest = manifests.FirstOrDefault(x => string.Equals(x.CultureName, userInstalledVersionCurrentCulture.Name, StringComparison.OrdinalIgnoreCase))
                                 ?? manifests.FirstOrDefault(x => string.Equals(x.CultureName, CommonConstants.TechnicalCultureName, StringComparison.OrdinalIgnoreCase));
            if (latestManifest == null)
            {
                _logger.Exception("Update manifest for your culture and technical culture not found");
                return;
            }

            if (userInstalledVersion >= latestManifest.Version) return;
            ProcessUpdate(latestManifest);
        }

        private string GetManifestContent(string updateBranch)
        {
            try
            {
                var branchUrl = GetBranchUrl(updateBranch);
                // Only WebException is caught and turned into an empty string; the client is
                // disposed on both paths.
                using (var webClientWrapper = _webClientCreator())
                {
                    return webClientWrapper.DownloadString(branchUrl);
                }
            }
            catch (WebException ex)
            {
                _logger.Warn("An error occurred while checking updates.");
                _logger.Warn(ex.Message ?? "");
                return string.Empty;
            }
        }

        private string GetBranchUrl(string updateBranch)
        {
            // The branch is appended to the server address from application settings after a
            // slash, so branch stable yields the server address plus /stable.
            return _settingsWrapper.Application.RemoteServerAddress + @"/" + updateBranch;
        }

        private void ProcessUpdate(UpdateManifest latestManifest)
        {
            // BeginInvoke queues the dialog and the steps after it on the dispatcher and returns
            // without waiting for the user's answer.
            _dispatcherWrapper.BeginInvoke(() =>
            {
                // The dialog content carries an HTML anchor to release_notes.html under the
                // configured server address and the update branch from the default settings.
                var updateUrl = "<a href='"
                                + _settingsWrapper.Application.RemoteServerAddress
                                + @"/"
                                + _settingsWrapper.Default.UpdateBranch
                                + @"/release_notes.html'>"
                                + Properties.Resources.ReleaseNotesLabel
                                + "</a>";
                var content = Properties.Resources.UpdateDialogContent + ": " + updateUrl;
                var confirmation = new CancelableConfirmation
                {
                    Title = Properties.Resources.UpdateDialogTitle,
                    Content = content,
                    Buttons = MessageBoxButton.YesNo,
                    Icon = MessageBoxImage.Question
                };
                _interactionViewModel.ShowConfirmationDialog(confirmation);

                // A canceled dialog and a No answer both leave the application running with
                // nothing saved.
                if (confirmation.Canceled || !confirmation.Confirmed)
                    return;

                // The path combines a random name with an .exe extension in the temp folder. It is
                // saved before shutdown so the next constructor can delete the downloaded
                // installer.
                var installerFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.ChangeExtension(System.IO.Path.GetRandomFileName(), ".exe"));
                _settingsWrapper.Default.LastUpdateInstaller = installerFile;
                _settingsWrapper.Default.Save();

                // Without a current application the path is already saved, but no installer runs.
                if (_applicationWrapper.Current == null)
                    return;

                // The handler is attached before Shutdown, so the installer is started from the
                // Exit event as the application closes.
                _applicationWrapper.Current.Exit += (s, e) => RunInstaller(latestManifest, installerFile);
                _applicationWrapper.Current.Shutdown();
            });
        }

        private static void RunInstaller(UpdateManifest latestManifest, string installerFile)
        {
            // PowerShell downloads the manifest's URL to the installer path with
            // Invoke-WebRequest, then starts that file with /SILENT. Each inserted value sits
            // inside single quotes after QuoteForPowerShell has doubled any quote in it.
            var updateProcess = new Process
            {
                StartInfo =
                {
                    FileName = "powershell.exe",
                    Arguments = string.Format(CultureInfo.InvariantCulture, @"iwr '{0}' -OutFile '{2}' -Verbose; Start-Process -FilePath '{2}' -ArgumentList '/SILENT' -Verbose", QuoteForPowerShell(latestManifest.DownloadUrl), QuoteForPowerShell(latestManifest.VersionString), QuoteForPowerShell(installerFile))
                }
            };
            updateProcess.Start();
        }

        private static string QuoteForPowerShell(object value)
        {
            // PowerShell single-quoted strings escape a quote by doubling it, so a path like
            // C:\Temp\it's.exe becomes C:\Temp\it''s.exe. Invariant culture keeps the text
            // independent of the UI culture.
            return Convert.ToString(value, CultureInfo.InvariantCulture)?.Replace("'", "''");
        }

        /// <summary>
        /// Takes the content of the update manifest and parses it to find the list of available updates.
        /// </summary>
        private List<UpdateManifest> GetManifests(string manifestContent)
        {
            var result = new List<UpdateManifest>();
            var manifestLines = manifestContent.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in manifestLines)
            {
                var properties = line.Split('\t');
                // A line with any other field count is logged and skipped, and parsing goes on
                // with the next line.
                if (properties.Length != 4)
                {
                    _logger.Exception("Wrong manifest format.");
                    continue;
                }

                // The first field must parse as System.Version; otherwise the line is skipped.
                if (!Version.TryParse(properties[0], out var manifestVersion))
                {
                    _logger.Exception("Failed to parse Application version from manifest.");
                    continue;
                }

                var downloadUrl = new Uri(properties[1]);
                var versionString = properties[2];
                var cultureName = properties[3];

                // An empty display text or culture name also skips the line.
                if (String.IsNullOrEmpty(versionString) || String.IsNullOrEmpty(cultureName))
                {
                    _logger.Exception("Wrong manifest format.");
                    continue;
                }
                
                var manifest = new UpdateManifest(manifestVersion, downloadUrl, versionString, cultureName);

                result.Add(manifest);
            }
            return result;
        }

        /// <summary>
        /// One parsed manifest line; only DownloadUrl has a setter.
        /// </summary>
        internal class UpdateManifest
        {
            internal UpdateManifest(Version version, Uri downloadUrl, string versionString, string cultureName)
            {
                Version = version;
                DownloadUrl = downloadUrl;
                VersionString = versionString;
                CultureName = cultureName;
            }

            internal Version Version { get; }

            internal Uri DownloadUrl { get; set; }

            internal string VersionString { get; }

            internal string CultureName { get; }
        }
    }
}
