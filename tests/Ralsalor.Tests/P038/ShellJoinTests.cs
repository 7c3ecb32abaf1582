using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Business.Service;
using Ralsalor.Common.Services;
using Ralsalor.CompositePresentation;
using Ralsalor.CompositePresentation.Installers;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing;
using Ralsalor.Printing.EpsonDevices;
using Ralsalor.ProjectExplorerPane.Service;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.NewDocument;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P038
{
    /// <summary>
    /// What the shell gives the modules (PresentationInstaller, which RalsalorInstaller adds) and
    /// takes from them once they are in.
    /// </summary>
    public class ShellJoinTests
    {
        [Fact]
        public void TheEpsonModuleFindsTheShellsRenderingContext_AndFillsIt()
        {
            var container = new UnityContainerExtension();
            // PresentationInstaller registers the shell's services, including the
            // IEpsonRenderingContext checked below.
            container.Instance.AddNewExtension<PresentationInstaller>();
            var renderingInfo = new RenderingInfo();
            // The context must hand back this very instance; the test uses Same, not Equal.
            container.RegisterInstance<IRenderingInfoService>(renderingInfo);

            // EpsonModule.RegisterTypes throws unless it is registered (the rest of RegisterTypes
            // registers a WPF dialog, which Mono cannot load); OnInitialized fills it.
            Assert.True(container.IsRegistered<IEpsonRenderingContext>());
            // Only OnInitialized is called; RegisterTypes is skipped for the reason given above.
            new EpsonModule(new EventAggregator(), null).OnInitialized(container);

            Assert.Same(renderingInfo, container.Resolve<IEpsonRenderingContext>().Resolve<IRenderingInfoService>());
        }

        [Fact]
        public void OnceTheModulesAreIn_CtrlPOpensThePrintPage()
        {
            var container = new UnityContainerExtension();
            var events = new EventAggregator();
            container.RegisterInstance<IEventAggregator>(events);
            // Licensed, as RibbonModule registers the licence state.
            container.RegisterInstance(true);
            // Nulls for the shell's other dependencies: the test needs them only to be resolvable.
            container.RegisterInstance<ILicenseCommandService>(null);
            container.RegisterInstance<IInteractionViewModel>(null);
            container.RegisterInstance<IRibbonBackstageViewModel>(new Backstage());
            container.RegisterInstance<IRibbonQuickAccessToolBarViewModel>(null);
            container.RegisterInstance<IUnsavedChangesService>(null);
            // The shell is made before the modules register (App.CreateShell, then InitializeModules);
            // the module gets an aggregator of its own, or the event would start its print servers.
            var shell = container.Resolve<ShellViewModel>();
            new PrintingModule(new EventAggregator(), new TSeriesDoubles.Merges()).RegisterTypes(container);
            // Published on the aggregator the shell holds, so the shell collects its key bindings
            // from what the module registered.
            events.GetEvent<ModulesInitializedEvent>().Publish(true);

            // Exactly one binding, so the printing module contributes the only global key.
            var binding = Assert.Single(shell.InputBindings);
            Assert.Equal((Key.P, ModifierKeys.Control), (binding.Key, binding.Modifiers));
            binding.Command.Execute();
            Assert.True(shell.IsBackstageOpen);
        }

        [Fact]
        public void TheAddDocumentButtonOpensTheBackstageOnTheNewPage_APageAskedForIsShownInstead()
        {
            var events = new EventAggregator();
            var backstage = new Backstage();
            // A null service and no options: the page only has to sit in the backstage.
            var newPage = new NewDocumentBackstageViewModel(null, new INewDocumentOptionViewModel[0]);
            var openPage = new OpenPage();
            backstage.Items.Add(newPage);
            backstage.Items.Add(openPage);
            // The factory delegate yields no key binding factories, so the shell adds no bindings
            // of its own.
            var shell = new ShellViewModel(events, null, backstage, null, null, () => new IGlobalKeyBindingFactory[0]);

            // The add-document button must land on the New page, not on the first item.
            new CreateDocumentService(events, shell, null, null).OpenBackstageCommand.Execute();
            Assert.Same(newPage, shell.SelectedItem);
            // A click on another page, then on New, which its item marks as not selectable.
            shell.SelectBackstageItemCommand.Execute(openPage);
            shell.SelectBackstageItemCommand.Execute(newPage);
            Assert.Same(newPage, shell.SelectedItem);

            // The backstage is closed first. The event must then select the item whose Priority
            // matches, ItemOpen here.
            shell.IsBackstageOpen = false;
            events.GetEvent<OpenSpecificBackstageItemEvent>().Publish(BackstageItemsPriority.ItemOpen);
            Assert.Same(openPage, shell.SelectedItem);
        }

        /// <summary>
        /// The one page with ItemOpen priority, which the event asks for.
        /// </summary>
        private sealed class OpenPage : IRibbonBackstageItemViewModel
        {
            public byte Priority => BackstageItemsPriority.ItemOpen;
            public bool CloseOnClick => false;
            public DelegateCommand Command => null;
            public string Header => null;
            public bool IsSelectable => true;
            public bool IsGroupSeparator => false;
        }

        private sealed class RenderingInfo : IRenderingInfoService
        {
            public bool UseBoundingBox => false;
        }

        private sealed class Backstage : IRibbonBackstageViewModel
        {
            public ObservableCollection<IRibbonBackstageItemViewModel> Items { get; } = new ObservableCollection<IRibbonBackstageItemViewModel>();
            public string AppVersion => null;
        }
    }
}
