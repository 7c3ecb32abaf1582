/*
 * Runs the project file paths against real SQLite files in the fixture's folder. CreateProject
 * writes a project with one document and one marker through its own container, which is disposed
 * before the file is used. The tests then open the file either through IProjectsAccessService
 * directly, or by publishing ProjectOpenedEvent to a container where SolutionController has been
 * resolved, waiting on the Shell stub. They cover read-only files and their lock, the move of
 * .plabc files to .pmark with any schema conversion done first, the recent files list, and the
 * conversion backup.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Norbeza.Database.Core;
using Prism.Events;
using Ralsalor.Business.Controller;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Model.FileExportImport;
using Ralsalor.Business.Service;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Business.Views;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Database;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces;
using Ralsalor.Database.Core.Files;
using Ralsalor.Database.Repairers;
using Ralsalor.Tests.P026;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P015
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection("SQLite")]
    public class ProjectConnectionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets a new fixture, which
        /// Dispose below disposes.
        /// </summary>
        private readonly DatabaseFixture _fixture = new DatabaseFixture();

        public void Dispose() => _fixture.Dispose();

        /// <summary>
        /// Stands in for the shell view model; the tests read only IsBackstageOpen and
        /// OpenedProject, which the opening flow sets.
        /// </summary>
        private sealed class Shell : IShellViewModel
        {
            public bool IsEnabled { get; set; }
            public string BusyContent { get; set; }
            public bool IsBackstageOpen { get; set; }
            public bool IsLicenseInfoOpened { get; set; }
            public IRibbonBackstageItemViewModel SelectedItem { get; set; }
            public IInteractionViewModel Interactions => null;
            public ObservableCollection<IRibbonContextualGroupViewModel> ContextualGroups { get; set; }
            public ObservableCollection<IProject> OpenedProject { get; set; }
            public void SetForceCloseAction(Action action) { }
        }

        /// <summary>
        /// With the SolutionController that 038's start resolves, which shows an opened project in
        /// the shell; the dispatcher and logger serve only its messages.
        /// </summary>
        private IUnityContainer OpeningContainer(Shell shell)
        {
            var container = BusinessContainer.Create(_fixture, withSettings: true);
            container.RegisterInstance<IShellViewModel>(shell);
            // These are registered as null instances so that resolving SolutionController finds a
            // registration for them.
            container.RegisterInstance<IDispatcherWrapper>(null);
            container.RegisterInstance<ILoggerFacade>(null);
            // Open generic mapping: any ILogger<T> resolves to the matching NullLogger<T>.
            container.RegisterType(typeof(ILogger<>), typeof(NullLogger<>));
            // The resolved controller is not kept; the tests depend only on it having been created
            // in this container.
            container.Resolve<SolutionController>();
            return container;
        }

        /// <summary>
        /// As the open page does, on a thread with a context (the dispatcher's in the program):
        /// ProjectOpenedEvent, then the shell closes the backstage.
        /// </summary>
        private static async Task Open(IUnityContainer container, Shell shell, IConnectionData connection)
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            // Set to true first, so the loop below has something to wait for.
            shell.IsBackstageOpen = true;
            container.Resolve<IEventAggregator>().GetEvent<ProjectOpenedEvent>().Publish(connection);
            // Polls for at most 100 x 50 ms, about 5 seconds, then returns without failing; a
            // timeout shows up only in the caller's assertions.
            for (int i = 0; i < 100 && shell.IsBackstageOpen; i++)
            {
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// A document of version 3.11 with "[]" as its template content.
        /// </summary>
        private static MarkingDocument Document(Project project, int deviceId, int mediaId) => new MarkingDocument
        {
            Project = project, Name = "D", Version = "3.11", DeviceId = deviceId, MediaId = mediaId, MarkingModeId = 1,
            DocumentSettings = new DocumentSettings(), MarkerTemplate = new MarkerTemplate { Content = "[]" }
        };

        /// <summary>
        /// Returns the path of a new project file; the optional arguments make files of an earlier
        /// version, for other printers or media, or of the older schema.
        /// </summary>
        private async Task<string> CreateProject(string fileName, string version = null, int deviceId = 1, int mediaId = 1, bool older = false)
        {
            string path = Path.Combine(_fixture.Folder, fileName);
            using (var container = BusinessContainer.Create(_fixture))
            {
                // Exactly one registered connector must support SQLite, or Single throws.
                var connector = container.ResolveAll<IProjectDatabaseConnector>().Single(c => c.IsSupported(ConnectionType.Sqlite));
                var project = new Project { Name = "P" };
                var document = Document(project, deviceId, mediaId);
                project.Documents.Add(document);
                await connector.CreateNewProject(path, project);

                var marker = new Marker { OrderingNumber = 1, NumberOfCopies = 3, MarkingDocument = document };
                marker.Data.Add(new MarkerData { Key = Guid.Empty, Value = "v", MetaData = "[]", Marker = marker });
                document.Markers.Add(marker);
                // The marker set is saved after the project file exists, and the call must report
                // success.
                Assert.True(await connector.SaveMarkerSetAsync(document));

                if (version != null)
                {
                    // Written after saving, so the stored project carries this version.
                    project.Version = version;
                    container.Resolve<ISwitchableDatabaseSessionManager>().RunTransactional(session => session.Update(project));
                }

                // A file from before the MarkerData.MetaData column, whose conversion asks nothing.
                if (older)
                {
                    container.Resolve<ISwitchableDatabaseSessionManager>().RunTransactional(session =>
                    {
                        // Rebuilds the file as one from before the MetaData column by dropping
                        // that column.
                        session.CreateSQLQuery("ALTER TABLE MarkerData DROP COLUMN MetaData").ExecuteUpdate();
                        // Deleting the repairer's row from Updates leaves no record that its
                        // update ran on this file.
                        session.CreateSQLQuery("DELETE FROM Updates WHERE UpdateFile = :name").SetParameter("name", new MarkerDataMetaDataColumnRepairer().Name).ExecuteUpdate();
                    });
                }
            }
            return path;
        }

        [Fact]
        public async Task SavedProject_OpensWithItsDocumentAndMarkers_StampedWithTheProgramVersion()
        {
            string path = await CreateProject("a.pmark");

            using (var container = BusinessContainer.Create(_fixture))
            {
                var access = container.Resolve<IProjectsAccessService>();
                var connection = new SqliteConnectionData(path);
                access.SwitchDatabase(connection);
                // False means the project opened writable, since the file has no read-only
                // attribute.
                Assert.False(access.OpenProjectAndCheckReadonlyStatus(connection));

                var project = (await access.GetProjectData(false)).Projects.Single();
                var marker = project.Documents.Single().Markers.Single();
                // The version read back is the test program's 4.2.0, and the marker keeps its 3
                // copies and its value.
                Assert.Equal(new object[] { "P", BusinessContainer.ProgramVersion, 3, "v" },
                    new object[] { project.Name, project.Version, marker.NumberOfCopies, marker.Data.Single().Value });
                // Releases the file lock that opening the project took.
                connection.Lock.Dispose();
            }
        }

        [Fact]
        public async Task ReadOnlyProjectFile_OpensReadOnly_AndASecondProgramCannotOpenItWhileLocked()
        {
            string path = await CreateProject("a.pmark");
            // The read-only attribute makes the open report true below.
            File.SetAttributes(path, FileAttributes.ReadOnly);

            using (var first = BusinessContainer.Create(_fixture))
            using (var second = BusinessContainer.Create(_fixture))
            {
                var connection = new SqliteConnectionData(path);
                Assert.True(first.Resolve<IProjectsAccessService>().OpenProjectAndCheckReadonlyStatus(connection));

                // The first open still holds the lock, so a second container opening the same path
                // gets an IOException.
                Assert.ThrowsAny<IOException>(() => second.Resolve<IProjectsAccessService>().OpenProjectAndCheckReadonlyStatus(new SqliteConnectionData(path)));
                connection.Lock.Dispose();
            }
            // Restored after the lock is released; this step is skipped if an assertion above
            // fails.
            File.SetAttributes(path, FileAttributes.Normal);
        }

        [Fact]
        public async Task ProjectSavedAsPlabc_IsMovedToPmark_AfterAnyConversion_WhenItsPrinterAndMediaAreSupported()
        {
            int deviceId = 0, mediaId = 0;
            using (var container = BusinessContainer.Create(_fixture, withSettings: true))
            {
                // The settings database with one device and a media for it.
                container.Resolve<ISchemaBuilder>("settingsSchemaBuilder").CreateSchema();
                // Saves each entity the media refers to before the media itself, then reads back
                // the generated ids.
                container.Resolve<ISessionManager>("settingsSessionManager").RunTransactional(session =>
                {
                    var device = new Device("MK10");
                    var mediaType = new MediaType("PP");
                    var color = new MediaColor { MediaColorCode = "W", ForegroundColorCode = "B" };
                    var family = new MediaFamily();
                    var sensor = new Sensor { Name = "S" };
                    var dimension = new MediaDimension(mediaType, 90, "D") { Sensor = sensor };
                    foreach (var entity in new object[] { device, mediaType, color, family, sensor, dimension })
                    {
                        session.Save(entity);
                    }
                    var media = new Media(color, dimension, 1) { Family = family, SupportedApp = SupportedApp.RalsalorCreator };
                    media.Devices.Add(device);
                    session.Save(media);
                    (deviceId, mediaId) = (device.Id, media.Id);
                });
            }
            // Guards that the new device id counts as a supported printer, which the move to
            // .pmark depends on.
            Assert.Contains(deviceId, PrintersCodes.SupportedPrinters());
            string path = await CreateProject("a.plabc", "4.1.70", deviceId, mediaId);
            string older = await CreateProject("c.plabc", "4.1.70", deviceId, mediaId, older: true);
            // Device 99 makes this project's printer unsupported.
            string unsupported = await CreateProject("b.plabc", "4.1.70", 99, mediaId);

            var shell = new Shell();
            using (var container = OpeningContainer(shell))
            {
                // An unsupported one opens as it is.
                await Open(container, shell, new SqliteConnectionData(unsupported));
                // It stays at its .plabc path and is still shown as opened.
                Assert.True(File.Exists(unsupported) && shell.OpenedProject.Any());

                // One of the older schema is converted before it moves; the lock moves with the file.
                foreach (var file in new[] { older, path })
                {
                    var connection = new SqliteConnectionData(file);
                    await Open(container, shell, connection);
                    // The connection object itself is updated to the new .pmark path.
                    Assert.Equal(Path.ChangeExtension(file, ".pmark"), connection.FilePath);
                    // Neither the old file nor its .lock file is left behind.
                    Assert.False(File.Exists(file) || File.Exists(file + ".lock"));
                    Assert.Equal("P", shell.OpenedProject.Single().Name);
                }
                // The files were opened as b, c, a, so the list holds the most recent first, each
                // under the name it was opened or moved to.
                Assert.Equal(new[] { "a.pmark", "c.pmark", "b.plabc" }, container.Resolve<IRecentFilesSettingsManager>().GetRecentFiles().Select(file => file.Name));
                // Releases the lock of the last opened project, the one the storage still holds.
                container.Resolve<IConnectionDataStorage>().ConnectionData.Lock.Dispose();
            }
        }

        [Fact]
        public async Task OpenedProjectFiles_GoToTheTopOfTheRecentFiles_Once()
        {
            string a = await CreateProject("a.pmark"), b = await CreateProject("b.pmark");
            var shell = new Shell();
            using (var container = OpeningContainer(shell))
            {
                // b is opened twice; the second time moves it back to the top instead of adding it
                // again.
                foreach (var path in new[] { b, a, b })
                {
                    await Open(container, shell, new SqliteConnectionData(path));
                }
                Assert.Equal(new[] { "b.pmark", "a.pmark" }, container.Resolve<IRecentFilesSettingsManager>().GetRecentFiles().Select(file => file.Name));
                container.Resolve<IConnectionDataStorage>().ConnectionData.Lock.Dispose();
            }
        }

        [Fact]
        public void ConversionBackup_ReplacesTheBackupOfAnEarlierConversion()
        {
            // The backup name is the file path with the migration backup suffix appended.
            string path = Path.Combine(_fixture.Folder, "a.pmark"), backup = path + Consts.MigrationBackupFileFormat;
            File.WriteAllText(path, "now");
            File.WriteAllText(backup, "earlier");
            using (var container = BusinessContainer.Create(_fixture))
            {
                // The copy overwrites the existing backup rather than failing or keeping the old
                // one.
                container.Resolve<IFileServiceFacade>().Copy(path, backup);
            }
            Assert.Equal("now", File.ReadAllText(backup));
        }
    }
}
