using System;
using System.IO;
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Serializers;
using Prism.Ioc;
using Ralsalor.Authorization.Installers;
using Ralsalor.Business;
using Ralsalor.Business.Installers;
using Ralsalor.Cloud.Installers;
using Ralsalor.CompositePresentation.Services;
using Ralsalor.Core.Builders;
using Ralsalor.Core.Interaction;
using Ralsalor.Database.Installers;
using Ralsalor.ErrorReporter;
using Ralsalor.ProjectExplorerPane.Installers;
using Ralsalor.Ribbon.Installers;
using Unity;
using Unity.Extension;

namespace Ralsalor.CompositePresentation.Installers
{
    /// <summary>
    /// Everything the program's container holds before the modules add theirs: the installers of
    /// the parts (business, databases, authorization, cloud, ribbon, project explorer, presentation)
    /// and what the start itself provides (application domain, serializer, error processor,
    /// loggers, update checker, run-argument handlers, dialogs).
    /// </summary>
    public class RalsalorInstaller : UnityContainerExtension
    {
        /// <summary>
        /// Names of the connection strings in App.config.
        /// </summary>
        public const string ProjectsConnectionStringKey = "Projects";
        public const string AppSettingsConnectionStringKey = "AppSettings";
        public const string CustomSettingsConnectionStringKey = "CustomSettings";

        protected override void Initialize()
        {
            // The settings databases live in the program's folder of the local application data;
            // the connection strings name it {localApplicationDataDbPath}.
            AppDomain.CurrentDomain.SetData(AppDomainDataConstants.localApplicationDataDbPath,
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ralsalor"));

            Container.RegisterInstance<_AppDomain>(AppDomain.CurrentDomain);
            Container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            Container.RegisterSingleton<ISerializer, Serializer>();
            Container.RegisterInstance<IErrorProcessor>(ErrorProcessor.Instance());
            Container.RegisterSingleton<ILoggerFacade, Log4NetLogger>();
            Container.RegisterType(typeof(ILogger<>), typeof(Log4NetLogger<>));
            Container.RegisterType<IMd5HashBuilder, Md5HashBuilder>();
            Container.RegisterType<IUpdateChecker, UpdateChecker>();
            Container.RegisterType<IRunArgumentsHandler, RunArgumentsHandler>();
            // Named, so the handler gets them all as IRunHandler[].
            Container.RegisterType<IRunHandler, ProjectFileRunHandler>(nameof(ProjectFileRunHandler));
            Container.RegisterType<IRunHandler, CompanyAssignRunHandler>(nameof(CompanyAssignRunHandler));

            Container.AddNewExtension<PresentationInstaller>();
            Container.AddNewExtension<BusinessInstaller>();

            var projectDatabaseInstaller = new ProjectDatabaseInstaller();
            Container.AddExtension(projectDatabaseInstaller);
            projectDatabaseInstaller.WithConnectionStringKey(ProjectsConnectionStringKey);

            var settingsDatabaseInstaller = new SettingsDatabaseInstaller();
            Container.AddExtension(settingsDatabaseInstaller);
            settingsDatabaseInstaller.WithConnectionStringKey(AppSettingsConnectionStringKey)
                                     .WithCustomSettingsConnectionStringKey(CustomSettingsConnectionStringKey);

            // Made by the container: it merges its resource dictionary through IMergeDictionaryRegistry.
            Container.AddExtension(Container.Resolve<AuthorizationInstaller>());
            Container.AddNewExtension<CloudInstaller>();
            Container.AddNewExtension<RibbonInstaller>();
            Container.AddNewExtension<ProjectExplorerPaneInstaller>();

            RegisterDialogs(Container.Resolve<IContainerRegistry>());
        }

        /// <summary>
        /// The views and windows InteractionViewModel shows through the dialog service, under the
        /// names it asks for.
        /// </summary>
        private static void RegisterDialogs(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterDialog<ConfirmationDialogView, CancellableConfirmationWindowViewModel>("ConfirmationDialog");
            containerRegistry.RegisterDialogWindow<CancellableConfirmationWindow>("CancellableConfirmationWindow");
            containerRegistry.RegisterDialog<ModalDialogView, ModalDialogViewModel>("ModalDialog");
            containerRegistry.RegisterDialogWindow<ModalDialogWindow>("ModalDialogWindow");
        }
    }
}
