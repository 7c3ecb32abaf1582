/*
 * Registers two parallel NHibernate-over-SQLite stacks in a Unity container: a default settings
 * store and a custom settings store. Each stack has a session factory factory, a schema builder, a
 * session manager and repositories, all tied together by string keys. Initialize only describes
 * wiring, and ResolvedParameter names are looked up when a type is resolved. The two session
 * factory factories are registered only by the With methods, so both must have been called before
 * anything that depends on them is resolved. The settings managers at the end combine the two
 * stacks: they take the default and custom repositories and the custom schema builder.
 */
using Norbeza.Database.Core;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Database.Core.Services;
using Ralsalor.Database.Repairers;
using Ralsalor.Database.Repositories.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Unity;
using Unity.Injection;
using Unity.Extension;
using Unity.Lifetime;

namespace Ralsalor.Database.Installers
{
    /// <summary>
    /// Container is set only once the extension has been added to a container, so the fluent With
    /// methods are called after that step.
    /// </summary>
    public class SettingsDatabaseInstaller : UnityContainerExtension, ISettingsDatabaseInstaller
    {
        /// <summary>
        /// Registration names for the default store; distinct names let the same interface be
        /// registered more than once without overwriting.
        /// </summary>
        private const string SettingsSessionFactoryKey = "settingsSessionFactory";
        private const string SettingsSchemaBuilderKey = "settingsSchemaBuilder";
        private const string SettingsSessionManagerKey = "settingsSessionManager";
        private const string DefaultProgramSettingsRepositoryKey = "defaultProgramSettingsRepository";
        private const string SettingsSessionFactoryStorageKey = "settingsSessionFactoryStorage";

        /// <summary>
        /// Registration names for the custom store, which parallel the default names one for one.
        /// </summary>
        private const string CustomSettingsSchemaBuilderKey = "customSettingsSchemaBuilder";
        private const string CustomSettingsSessionFactoryKey = "customSettingsSessionFactory";
        private const string CustomSettingsSessionManagerKey = "customSettingsSessionManager";
        private const string CustomProgramSettingsRepositoryKey = "cutomProgramSettingsRepository";
        private const string CustomSettingsSessionFactoryStorageKey = "customSettingsSessionFactoryStorage";

        protected override void Initialize()
        {
            // Two named singletons give each session manager its own storage instance instead of a
            // shared one.
            Container.RegisterSingleton<ISessionFactoryStorage, SessionFactoryStorage>(SettingsSessionFactoryStorageKey);
            Container.RegisterSingleton<ISessionFactoryStorage, SessionFactoryStorage>(CustomSettingsSessionFactoryStorageKey);
            
            // With no lifetime manager this schema builder is transient, so each resolve creates a
            // new one over the default factory.
            Container.RegisterType<ISchemaBuilder, SchemaBuilder>(SettingsSchemaBuilderKey,
                new InjectionConstructor(SettingsSessionFactory()));

            // A single session manager per container, built from the factory registered by
            // WithConnectionStringKey and the default storage.
            Container.RegisterType<ISessionManager, SessionManager>(
                SettingsSessionManagerKey,
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    SettingsSessionFactory(),
                    new ResolvedParameter<ISessionFactoryStorage>(SettingsSessionFactoryStorageKey)));


            // Unnamed container-controlled registrations: one repository instance per container,
            // each bound to the default session manager.
            Container.RegisterType<IDeviceRepository, DeviceRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            Container.RegisterType<ILanguageRepository, LanguageRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            Container.RegisterType<IMediaColorRepository, MediaColorRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            Container.RegisterType<ILicenseRepository, LicenseRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            Container.RegisterType<IMediaDimensionRepository, MediaDimensionRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            Container.RegisterType<IMediaRepository, MediaRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            Container.RegisterType<IMediaFamilyRepository, MediaFamilyRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            Container.RegisterType<IMediaTypeRepository, MediaTypeRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            // Named because IProgramSettingsRepository is also registered under the custom key, so
            // consumers must ask for it by name.
            Container.RegisterType<IProgramSettingsRepository, ProgramSettingsRepository>(
                DefaultProgramSettingsRepositoryKey,
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            Container.RegisterType<IMediaTemplateRepository, MediaTemplateRepository>(
                new ContainerControlledLifetimeManager(),
                ConstructorWithSessionManager());

            // Repairs the MediaTemplate table, which lives in the built-in database.
            Container.RegisterType<IDatabaseDefaultTemplateRepairer, DatabaseDefaultTemplateRepairer>(
                ConstructorWithSessionManager());

            // Transient schema builder over the factory that WithCustomSettingsConnectionStringKey
            // registers.
            Container.RegisterType<ISchemaBuilder, SchemaBuilder>(CustomSettingsSchemaBuilderKey,
                new InjectionConstructor(new ResolvedParameter<ISessionFactoryFactory>(CustomSettingsSessionFactoryKey)));

            // The singleton session manager for the custom store, paired with its own storage
            // singleton.
            Container.RegisterType<ISessionManager, SessionManager>(CustomSettingsSessionManagerKey,
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(new ResolvedParameter<ISessionFactoryFactory>(CustomSettingsSessionFactoryKey),
                    new ResolvedParameter<ISessionFactoryStorage>(CustomSettingsSessionFactoryStorageKey)));

            // Program settings repository over the custom session manager, the counterpart of the
            // default one above.
            Container.RegisterType<IProgramSettingsRepository, ProgramSettingsRepository>(
                CustomProgramSettingsRepositoryKey,
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(new ResolvedParameter<ISessionManager>(CustomSettingsSessionManagerKey)));

            // Import templates are stored only in the custom store.
            Container.RegisterType<IUserDataImportTemplateRepository, UserDataImportTemplateRepository>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(new ResolvedParameter<ISessionManager>(CustomSettingsSessionManagerKey)));

