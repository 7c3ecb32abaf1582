/*
 * Builds the application's Unity container the way the start does, then checks that it resolves
 * the main services and reacts to an opened project. A container extension watches every
 * registration. When a registration names one of four application-bound interfaces, the extension
 * registers a prepared instance for it, or null for IApplicationWrapper. The test then publishes
 * ProjectOpenedEvent through the shared event aggregator. It polls the recorded shell view model
 * until the backstage is closed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Events;
using Ralsalor.Authorization.Services;
using Ralsalor.Business.Controller;
using Ralsalor.Business.Events;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Views;
using Ralsalor.CompositePresentation.Installers;
using Ralsalor.CompositePresentation.Registry;
using Ralsalor.CompositePresentation.Services;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Unity;
using Unity.Extension;
using Xunit;

namespace Ralsalor.Tests.P038
{
    public class CompositionTests
    {
        /// <summary>
        /// Records every resource dictionary URI passed in, so the test can check afterwards which
        /// modules merged their resources.
        /// </summary>
        private sealed class MergeDictionaries : IMergeDictionaryRegistry
        {
            public List<Uri> Merged { get; } = new List<Uri>();
            public void AddDictionaryResource(Uri packUri) => Merged.Add(packUri);
        }

        /// <summary>
        /// Runs each action at once on the calling thread, whichever method is used, so work sent
        /// to the UI happens inside the call that sent it.
        /// </summary>
        private sealed class Dispatcher : IDispatcherWrapper
        {
            public void BeginInvoke(Action action) => action();
            public void Invoke(Action action) => action();
            public void Invoke(Action action, int millisecondDelay) => action();
            public void InvokeAsync(Action action) => action();
        }

        private sealed class Shell : IShellViewModel
        {
            public bool IsEnabled { get; set; }
            public string BusyContent { get; set; }
            /// <summary>
            /// Starts true so the test can watch it turn false; nothing in this class changes it.
            /// </summary>
            public bool IsBackstageOpen { get; set; } = true;
            public bool IsLicenseInfoOpened { get; set; }
            public IRibbonBackstageItemViewModel SelectedItem { get; set; }
            public IInteractionViewModel Interactions => null;
            public ObservableCollection<IRibbonContextualGroupViewModel> ContextualGroups { get; set; }
            public ObservableCollection<IProject> OpenedProject { get; set; }
            public void SetForceCloseAction(Action action) { }
        }

        /// <summary>
        /// Stands in, wherever an installer registers them, for the services that reach the running
        /// WPF application (its resources and dispatcher), which a test has not.
        /// </summary>
        private sealed class WithoutApplication : UnityContainerExtension
        {
            public MergeDictionaries Dictionaries { get; } = new MergeDictionaries();
            public Shell Shell { get; } = new Shell();

            protected override void Initialize()
            {
                // The null entry means a registration of IApplicationWrapper ends up as a null
                // instance instead of the installer's type.
                var doubles = new Dictionary<Type, object>
                {
                    [typeof(IMergeDictionaryRegistry)] = Dictionaries,
                    [typeof(IDispatcherWrapper)] = new Dispatcher(),
                    [typeof(IShellViewModel)] = Shell,
                    [typeof(IApplicationWrapper)] = null,
                };
                // The handler only sees registrations made after this extension is added, which is
                // why the test adds it before RalsalorInstaller.
                Context.Registering += (sender, e) =>
                {
                    // Registrations with no source type, or of any type not listed, pass through
                    // untouched.
                    if (e.TypeFrom != null && doubles.TryGetValue(e.TypeFrom, out var stand))
                        Container.RegisterInstance(e.TypeFrom, stand);
                };
            }
        }

        /// <summary>
        /// The container as App.CreateContainerExtension builds it, with the types Prism adds; the
        /// start resolves these services and opens an empty project as InitializeModules does.
        /// </summary>
        [PresentationCoreFact]
        public void TheStartsContainerOpensAnEmptyProject()
        {
            var container = new UnityContainer();
            // Adds Prism's Unity support to the container as the application does; the created
            // object is not kept.
            new Prism.Unity.UnityContainerExtension(container);
            var withoutApplication = new WithoutApplication();
            container.AddExtension(withoutApplication);
            container.AddNewExtension<Diagnostic>();
            container.AddNewExtension<RalsalorInstaller>();
            // One shared instance, so the aggregator resolved below is the same one the resolved
            // services received.
            container.RegisterSingleton<IEventAggregator, EventAggregator>();

            Assert.NotNull(container.Resolve<SolutionController>());
            Assert.NotNull(container.Resolve<IRalsalorVersionService>());
            Assert.NotNull(container.Resolve<IUpdateChecker>());
            Assert.NotNull(container.Resolve<ICompanyAssignService>());
            Assert.NotNull(container.Resolve<IProjectDatabaseFacade>());
            // The Authorization module counts as having loaded its resources once a pack URI of
            // its assembly reached the recording registry.
            Assert.Contains(withoutApplication.Dictionaries.Merged, x => x.OriginalString.StartsWith("/Ralsalor.Authorization;component/"));
            container.Resolve<IEventAggregator>().GetEvent<ProjectOpenedEvent>().Publish(new Ralsalor.Business.Model.Connection.SqliteConnectionData(string.Empty));
            // Waits at most 100 × 100 ms = 10 s and stops early once the backstage is closed, in
            // case the reaction to the event finishes on another thread.
            for (int i = 0; i < 100 && withoutApplication.Shell.IsBackstageOpen; i++)
                System.Threading.Thread.Sleep(100);
            Assert.False(withoutApplication.Shell.IsBackstageOpen);
            Assert.NotNull(withoutApplication.Shell.OpenedProject);
        }
    }
}
