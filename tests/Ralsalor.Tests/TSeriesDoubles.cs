/*
 * Stands in for the printer server, registry, settings, file dialog, resource dictionaries and
 * task factory so the device tests run without real services. ReportServer listens on a loopback
 * port and records each posted body, URL-decoded. A test is expected to pass its Address into
 * Settings as PrinterServerUrl and to dispose it afterwards. The other doubles return fixed values
 * or defaults. Any member a test does not rely on throws NotSupportedException, so code that
 * reaches it fails the test instead of silently doing nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Prism.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Tests
{
    /// <summary>
    /// Doubles the T1000 (P035) and T2000 (P019) device tests share: the printer-report server on
    /// this machine, the registry, settings, file dialog, dictionaries and tasks.
    /// </summary>
    internal static class TSeriesDoubles
    {
        /// <summary>
        /// The printer server on this machine: takes the posted forms.
        /// </summary>
        internal sealed class ReportServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public ReportServer()
            {
                // Random.Next excludes its upper bound, so the port lies in 20000..39999.
                // HttpListener only accepts prefixes that end with a slash, hence the trailing
                // "/".
                Address = $"http://127.0.0.1:{new Random().Next(20000, 40000)}/";
                _listener.Prefixes.Add(Address);
                _listener.Start();
                // Serve is started on the thread pool and not awaited, so the constructor returns
                // as soon as the listener is running.
                Task.Run(Serve);
            }

            public string Address { get; }

            /// <summary>
            /// Filled by the background Serve loop in the order requests arrive. A test reads it
            /// after its post has completed.
            /// </summary>
            public List<string> Bodies { get; } = new List<string>();

            /// <summary>
            /// Handles one request per pass. It reads the whole body, URL-decodes it (so
            /// "name=a%20b" is stored as "name=a b") and appends it to Bodies. Closing the response
            /// then sends the client an empty reply.
            /// </summary>
            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContextAsync throws once the listener is closed by Dispose. Returning
                    // here is what ends the loop.
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        Bodies.Add(WebUtility.UrlDecode(reader.ReadToEnd()));
                    }

                    context.Response.Close();
                }
            }

            public void Dispose() => _listener.Close();
        }

        /// <summary>
        /// Accepts and ignores every pack URI, so no resource dictionary is loaded.
        /// </summary>
        internal sealed class Merges : Ralsalor.Core.Registry.IMergeDictionaryRegistry
        {
            public void AddDictionaryResource(Uri packUri) { }
        }

        /// <summary>
        /// The file dialog: the user picks FileName.
        /// </summary>
        internal sealed class Interaction : IInteractionViewModel
        {
            public string FileName { get; set; }
            public IEventAggregator EventAggregator => throw new NotSupportedException();
            public IClipboardWrapper Clipboard => throw new NotSupportedException();
            public string ShowFolderDialog(string path) => throw new NotSupportedException();
            /// <summary>
            /// Sets the preset FileName and a true Result on the notification synchronously and
            /// never invokes the callback. If FileName is unset, the caller receives null as the
            /// picked file.
            /// </summary>
            public void ShowFileDialog(SelectFileNotification notification, Action<SelectFileNotification> callback)
            {
                notification.FileName = FileName;
                notification.Result = true;
            }
            public void ShowConfirmationDialog(CancelableConfirmation notification) => throw new NotSupportedException();
            public void ShowWarningDialog(string title, string content) => throw new NotSupportedException();
            public void ShowConfirmationDialog(CancelableConfirmation notification, Action<CancelableConfirmation> callback) => throw new NotSupportedException();
            public void ShowModalDialog(OpenModalDialogNotification notification, Action<OpenModalDialogNotification> callback) => throw new NotSupportedException();
            public void ShowBrowser(string url, string possibleErrorMessage, bool showUrl = true) => throw new NotSupportedException();
        }

        /// <summary>
        /// The Windows registry: this machine's MachineGuid.
        /// </summary>
        internal sealed class Registry : IRegistryReader
        {
            /// <summary>
            /// A fixed value, so anything derived from the machine GUID comes out the same on every
            /// run.
            /// </summary>
            public string MachineGuid => "6f9619ff-8b86-d011-b42d-00c04fc964ff";
            /// <summary>
            /// Ignores location and name and hands back the caller's default. The device maps below
            /// are always empty.
            /// </summary>
            public string GetRegistryValue(string location, string name, string defaultValue) => defaultValue;
            public Dictionary<string, string> GetRegistryDeviceContainers() => new Dictionary<string, string>();
            public Dictionary<string, string> GetRegistryDeviceClasses() => new Dictionary<string, string>();
            public Dictionary<string, string> GetRegistryDeviceSerialPort() => new Dictionary<string, string>();
        }

        /// <summary>
        /// Only PrinterServerUrl is configurable. Device backup reports as supported, and the other
        /// switches are off or null.
        /// </summary>
        internal sealed class Settings : IApplicationSettingsWrapper
        {
            public Settings(string printerServerUrl) => PrinterServerUrl = printerServerUrl;
            public bool AuthenticationSupported => false;
            public bool DeviceBackupSupported => true;
            public string BouncerServerUrl => null;
            public bool MarkingDocumentVersionControl => false;
            public bool ReportErrors => false;
            public string ErrorServerUrl => null;
            public string PrinterServerUrl { get; }
            public string RemoteServerAddress => null;
        }

        internal sealed class Tasks : ITaskFactoryWrapper
        {
            /// <summary>
            /// Only this member and the two below do real work, using the thread pool and completed
            /// tasks.
            /// </summary>
            public Task<T> CreateTaskWithReturnValue<T>(Func<T> function) => Task.Run(function);
            /// <summary>
            /// ContinueWith uses the default scheduler and runs the continuation whether the task
            /// succeeded, faulted or was cancelled.
            /// </summary>
            public Task<TResult> CreateTaskContinuation<TResult, TArg>(Task<TArg> task, Func<Task<TArg>, TResult> continuation) => task.ContinueWith(continuation);
            public Task<TResult> FromResult<TResult>(TResult value) => Task.FromResult(value);
            public Task CreateTask(Action action) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedGuiAndContinueInGuiThread(Action action, Action uiAction, string lockUiMessage) => throw new NotSupportedException();
            public Task AwaitTaskWithLockedGuiAndContinueInGuiThread(Func<Task> action, Action uiAction, string lockUiMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(Action action, string lockUiMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedDialogAndContinueInDialogThread(Action action, Action uiAction, string lockDialogMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedUi(Action action, string lockUiMessage) => throw new NotSupportedException();
            public Task CreateTaskWithContinuation<T>(Func<T> function, Action<Task<T>> continuation) => throw new NotSupportedException();
            public Task<T> StartNewTaskStaApartment<T>(Func<T> function) => throw new NotSupportedException();
            public Task CreateTaskContinuation<T>(Task<T> task, Action<Task<T>> continuation) => throw new NotSupportedException();
            public Task CreateFireAndForget(Action action, Action onDoneAction) => throw new NotSupportedException();
        }
    }
}
