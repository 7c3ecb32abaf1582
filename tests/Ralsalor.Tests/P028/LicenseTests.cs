/*
 * Runs the ribbon module's start-up licence decision and an online activation without WPF. The
 * first two tests fill a Unity container by hand with what the program's start would register, put
 * the container registry into RibbonModule through reflection and call OnInitialized. They then
 * read the bool and DateTime the container resolves. The activation test posts to a local
 * HttpListener that refuses every request, then checks the error shown, the request path and body,
 * and that no code is written and no dialog closed. MachineIdTests checks the machine identifier
 * built from a registry GUID and a disk hash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Networking.Wrappers;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Ralsalor.Business.Service;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.Factories;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.RegistrationDialog;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P028
{
    /// <summary>
    /// The licence messages (no licence, expired, the reminders) and the activation dialog show WPF
    /// dialogs (MessageBoxButton), which don't load under Mono; these tests run the licence state
    /// the module decides at start and an online activation against a listener that answers as
    /// stubs/LicenseServer does.
    /// </summary>
    public class LicenseTests
    {
        [Fact]
        public void WithoutActivationCode_TheProgramRunsUnlicensed()
        {
            // UnityContainerExtension wraps this same container, so registrations made through
            // either one are seen by both.
            var container = new UnityContainer();
            var extension = new UnityContainerExtension(container);
            var events = new EventAggregator();
            var regions = new RibbonRegions();
            var settings = new AppSettings("http://127.0.0.1:1");
            // As the program's start registers them: the start time, and no stored key (char[]).
            container.RegisterInstance<long>(DateTime.UtcNow.Ticks);
            // The same settings object is given to the container and to the module's constructor.
            container.RegisterInstance<IApplicationSettingsWrapper>(settings);

            // Registry and DiskHash return fixed values, so anything the module derives from the
            // machine is the same on every run.
            var module = new RibbonModule(regions, new Registry(), new DiskHash(), events, null, settings, null);
            // RegisterTypes registers the WPF views too, which Mono cannot load; the module gets
            // the registry it keeps from RegisterTypes, and the tabs come from a plain factory.
            typeof(RibbonModule).GetField("containerRegistry", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(module, extension);
            // Both registrations have to be in place before OnInitialized, which resolves from
            // this container.
            container.RegisterInstance<IInitialRibbonTabsFactory>(new Tabs());
            container.RegisterInstance<IClipboardServiceWrapper>(null);
            module.OnInitialized(extension);

            // With no stored key, the container resolves false for the bool and DateTime.MinValue
            // for the date, so the program runs unlicensed.
            Assert.False(container.Resolve<bool>());
            Assert.Equal(DateTime.MinValue, container.Resolve<DateTime>());
            // The ribbon region received two views, matching the two tabs the Tabs factory builds.
            Assert.Equal(2, regions.Ribbon.Views.Count);
        }

        [Fact]
        public void WithAnActivationCodeStored_TheKeyIsCheckedAndTheProgramStillRunsUnlicensed()
        {
            var container = new UnityContainer();
            var extension = new UnityContainerExtension(container);
            var settings = new AppSettings("http://127.0.0.1:1");
            // license.xml's salt and the start time as the start registers them; the key check as
            // RibbonModule.RegisterTypes registers it (its types are internal).
            container.RegisterInstance(new string('7', 348).ToCharArray());
            container.RegisterInstance<long>(DateTime.UtcNow.Ticks);
            container.RegisterInstance<IApplicationSettingsWrapper>(settings);
            var ribbon = typeof(RibbonModule).Assembly;
            // These types are internal, so they are looked up by name in the ribbon assembly.
            // Renaming or moving one makes GetType return null and the registration fail.
            container.RegisterType(ribbon.GetType("IEqualityChecker"), ribbon.GetType("PatternMatchValidator"));
            container.RegisterType(ribbon.GetType("IMarkerCommandService"), ribbon.GetType("MarkerCommandService"));
            container.RegisterType<IRsaPublicService, RsaPublicService>();
            container.RegisterInstance<IInitialRibbonTabsFactory>(new Tabs());
            container.RegisterInstance<IClipboardServiceWrapper>(null);
            var module = new RibbonModule(new RibbonRegions(), new Registry(), new DiskHash(), new EventAggregator(), null, settings, null);
            typeof(RibbonModule).GetField("containerRegistry", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(module, extension);
            // Start-up runs the stored key through the checker registered above.
            module.OnInitialized(extension);

            // The stored code does not make the program licensed: the resolved bool stays false.
            Assert.False(container.Resolve<bool>());
        }

        [Fact]
        public async Task OnlineActivation_IsRefusedByTheLicenceServer_AndNothingIsStored()
        {
            // Disposing closes the listener, which also ends its serve loop.
            using (var server = new RefusingLicenceServer())
            {
                var events = new EventAggregator();
                // A real HTTP client, so the activation travels over loopback to the listener.
                var http = new HttpClientService(() => new HttpClientWrapper(), NullLogger<IHttpClientService>.Instance);
                var client = new LicenseHttpClientService(new AppSettings(server.Address), http, null, new Serializer(new SerializationMappings()));
                var writer = new FileWriter();
                // The recording FileWriter lets the test see whether an activation code would have
                // been stored.
                var activation = new OnlineActivationViewModel(writer, client, new IdReader(), new UserSettings(), new Interaction(events), new Connection())
                {
                    CompanyName = "Company", Country = "PL", FirstName = "Ann", LastName = "Lee", Email = "ann@example.com"
                };
                var closed = false;
                events.GetEvent<CloseModalDialogEvent>().Subscribe(_ => closed = true);
                // The attempt may finish after Activate returns. The test treats a
                // LicenseDialogBusyEvent carrying false as its end, and TrySetResult makes
                // repeated false events harmless.
                var done = new TaskCompletionSource<bool>();
                events.GetEvent<LicenseDialogBusyEvent>().Subscribe(busy => { if (!busy) done.TrySetResult(true); });

                // With all contact fields filled, CanActivate(true) allows the attempt.
                Assert.True(activation.CanActivate(true));
                activation.Activate("AB123456789012345678901234", Guid.NewGuid());
                // The ten-second delay bounds the wait; if it wins, the checks below run on
                // whatever state exists and fail instead of hanging.
                await Task.WhenAny(done.Task, Task.Delay(10000));

                // The server's ErrorMessage reaches the view model unchanged.
                Assert.Equal(RefusingLicenceServer.Message, activation.ErrorMessage);
                // Exactly one POST to the activation path, with no retry.
                Assert.Equal(new[] { "POST /Api/License/Activate" }, server.Requests);
                // The code goes out hyphenated: AB followed by 24 digits is sent as AB and six
                // groups of four, AB-1234-5678-9012-3456-7890-1234. The body is searched from
                // serial= on, so fields before it do not matter.
                Assert.StartsWith("serial=AB-1234-5678-9012-3456-7890-1234&", server.Bodies.Single().Substring(server.Bodies.Single().IndexOf("serial=", StringComparison.Ordinal)));
                // A refused activation stores no code and leaves the dialog open.
                Assert.Null(writer.Code);
                Assert.False(closed);
            }
        }

        /// <summary>Answers every request as stubs/LicenseServer does: a refusal in JSON.</summary>
        private sealed class RefusingLicenceServer : IDisposable
        {
            public const string Message = "The licence server stand-in refuses every request.";
            /// <summary>
            /// Requests holds the method and path of each request and Bodies its URL-decoded body,
            /// both appended in arrival order.
            /// </summary>
            private readonly HttpListener _listener = new HttpListener();
            public readonly List<string> Requests = new List<string>();
            public readonly List<string> Bodies = new List<string>();

            public RefusingLicenceServer()
            {
                // A TcpListener on port 0 lets the OS choose a free loopback port, which is read
                // and released for the HttpListener to take.
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
                Address = $"http://127.0.0.1:{port}";
                // HttpListener prefixes must end with a slash.
                _listener.Prefixes.Add(Address + "/");
                _listener.Start();
                // The serve loop runs on the thread pool and is not awaited. It stops when Close
                // makes GetContextAsync throw or IsListening turns false.
                Task.Run(Serve);
            }

            public string Address { get; }

            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    // AbsolutePath leaves out any query string, so requests are compared by method
                    // and path alone.
                    Requests.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
                    using (var reader = new System.IO.StreamReader(context.Request.InputStream))
                    {
                        Bodies.Add(WebUtility.UrlDecode(reader.ReadToEnd()));
                    }

                    // Every request gets the same JSON refusal, Success false with the fixed
                    // message, under the default status code.
                    var body = Encoding.UTF8.GetBytes("{\"Success\":false,\"ErrorMessage\":\"" + Message + "\"}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    // Closing the response sends it before the loop waits for the next request.
                    context.Response.Close();
                }
            }

            public void Dispose() => _listener.Close();
        }

        /// <summary>
        /// A fixed machine GUID. Every registry value falls back to the default it is given, and
        /// the device tables are empty.
        /// </summary>
        private sealed class Registry : IRegistryReader
        {
            public string MachineGuid => "6f9619ff-8b86-d011-b42d-00c04fc964ff";
            public string GetRegistryValue(string location, string name, string defaultValue) => defaultValue;
            public Dictionary<string, string> GetRegistryDeviceContainers() => new Dictionary<string, string>();
            public Dictionary<string, string> GetRegistryDeviceClasses() => new Dictionary<string, string>();
            public Dictionary<string, string> GetRegistryDeviceSerialPort() => new Dictionary<string, string>();
        }

        private sealed class DiskHash : IPhysicalReader
        {
            public string GetPhysicalHash() => "0ABC";
        }

        /// <summary>
        /// Fixed identifiers, so the activation request is the same on every run.
        /// </summary>
        private sealed class IdReader : IRalsalorIdReader
        {
            public Guid MachineGuid => Guid.Empty;
            public string RalsalorId => "ID";
            public string RalsalorIdWithChecksum => "ID-0ABC";
        }

        /// <summary>
        /// Reports the server as reachable; the activation test expects the request to get through
        /// to the listener.
        /// </summary>
        private sealed class Connection : IRalsalorServerConnectionService
        {
            public bool IsServerConnected => true;
        }

        /// <summary>
        /// Keeps the last code it is handed; it stays null if nothing is written.
        /// </summary>
        private sealed class FileWriter : ILicenseFileWriter
        {
            public string Code;
            public void UpdateActivationCode(string actCodeToSend) => Code = actCodeToSend;
        }

        /// <summary>The ribbon's tabs as plain view models: building the real ones needs WPF.</summary>
        private sealed class Tabs : IInitialRibbonTabsFactory
        {
            public IMainToolsRibbonTabViewModel CreateMainToolsTab() => new Tab();
            public IViewRibbonTabViewModel CreateViewTab() => new Tab();
        }

        /// <summary>
        /// One class serves both tab interfaces, so the factory can return it for either tab.
        /// </summary>
        private sealed class Tab : IMainToolsRibbonTabViewModel, IViewRibbonTabViewModel
        {
            public System.Collections.ObjectModel.ObservableCollection<RibbonGroupViewModel> Groups => null;
            public string Text { get; set; }
            public string ContextualGroupName { get; set; }
        }

        /// <summary>
        /// Only the ribbon region exists. The indexer throws KeyNotFoundException for any other
        /// name and Add throws, so an unexpected region use fails the test.
        /// </summary>
        private sealed class RibbonRegions : IRegionManager, IRegionCollection
        {
            public readonly RecordingRegion Ribbon = new RecordingRegion { Name = Core.RegionNames.RibbonViewRegion };
            public IRegionCollection Regions => this;
            public IRegionManager RegisterViewWithRegion(string regionName, Type viewType) => this;
            public IRegion this[string regionName] => regionName == Ribbon.Name ? Ribbon : throw new KeyNotFoundException(regionName);
            public void Add(IRegion region) => throw new NotSupportedException();
            public IEnumerator<IRegion> GetEnumerator() => new List<IRegion> { Ribbon }.GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// Views added to the region go into a plain list that the first test counts; IRegion.Views
        /// and ActiveViews throw.
        /// </summary>
        private sealed class RecordingRegion : IRegion
        {
            public readonly List<object> Views = new List<object>();
            public string Name { get; set; }
            IViewsCollection IRegion.Views => throw new NotSupportedException();
            public IViewsCollection ActiveViews => throw new NotSupportedException();
            public object Context { get; set; }
            public void Add(object view) => Views.Add(view);
            public void Remove(object view) => Views.Remove(view);
            public void Activate(object view) { }
            public void Deactivate(object view) { }
        }
    }
}

namespace Ralsalor.Tests.P028
{
    using System;
    using System.Text;
    using Norbeza.Core.License;
    using Ralsalor.Core.Services;
    using Ralsalor.Ribbon.Services;
    using Xunit;

    /// <summary>
    /// Checks the machine identifier against a fixed registry GUID and a drive that returns a fixed
    /// descriptor.
    /// </summary>
    public class MachineIdTests
    {
        [Fact]
        public void RalsalorId_WritesTheMachineGuidInTheIdAlphabet_AndAddsTheDiskHash()
        {
            // The encoder is internal to the ribbon; the installer registers it for IGuidConverter.
            var encoder = (IGuidConverter) Activator.CreateInstance(typeof(RalsalorIdReader).Assembly.GetType("GuidEncoder"), true);
            // The real PhysicalReader runs over the fake drive, so the checksum part comes from
            // its own reading of the descriptor.
            var disk = new PhysicalReader(new Drive());
            var reader = new RalsalorIdReader(new Registry(), encoder, disk);

            // The identifier must decode back to the registry GUID from its lower-case form, so it
            // encodes the GUID rather than hashing it.
            Assert.Equal(Guid.Parse(Registry.Guid), encoder.Decode(reader.RalsalorId.ToLowerInvariant()));
            Assert.Matches("^[0-9A-Z]{2}(-[0-9A-Z]{4}){6}$", reader.RalsalorId);
            // The checksummed form is the plain identifier, a hyphen, then the disk hash.
            Assert.Equal(reader.RalsalorId + "-" + disk.GetPhysicalHash(), reader.RalsalorIdWithChecksum);
            // With its first character dropped, the identifier must not decode at all: Decode
            // returns null rather than some other GUID.
            Assert.Null(encoder.Decode(reader.RalsalorId.Substring(1)));
        }

        private sealed class Registry : IRegistryReader
        {
            public const string Guid = "6f9619ff-8b86-d011-b42d-00c04fc964ff";
            public string MachineGuid => Guid;
            public string GetRegistryValue(string location, string name, string defaultValue) => defaultValue;
            /// <summary>
            /// These device lookups return null here, unlike the empty tables in the licence tests'
            /// registry.
            /// </summary>
            public System.Collections.Generic.Dictionary<string, string> GetRegistryDeviceContainers() => null;
            public System.Collections.Generic.Dictionary<string, string> GetRegistryDeviceClasses() => null;
            public System.Collections.Generic.Dictionary<string, string> GetRegistryDeviceSerialPort() => null;
        }

        /// <summary>A disk whose descriptor ends with its serial, as Windows hands it out.</summary>
        private sealed class Drive : IPhysicalDriveWrapper
        {
            public IntPtr GetDriveHandle() => new IntPtr(1);
            public byte[] GetDriveInfo(IntPtr driveHandle) => Encoding.ASCII.GetBytes("\0\0VENDOR\0MODEL 1\0S3RIAL-42..\0");
        }
    }
}
