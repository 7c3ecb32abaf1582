using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Business.Service;
using Ralsalor.Common.Services;
using Ralsalor.CompositePresentation;
using Ralsalor.CompositePresentation.Installers;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing;
using Ralsalor.Printing.EpsonDevices;
using Ralsalor.Ribbon.ViewModels;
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
            container.Instance.AddNewExtension<PresentationInstaller>();
            var renderingInfo = new RenderingInfo();
            container.RegisterInstance<IRenderingInfoService>(renderingInfo);

            // EpsonModule.RegisterTypes throws unless it is registered (the rest of RegisterTypes
            // registers a WPF dialog, which Mono cannot load); OnInitialized fills it.
            Assert.True(container.IsRegistered<IEpsonRenderingContext>());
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
            container.RegisterInstance<ILicenseCommandService>(null);
            container.RegisterInstance<IInteractionViewModel>(null);
            container.RegisterInstance<IRibbonBackstageViewModel>(new Backstage());
            container.RegisterInstance<IRibbonQuickAccessToolBarViewModel>(null);
            container.RegisterInstance<IUnsavedChangesService>(null);
            // The shell is made before the modules register (App.CreateShell, then InitializeModules);
            // the module gets an aggregator of its own, or the event would start its print servers.
            var shell = container.Resolve<ShellViewModel>();
            new PrintingModule(new EventAggregator(), new TSeriesDoubles.Merges()).RegisterTypes(container);
            events.GetEvent<ModulesInitializedEvent>().Publish(true);

            var binding = Assert.Single(shell.InputBindings);
            Assert.Equal((Key.P, ModifierKeys.Control), (binding.Key, binding.Modifiers));
            binding.Command.Execute();
            Assert.True(shell.IsBackstageOpen);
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
