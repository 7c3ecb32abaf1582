/*
 * Registers the data import wizard, its views, view models, data source connectors, parsers and
 * template services with the Prism container, and later fills the ribbon with data source tabs.
 * The constructor subscribes to ModulesInitializedEvent. RegisterTypes records the type mappings
 * and then announces completion through ModuleRegisteredEvent, and OnInitialized stores the
 * container provider. When ModulesInitializedEvent fires, the handler uses that stored provider to
 * resolve the ribbon tab factory. It adds each supported printer's tabs to the ribbon region and
 * then drops its own subscription, so the tabs are added once.
 */
using Norbeza.Infrastructure.DataImport.Services;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Events;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.DataImport.Command;
using Ralsalor.DataImport.Factories;
using Ralsalor.DataImport.Factories.Ribbon;
using Ralsalor.DataImport.Service;
using Ralsalor.DataImport.Service.UserDataImport;
using Ralsalor.DataImport.View;
using Ralsalor.DataImport.ViewModels;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using System;

namespace Ralsalor.DataImport
{
    public class DataImportModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Kept so the handler can unsubscribe itself after its first run; null after that, or if
        /// the event lookup returned nothing.
        /// </summary>
        private SubscriptionToken _modulesInitializedToken;
        /// <summary>
        /// Set only in OnInitialized and read by the ModulesInitializedEvent handler, so that event
        /// must arrive after OnInitialized has run or the resolve fails on a null reference.
        /// </summary>
        private IContainerProvider _containerProvider;

        public DataImportModule(IRegionManager regionManager, IMergeDictionaryRegistry mergeDictionaryRegistry, IEventAggregator eventAggregator)
        {
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            // The true argument keeps a strong reference to the handler, so the subscription holds
            // this module alive until OnModulesInitialized removes it; the null-conditional leaves
            // the token null if no event instance comes back.
            _modulesInitializedToken = eventAggregator.GetEvent<ModulesInitializedEvent>()
                ?.Subscribe(OnModulesInitialized, true);
        }

        /// <summary>
        /// The bool payload is not read. Tabs are added printer by printer in the order
        /// SupportedPrinters yields them, then in the factory's order; a printer whose factory
        /// returns no tabs adds nothing.
        /// </summary>
        private void OnModulesInitialized(bool e)
        {
            var ribbonTabFactory = _containerProvider.Resolve<IDataSourceRibbonTabFactory>();
            var ribbonRegion = _regionManager.Regions[RegionNames.RibbonViewRegion];
            foreach (var printerCode in PrintersCodes.SupportedPrinters())
            {
                var tabs = ribbonTabFactory.CreateFor(printerCode);
                foreach (var ribbonTabViewModel in tabs)
                {
                    ribbonRegion.Add(ribbonTabViewModel);
                }
            }

            // Removing the subscription after the first run keeps a later ModulesInitializedEvent
            // from adding the same ribbon tabs a second time.
            _eventAggregator.GetEvent<ModulesInitializedEvent>().Unsubscribe(_modulesInitializedToken);
            _modulesInitializedToken = null;
        }

        /// <summary>
        /// Register yields a new instance on every resolve, while RegisterSingleton shares one
        /// instance per container; so the command service, connectors, reader and clipboard
        /// processor below are shared and everything else is created fresh.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Merges this assembly's list box style dictionary into the shared resources through
            // the registry, using a relative pack URI.
            _mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.DataImport;component/Themes/RadFixListBoxWithSelectioStyle.xaml", UriKind.Relative));
            containerRegistry.Register<IDataImportWizardView, DataImportWizardView>();
            containerRegistry.Register<IWinsignImportWizardView, WinsignImportWizardView>();

            containerRegistry.Register<IOpenDataSourceViewModel, OpenDataSourceViewModel>();
            containerRegistry.Register<IDataEditingViewModel, DataEditingViewModel>();
            containerRegistry.Register<IMarkerEditingViewModel, MarkerEditingViewModel>();
            containerRegistry.Register<IDataImportWizardViewModel, DataImportWizardViewModel>();
            containerRegistry.Register<IImportMarkersCommand, ImportMarkersCommand>();

