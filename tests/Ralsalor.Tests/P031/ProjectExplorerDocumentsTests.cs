/*
 * Checks the project explorer's document services against a real SQLite project file. The first
 * test saves a document with a marker, duplicates it, renames the copy and deletes the original. A
 * second container then reopens the file and must find only the renamed copy, with its marker and
 * one Created log entry. The second test builds CreateDocumentService by hand and follows its
 * remove and duplicate commands as selection and read-only events are published on one
 * EventAggregator. xUnit builds the class anew for each test and disposes it afterwards, so every
 * test gets its own DatabaseFixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.ProjectExplorerPane.Installers;
using Ralsalor.ProjectExplorerPane.Service;
using Ralsalor.Tests.P015;
using Ralsalor.Tests.P026;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P031
{
    /// <summary>
    /// The tree nodes (WPF Visibility) and the confirmation dialogs (WPF MessageBoxButton) don't
    /// load under Mono, so these tests run the services below them, joined as 031's installer and
    /// the program's start (038 registers DuplicateDocumentService) register them over 015's
    /// SQLite project store.
    /// </summary>
    [Collection("SQLite")]
    public class ProjectExplorerDocumentsTests : IDisposable
    {
        /// <summary>
        /// One fixture per test instance; its Folder is where the .pmark file is written and read
        /// back.
        /// </summary>
        private readonly DatabaseFixture _fixture = new DatabaseFixture();

        public void Dispose() => _fixture.Dispose();

        /// <summary>
        /// Each call gives a separate container, so the reopening half of the first test resolves
        /// its own services rather than those that wrote the file. The duplicate service is
        /// registered after the installer's registrations.
        /// </summary>
        private IUnityContainer Container()
        {
            var container = BusinessContainer.Create(_fixture);
            container.AddExtension(new ProjectExplorerPaneInstaller());
            container.RegisterSingleton<IDuplicateDocumentService, DuplicateDocumentService>();
            return container;
        }

        [Fact]
        public async Task DocumentDuplicatedRenamedAndRemoved_IsKeptSoInTheProjectFile()
        {
            // Both containers use this path; the file is the only thing that carries the data from
            // the first half to the second.
            string path = Path.Combine(_fixture.Folder, "a.pmark");
            using (var container = Container())
            {
                var facade = container.Resolve<IProjectDatabaseFacade>();
                var created = new Project { Name = "P" };
                created.Documents.Add(new MarkingDocument
                {
                    Project = created, Name = "D", Version = "2.80", DeviceId = 1, MediaId = 1, MarkingModeId = 1,
                    DocumentSettings = new DocumentSettings(), MarkerTemplate = new MarkerTemplate { Content = "[]" }
                });
                var connection = new SqliteConnectionData(path);
                // CreateNewProject writes the project and its one document to the new file before
                // the access service opens it.
                await facade.CreateNewProject(connection, created);

                var access = container.Resolve<IProjectsAccessService>();
                // SwitchDatabase comes before OpenProjectAndCheckReadonlyStatus, and both come
                // before GetProjectData; the second container keeps the same order.
                access.SwitchDatabase(connection);
                access.OpenProjectAndCheckReadonlyStatus(connection);
                // The document is taken from the project read back from the file, not from
                // created, so all later saves work on the loaded entity.
                var project = (await access.GetProjectData(false)).Projects.Single();
                var document = project.Documents.Single();
                // The values checked at the end, 3 copies and data value v, start here; they reach
                // the renamed copy only through duplication.
                var marker = new Marker { OrderingNumber = 1, NumberOfCopies = 3, MarkingDocument = document };
                marker.Data.Add(new MarkerData { Key = Guid.Empty, Value = "v", MetaData = "[]", Marker = marker });
                document.Markers.Add(marker);
                // The marker must be saved before duplicating, so the copy has a stored marker to
                // carry over.
                Assert.True(await facade.SaveMarkerSetAsync(document));

                // As DuplicateDocument, a node's rename (ObjectForSave, then OnEdited) and RemoveDocument do.
                var copy = container.Resolve<IDuplicateDocumentService>().DuplicateDocumentEntity(document);
                // The duplicate is named after its source D with the suffix (2).
                Assert.Equal("D(2)", copy.Name);
                // The copy is saved twice, once new and once after the rename. The reopened
                // project must still hold exactly one document, so the second save has to update
                // the first rather than add another.
                Assert.True(await facade.SaveMarkerSetAsync(copy));
                copy.Name = "Renamed";
                Assert.True(await facade.SaveMarkerSetAsync(copy));
                // Removing the original from the project's collection and then deleting it from
                // the file leaves the copy as the only document.
                project.Documents.Remove(document);
                await facade.DeleteMarkerSetAsync(document);
                // The connection's lock is disposed before the container goes; the reopening half
                // does the same with its own connection.
                connection.Lock.Dispose();
            }

            using (var container = Container())
            {
                var access = container.Resolve<IProjectsAccessService>();
                var connection = new SqliteConnectionData(path);
                access.SwitchDatabase(connection);
                access.OpenProjectAndCheckReadonlyStatus(connection);
                // Single() on both the project and its documents fails the test if the original
                // survived or a second copy was added.
                var saved = (await access.GetProjectData(false)).Projects.Single().Documents.Single();
                var marker = saved.Markers.Single();
                // Logs.Single() also means the rename's save must not have added a second log
                // entry.
                Assert.Equal(new object[] { "Renamed", 3, "v", LogAction.Created },
                    new object[] { saved.Name, marker.NumberOfCopies, marker.Data.Single().Value, saved.Logs.Single().Description });
                connection.Lock.Dispose();
            }
        }

        [Fact]
        public void RemoveAndDuplicate_NeedASelectedDocumentInAWritableSolution()
        {
            // Built directly: Unity cannot reflect over UnsavedChangesService under Mono, and
            // neither the shell nor that service takes part in enabling the commands.
            var events = new EventAggregator();
            // With no document selected, the remove command starts disabled.
            var service = new CreateDocumentService(events, null, new CreateDocumentCommandsFacade(null, null, null), null);
            Assert.False(service.RemoveDocumentCommand.CanExecute());

            // Publishing a selected document on the same aggregator enables both commands.
            events.GetEvent<SelectedMarkingDocumentEvent>().Publish(new MarkingDocument());
            Assert.True(service.RemoveDocumentCommand.CanExecute() && service.DuplicateDocumentCommand.CanExecute());

            // A read-only solution disables both commands, even though a document is still
            // selected.
            events.GetEvent<ReadOnlySolutionEvent>().Publish(true);
            Assert.False(service.RemoveDocumentCommand.CanExecute() || service.DuplicateDocumentCommand.CanExecute());
        }
    }
}
