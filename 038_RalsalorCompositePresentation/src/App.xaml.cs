/*
 * Starts a Prism WPF application on a Unity container. The constructor reads the installed version
 * and culture and sets the UI culture. OnStartup records command-line arguments in application
 * properties, and CreateShell starts a splash window on its own STA thread before resolving the
 * shell. InitializeModules checks the license file and server connection, loads the registered
 * modules, announces them through the event aggregator and opens the last database or an empty
 * one. OnInitialized then publishes the event that closes the splash and queues an update check.
 * Version, culture and event aggregator are kept in fields because these Prism callbacks run at
 * different times.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml.Linq;
using log4net;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using Ralsalor.Authorization.Services;
using Ralsalor.Business.Controller;
using Ralsalor.Business.Events;
using Ralsalor.Cloud;
using Ralsalor.CompositePresentation.Installers;
using Ralsalor.CompositePresentation.RegionAdapters;
using Ralsalor.CompositePresentation.Services;
using Ralsalor.CompositePresentation.Views;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.DataImport;
using Ralsalor.ErrorReporter;
using Ralsalor.Markers.Double;
using Ralsalor.Markers.Single;
using Ralsalor.NavigatorPane;
using Ralsalor.PrintersPane;
using Ralsalor.Printing.CardPrinters;
using Ralsalor.Printing.EngravingDevices;
using Ralsalor.Printing.GridReliant;
using Ralsalor.Printing.GridReliant.Thermo;
using Ralsalor.Printing.LaserPrinters;
using Ralsalor.Printing.MkSeriesDevices;
using Ralsalor.Printing.Spooling;
using Ralsalor.Printing.TSeriesDevices;
using Ralsalor.Printing.TSeriesDevices.T1000;
using Ralsalor.Printing.TSeriesDevices.T2000;
using Ralsalor.Printing.ZebraSeriesDevices;
using Ralsalor.ProjectExplorerPane;
using Ralsalor.PropertiesPane;
using Telerik.Windows.Controls;
using Ralsalor.Printing;
using Ralsalor.Printing.EpsonDevices;
using Domain = Ralsalor.Domain;
using Ralsalor.Ribbon;
using Unity;

namespace Ralsalor.CompositePresentation
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Logger named after the App type; OnStartup configures log4net before the first Info
        /// message is written.
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Culture of the installed version, read in the constructor; it feeds the program culture
        /// choice and later selects the update manifest entry for that culture.
        /// </summary>
        private readonly CultureInfo _installedVersionCurrentCulture;
        /// <summary>
        /// Installed version, set only through the constructor's out parameter and compared against
        /// the update manifest in OnInitialized.
        /// </summary>
        private readonly Version _installedVersion;
        /// <summary>
        /// Thread that hosts the splash window and its own dispatcher loop.
        /// </summary>
        private Thread _splashScreenThread;
        /// <summary>
        /// Resolved in CreateShell and reused in OnInitialized to publish the splash-closing event.
        /// </summary>
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Static because ShowSplashScreen is static; it is written on the splash thread and read
        /// by CloseSplashScreen on whichever thread publishes the closing event.
        /// </summary>
        private static ExtendedSplashScreen _splashScreen;
        private readonly object _lockObject;

        public App()
        {
            _lockObject = new object();
            // When the installed version or culture can't be read, the constructor logs and
            // returns early, so the UI culture, the localization manager and the bin folder setup
            // below are all skipped.
            if (!InstalledVersion.CheckInstalledParameters(out _installedVersion, out _installedVersionCurrentCulture))
            {
                _logger.Error("Can't read the installed version");
                return;
            }

            var settings = new DefaultSettingsWrapper();
            // The selector combines the installed culture with the default settings to decide the
            // program culture, which becomes the main thread's UI culture before any window is
            // created.
            var cultureSelector = new CultureSelectorService(_installedVersionCurrentCulture, settings);
            Thread.CurrentThread.CurrentUICulture = cultureSelector.ProgramCulture;
            // Telerik controls take their localized strings from this custom manager.
            LocalizationManager.Manager = new CustomLocalizationManager();

            InitializeBootstrapper();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Makes the UI culture chosen in the constructor the default Language of every
            // FrameworkElement created afterwards, so WPF bindings and formatting follow that
            // culture.
            FrameworkElement.LanguageProperty.OverrideMetadata(
            typeof(FrameworkElement),
            new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag)));

            // The error handler is attached to the current AppDomain before logging is configured
            // and before any module starts.
            ErrorHandler.Instance().Init(AppDomain.CurrentDomain);

            // log4net reads its configuration from the application config file here.
            log4net.Config.XmlConfigurator.Configure();
            _logger.Info("Ralsalor start");

            if (e.Args.Any())
            {
                // Arguments are scanned once. The debug key consumes the following argument as a
                // log message, and every other argument overwrites the assign argument, so the
                // last one wins. With arguments a, debug key, m, b the debug message is m and the
                // assign argument is b. A debug key in last position is ignored.
                for (int i = 0; i < e.Args.Length; i++)
                {
                    if (e.Args[i] == CommonConstants.DebugArgumentKey)
                    {
                        if (e.Args.Length > i + 1)
                        {
                            // Steps past the value so the next pass doesn't treat it as an assign
                            // argument.
                            i++;
                            Properties[Domain.CommonConstants.DebugArgumentLogMessage] = e.Args[i];
                            _logger.Info(CommonConstants.DebugInformationMessageKey + e.Args[i]);
                        }
                    }
                    else
                    {
                        // Read back in InitializeModules and handed to the run-arguments handler
                        // once the modules are loaded.
                        Properties[Domain.CommonConstants.AssignArgument] = e.Args[i];
                        _logger.Info(Domain.CommonConstants.AssignInformationMessage + e.Args[i]);
                    }
                }
            }

            // Prism's startup sequence, including container creation, CreateShell and module
            // initialization, begins here, after the properties have been filled.
            base.OnStartup(e);
        }

        /// <summary>
        /// Do some additional stuff after the Shell has been initialized.
        /// </summary>
        protected override void OnInitialized()
        {
            // Prism calls this after the shell is created and the modules are initialized, so the
            // splash closes only once the whole startup has finished.
            base.OnInitialized();

            var ralsalorVersionService = Container.Resolve<IRalsalorVersionService>();
            _logger.Info("The version of program is " + ralsalorVersionService.Version);

            // Handled by CloseSplashScreen, which was subscribed in CreateShell.
            _eventAggregator.GetEvent<CloseSplashScreenEvent>().Publish();
            _logger.Info("Initialized done");

            //1. Check for updates
            var updateChecker = Container.Resolve<IUpdateChecker>();
            var settingsWrapper = Container.Resolve<IDefaultSettingsWrapper>();
            var taskFactory = Container.Resolve<ITaskFactoryWrapper>();
            // The check is handed to the task factory wrapper instead of being called directly. It
            // uses the installed version and culture from the constructor and the update branch
            // from the default settings.
            taskFactory.CreateTask(() => updateChecker.CheckForUpdates(settingsWrapper.UpdateBranch, _installedVersion, _installedVersionCurrentCulture));
        }

        public void InitializeBootstrapper()
        {
            // Stores the directory of this assembly in AppDomain data under BinFolder, where other
            // code can read it with AppDomain.GetData.
            var binFolder = System.IO.Path.GetDirectoryName(typeof (App).Assembly.Location);
            AppDomain.CurrentDomain.SetData("BinFolder", binFolder);
            // Creates the per-user local application data folder; Directory.CreateDirectory does
            // nothing when the folder already exists.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ralsalor"));
        }

        private void CloseSplashScreen()
        {
            // The splash window belongs to the splash thread's dispatcher, so a call from any
            // other thread is marshalled there with a blocking Invoke.
            if (_splashScreen.Dispatcher.CheckAccess())
            {
                _splashScreen.Close();
            }
            else
            {
                _splashScreen.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(_splashScreen.Close));
            }
        }

        private static void ShowSplashScreen(IEventAggregator eventAggregator, IRalsalorVersionService ralsalorVersionService)
        {
            var splashViewModel = new ExtendedSplashScreenViewModel(eventAggregator, ralsalorVersionService);
            _splashScreen = new ExtendedSplashScreen(splashViewModel);
            _splashScreen.Show();
            // Dispatcher.Run blocks this thread and pumps messages for the splash window. The loop
            // keeps running after the window closes; the thread ends with the process because it
            // is a background thread.
            Dispatcher.Run();
        }

        protected override Window CreateShell()
        {
            // The splash screen runs on its own thread while the shell and the modules start; it is
            // closed on CloseSplashScreenEvent.
            _eventAggregator = Container.Resolve<IEventAggregator>();
            // Subscribed before the splash thread starts, so the closing event published in
            // OnInitialized finds a handler.
            _eventAggregator.GetEvent<CloseSplashScreenEvent>().Subscribe(CloseSplashScreen);
            var ralsalorVersionService = Container.Resolve<IRalsalorVersionService>();
            _splashScreenThread = new Thread(() => ShowSplashScreen(_eventAggregator, ralsalorVersionService));
            // WPF windows need an STA thread, and background status lets the process exit without
            // waiting on the splash dispatcher loop.
            _splashScreenThread.SetApartmentState(ApartmentState.STA);
            _splashScreenThread.IsBackground = true;
            _splashScreenThread.Start();

            // The shell is resolved through the container so its constructor dependencies are
            // injected while the splash is visible.
            return Container.Resolve<ShellView>();
        }

        protected override void InitializeShell(Window shell)
        {
            base.InitializeShell(shell);
            // Makes the shell the application's main window before showing it.
            Current.MainWindow = shell;
            Current.MainWindow?.Show();
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            // Each module is registered by a name and its assembly-qualified type name, for Prism
            // to load during InitializeModules. The Zebra entry uses its type name as the module
            // name.
            moduleCatalog.AddModule(new ModuleInfo(DataImportViewConstants.ModuleName, typeof(DataImportModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(SingleSidedMarkersViewConstants.ModuleName, typeof(SingleSidedMarkersModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(DoubleSidedMarkersViewConstants.ModuleName, typeof(DoubleSidedMarkersModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(GridReliantConstants.ModuleName, typeof(GridReliantModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(GridReliantThermoConstants.ModuleName, typeof(GridReliantThermoModule).AssemblyQualifiedName));

            moduleCatalog.AddModule(new ModuleInfo(RalsalorDevicesConstants.ModuleName, typeof(RalsalorDevicesModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(T1000DevicesConstants.ModuleName, typeof(T1000DevicesModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(T2000DevicesConstants.ModuleName, typeof(T2000DevicesModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(SpoolingConstants.ModuleName, typeof(SpoolingModule).AssemblyQualifiedName));

            moduleCatalog.AddModule(new ModuleInfo(MkDeviceConstants.ModuleName, typeof(MkDeviceModule).AssemblyQualifiedName));

            moduleCatalog.AddModule(new ModuleInfo(LaserPrinterConstants.ModuleName, typeof(LaserPrinterModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(CardPrinterConstants.ModuleName, typeof(CardPrinterModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(EpsonConstants.ModuleName, typeof(EpsonModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(EngravingDevicesConstants.ModuleName, typeof(EngravingDevicesModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(typeof(ZebraSeriesModule).Name, typeof(ZebraSeriesModule).AssemblyQualifiedName));


            moduleCatalog.AddModule(new ModuleInfo(NavigatorPaneViewConstants.ModuleName, typeof(NavigatorPaneModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(ProjectExplorerViewConstants.ModuleName, typeof(ProjectExplorerPaneModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(PrintersViewConstants.ModuleName, typeof(PrintersPaneModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(PropertiesViewConstants.ModuleName, typeof(PropertiesPaneModule).AssemblyQualifiedName));

            moduleCatalog.AddModule(new ModuleInfo(CloudViewConstants.ModuleName, typeof(CloudModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(PrintingViewConstants.ModuleName, typeof(PrintingModule).AssemblyQualifiedName));
            moduleCatalog.AddModule(new ModuleInfo(RibbonConstants.ModuleName, typeof(RibbonModule).AssemblyQualifiedName));
            base.ConfigureModuleCatalog(moduleCatalog);
        }

        /// <summary>
        /// Register custom RegionAdapters and other RegionBehavior factories
        /// </summary>
        protected override void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            // Default Prism mappings are registered first. The Telerik docking control and ribbon
            // backstage then get their own adapters so they can host regions.
            base.ConfigureRegionAdapterMappings(regionAdapterMappings);

            var factory = Container.Resolve<IRegionBehaviorFactory>();
            // Adds the navigation logger behavior under the RegionNavigationLogger key, as the
            // IRegionNavigationLogger type, only when no behavior with that key exists yet.
            factory.AddIfMissing(nameof(RegionNavigationLogger), typeof(IRegionNavigationLogger));
            regionAdapterMappings.RegisterMapping(typeof(RadDocking), Container.Resolve<DockingRegionAdapter>());
            regionAdapterMappings.RegisterMapping(typeof(RadRibbonBackstage), Container.Resolve<BackstageRegionAdapter>());
        }

        protected override void InitializeModules()
        {
            // UTC time is taken before the license and server checks and later registered as a
            // long instance, so anything resolving long from the container receives these ticks.
            var utcNow = DateTime.UtcNow;
            // Runs before the modules load, so a salt found in the license file is already
            // registered as char[] when modules resolve it.
            CheckLicense();

            Container.Resolve<IRalsalorServerConnectionChecker>().CheckServerConnection();
            Container.GetContainer().RegisterInstance<long>(utcNow.Ticks);

            // Prism loads and initializes the catalog's modules here.
            base.InitializeModules();

            // activate the solution controller
            Container.Resolve<SolutionController>();

            // activate the company assign service
            Container.Resolve<ICompanyAssignService>();

            var eventAggregator = Container.Resolve<IEventAggregator>();
            // ModulesInitializedEvent is published with true only after the module load and the
            // two activations above; opening a database follows.
            eventAggregator.GetEvent<ModulesInitializedEvent>().Publish(true);

            // When the last database file is missing, a connection with an empty path is
            // published; otherwise the stored database path is reopened.
            if (!File.Exists(Domain.CommonConstants.LastDatabaseName))
                eventAggregator.GetEvent<ProjectOpenedEvent>()?.Publish(new Business.Model.Connection.SqliteConnectionData(string.Empty));
            else
                eventAggregator.GetEvent<ProjectOpenedEvent>()?.Publish(new Business.Model.Connection.SqliteConnectionData(Domain.CommonConstants.LastDatabaseName));

            // Properties returns null for a key that was never set, so the handler runs only when
            // OnStartup stored an assign argument.
            if(Current?.Properties[Domain.CommonConstants.AssignArgument] != null)
            {
                Container.Resolve<IRunArgumentsHandler>().Handle(Current.Properties[Domain.CommonConstants.AssignArgument].ToString());
            }
        }

        /// <summary>
        /// Reads the salt from the license file in the common application data folder,
        /// or creates the license file when it is missing.
        /// </summary>
        private void CheckLicense()
        {
            var settingsWrapper = Container.Resolve<IDefaultSettingsWrapper>();
            // Folder and file paths are built by plain string concatenation of the common
            // application data path and the settings values, so any path separator must come from
            // those settings.
            var commonFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + settingsWrapper.CommonFolder;
            var licenseFile = commonFolder + settingsWrapper.LicenseFile;

            //Catch: Another instance of Ralsalor has already created folder and license file.
            using (new SingleGlobalInstance())
            {
                // If the common folder doesn't exist, nothing is read or created and no salt is
                // registered.
                if (Directory.Exists(commonFolder))
                {
                    // The file is loaded when either it or its backup copy exists;
                    // LicenseFileStorage.Load receives the main path in both cases.
                    if (File.Exists(licenseFile) || File.Exists(LicenseFileStorage.GetBackupPath(licenseFile)))
                    {
                        XDocument doc = LicenseFileStorage.Load(licenseFile);
                        // The salt is registered only when the root is named RootElement and
                        // carries a salt attribute; otherwise nothing is registered.
                        if (doc.Root != null && doc.Root.Name == "RootElement" && doc.Root.Attributes().Any(a => a.Name == "salt"))
                        {
                            var salt = doc.Root.Attribute("salt")?.Value.ToCharArray();
                            Container.GetContainer().RegisterInstance(salt);
                        }
                    }
                    else
                    {
                        // A new file holds only a time attribute: the current UTC ticks as 8
                        // bytes, protected with DPAPI at LocalMachine scope and Base64-encoded. It
                        // has no salt, so no salt is registered on this run.
                        var doc = new XDocument(new XElement("RootElement"));
                        var protectedTimeData = ProtectedData.Protect(BitConverter.GetBytes(DateTime.UtcNow.Ticks), null, DataProtectionScope.LocalMachine);
                        doc.Root?.SetAttributeValue("time", Convert.ToBase64String(protectedTimeData));
                        // Written through LicenseFileStorage's atomic save while the global
                        // instance lock is still held.
                        LicenseFileStorage.SaveAtomically(doc, licenseFile);
                    }
                }
            }
        }

        protected override IContainerExtension CreateContainerExtension()
        {
            var unityContainer = new UnityContainer();
            var unityContainerExtension = new UnityContainerExtension(unityContainer);

            // Both extensions are added before the container is returned, so they are in place
            // before Prism registers its own types.
            unityContainer.AddNewExtension<Diagnostic>();
            unityContainer.AddNewExtension<RalsalorInstaller>();

            return unityContainerExtension;
        }
    }
}
