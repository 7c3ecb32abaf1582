/*
 * Supplies fixed implementations of the application's settings, dialog and task interfaces, plus a
 * small media catalogue, for the spreadsheet import tests. The settings classes return constants
 * or keep what is assigned and write nothing. Interaction answers file dialogs from a field the
 * test sets before each command, and its other dialogs throw. InlineTasks runs work synchronously,
 * so a command has finished when Execute returns. Catalog builds Media objects whose printer
 * objects are cached by id in one static dictionary, so media naming the same printer id share one
 * device.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;
using Prism.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Tests.P028
{
    /// <summary>
    /// Every option is false or null except RemoteServerAddress, which comes from the constructor.
    /// </summary>
    internal sealed class AppSettings : IApplicationSettingsWrapper
    {
        public AppSettings(string remoteServerAddress) => RemoteServerAddress = remoteServerAddress;
        public bool AuthenticationSupported => false;
        public bool DeviceBackupSupported => false;
        public string BouncerServerUrl => null;
        public bool MarkingDocumentVersionControl => false;
        public bool ReportErrors => false;
        public string ErrorServerUrl => null;
        public string PrinterServerUrl => null;
        public string RemoteServerAddress { get; }
    }

    /// <summary>
    /// Settable properties keep what is assigned, and Upgrade and Save do nothing, so nothing is
    /// persisted.
    /// </summary>
    internal sealed class UserSettings : IDefaultSettingsWrapper
    {
        public void Upgrade() { }
        public void Save() { }
        public string LanguageCode { get; set; }
        public string CommonFolder => null;
        public string EpsonHotFolderPath { get; set; }
        public string LastUpdateInstaller { get; set; }
        public string LicenseFile => null;
        public int MarkerScale { get; set; }
        /// <summary>
        /// An empty list, so no languages are offered.
        /// </summary>
        public ImmutableList<SupportedLanguageModel> SupportedLanguages => ImmutableList<SupportedLanguageModel>.Empty;
        public string UpdateBranch { get; set; }
        public int LicenseReminder { get; set; }
        /// <summary>
        /// Fixed loopback address rather than a remote host.
        /// </summary>
        public string GdprPoliciesAddress => "http://127.0.0.1:1/policies";
        public string RefreshToken { get; set; }
        public string UserFullName { get; set; }
        public string UserEmail { get; set; }
        public string UserId { get; set; }
        public string UserCountry { get; set; }
        public bool UserCompanyAssigned { get; set; }
        public string Domain { get; set; }
        public string CurrentCloudFile { get; set; }
    }

    /// <summary>
    /// The program's dialogs: a file dialog answers with FileToSelect (null: cancelled); the
    /// others are not expected.
    /// </summary>
    internal sealed class Interaction : IInteractionViewModel
    {
        public Interaction(IEventAggregator eventAggregator) => EventAggregator = eventAggregator;
        /// <summary>
        /// Read at each ShowFileDialog call, so a test sets it before each command that opens a
        /// file dialog.
        /// </summary>
        public string FileToSelect;
        public IEventAggregator EventAggregator { get; }
        /// <summary>
        /// A member that throws NotSupportedException fails any test that reaches it, which shows
        /// the flow opened a dialog it should not.
        /// </summary>
        public IClipboardWrapper Clipboard => throw new NotSupportedException();
        public string ShowFolderDialog(string path) => throw new NotSupportedException();

        public void ShowFileDialog(SelectFileNotification notification, Action<SelectFileNotification> callback)
        {
            // FileName and Result come from FileToSelect, and the callback runs before this method
            // returns; with null the result is false, as for a cancelled dialog.
            notification.FileName = FileToSelect;
            notification.Result = FileToSelect != null;
            callback(notification);
        }

        public void ShowConfirmationDialog(CancelableConfirmation notification) => throw new NotSupportedException();
        public void ShowWarningDialog(string title, string content) => throw new NotSupportedException();
        public void ShowConfirmationDialog(CancelableConfirmation notification, Action<CancelableConfirmation> callback) => throw new NotSupportedException();
        public void ShowModalDialog(OpenModalDialogNotification notification, Action<OpenModalDialogNotification> callback) => throw new NotSupportedException();
        public void ShowBrowser(string url, string possibleErrorMessage, bool showUrl = true) => throw new NotSupportedException();
    }

    /// <summary>Runs every task at once on the calling thread, as the views see it finish.</summary>
    internal sealed class InlineTasks : ITaskFactoryWrapper
    {
        /// <summary>
        /// The action and then the UI action run on the calling thread; an exception from either is
        /// thrown straight to the caller rather than stored in the returned task.
        /// </summary>
        public Task StartNewTaskWithLockedGuiAndContinueInGuiThread(Action action, Action uiAction, string lockUiMessage) { action(); uiAction(); return Task.CompletedTask; }
        public Task AwaitTaskWithLockedGuiAndContinueInGuiThread(Func<Task> action, Action uiAction, string lockUiMessage) => throw new NotSupportedException();
        public Task StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(Action action, string lockUiMessage) { action(); return Task.CompletedTask; }
        public Task StartNewTaskWithLockedDialogAndContinueInDialogThread(Action action, Action uiAction, string lockDialogMessage) => throw new NotSupportedException();
        public Task StartNewTaskWithLockedUi(Action action, string lockUiMessage) { action(); return Task.CompletedTask; }
        public Task CreateTaskWithContinuation<T>(Func<T> function, Action<Task<T>> continuation) => throw new NotSupportedException();
        public Task CreateTask(Action action) { action(); return Task.CompletedTask; }
        /// <summary>
        /// The function runs before Task.FromResult is called, so the returned task is already
        /// complete with its value.
        /// </summary>
        public Task<T> CreateTaskWithReturnValue<T>(Func<T> function) => Task.FromResult(function());
        public Task<T> StartNewTaskStaApartment<T>(Func<T> function) => Task.FromResult(function());
        public Task<TResult> CreateTaskContinuation<TResult, TArg>(Task<TArg> task, Func<Task<TArg>, TResult> continuation) => throw new NotSupportedException();
        public Task CreateTaskContinuation<T>(Task<T> task, Action<Task<T>> continuation) => throw new NotSupportedException();
        public Task<TResult> FromResult<TResult>(TResult value) => Task.FromResult(value);
        public Task CreateFireAndForget(Action action, Action onDoneAction) => throw new NotSupportedException();
    }
}

namespace Ralsalor.Tests.P028
{
    using System.Linq;
    using Ralsalor.Domain.Entities.AppSettings;

    /// <summary>
    /// The using directives inside this second namespace block apply only to this block.
    /// </summary>
    internal static class Catalog
    {
        /// <summary>As the settings database hands them out, media share their printer objects.</summary>
        private static readonly System.Collections.Generic.Dictionary<int, IDevice> Devices = new System.Collections.Generic.Dictionary<int, IDevice>();

        /// <summary>
        /// Returns the cached device for the id, or creates one named "P" plus the id, stores it
        /// and returns it through the assignment's value; Printer(5) called twice gives one object
        /// named P5. The dictionary is static, so it lasts for the whole test run.
        /// </summary>
        private static IDevice Printer(int id) => Devices.TryGetValue(id, out var device) ? device : Devices[id] = new Device("P" + id) { Id = id };

        /// <summary>A medium of the settings database: code, printers, dimension and colour.</summary>
        public static Media Medium(int id, string code, int dimensionId, int colorId, params int[] printerIds)
        {
            var media = new Media(new MediaColor(colorId, "C" + colorId, "000000"),
                new MediaDimension(new MediaType("T" + dimensionId) { Id = dimensionId }, 9, "D" + dimensionId) { Id = dimensionId }, id)
            {
                Id = id,
                IsStandard = true,
                Family = new MediaFamily { Id = 1 },
                Devices = printerIds.Select(Printer).ToList()
            };
            // The code points back at its medium before being added, so both sides of the relation
            // are set.
            media.Codes.Add(new MediaCode { Code = code, Media = media });
            return media;
        }
    }
}
