/*
 * Round-trips a project through a SQLite project file made with the fixture's containers. One
 * helper creates a file holding one project, document, marker and data row, and another reopens it
 * in a new container by switching the session manager to that path. Tests either read the content
 * back, or age the file with raw SQL and check that the migration check flags it and that
 * RepairSchema restores the schema and raises old document versions. The SQLite collection keeps
 * these tests from running in parallel with others in that collection.
 */
using System;
using System.IO;
using System.Linq;
using Ralsalor.Database;
using Ralsalor.Database.Core;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P026
{
    [Collection("SQLite")]
    public class ProjectDatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own fixture and
        /// folder, removed by Dispose.
        /// </summary>
        private readonly DatabaseFixture _fixture = new DatabaseFixture();

        public void Dispose() => _fixture.Dispose();

        private string CreateProjectFile()
        {
            string path = Path.Combine(_fixture.Folder, "a.pmark");
            // The container is disposed before the path is returned, and the file is reopened
            // later through a new container.
            using (var container = _fixture.ProjectContainer())
            {
                // CreateSolution makes the file at the path; the repository save then writes into
                // it.
                container.Resolve<ISolutionBuilder>().CreateSolution(path);
                var project = new Project { Name = "P", Version = "3.11" };
                // Version 3.11 is above the 2.17 that the repair raises older documents to, so
                // this document keeps its version in the repair tests.
                var document = new MarkingDocument
                {
                    Project = project, Name = "D", Version = "3.11", DeviceId = 1, MediaId = 2, MarkingModeId = 3,
                    DocumentSettings = new DocumentSettings(), MarkerTemplate = new MarkerTemplate { Content = "[]" }
                };
                var marker = new Marker { OrderingNumber = 1, NumberOfCopies = 2, MarkingDocument = document };
                // Both sides of each relation are set: the data names its marker, and the marker
                // names its document.
                marker.Data.Add(new MarkerData { Key = new Guid("01234567-89ab-cdef-0123-456789abcdef"), Value = "v", MetaData = "[]", Marker = marker });
                document.Markers.Add(marker);
                project.Documents.Add(document);
                // Saving the project stores the document, marker and data reached from it, which
                // the first test reads back as one graph.
                container.Resolve<IProjectRepository>().Save(project);
            }
            return path;
        }

        private IUnityContainer Open(string path)
        {
            var container = _fixture.ProjectContainer();
            // SwitchDatabase points the new container's sessions at the given file before any
            // repository is resolved from it.
            container.Resolve<ISwitchableDatabaseSessionManager>().SwitchDatabase(path);
            return container;
        }

        [Fact]
        public void NewProjectFile_SavedWithDocumentAndMarkers_ReadsBackWhenOpenedAgain()
        {
            string path = CreateProjectFile();

            using (var container = Open(path))
            {
                var project = container.Resolve<IProjectRepository>().GetAllFetch().Single();
                var document = project.Documents.Single();
                var data = document.Markers.Single().Data.Single();
                // Five values are compared as one array; the boxed 2 matches NumberOfCopies
                // through Equals.
                Assert.Equal(new object[] { "P", "D", 2, "v", new Guid("01234567-89ab-cdef-0123-456789abcdef") },
                    new object[] { project.Name, document.Name, document.Markers[0].NumberOfCopies, data.Value, data.Key });
            }
        }

        [Fact]
        public void OldProjectFile_WithoutLaterColumns_IsDetectedAndRepaired()
        {
            string path = CreateProjectFile();
            using (var container = Open(path))
            {
                // Ages the file: no Updates table and no MarkingDocument.Version column.
                container.Resolve<ISwitchableDatabaseSessionManager>().RunTransactional(session =>
                {
                    // Dropping the Updates table and the Version column leaves a file shaped as
                    // the check below must treat as old.
                    session.CreateSQLQuery("DROP TABLE Updates").ExecuteUpdate();
                    session.CreateSQLQuery("ALTER TABLE MarkingDocument DROP COLUMN Version").ExecuteUpdate();
                });
            }

            using (var container = Open(path))
            {
                var repository = container.Resolve<IProjectRepository>();
                var before = repository.IsMigrationNeeded();
                // Both flags must be set for the aged file: a migration is needed and it needs
                // confirmation.
                Assert.True(before.IsMigrationNeeded && before.IsConfirmationNeeded);

                repository.RepairSchema();

                // After RepairSchema the same check reports that no migration is needed.
                Assert.False(repository.IsMigrationNeeded().IsMigrationNeeded);
                // 001 adds Version as "1.0", then 003 raises every document older than 2.17.
                Assert.Equal("2.17", repository.GetAllFetch().Single().Documents.Single().Version);
            }
        }

        [Fact]
        public void OldProjectFile_Repair_RaisesOlderDocumentsOnly()
        {
            string path = CreateProjectFile();
            using (var container = Open(path))
            {
                // Ages the file and adds an older copy of the 3.11 document beside it.
                container.Resolve<ISwitchableDatabaseSessionManager>().RunTransactional(session =>
                {
                    session.CreateSQLQuery("DROP TABLE Updates").ExecuteUpdate();
                    // CREATE TEMP TABLE AS SELECT copies the single document row with the same
                    // columns in the same order, so INSERT SELECT * lines up column by column.
                    session.CreateSQLQuery("CREATE TEMP TABLE OldDocument AS SELECT * FROM MarkingDocument").ExecuteUpdate();
                    // Id + 1 keeps the copy's key apart from the one original row, and Version 1.0
                    // makes it older than 2.17.
                    session.CreateSQLQuery("UPDATE OldDocument SET Id = Id + 1, Version = '1.0'").ExecuteUpdate();
                    session.CreateSQLQuery("INSERT INTO MarkingDocument SELECT * FROM OldDocument").ExecuteUpdate();
                });
            }

            using (var container = Open(path))
            {
                var repository = container.Resolve<IProjectRepository>();
                repository.RepairSchema();

                // Ordered by Id, the original keeps 3.11, and the copy with the next Id is raised
                // from 1.0 to 2.17.
                Assert.Equal(new[] { "3.11", "2.17" }, repository.GetAllFetch().Single().Documents.OrderBy(d => d.Id).Select(d => d.Version));
            }
        }
    }
}
