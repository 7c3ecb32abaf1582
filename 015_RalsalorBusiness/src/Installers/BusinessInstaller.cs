/*
 * Unity extension whose Initialize registers the business-layer services when it is added to a
 * container. Singleton registrations share one instance per container, plain RegisterType calls
 * build a new object on each resolve, and RegisterInstance hands out an existing object. The
 * Bouncer singleton matters because its flags live on the instance; a transient registration would
 * give each consumer its own Bouncer with its own flags.
 */
namespace Ralsalor.Business.Installers
{
    using System.Threading.Tasks;
    using Common.Models;
    using Command;
    using Service;
    using Service.Connections;
    using Service.DataReaders;
    using Service.TextManipulation;
    using NavigatorPane.Service.TextManipulation;
    using Wrappers;
    using Core;
    using Core.Services;
    using Core.Wrappers;
    using Unity;
    using Unity.Extension;
    using Unity.Injection;
    using Unity.Lifetime;
    using Norbeza.Database.Core;

    public class BusinessInstaller : UnityContainerExtension
    {
        protected override void Initialize()
        {
            // Every IResolution resolve returns the Navigator member of the shared Resolutions
            // instance.
            this.Container.RegisterInstance<IResolution>(Core.Models.Resolutions.Instance.Navigator);

            this.Container.RegisterType<ILicenseFileWriter, LicenseFileWriter>();
            // The file-system helpers and the SQLite session factory aide are singletons, one per
            // container.
            this.Container.RegisterSingleton<IFileWrapper, FileWrapper>()
                .RegisterSingleton<IPathWrapper, PathWrapper>()
                .RegisterSingleton<IDirectoryWrapper, DirectoryWrapper>()
                .RegisterSingleton<ILocalStorageWrapper, LocalStorageWrapper>()
                .RegisterSingleton<ISQLiteSessionFactoryAide, SQLiteSessionFactoryAide>();

            this.Container.RegisterSingleton<IDefaultSettingsWrapper, DefaultSettingsWrapper>();
            // The static ApplicationSettingsWrapper.Instance is registered as it is, so the
            // container returns that same object instead of building one.
            this.Container.RegisterInstance<IApplicationSettingsWrapper>(ApplicationSettingsWrapper.Instance);
            this.Container.RegisterSingleton<ISettingsWrapper, SettingsWrapper>();

            // Project opening: the SQLite access service is named, so the array that
            // ProjectsAccessService takes holds it next to the other connection kinds.
            this.Container.RegisterType<IFileServiceFacade, FileServiceFacade>()
                          .RegisterType<IProjectAccessService, SqliteProjectAccessService>(nameof(SqliteProjectAccessService))
                          .RegisterType<IProjectsAccessService, ProjectsAccessService>()
                          .RegisterType<IFaultSqliteFileExtensionRepairService, FaultSqliteFileExtensionRepairService>();

            // Text editing in the marker components: the change records for undo and redo.
            this.Container.RegisterType<ITextChangedService, TextChangedService>()
                          .RegisterType<IFixedTextCommandService, FixedTextCommandService>()
                          .RegisterType<ISetFixedTextCommand, SetFixedTextCommand>()
                          .RegisterType<IChangeTemplateLayout, ChangeTemplateLayout>()
                          .RegisterType<ITextChangedArgumentsBuilder, TextChangedArgumentsBuilder>()
                          .RegisterType<ITextAddService, TextAddService>()
                          .RegisterType<ITextRemoveService, TextRemoveService>()
                          .RegisterType<ITextChangedArgumentsCalculator, TextChangedArgumentsCalculator>()
                          .RegisterType<IAbsolutePositionTextModelSelector, AbsolutePositionTextModelSelector>();

            this.Container.RegisterSingleton<IStandardStringOperationService, StandardStringOperationService>();
            this.Container.RegisterType<IExcelDataService, ExcelDataService>();
            this.Container.RegisterType<IExcelReaderFactoryWrapper, ExcelReaderFactoryWrapper>();

            // ContainerControlledLifetimeManager makes this a per-container singleton, and the
            // InjectionConstructor selects the constructor that takes only
            // IDefaultSettingsWrapper; if that constructor's parameters change, Unity can no
            // longer resolve the service.
            this.Container.RegisterType<ICultureSelectorService, CultureSelectorService>(new ContainerControlledLifetimeManager(), new InjectionConstructor(typeof(IDefaultSettingsWrapper)));

            // TaskFactoryWrapper is built anew on each resolve, but the TaskFactory it receives is
            // the Task.Factory instance registered at the end of this chain.
            this.Container.RegisterSingleton<IUndoRedoService, UndoRedoService>()
                          .RegisterSingleton<ISaveDocumentService, SaveDocumentService>()
                          .RegisterSingleton<IBouncer, Bouncer>()
                          .RegisterType<IEnvironmentWrapper, EnvironmentWrapper>()
                          .RegisterType<ITaskFactoryWrapper, TaskFactoryWrapper>()
                          .RegisterInstance(typeof(TaskFactory), Task.Factory);
        }
    }
}
