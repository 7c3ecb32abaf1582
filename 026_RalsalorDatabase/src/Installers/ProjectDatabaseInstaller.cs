using System.ComponentModel;
using Norbeza.Database.Core;
using Ralsalor.Database.Core;
using Ralsalor.Database.Repairers;
using Ralsalor.Database.Repositories;
using Ralsalor.Domain.Interfaces;
using Unity;
using Unity.Extension;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;

namespace Ralsalor.Database.Installers
{
    /// <summary>
    /// Unity container extension that allows to configure and inject an instance of
    /// <see cref="IProjectRepository"/>, <see cref="IMarkerRepository"/>, <see cref="IMarkingDocumentRepository"/>.
    /// 
    /// Being added to the container, this extension allow to resolve those repositories (with all their dependencies,
    /// such as <see cref="ISessionFactoryFactory"/>, <see cref="ISchemaBuilder"/>, <see cref="ISolutionBuilder"/> and
    /// <see cref="ISessionFactoryStorage"/> interfaces, which it registers by itself.
    /// </summary>
    /// <seealso cref="UnityContainerExtension" />
    /// <seealso cref="IProjectDatabaseInstaller" />
    public class ProjectDatabaseInstaller : UnityContainerExtension, IProjectDatabaseInstaller
    {
        /// <summary>
        /// Named keys keep these project-file registrations apart from unnamed registrations of the
        /// same interfaces.
        /// </summary>
        private const string ProjectSessionFactoryKey = "projectSessionFactory";
        private const string ProjectSessionFactoryStorageKey = "projectSessionFactoryStorage";
        private const string ProjectSchemaBuilderKey = "projectSchemaBuilder";

        protected override void Initialize()
        {
            // A single storage instance is shared by everything that resolves it under this key.
            Container.RegisterSingleton<ISessionFactoryStorage, SessionFactoryStorage>(ProjectSessionFactoryStorageKey);
            // The schema builder is bound to the project session factory, which exists only after
            // WithConnectionStringKey has run.
            Container.RegisterType<ISchemaBuilder, SchemaBuilder>(ProjectSchemaBuilderKey,
                new InjectionConstructor(ProjectSessionFactory()));
            // Each repairer is registered under its own name so that resolving
            // IProjectFileSchemaRepairer[] in Unity returns all of them; unnamed registrations are
            // left out of array resolution.
            Container.RegisterType<IProjectFileSchemaRepairer,
                MarkingDocumentVersionColumnRepairer>(nameof(MarkingDocumentVersionColumnRepairer));
            Container.RegisterType<IProjectFileSchemaRepairer,
                MarkerOrientationColumnRepairer>(nameof(MarkerOrientationColumnRepairer));
            Container.RegisterType<IProjectFileSchemaRepairer,
                DataSourceMarkerTemplateRepairer>(nameof(DataSourceMarkerTemplateRepairer));
            Container.RegisterType<IProjectFileSchemaRepairer,
                MarkerDataMetaDataColumnRepairer>(nameof(MarkerDataMetaDataColumnRepairer));
            Container.RegisterType<IProjectFileSchemaRepairer,
                MarkingDocumentTextBoundingBoxRenderingColumnRepairer>(
                nameof(MarkingDocumentTextBoundingBoxRenderingColumnRepairer));
            Container.RegisterType<IProjectFileSchemaRepairer,
                GridComponentSettingsCellFeaturesRepairer>(nameof(GridComponentSettingsCellFeaturesRepairer));

            // The solution builder and the session manager share one project schema builder and
            // one session manager.
            Container.RegisterType<ISolutionBuilder, SolutionBuilder>(new InjectionConstructor(
                new ResolvedParameter<ISchemaBuilder>(ProjectSchemaBuilderKey),
                new ResolvedParameter<ISwitchableDatabaseSessionManager>()));

            // ContainerControlledLifetimeManager makes the session manager a container singleton,
            // so all repositories switch database together.
            Container.RegisterType<ISwitchableDatabaseSessionManager, SwitchableDatabaseSessionManager>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(ProjectSessionFactory(),
                    new ResolvedParameter<ISessionFactoryStorage>(ProjectSessionFactoryStorageKey)));

            // The project repository receives every named repairer so it can update older project
            // file schemas.
            Container.RegisterType<IProjectRepository, ProjectRepository>(new InjectionConstructor(
                new ResolvedParameter<ISwitchableDatabaseSessionManager>(),
                new ResolvedParameter<IProjectFileSchemaRepairer[]>()));
            Container.RegisterType<IMarkerRepository, MarkerRepository>(ConstructorWithSessionManager());
            Container.RegisterType<IMarkingDocumentRepository, MarkingDocumentRepository>(ConstructorWithSessionManager());
        }

        private static InjectionConstructor ConstructorWithSessionManager()
        {
            return new InjectionConstructor(new ResolvedParameter<ISwitchableDatabaseSessionManager>());
        }

        /// <summary>
        /// Resolution is deferred, so WithConnectionStringKey must be called before any of these
        /// types is resolved.
        /// </summary>
        private static ResolvedParameter<ISessionFactoryFactory> ProjectSessionFactory()
        {
            return new ResolvedParameter<ISessionFactoryFactory>(ProjectSessionFactoryKey);
        }

        /// <summary>
        /// Sets the connection string key that will be used when opening a project file. Parameter value name is
        /// <see cref="string"/> indeed.
        /// </summary>
        /// <param name="connectionStringKey"><see cref="string"/> value of connection string key.</param>
        /// <returns>
        /// <see cref="IProjectDatabaseInstaller"/> instance, configured to work with a given connection string key.
        /// </returns>
        public IProjectDatabaseInstaller WithConnectionStringKey(string connectionStringKey)
        {
            // The factory is a container singleton built from the project maps for SQLite with the
            // given connection string key.
            Container.RegisterType<ISessionFactoryFactory, SqliteSessionFactoryFactory>(ProjectSessionFactoryKey,
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(connectionStringKey, NHibernateMaps.ProjectMaps,
                    new ResolvedParameter<ISQLiteSessionFactoryAide>()));
            return this;
        }
    }
}
