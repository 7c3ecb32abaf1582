// Stand-in for Prism (Prism.Wpf PrismApplicationBase), written from the project's callers:
// the start sequence that 038's App overrides.
using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Services.Dialogs;

namespace Prism
{
    /// <summary>
    /// Runs on start: container, required types, module catalog, region adapters and behaviors,
    /// shell, modules, then OnInitialized.
    /// </summary>
    public abstract class PrismApplicationBase : Application
    {
        private IContainerExtension _containerExtension;
        private ModuleCatalog _moduleCatalog;

        public IContainerProvider Container => _containerExtension;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Initialize();
            OnInitialized();
        }

        private void Initialize()
        {
            _containerExtension = CreateContainerExtension();
            ContainerLocator.SetContainerExtension(_containerExtension);
            _moduleCatalog = new ModuleCatalog();
            RegisterRequiredTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            ConfigureModuleCatalog(_moduleCatalog);
            ConfigureRegionAdapterMappings(_containerExtension.Resolve<RegionAdapterMappings>());
            ConfigureDefaultRegionBehaviors(_containerExtension.Resolve<IRegionBehaviorFactory>());

            // Prism autowires the shell's view model at this point; this stub does not.
            var shell = CreateShell();
            if (shell != null)
            {
                RegionManager.SetRegionManager(shell, _containerExtension.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell(shell);
            }

            InitializeModules();
        }

        protected abstract IContainerExtension CreateContainerExtension();

        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IModuleCatalog>(_moduleCatalog);
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.RegisterSingleton<RegionAdapterMappings>();
            containerRegistry.RegisterSingleton<IRegionManager, RegionManager>();
            containerRegistry.RegisterSingleton<IRegionViewRegistry, RegionViewRegistry>();
            containerRegistry.RegisterSingleton<IRegionBehaviorFactory, RegionBehaviorFactory>();
        }

        protected virtual void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        /// <summary>
        /// The standard hosts: an ItemsControl shows all views of its region, a ContentControl the
        /// active one.
        /// </summary>
        protected virtual void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            // Only ItemsControl and ContentControl are mapped. Prism also maps Selector to its own
            // adapter, so a Selector host here falls back to the ItemsControl adapter through the
            // base-type walk in GetMapping.
            regionAdapterMappings.RegisterMapping(typeof(ItemsControl), _containerExtension.Resolve<ItemsControlRegionAdapter>());
            regionAdapterMappings.RegisterMapping(typeof(ContentControl), _containerExtension.Resolve<ContentControlRegionAdapter>());
        }

        /// <summary>
        /// Views registered with RegisterViewWithRegion fill their region when it is made.
        /// </summary>
        protected virtual void ConfigureDefaultRegionBehaviors(IRegionBehaviorFactory regionBehaviors)
        {
            // Prism adds a set of default behaviors here, such as active-awareness, context sync
            // and member lifetime. This stub adds only auto-populate.
            regionBehaviors.AddIfMissing(AutoPopulateRegionBehavior.BehaviorKey, typeof(AutoPopulateRegionBehavior));
        }

        protected abstract Window CreateShell();

        protected virtual void InitializeShell(Window shell)
        {
            MainWindow = shell;
        }

        protected virtual void InitializeModules()
        {
            _moduleCatalog.InitializeModules(_containerExtension);
        }

        protected virtual void OnInitialized()
        {
            MainWindow?.Show();
        }
    }
}