            containerRegistry.RegisterSingleton<IOpenDataSourceImportWizardCommandService, OpenDataSourceImportWizardCommandService>();
            containerRegistry.Register<IRadGridViewStateService, RadGridViewStateService>();
            containerRegistry.Register<IExcelService, ExcelService>();
            containerRegistry.Register<IGenerateColumnDataService, GenerateColumnDataService>();
            containerRegistry.Register<IWinsignService, WinsignService>();
            containerRegistry.Register<IDetectDelimiterService, DetectDelimiterService>();
            containerRegistry.Register<IParseDelimiterService, ParseDelimiterService>();
            containerRegistry.Register<ICsvConnectionViewModel, CsvConnectionViewModel>();
            containerRegistry.Register<IExcelConnectionViewModel, ExcelConnectionViewModel>();
            containerRegistry.Register<IWinsignConnectionViewModel, WinsignConnectionViewModel>();
            containerRegistry.Register<IDataSourceConnectionViewModelFactory, DataSourceConnectionViewModelFactory>();
            // The three connectors share the IDataSourceConnector interface, so each one is told
            // apart only by its registration name, and a resolve must ask for that name to get a
            // particular connector.
            containerRegistry.RegisterSingleton<IDataSourceConnector, CsvDataSourceConnector>("CsvDataSourceConnector");
            containerRegistry.RegisterSingleton<IDataSourceConnector, ExcelDataSourceConnector>("ExcelDataSourceConnector");
            containerRegistry.RegisterSingleton<IDataSourceConnector, WinsignDataSourceConnector>("WinsignDataSourceConnector");
            containerRegistry.RegisterSingleton<IDataSourceReader, DataSourceReader>();
            containerRegistry.Register<IDataSourceGroupFactory, DataSourceGroupFactory>();

            containerRegistry.Register<IMarkerSettingsViewModelFactory, MarkerSettingsViewModelFactory>();
            containerRegistry.Register<IDataSourceRibbonTabFactory, DataSourceRibbonTabFactory>();
            containerRegistry.Register<IDataImportManagementService, DataImportManagementService>();
            containerRegistry.Register<IDataRowFactory, DataRowFactory>();
            containerRegistry.Register<IWinsignSequencesParser, WinsignSequencesParser>();
            containerRegistry.Register<IWinsignSequencesParserHelper, WinsignSequencesParserHelper>();

            // Data Import Template
            containerRegistry.Register<IUserDataImportTemplateService, UserDataImportTemplateService>();
            containerRegistry.Register<IUserDataImportTemplatePickerView, UserDataImportTemplatePickerView>();
            containerRegistry.Register<IUserDataImportTemplatePickerViewModel, UserDataImportTemplatePickerViewModel>();
            containerRegistry.Register<IUserDataImportDialogFacade, UserDataImportDialogFacade>();
            containerRegistry.Register<IDataImportStepsGenerator, DataImportStepsGenerator>();
            containerRegistry.Register<IDataImportTemplateChangeService, DataImportTemplateChangeService>();
            // Two context services share one interface and are likewise picked by registration
            // name.
            containerRegistry.Register<IDataImportContextService, DataImportContextServiceForOpenDataSource>("DataImportContextServiceForOpenDataSource");
            containerRegistry.Register<IDataImportContextService, DataImportContextService>("DataImportContextService");
            containerRegistry.Register<IUserDataImportTemplateFactory, UserDataImportTemplateFactory>();
            containerRegistry.RegisterSingleton<IClipboardExcelDataProcessor, ClipboardExcelDataProcessor>();
            containerRegistry.Register<IRegionalizationInfoWrapper, RegionalizationInfoWrapper>();

            // User Data Import Repair
            containerRegistry.Register<IUserDataImportTemplateRepairService, UserDataImportTemplateRepairService>();
            containerRegistry.Register<IUserDataTemplateRepairer, GridComponentCellFeaturesRepairer>("GridComponentCellFeaturesRepairer");

            // Published last, once every mapping above is in place, so subscribers reacting to it
            // can resolve these types.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        /// <summary>
        /// Prism calls this after RegisterTypes; only the provider is stored here, and the ribbon
        /// work waits for ModulesInitializedEvent.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
        }
    }
}