            // Both arguments have the same type, so only their order tells the default repository
            // apart from the custom one, and that order has to match the constructor.
            Container.RegisterType<IProgramSettingsManager, ProgramSettingsManager>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<IProgramSettingsRepository>(DefaultProgramSettingsRepositoryKey),
                    new ResolvedParameter<IProgramSettingsRepository>(CustomProgramSettingsRepositoryKey),
                    new ResolvedParameter<ISchemaBuilder>(CustomSettingsSchemaBuilderKey)));

            // The same three-argument shape is used for each of the remaining managers: the custom
            // repository, an unnamed ISerializer and the custom schema builder. The ISerializer
            // must be registered elsewhere in the container.
            Container.RegisterType<IDisabledPrintersSettingsManager, DisabledPrintersSettingsManager>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(new ResolvedParameter<IProgramSettingsRepository>(CustomProgramSettingsRepositoryKey),
                    new ResolvedParameter<ISerializer>(),
                    new ResolvedParameter<ISchemaBuilder>(CustomSettingsSchemaBuilderKey)));

            Container.RegisterType<IFavoriteProfileSettingsManager, FavoriteProfileSettingsManager>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(new ResolvedParameter<IProgramSettingsRepository>(CustomProgramSettingsRepositoryKey),
                    new ResolvedParameter<ISerializer>(),
                    new ResolvedParameter<ISchemaBuilder>(CustomSettingsSchemaBuilderKey)));

            Container.RegisterType<IRecentFilesSettingsManager, RecentFilesSettingsManager>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(new ResolvedParameter<IProgramSettingsRepository>(CustomProgramSettingsRepositoryKey),
                    new ResolvedParameter<ISerializer>(),
                    new ResolvedParameter<ISchemaBuilder>(CustomSettingsSchemaBuilderKey)));

            Container.RegisterType<IDefaultPrinterSettingsManager, DefaultPrinterSettingsManager>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(new ResolvedParameter<IProgramSettingsRepository>(CustomProgramSettingsRepositoryKey),
                    new ResolvedParameter<ISerializer>(),
                    new ResolvedParameter<ISchemaBuilder>(CustomSettingsSchemaBuilderKey)));
        }

        /// <summary>
        /// Returns a new constructor spec on each call, so every registration gets its own instance
        /// pointing at the default session manager.
        /// </summary>
        private static InjectionConstructor ConstructorWithSessionManager()
        {
            return new InjectionConstructor(new ResolvedParameter<ISessionManager>(SettingsSessionManagerKey));
        }

        /// <summary>
        /// Names the default factory; the factory itself exists only after WithConnectionStringKey
        /// has run.
        /// </summary>
        private static ResolvedParameter<ISessionFactoryFactory> SettingsSessionFactory()
        {
            return new ResolvedParameter<ISessionFactoryFactory>(SettingsSessionFactoryKey);
        }

        /// <summary>
        /// Registers the default factory as a container-wide singleton with the app settings
        /// mappings. A second call re-registers under the same name, and the later one wins for
        /// later resolves.
        /// </summary>
        public ISettingsDatabaseInstaller WithConnectionStringKey(string connectionStringKey)
        {
            Container.RegisterType<ISessionFactoryFactory, SqliteSessionFactoryFactory>(
                SettingsSessionFactoryKey,
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    connectionStringKey,
                    NHibernateMaps.AppSettingsMaps,
                    new ResolvedParameter<ISQLiteSessionFactoryAide>()));

            // Returning the instance lets callers chain the other With method.
            return this;
        }

        /// <summary>
        /// Same as WithConnectionStringKey but with the custom user mappings, under the custom
        /// factory name.
        /// </summary>
        public ISettingsDatabaseInstaller WithCustomSettingsConnectionStringKey(string connectionStringKey)
        {
            Container.RegisterType<ISessionFactoryFactory, SqliteSessionFactoryFactory>(
                CustomSettingsSessionFactoryKey,
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    connectionStringKey,
                    NHibernateMaps.CustomUserMaps,
                    new ResolvedParameter<ISQLiteSessionFactoryAide>()));

            return this;
        }
    }
}
