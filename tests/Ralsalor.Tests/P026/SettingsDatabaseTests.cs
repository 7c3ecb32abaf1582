/*
 * Tests of the settings and user databases, resolved from a container that DatabaseFixture builds.
 * Each test gets its own fixture, disposed after the test, and most create the settings schema
 * through the named schema builder before use. The tests cover a program setting moving between
 * its default and a user override, the repair of old frame values in default templates, loading a
 * TMI media dimension through its base type, and recent files persisting across containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Database.Core;
using Ralsalor.Database;
using Ralsalor.Database.Core.Files;
using Ralsalor.Database.Core.Services;
using Ralsalor.Database.Mappings.AppSettings;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P026
{
    // 006 keeps the last built NHibernate configuration in a static field, so schema builds must not run in parallel.
    [Collection("SQLite")]
    public class SettingsDatabaseTests : IDisposable
    {
        /// <summary>
        /// A new fixture per test instance, so each test starts from its own database files.
        /// </summary>
        private readonly DatabaseFixture _fixture = new DatabaseFixture();

        public void Dispose() => _fixture.Dispose();

        [Fact]
        public void ProgramSetting_FallsBackToDefault_KeepsUserOverride_AndResets()
        {
            using (var container = _fixture.SettingsContainer())
            {
                // The shipped settings database, built here from the installer's own stack.
                container.Resolve<ISchemaBuilder>("settingsSchemaBuilder").CreateSchema();
                // The default goes in through the default repository only, so the user side starts
                // without a value for m/i.
                container.Resolve<IProgramSettingsRepository>("defaultProgramSettingsRepository")
                    .Save(new ProgramSettings { MasterId = "m", ItemId = "i", Value = "10" });

                var manager = container.Resolve<IProgramSettingsManager>();
                // With no override saved, the custom value is null while the default is flagged
                // IsDefault.
                Assert.Null(manager.GetCustomValue("m", "i"));
                Assert.True(manager.GetDefaultValue("m", "i").IsDefault);
                // Asking for the default of an item that has none throws instead of returning
                // null.
                Assert.Throws<NotSupportedException>(() => manager.GetDefaultValue("m", "none"));

                // Saving twice keeps only the last value, 30, and leaves the default at 10.
                manager.SaveValue("m", "i", "20");
                manager.SaveValue("m", "i", "30");
                Assert.Equal("30", manager.GetCustomValue("m", "i").Value);
                Assert.Equal("10", manager.GetDefaultValue("m", "i").Value);

                // Reset removes the override, so the custom lookup is null again.
                manager.ResetToDefault("m", "i");
                Assert.Null(manager.GetCustomValue("m", "i"));
            }
        }

        [Fact]
        public void DefaultTemplateRepairer_TurnsOldFramesIntoCellFeatures()
        {
            using (var container = _fixture.SettingsContainer())
            {
                container.Resolve<ISchemaBuilder>("settingsSchemaBuilder").CreateSchema();
                // Stored straight through the session, with the old FrameLeft/FrameTop keys in the
                // template JSON, so the repairer has something to find.
                container.Resolve<ISessionManager>("settingsSessionManager").RunTransactional(session => session.Save(
                    new MediaTemplate { MediaDimensionId = 1, DeviceId = 1, Name = "Default", Template = "[{\"FrameLeft\":1,\"FrameTop\":2}]" }));

                var repairer = container.Resolve<IDatabaseDefaultTemplateRepairer>();
                // Check reports true while old frames remain and false once Repair has rewritten
                // them.
                Assert.True(repairer.Check());
                repairer.Repair();
                Assert.False(repairer.Check());
            }
        }

        [Fact]
        public void TmiMediaDimension_LoadedLazily_ReadsAsTmiDimension()
        {
            using (var container = _fixture.SettingsContainer())
            {
                // The map is not among AppSettingsMaps, so a factory is built here with it added.
                var path = System.IO.Path.Combine(_fixture.Folder, "tmi.db");
                var factory = new SqliteSessionFactoryFactory(DatabaseFixture.AppSettingsKey,
                    NHibernateMaps.AppSettingsMaps.Concat(new[] { typeof(TmiMediaDimensionMap) }), container.Resolve<ISQLiteSessionFactoryAide>());
                using (var sessionFactory = factory.Create(path))
                {
                    // Create(false, true): the DDL is not printed but is run against the database
                    // file, building the tables for the added map.
                    new NHibernate.Tool.hbm2ddl.SchemaExport(factory.GetConfiguration(path)).Create(false, true);
                    int id;
                    using (var session = sessionFactory.OpenSession())
                    {
                        var dimension = new TmiMediaDimension { Code = "T", MediaHeight = 90, OffsetX = 1.5m, OffsetY = 2, Spacer = 3,
                            MediaType = new MediaType { Code = "M" }, Sensor = new Sensor { Name = "S" } };
                        // MediaType and Sensor are saved first, because the dimension refers to
                        // them.
                        session.Save(dimension.MediaType);
                        session.Save(dimension.Sensor);
                        id = (int)session.Save(dimension);
                        // Flush writes the rows before the session closes. No transaction wraps
                        // these saves.
                        session.Flush();
                    }

                    // A second session, so the lookup cannot be answered from the first session's
                    // cache.
                    using (var session = sessionFactory.OpenSession())
                    {
                        // Loaded as the base MediaDimension and cast to ITmiMediaDimension, which
                        // checks that the lazily loaded entity resolves to the TMI subtype.
                        Assert.Equal(1.5m, ((ITmiMediaDimension)session.Load(typeof(MediaDimension), id)).OffsetX);
                    }
                }
            }
        }

        [Fact]
        public void RecentFiles_AreStoredInTheUserDatabase_AndReadBackLater()
        {
            using (var container = _fixture.SettingsContainer())
            {
                var manager = container.Resolve<IRecentFilesSettingsManager>();
                Assert.Empty(manager.GetRecentFiles());
                manager.Save(new List<IRecentFile> { new RecentFile { Name = "a.pmark", Directory = "/p" } });
            }

            // A second container over the same fixture reads the list back, so it was persisted,
            // not just held in memory.
            using (var container = _fixture.SettingsContainer())
            {
                // FullName joins Directory and Name with a backslash: "/p" + "\" + "a.pmark".
                Assert.Equal("/p\\a.pmark", container.Resolve<IRecentFilesSettingsManager>().GetRecentFiles().Single().FullName);
            }
        }
    }
}
