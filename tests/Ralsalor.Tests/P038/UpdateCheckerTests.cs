/*
 * Runs UpdateChecker against a local server that serves a two-line manifest under "/stable" and
 * counts the update offers it produces. Offers reach the dispatcher through BeginInvoke, where
 * they are kept and not run, so the number of kept actions is the number of offers. The server
 * lives only for the duration of one check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ralsalor.CompositePresentation.Services;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Wrappers;
using Xunit;

namespace Ralsalor.Tests.P038
{
    public class UpdateCheckerTests
    {
        /// <summary>
        /// Keeps the offers to update instead of showing them (the offer needs the WPF dispatcher).
        /// </summary>
        private sealed class Dispatcher : IDispatcherWrapper
        {
            public List<Action> Offers { get; } = new List<Action>();
            public void BeginInvoke(Action action) => Offers.Add(action);
            public void Invoke(Action action) => action();
            public void Invoke(Action action, int millisecondDelay) => action();
            public void InvokeAsync(Action action) => action();
        }

        /// <summary>
        /// Keeps every logged message whatever its level; the tests here do not read them.
        /// </summary>
        private sealed class Logger : ILoggerFacade
        {
            public List<string> Messages { get; } = new List<string>();
            public void Exception(string message, Exception exception) => Messages.Add(message);
            public void Exception(string message) => Messages.Add(message);
            public void Warn(string message, Exception exception) => Messages.Add(message);
            public void Warn(string message) => Messages.Add(message);
            public void Debug(string message, Exception exception) => Messages.Add(message);
            public void Debug(string message) => Messages.Add(message);
            public void Info(string message, Exception exception) => Messages.Add(message);
            public void Info(string message) => Messages.Add(message);
        }

        private const string Manifest =
            "4.3.0.0\thttp://127.0.0.1/setup-de.exe\t4.3\tde-DE\n" +
            "4.2.0.0\thttp://127.0.0.1/setup-en.exe\t4.2\ten-US\n";

        private static Dispatcher CheckForUpdates(Version installedVersion, CultureInfo installedCulture)
        {
            var dispatcher = new Dispatcher();
            // The branch "stable" passed to CheckForUpdates has to match this path for the
            // manifest to be found.
            using (var server = new RemoteServerDouble(new Dictionary<string, string> { ["/stable"] = Manifest }))
            {
                var settings = new SettingsWrapper(new RemoteServerSettings(server.Address), new DefaultSettingsWrapper());
                var checker = new UpdateChecker(null, new Logger(), null, () => new WebClientWrapper(), dispatcher, settings, new FileWrapper());

                // Runs inside the using block, so the server is still listening while the manifest
                // is fetched.
                checker.CheckForUpdates("stable", installedVersion, installedCulture);
            }

            return dispatcher;
        }

        [Fact]
        public void ANewerVersionForTheInstalledCultureIsOffered()
        {
            // Installed 4.2 in de-DE against 4.3 on the de-DE line: newer, so exactly one offer is
            // kept.
            Assert.Single(CheckForUpdates(new Version(4, 2, 0, 0), new CultureInfo("de-DE")).Offers);
        }

        [Fact]
        public void TheSameVersionOfTheTechnicalCultureIsNotOffered()
        {
            // No line for fr-FR: the technical culture's line (4.2) is the latest, already installed.
            Assert.Empty(CheckForUpdates(new Version(4, 2, 0, 0), new CultureInfo("fr-FR")).Offers);
        }
    }
}
