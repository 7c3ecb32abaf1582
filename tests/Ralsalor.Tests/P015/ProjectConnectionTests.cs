using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Norbeza.Database.Core;
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Core;
using Ralsalor.Core.Services;
using Ralsalor.Database;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces;
using Ralsalor.Database.Core.Files;
using Ralsalor.Tests.P026;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P015
{
    [Collection("SQLite")]
    public class ProjectConnectionTests : IDisposable
    {
        private readonly DatabaseFixture _fixture = new DatabaseFixture();

        public void Dispose() => _fixture.Dispose();

        private static MarkingDocument Document(Project project, int deviceId, int mediaId) => new MarkingDocument
        {
            Project = project, Name = "D", Version = "3.11", DeviceId = deviceId, MediaId = mediaId, MarkingModeId = 1,
            DocumentSettings = new DocumentSettings(), MarkerTemplate = new MarkerTemplate { Content = "[]" }
        };

        private async Task<string> CreateProject(string fileName, string version = null, int deviceId = 1, int mediaId = 1)
        {
            string path = Path.Combine(_fixture.Folder, fileName);
            using (var container = BusinessContainer.Create(_fixture))
            {
                var connector = container.ResolveAll<IProjectDatabaseConnector>().Single(c => c.IsSupported(ConnectionType.Sqlite));
                var project = new Project { Name = "P" };
                var document = Document(project, deviceId, mediaId);
                project.Documents.Add(document);
                await connector.CreateNewProject(path, project);

                var marker = new Marker { OrderingNumber = 1, NumberOfCopies = 3, MarkingDocument = document };
                marker.Data.Add(new MarkerData { Key = Guid.Empty, Value = "v", MetaData = "[]", Marker = marker });
                document.Markers.Add(marker);
                Assert.True(await connector.SaveMarkerSetAsync(document));

                if (version != null)
                {
                    project.Version = version;
                    container.Resolve<ISwitchableDatabaseSessionManager>().RunTransactional(session => session.Update(project));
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
                Assert.False(access.OpenProjectAndCheckReadonlyStatus(connection));

                var project = (await access.GetProjectData(false)).Projects.Single();
                var marker = project.Documents.Single().Markers.Single();
                Assert.Equal(new object[] { "P", BusinessContainer.ProgramVersion, 3, "v" },
                    new object[] { project.Name, project.Version, marker.NumberOfCopies, marker.Data.Single().Value });
                connection.Lock.Dispose();
            }
        }

        [Fact]
        public async Task ReadOnlyProjectFile_OpensReadOnly_AndASecondProgramCannotOpenItWhileLocked()
        {
            string path = await CreateProject("a.pmark");
            File.SetAttributes(path, FileAttributes.ReadOnly);

            using (var first = BusinessContainer.Create(_fixture))
            using (var second = BusinessContainer.Create(_fixture))
            {
                var connection = new SqliteConnectionData(path);
                Assert.True(first.Resolve<IProjectsAccessService>().OpenProjectAndCheckReadonlyStatus(connection));

                Assert.ThrowsAny<IOException>(() => second.Resolve<IProjectsAccessService>().OpenProjectAndCheckReadonlyStatus(new SqliteConnectionData(path)));
                connection.Lock.Dispose();
            }
            File.SetAttributes(path, FileAttributes.Normal);
        }

        [Fact]
        public async Task ProjectSavedAsPlabc_IsMovedToPmark_WhenItsPrinterAndMediaAreSupported()
        {
            int deviceId = 0, mediaId = 0;
            using (var container = BusinessContainer.Create(_fixture, withSettings: true))
            {
                // The settings database with one device and a media for it.
                container.Resolve<ISchemaBuilder>("settingsSchemaBuilder").CreateSchema();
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
            Assert.Contains(deviceId, PrintersCodes.SupportedPrinters());
            string path = await CreateProject("a.plabc", "4.1.70", deviceId, mediaId);
            string unsupported = await CreateProject("b.plabc", "4.1.70", 99, mediaId);

            using (var container = BusinessContainer.Create(_fixture, withSettings: true))
            {
                var sessionManager = container.Resolve<ISwitchableDatabaseSessionManager>();
                var service = container.Resolve<IFaultSqliteFileExtensionRepairService>();
                var connection = new SqliteConnectionData(unsupported);
                sessionManager.SwitchDatabase(unsupported);
                Assert.Equal(SqliteConnectionDataValidatorResult.Unsupported, service.Validate(connection));

                connection = new SqliteConnectionData(path);
                sessionManager.SwitchDatabase(path);
                Assert.Equal(SqliteConnectionDataValidatorResult.FileExtensionChangeRequired, service.Validate(connection));
                service.Repair(connection);

                Assert.Equal(Path.ChangeExtension(path, ".pmark"), connection.FilePath);
                Assert.False(File.Exists(path));
                Assert.Equal("P", container.Resolve<IProjectRepository>().GetAllFetch().Single().Name);
                Assert.Equal("a.pmark", container.Resolve<IRecentFilesSettingsManager>().GetRecentFiles().First().Name);
            }
        }
    }
}
