/*
 * Sets up the ribbon part of a Prism application: it registers the ribbon's services, view models
 * and file browsers in the container, checks a stored key to decide trial state, and fills the
 * ribbon region with tabs. Prism calls RegisterTypes first, and it saves the container registry.
 * OnInitialized then saves the container provider and uses both. A one-time handler on
 * ModulesInitializedEvent later adds the tabs and contextual groups for each supported printer.
 * Together they keep the registry and provider as shared state, so the handler and the late
 * registrations depend on RegisterTypes and OnInitialized having run first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Ribbon.Factories;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Services;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.FileBrowser;
using Ralsalor.Ribbon.ViewModels.FileBrowser.Open;
using Ralsalor.Ribbon.ViewModels.FileBrowser.Save;
using Ralsalor.Ribbon.ViewModels.MediaSelector;
using Ralsalor.Ribbon.ViewModels.RegistrationDialog;
using Ralsalor.Ribbon.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Ralsalor.Domain;
using Ralsalor.Authorization;
using Ralsalor.Authorization.Services;

#pragma warning disable IDE0060

namespace Ralsalor.Ribbon
{
    /// <summary>
    /// Prism module that owns the ribbon region's content; its constructor subscribes before any
    /// container access, so the handler relies on fields filled in later.
    /// </summary>
    public class RibbonModule : IModule
    {
        private readonly IRegionManager regionManager;
        private readonly Guid hardwareId;
        private readonly string physicalHash;
        private readonly IEventAggregator eventAggregator;
        private readonly IDeviceRepository deviceRepository;
        private readonly IApplicationSettingsWrapper applicationSettingsWrapper;
        private readonly IMergeDictionaryRegistry mergeDictionaryRegistry;
        /// <summary>
        /// Saved in RegisterTypes so OnInitialized can add registrations that depend on the license
        /// check.
        /// </summary>
        private IContainerRegistry containerRegistry;
        /// <summary>
        /// Saved in OnInitialized; the ModulesInitializedEvent handler and
        /// InitializeAuthenticationAsync resolve through it, so both need OnInitialized to have
        /// run.
        /// </summary>
        private IContainerProvider containerProvider;
        /// <summary>
        /// Held so the handler can remove its own subscription; it is null after the handler runs,
        /// or if GetEvent returned null.
        /// </summary>
        private SubscriptionToken portexStatusChangedToken;

        public RibbonModule(IRegionManager regionManager,
            IRegistryReader registryReader,
            IPhysicalReader physicalReader,
            IEventAggregator eventAggregator,
            IDeviceRepository deviceRepository,
            IApplicationSettingsWrapper applicationSettingsWrapper,
            IMergeDictionaryRegistry mergeDictionaryRegistry)
        {
            this.regionManager = regionManager;
            this.mergeDictionaryRegistry = mergeDictionaryRegistry;
            this.eventAggregator = eventAggregator;
            this.deviceRepository = deviceRepository;
            this.applicationSettingsWrapper = applicationSettingsWrapper;

            // Guid.Parse throws a FormatException when the machine GUID text is not in a GUID
            // format, so construction fails on such input.
            hardwareId = Guid.Parse(registryReader.MachineGuid);
            physicalHash = physicalReader.GetPhysicalHash();
            // keepSubscriberReferenceAlive keeps a strong reference to the lambda until it
            // unsubscribes itself, so the handler is not lost to garbage collection before the
            // event fires.
            portexStatusChangedToken = eventAggregator
                .GetEvent<ModulesInitializedEvent>()
                ?.Subscribe(_ =>
                {
                    var ribbonRegion = regionManager.Regions[RegionNames.RibbonViewRegion];

                    // Uses containerProvider, which is only set in OnInitialized, so this event
                    // must be published after this module's initialization.
                    var ribbonTabFactories = this.containerProvider.Resolve<IEditorRibbonTabFactory[]>().ToList();
                    foreach (var factory in ribbonTabFactories)
                    {
                        // One contextual group and one set of tabs per printer ID; a factory with
                        // two IDs that each create two tabs publishes two groups and adds four
                        // tabs.
                        foreach (var supportedPrinterId in factory.SupportedPrinterIds)
                        {
                            var instanceTabs = factory.CreateFor(supportedPrinterId);

                            var instanceContextGroup = new PrinterContextualGroupViewModel(this.eventAggregator, this.deviceRepository, supportedPrinterId);

                            // The group is published before its tabs are added to the region.
                            this.eventAggregator.GetEvent<ContextualGroupCreatedEvent>().Publish(instanceContextGroup);

                            foreach (var instanceTab in instanceTabs)
                            {
                                ribbonRegion.Add(instanceTab);
                            }
                        }
                    }

                    // Unsubscribing here makes the handler run once, even if
                    // ModulesInitializedEvent is published again.
                    this.eventAggregator.GetEvent<ModulesInitializedEvent>().Unsubscribe(this.portexStatusChangedToken);
                    portexStatusChangedToken = null;
                }, keepSubscriberReferenceAlive: true);
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            this.containerRegistry = containerRegistry;

            // The backstage pages' and file browsers' views, and the New page's, found by their view model's type.
            mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Ribbon;component/src/Views/BackstageTemplates.xaml", UriKind.Relative));
            mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Ribbon;component/src/Views/NewDocumentBackstageTemplates.xaml", UriKind.Relative));

            // Plain Register creates a new instance on each resolve, while RegisterSingleton, used
            // for the license backstage, symbol box factory, command and Excel services, shares
            // one instance.
            containerRegistry.Register<IMarkerCommandService, MarkerCommandService>();
            containerRegistry.Register<IEqualityChecker, PatternMatchValidator>();
            containerRegistry.Register<IIdentifierFormatter, SignedIdFormatter>();
            containerRegistry.Register<IRsaPublicService, RsaPublicService>();
            containerRegistry.Register<ILicenseHttpClientService, LicenseHttpClientService>();
            containerRegistry.Register<IMarkerSetGroupFactory, MarkerSetGroupFactory>();
            containerRegistry.Register<IClipboardGroupFactory, ClipboardGroupFactory>();
            containerRegistry.Register<IViewTabGroupsFactory, ViewTabGroupsFactory>();
            containerRegistry.Register<IInitialRibbonTabsFactory, InitialRibbonTabsFactory>();
            containerRegistry.Register<ILicenseInfoService, LicenseInfoService>();
            containerRegistry.RegisterSingleton<ILicenseBackstageService, LicenseBackstageService>();
            containerRegistry.RegisterSingleton<ILicenseBackstageViewModel, LicenseBackstageViewModel>();
            containerRegistry.Register<IEntryTextConverter, LicenseRecordStore>();
            containerRegistry.Register<ActivationHelper, KeyValidationGuard>();
            containerRegistry.Register<IFullLicenseViewModel, FullLicenseViewModel>();
            containerRegistry.Register<ITrialLicenseViewModel, TrialLicenseViewModel>();
            containerRegistry.Register<IRegisterLicenseDialogViewModel, RegisterLicenseDialogViewModel>();
            containerRegistry.Register<IRegisterLicenseDialog, RegisterLicenseDialog>();
            containerRegistry.RegisterSingleton<ISymbolBoxFactory, SymbolBoxFactory>();
            containerRegistry.Register<IMarkersElementsGroupFactory, MarkersElementsGroupFactory>();
            containerRegistry.Register<IDisablePrinterViewModel, DisablePrinterViewModel>();
            containerRegistry.Register<IBackupPrinterViewModel, BackupPrinterViewModel>();
            containerRegistry.Register<IAdvancedBackstageViewModel, AdvancedBackstageViewModel>();

            //Open File Browsers
            containerRegistry.Register<IOpenFileBrowserViewModel, RecentOpenFileBrowserViewModel>(nameof(RecentOpenFileBrowserViewModel));
            containerRegistry.Register<IOpenFileBrowserViewModel, FileOpenCrawlerViewModel>(nameof(FileOpenCrawlerViewModel));
            // The cloud and shared browsers exist only when authentication is supported, so the
            // open list has three or five entries.
            if (this.applicationSettingsWrapper.AuthenticationSupported)
            {
                containerRegistry.Register<IOpenFileBrowserViewModel, CloudOpenFileBrowserViewModel>(nameof(CloudOpenFileBrowserViewModel));
                containerRegistry.Register<IOpenFileBrowserViewModel, SharedOpenFileBrowserViewModel>(nameof(SharedOpenFileBrowserViewModel));
            }
            containerRegistry.Register<IOpenFileBrowserViewModel, FileOpenBrowserDialogViewModel>(nameof(FileOpenBrowserDialogViewModel));

            //Save File Browsers
            containerRegistry.Register<ISaveFileBrowserViewModel, FileSaveCrawlerViewModel>(nameof(FileSaveCrawlerViewModel));
            // Likewise the save list has two or three entries, with the cloud saver only when
            // authentication is supported.
            if (this.applicationSettingsWrapper.AuthenticationSupported)
            {
                containerRegistry.Register<ISaveFileBrowserViewModel, CloudSaveFileBrowserViewModel>(nameof(CloudSaveFileBrowserViewModel));
            }
            containerRegistry.Register<ISaveFileBrowserViewModel, FileSaveBrowserDialogViewModel>(nameof(FileSaveBrowserDialogViewModel));
            
            containerRegistry.Register<IOpenFileBackstageViewModel, OpenFileBackstageViewModel>();
            containerRegistry.Register<ISaveAsFileBackstageViewModel, SaveAsFileBackstageViewModel>();
            containerRegistry.Register<ISaveFileBackstageViewModel, SaveFileBackstageViewModel>();
            containerRegistry.Register<ICloseProjectBackstageViewModel, CloseProjectBackstageViewModel>();

            containerRegistry.RegisterSingleton<ILicenseCommandService, LicenseCommandService>();

            containerRegistry.RegisterSingleton<IExcelBasedProjectService, ExcelBasedProjectService>();
            containerRegistry.RegisterSingleton<IExcelBasedProjectFactory, ExcelBasedProjectFactory>();
            containerRegistry.RegisterSingleton<IExcelBasedMediaMapImportExportService, ExcelBasedMediaMapImportExportService>();

            // Each resolve of IXLWorkbook gets a new ClosedXML workbook.
            containerRegistry.Register<IXLWorkbook, XLWorkbook>();

            containerRegistry.Register<IRibbonMediaTypeSelectorViewModel, RibbonMediaTypeSelectorViewModel>();

            containerRegistry.Register<IRibbonMediaTypeItemViewModel, RibbonMediaTypeItemViewModel>();
            containerRegistry.Register<IRibbonMediaItemViewModel, RibbonMediaItemViewModel>();            
            containerRegistry.Register<IRibbonColoredMediaItemViewModel, RibbonColoredMediaItemViewModel>();


            // Published after every registration above, so subscribers see a complete registry.
            eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            this.containerProvider = containerProvider;

            // Registers on the registry saved in RegisterTypes; the account activation entry is
            // added only with authentication support.
            if (this.applicationSettingsWrapper.AuthenticationSupported)
            {
                containerRegistry.Register<IActivationViewModel, NorbezaAccountActivationViewModel>(nameof(NorbezaAccountActivationViewModel));
            }

            containerRegistry.Register<IActivationViewModel, OnlineActivationViewModel>(nameof(OnlineActivationViewModel));
            containerRegistry.Register<IActivationViewModel, OfflineActivationViewModel>(nameof(OfflineActivationViewModel));

            // Defaults stand when the key is empty: not a trial, with DateTime.MinValue as the
            // deactivation date.
            bool isTrial = false;
            DateTime deactivationDateTime = DateTime.MinValue;

            // Key and date ticks come from char[] and long instances already registered in the
            // container.
            var key = new string(containerProvider.Resolve<char[]>());
            var serialKeyDateTicks = containerProvider.Resolve<long>();

            if (!string.IsNullOrEmpty(key))
            {
                // A non-empty key shorter than four characters makes Substring throw an
                // ArgumentOutOfRangeException.
                var guid = key.Substring(0, 4);
                var licenseSerialKeyService = containerProvider.Resolve<IEqualityChecker>();
                // The key is compared with two strings built from the hardware values; a match
                // with either counts as expected.
                var isExpectedSerialKey = licenseSerialKeyService.AreEqual(key, string.Format("{0:X2}{1:X}", physicalHash, hardwareId, guid)) || licenseSerialKeyService.AreEqual(key, string.Format("{0:X}", hardwareId, guid));
                // Trial needs both a matching key and a stored date in the past (UTC ticks); a
                // future date gives false even with a matching key.
                isTrial = serialKeyDateTicks < DateTime.UtcNow.Ticks && isExpectedSerialKey;

                if (isTrial)
                {
                    var info = containerProvider.Resolve<IEntryTextConverter>().ParseEntry(guid);
                    // Compared with local time: a stop date of tomorrow keeps isTrial true, while
                    // yesterday's turns it false, though the date is still recorded below.
                    isTrial = info.StopDate > DateTime.Now;
                    deactivationDateTime = info.StopDate;
                }
            }

            // Registered by type alone, so any later resolve of bool or DateTime returns these two
            // values.
            containerRegistry.RegisterInstance(typeof(bool), isTrial);
            containerRegistry.RegisterInstance(typeof(DateTime), deactivationDateTime);

            // Not awaited, so the ribbon tabs below are added without waiting for the token
            // refresh.
            InitializeAuthenticationAsync().ConfigureAwait(false);

            // initialize singleton instance preferences that rely on service that depend on clipboard to avoid starting bugs
            var clipboardServiceWrapper = containerProvider.Resolve<IClipboardServiceWrapper>();

            // The main tools tab is added before the view tab, which sets their order in the
            // region.
            var initialRibbonViewFactory = containerProvider.Resolve<IInitialRibbonTabsFactory>();

            var ribbonRegion = this.regionManager.Regions[RegionNames.RibbonViewRegion];

            var mainTab = initialRibbonViewFactory.CreateMainToolsTab();
            var viewTab = initialRibbonViewFactory.CreateViewTab();
            ribbonRegion.Add(mainTab);
            ribbonRegion.Add(viewTab);
        }

        /// <summary>
        /// Does nothing unless authentication is supported. It sets IsBusy on the authentication
        /// view model, waits for the token refresh and then clears the flag.
        /// </summary>
        private async Task InitializeAuthenticationAsync()
        {
            if (containerProvider.Resolve<IApplicationSettingsWrapper>().AuthenticationSupported)
            {
                var authenticationViewModel = containerProvider.Resolve<IAuthenticationViewModel>();
                authenticationViewModel.IsBusy = true;
                // ContinueWith runs whether the refresh completes, faults or is cancelled, so
                // IsBusy is reset in every case and the refresh's exception is not rethrown here.
                await containerProvider.Resolve<IRefreshTokenService>().RefreshToken().ContinueWith(_ =>
                {
                    return authenticationViewModel.IsBusy = false;
                });
            }
        }
    }
}
