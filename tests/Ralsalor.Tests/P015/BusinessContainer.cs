using System;
using System.Net;
using Prism.Events;
using Ralsalor.Business;
using Ralsalor.Business.Installers;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Core.Services;
using Ralsalor.Database.Installers;
using Ralsalor.ErrorReporter;
using Ralsalor.Tests.P026;
using Unity;

namespace Ralsalor.Tests.P015
{
    /// <summary>
    /// 026's project container joined with 015 as the program joins them: BusinessInstaller (whose
    /// aide reads the connection strings of app.config and the folder from the application domain),
    /// what 031's installer adds (connection storage, the SQLite connector) and what the start
    /// registers (application domain, event aggregator, version, error processor).
    /// </summary>
    internal static class BusinessContainer
    {
        public const string ProgramVersion = "4.2.0";

        /// <summary>
        /// The program's version comes from its entry assembly, which a test run lacks.
        /// </summary>
        private sealed class VersionService : IRalsalorVersionService
        {
            public string Version => ProgramVersion;
        }

        public static IUnityContainer Create(DatabaseFixture fixture, bool withSettings = false)
        {
            AppDomain.CurrentDomain.SetData(AppDomainDataConstants.localApplicationDataDbPath, fixture.Folder);
            var container = fixture.ProjectContainer();
            container.AddExtension(new BusinessInstaller());
            if (withSettings)
            {
                var settings = new SettingsDatabaseInstaller();
                container.AddExtension(settings);
                settings.WithConnectionStringKey(DatabaseFixture.AppSettingsKey).WithCustomSettingsConnectionStringKey(DatabaseFixture.CustomSettingsKey);
            }

            container.RegisterInstance<_AppDomain>(AppDomain.CurrentDomain);
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterInstance<IRalsalorVersionService>(new VersionService());
            container.RegisterFactory<IErrorProcessor>(c => new ErrorProcessor(() => new WebClient(), null, c.Resolve<Core.Wrappers.IApplicationSettingsWrapper>()));
            container.RegisterSingleton<IConnectionDataStorage, ConnectionDataStorage>();
            container.RegisterType<IProjectDatabaseConnector, SqliteProjectDatabaseConnector>(SqliteProjectDatabaseConnector.Name);
            return container;
        }
    }
}
