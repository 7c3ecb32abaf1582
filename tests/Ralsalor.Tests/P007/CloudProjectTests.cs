/*
 * Integration tests that run the program's cloud-project services against CloudServerDouble, a
 * loopback HTTP server. The services are resolved from a Unity container built with
 * CloudInstaller, and test doubles stand in for HTTPS, tokens, domain settings, the UI thread and
 * dialogs. xUnit builds a new instance for each test, so each test starts with its own server
 * state (lock, uploads, shares, request log). Most tests follow the same order: save a project to
 * create the cloud file, store a CloudConnectionData, then open or read it, which takes the lock
 * and leaves a local file at connection.FilePath that the finally block deletes. Publishing
 * ProjectOpenedEvent makes the services release the lock in the background, so the tests poll
 * afterwards instead of asserting at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Results;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Norbeza.Cloud.Utilities.Services;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Authorization.Models;
using Norbeza.Infrastructure.Authorization.Services;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Networking.Wrappers;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Authorization.Services;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Properties;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Cloud;
using Ralsalor.Cloud.Installers;
using Ralsalor.Cloud.Models;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Cloud.Services;
using Ralsalor.Core.Builders;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P007
{
    /// <summary>
    /// Disposable so that xUnit closes the server's listener after each test. Otherwise every test
    /// instance would leave a listener and its serving loop running.
    /// </summary>
    public class CloudProjectTests : IDisposable
    {
        /// <summary>
        /// Its Address becomes the cloud address through the Domain double, so every cloud call
        /// made by the resolved services reaches this instance.
        /// </summary>
        private readonly CloudServerDouble _server = new CloudServerDouble();
        /// <summary>
        /// Registered as IInteractionViewModel so a test can read back the warnings that the
        /// services show.
        /// </summary>
        private readonly Interaction _interaction = new Interaction();
        private readonly IUnityContainer _container;

        /// <summary>
        /// Builds a fresh container for each test, so singletons such as the connection storage and
        /// the event aggregator are never shared between tests.
        /// </summary>
        public CloudProjectTests()
        {
            // CloudInstaller with what the program's other installers register (009's HTTP
            // clients, 027's account service, 031's connection storage, 038's interaction).
            _container = new UnityContainer();
            // The registrations below supply what the cloud types depend on. Doubles are used
            // wherever the real service would reach the network, the sign-in or the UI.
            _container.AddExtension(new CloudInstaller());
            // The same serializer and mappings are used by Content() to build template content and
            // by the tests to read it back, so both sides agree on the format.
            _container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            _container.RegisterSingleton<ISerializer, Serializer>();
            _container.RegisterType<IMd5HashBuilder, Md5HashBuilder>();
            _container.RegisterInstance<IRalsalorVersionService>(new ProgramVersion());
            // The double's address has no scheme, matching how the domain configuration gives the
            // cloud address.
            _container.RegisterInstance<IDomainConfigurationService>(new Domain(_server.Address));
            // A factory rather than an instance: each call yields a new PlainHttp, and each one
            // rewrites HTTPS requests to the plain double.
            _container.RegisterInstance<Func<IHttpClientWrapper>>(() => new PlainHttp());
            // An open generic registration, so any ILogger<T> a service asks for resolves to
            // NullLogger<T>.
            _container.RegisterType(typeof(ILogger<>), typeof(NullLogger<>));
            // Two separate Tokens instances serve the two interfaces. Both return the same fixed
            // token.
            _container.RegisterInstance<IStoreTokenService>(new Tokens());
            _container.RegisterInstance<INativeAuthenticationService>(new Tokens());
            _container.RegisterType<IHttpClientService, HttpClientService>();
            _container.RegisterType<IHttpClientWithBearerAuthorization, HttpClientWithBearerAuthorization>();
            _container.RegisterType<ICloudAccountInfoService, CloudAccountInfoService>();
            // A singleton, so a ProjectOpenedEvent published by a test goes through the same
            // aggregator the resolved services use.
            _container.RegisterSingleton<IEventAggregator, EventAggregator>();
            _container.RegisterInstance<IInteractionViewModel>(_interaction);
            // A singleton, so the ConnectionData a test assigns is the same object the access
            // service and database connector read later. That is why connection.VersionId can be
            // checked after a save.
            _container.RegisterSingleton<IConnectionDataStorage, ConnectionDataStorage>();
            _container.RegisterType<IFileWrapper, FileWrapper>();
        }

        [Fact]
        public async Task ACloudProjectOpensUnderItsLock_IsSavedBackAndShared_AndTheNextOpenedProjectReleasesTheLock()
        {
            // The first test runs the full path: create, open under the lock, save a new document,
            // share the file, then release the lock by opening another project.
            var manager = _container.Resolve<ICloudProjectManager>();
            // The double numbers versions "v" plus its upload count, so the first upload is always
            // v1 with the double's FileId.
            var created = await manager.SaveToCloudAsync(CreateProject(), "Labels", null, new List<int> { 1 });
            Assert.Equal((_server.FileId, "v1"), (created.FileId, created.VersionId));

            // As the program opens it: the connection is stored, then the access service reads it.
            var connection = new CloudConnectionData(created.FileId, created.VersionId, "Labels", 3, true);
            _container.Resolve<IConnectionDataStorage>().ConnectionData = connection;
            // Opening goes through the access service as the program does it. The connection is
            // read from storage, not passed in.
            var project = (await _container.Resolve<CloudProjectAccessService>().GetProjectDataAsync(false)).Projects.Single();
            try
            {
                // The double builds the lock id as "lock-" plus the versionId posted to it, so
                // "lock-v1" shows the lock was taken for the version just created.
                Assert.Equal("lock-v1", _server.Lock);
                Assert.True(File.Exists(connection.FilePath));
                var document = project.Documents.Single();
                // The name and marker value come from the JSON uploaded by SaveToCloudAsync,
                // served back GZip-compressed through the double's download link.
                Assert.Equal(("Doc", "A-1"), (document.Name, document.Markers.Single().Data.Single().Value));
                var log = document.Logs.Single();
                // The log comes from the double's file metadata (user u1, action 1). The user name
                // is resolved through the double's company-users list, and action 1 is read as
                // LogAction.Saved.
                Assert.Equal(("Ann", "PC-1", Ralsalor.Domain.Entities.LogAction.Saved), (log.UserName, log.MachineName, log.Description));

                // A new document is saved into the cloud file as the program's save does it.
                var added = new MarkingDocument { Name = "Doc 2", Project = project, DocumentSettings = new DocumentSettings(), MarkerTemplate = new MarkerTemplate { Content = Content() } };
                // The save uploads through PUT /Cloud/file. The new document gets the next id (2)
                // after the existing document 1, and the second upload makes the version v2.
                Assert.True(await _container.Resolve<CloudProjectDatabaseConnector>().SaveDataAsync(added, project));
                Assert.Equal(2, added.Id);
                // Checks the stored connection object itself, so the connector must update the
                // shared instance in place, not a copy.
                Assert.Equal("v2", connection.VersionId);
                // Stored holds the raw uploaded JSON. The names are sorted so the assertion does
                // not depend on the order of documents in the file.
                Assert.Equal(new[] { "Doc", "Doc 2" }, JObject.Parse(_server.Stored)["documents"].Select(d => (string) d["name"]).OrderBy(name => name));

                var files = _container.Resolve<ICloudFileService>();
                // The double keeps the rights as the form string it receives, and file-access
                // parses them back to a number, so the round trip must come back as Write.
                Assert.True(await files.ShareCloudFileAsync(connection.FileId, "u2", FileAccessRights.Write));
                var access = (await files.GetFileAccessAsync(connection.FileId)).Single();
                Assert.Equal(("u2", FileAccessRights.Write), (access.UserName, access.Rights));

                // Publishing an opened SQLite project (empty path) stands for the program
                // switching to a non-cloud project, which must release the cloud lock.
                _container.Resolve<IEventAggregator>().GetEvent<ProjectOpenedEvent>().Publish(new SqliteConnectionData(string.Empty));
                // Polls up to 50 times 100 ms, about 5 s, because the release runs in the
                // background after Publish returns.
                for (var i = 0; i < 50 && _server.Lock != null; i++)
                {
                    await Task.Delay(100);
                }
                // The double clears Lock only when the DELETE carries the matching id, so null
                // here means the right lock was released.
                Assert.Null(_server.Lock);
            }
            finally
            {
                // Deletes the local copy even when an assertion above fails, so one test's file
                // does not outlive it.
                File.Delete(connection.FilePath);
            }
        }

        [Fact]
        public async Task AFileLockedBySomeoneElseOpensNothingAndWarns()
        {
            // Makes POST /Cloud/lock answer with null content, as if another user already holds
            // the lock.
            _server.LockedByOther = true;

            // Calls the manager directly with a connection that is never put into storage. Only
            // the lock outcome matters here.
            var projects = await _container.Resolve<ICloudProjectManager>().ReadProjectFromCloudAsync(new CloudConnectionData(_server.FileId, "v1", "Labels", 3));

            Assert.Empty(projects);
            // The warning reaches the Interaction double through ShowWarningDialog, which records
            // only the content text.
            Assert.Equal(Resources.CloudErrorImproperLock, _interaction.Warnings.Single());
            // No file metadata request is made, so nothing is downloaded once the lock is refused.
            Assert.DoesNotContain("GET /Cloud/file", _server.Requests);
        }

        [Fact]
        public async Task ARefusedShareAndALostLockComeBackAsErrors_AndTheProgramGoesOn()
        {
            // Cast to the concrete manager so the test can read LockId.
            var manager = (CloudProjectManager) _container.Resolve<ICloudProjectManager>();
            var created = await manager.SaveToCloudAsync(CreateProject(), "Labels", null, new List<int> { 1 });
            var connection = new CloudConnectionData(created.FileId, created.VersionId, "Labels", 3, true);
            _container.Resolve<IConnectionDataStorage>().ConnectionData = connection;
            try
            {
                // A successful read takes the lock and starts the pinging that the refusal below
                // interrupts.
                Assert.Single(await manager.ReadProjectFromCloudAsync(connection));
                // From now on, both lock pings and shares get the double's error envelope with
                // null content.
                _server.Refuse = true;
                // A refused share comes back as false, not as an exception.
                Assert.False(await _container.Resolve<ICloudFileService>().ShareCloudFileAsync(created.FileId, "u2", FileAccessRights.Write));
                // A direct ping exposes the server's error text through Error.
                Assert.Equal(CloudServerDouble.Refusal, (await _container.Resolve<ICloudPingService>().Ping(created.FileId, created.VersionId)).Error);

                // The ping loop (every 5 s) meets the refusal; the next opened project still ends it.
                await Task.Delay(5500);
                // Published after a refused ping has been met. The release must still happen, so
                // the test polls the manager's own LockId instead of the server state.
                _container.Resolve<IEventAggregator>().GetEvent<ProjectOpenedEvent>().Publish(new SqliteConnectionData(string.Empty));
                for (var i = 0; i < 50 && manager.LockId != null; i++)
                {
                    await Task.Delay(100);
                }
                Assert.Null(manager.LockId);
            }
            finally
            {
                File.Delete(connection.FilePath);
            }
        }

        [Fact]
        public async Task TwoProjectsOpenedWhileALockPingIsUnderwayReleaseTheLockOnce()
        {
            var manager = _container.Resolve<ICloudProjectManager>();
            var created = await manager.SaveToCloudAsync(CreateProject(), "Labels", null, new List<int> { 1 });
            var connection = new CloudConnectionData(created.FileId, created.VersionId, "Labels", 3, true);
            _container.Resolve<IConnectionDataStorage>().ConnectionData = connection;
            // Every PUT /Cloud/lock reply is held back one second, which widens the window in
            // which a ping is still in flight.
            _server.SlowPing = true;
            try
            {
                Assert.Single(await manager.ReadProjectFromCloudAsync(connection));
                // Waits up to 8 s for the first ping to reach the double. The two publishes below
                // then fall inside that ping's one-second delay.
                for (var i = 0; i < 80 && !_server.Requests.Contains("PUT /Cloud/lock"); i++)
                {
                    await Task.Delay(100);
                }
                // Published on a context that, like the program's UI thread, resumes the handlers
                // and keeps what they throw.
                var context = new UiContext();
                // Set only around the two publishes. It is cleared right after, so the test's own
                // later awaits do not resume through UiContext.
                SynchronizationContext.SetSynchronizationContext(context);
                var opened = _container.Resolve<IEventAggregator>().GetEvent<ProjectOpenedEvent>();
                // Two opened events in a row: both handlers can run before the first release
                // completes, which is the race this test covers.
                opened.Publish(new SqliteConnectionData(string.Empty));
                opened.Publish(new SqliteConnectionData(string.Empty));
                SynchronizationContext.SetSynchronizationContext(null);
                for (var i = 0; i < 50 && _server.Lock != null; i++)
                {
                    await Task.Delay(100);
                }
                // An extra half second after the lock clears, so a second DELETE, if one were
                // sent, would reach the request log before the count.
                await Task.Delay(500);

                // Nothing thrown by a handler resumed on the context, since UiContext records what
                // would otherwise escape on a pool thread.
                Assert.Empty(context.Thrown);
                // Exactly one DELETE reached the double, although two opened events were
                // published.
                Assert.Single(_server.Requests, request => request == "DELETE /Cloud/lock");
            }
            finally
            {
                File.Delete(connection.FilePath);
            }
        }

        [Fact]
        public void OldFrameValuesInCloudJsonAreRepairedIntoCellFeaturesWhenRead()
        {
            var adapter = _container.Resolve<ICloudAdapter>();
            // Builds real cloud JSON from a project, then edits it below to look like an older
            // file.
            var json = JObject.Parse(Encoding.UTF8.GetString(adapter.ConvertToRawCloud(CreateProject())));
            // The first content cell of the first template: the text box created by Content().
            var cell = (JObject) json["templates"][0]["content"][0];
            // Removes cellFeatures and writes the four separate frame values instead: left 1, the
            // other three 0.
            cell.Remove("cellFeatures");
            cell["frameLeft"] = 1;
            cell["frameTop"] = cell["frameRight"] = cell["frameBottom"] = 0;

            var project = adapter.ConvertRawToRalsalor(Encoding.UTF8.GetBytes(json.ToString()));

            var content = _container.Resolve<ISerializer>().Deserialize<IList<IComponentSettings>>(project.Documents.Single().MarkerTemplate.Content);
            var textBox = Assert.IsType<TextBoxSettings>(content.Single());
            // Worked case: frameLeft 1 becomes a Solid left line, and frameTop 0 becomes None.
            Assert.Equal((FrameLineType.Solid, FrameLineType.None), (textBox.CellFeatures.Left.Type, textBox.CellFeatures.Top.Type));
        }

        [Fact]
        public void AMarkersOwnTemplateReadFromACloudFileWithoutDocumentsGetsAnIdOfItsOwn()
        {
            var adapter = _container.Resolve<ICloudAdapter>();
            var project = CreateProject();
            var document = project.Documents.Single();
            // A second marker that carries its own template, id 2 with text "L2", besides the
            // document template id 1.
            var marker = new Marker { Id = 2, OrderingNumber = 2, NumberOfCopies = 1, MarkingDocument = document, MarkerTemplate = new MarkerTemplate { Id = 2, Content = Content("L2") } };
            document.Markers.Add(marker);
            var json = JObject.Parse(Encoding.UTF8.GetString(adapter.ConvertToRawCloud(project)));
            // Without the documents section, the reader must rebuild the document and its markers
            // from the remaining JSON.
            json.Remove("documents");

            var read = adapter.ConvertRawToRalsalor(Encoding.UTF8.GetBytes(json.ToString())).Documents.Single();

            // The document keeps template id 1 and the marker's own template keeps id 2, so the
            // two templates don't collapse into one id.
            Assert.Equal((1, 2), (read.MarkerTemplate.Id, read.Markers.Single(m => m.Id == 2).MarkerTemplate.Id));
        }

        /// <summary>
        /// One text box in row 1 with the given text, serialized as a component list by the
        /// container's serializer. Tests can then deserialize it with the same mappings.
        /// </summary>
        private string Content(string text = "L1") => _container.Resolve<ISerializer>().Serialize<IList<IComponentSettings>>(
            new List<IComponentSettings> { new TextBoxSettings { Row = 1, DataSource = new ComponentTextDataSource { Text = text } } });

        /// <summary>
        /// One project holding document 1 with template 1 and marker 1, which has two copies and
        /// one data value "A-1". The data key is a new Guid on each call.
        /// </summary>
        private IProject CreateProject()
        {
            var project = new Project { Name = "Labels" };
            var document = new MarkingDocument
            {
                Id = 1, Name = "Doc", DeviceId = 4, MediaId = 7, Project = project,
                DocumentSettings = new DocumentSettings { Id = 1, CenterLine = true },
                MarkerTemplate = new MarkerTemplate { Id = 1, Content = Content() }
            };
            var marker = new Marker { Id = 1, OrderingNumber = 1, NumberOfCopies = 2, MarkingDocument = document };
            marker.Data.Add(new MarkerData { Key = Guid.NewGuid(), Value = "A-1", Marker = marker });
            document.Markers.Add(marker);
            project.Documents.Add(document);
            return project;
        }

        public void Dispose()
        {
            // Closing the listener makes the double's pending GetContextAsync throw, which ends
            // its serving loop.
            _server.Dispose();
        }

        /// <summary>Test double: the program's cloud calls are made over HTTPS; this sends them to the plain loopback double.</summary>
        private sealed class PlainHttp : IHttpClientWrapper
        {
            private readonly HttpClientWrapper _inner = new HttpClientWrapper();
            /// <summary>
            /// Only the scheme changes. The port is copied explicitly so the double's port survives
            /// the switch to http.
            /// </summary>
            private static Uri Plain(Uri uri) => new UriBuilder(uri) { Scheme = "http", Port = uri.Port }.Uri;
            public Uri BaseAddress { get => _inner.BaseAddress; set => _inner.BaseAddress = value; }
            public void AddAcceptHeader(string acceptHeader) => _inner.AddAcceptHeader(acceptHeader);
            public void AddUserAgentHeader(string userAgent) => _inner.AddUserAgentHeader(userAgent);
            public void AddAuthorizationHeader(string token) => _inner.AddAuthorizationHeader(token);
            public void AssureAuthorizationHeader(string token) => _inner.AssureAuthorizationHeader(token);
            /// <summary>
            /// Only request URIs are rewritten. BaseAddress and the headers pass through to the
            /// real wrapper unchanged.
            /// </summary>
            public Task<HttpResponseMessage> GetAsync(Uri requestUri) => _inner.GetAsync(Plain(requestUri));
            public Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content) => _inner.PostAsync(Plain(requestUri), content);
            public Task<HttpResponseMessage> PutAsync(Uri requestUri, HttpContent content) => _inner.PutAsync(Plain(requestUri), content);
            public Task<HttpResponseMessage> DeleteAsync(Uri requestUri) => _inner.DeleteAsync(Plain(requestUri));
            public Task<string> GetStringAsync(Uri requestUri) => _inner.GetStringAsync(Plain(requestUri));
            public void Dispose() => _inner.Dispose();
        }

        /// <summary>Test double: the signed-in user's token; no refresh is expected.</summary>
        private sealed class Tokens : IStoreTokenService, INativeAuthenticationService
        {
            /// <summary>
            /// A fixed token for user u1. Refresh and login throw, so any attempt to use them fails
            /// the test loudly.
            /// </summary>
            public Task<string> GetTokenAsync() => Task.FromResult("token-u1");
            public string GetRefreshToken() => throw new NotSupportedException();
            public Task StoreTokenData(RefreshTokenResult result) => throw new NotSupportedException();
            public Task<LoginResult> LoginAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<RefreshTokenResult> RefreshToken(string token) => throw new NotSupportedException();
        }

        /// <summary>Test double: the domain configuration names the double as the cloud address.</summary>
        private sealed class Domain : IDomainConfigurationService
        {
            private readonly string _cloudAddress;
            public Domain(string cloudAddress) => _cloudAddress = cloudAddress;
            /// <summary>
            /// Null, because the shown code reads only GetCloudAddress. The other members throw if
            /// called.
            /// </summary>
            public DomainConfiguration DomainConfiguration => null;
            public string GetCloudAddress() => _cloudAddress;
            public string GetIssuerAddress() => throw new NotSupportedException();
            public string GetNorbezaWebsiteAddress() => throw new NotSupportedException();
            public string GetMainApplicationAddress() => throw new NotSupportedException();
            public Task GetDomainConfigurationAsync(string country) => throw new NotSupportedException();
        }

        private sealed class ProgramVersion : IRalsalorVersionService
        {
            public string Version => "4.2.0";
        }

        /// <summary>Test double: runs what is posted on the thread pool and records what it throws.</summary>
        private sealed class UiContext : SynchronizationContext
        {
            /// <summary>
            /// Written from pool threads, so additions are guarded by a lock on the list.
            /// </summary>
            public readonly List<Exception> Thrown = new List<Exception>();
            /// <summary>
            /// Each posted callback runs on a pool thread instead of inline, as if it had been
            /// marshalled to a UI thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => ThreadPool.QueueUserWorkItem(_ =>
            {
                // Sets itself as current on the pool thread, so continuations inside the callback
                // are posted back here too.
                SetSynchronizationContext(this);
                try
                {
                    d(state);
                }
                catch (Exception exception)
                {
                    lock (Thrown)
                    {
                        Thrown.Add(exception);
                    }
                }
            });
        }

        /// <summary>Test double: records the warnings shown.</summary>
        private sealed class Interaction : IInteractionViewModel
        {
            public readonly List<string> Warnings = new List<string>();
            public IEventAggregator EventAggregator => throw new NotSupportedException();
            public IClipboardWrapper Clipboard => throw new NotSupportedException();
            public string ShowFolderDialog(string path) => throw new NotSupportedException();
            public void ShowFileDialog(SelectFileNotification notification, Action<SelectFileNotification> callback) => throw new NotSupportedException();
            public void ShowConfirmationDialog(CancelableConfirmation notification) => throw new NotSupportedException();
            /// <summary>
            /// The title is dropped. Tests compare only the content text.
            /// </summary>
            public void ShowWarningDialog(string title, string content) => Warnings.Add(content);
            public void ShowConfirmationDialog(CancelableConfirmation notification, Action<CancelableConfirmation> callback) => throw new NotSupportedException();
            public void ShowModalDialog(OpenModalDialogNotification notification, Action<OpenModalDialogNotification> callback) => throw new NotSupportedException();
            public void ShowBrowser(string url, string possibleErrorMessage, bool showUrl = true) => throw new NotSupportedException();
        }
    }
}
