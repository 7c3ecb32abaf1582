using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Views;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.NewDocument;

namespace Ralsalor.CompositePresentation
{
    /// <summary>
    /// State of the main window: the ribbon (backstage, quick access toolbar, contextual groups),
    /// the lock while long work runs, the open projects, the global key bindings and the closing of
    /// the window.
    /// </summary>
    public class ShellViewModel : BindableBase, IShellViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnsavedChangesService _unsavedChangesService;
        private bool _isEnabled = true;
        private string _busyContent;
        private bool _isBackstageOpen;
        private bool _isLicenseInfoOpened;
        private IRibbonBackstageItemViewModel _selectedItem;
        private ObservableCollection<IRibbonContextualGroupViewModel> _contextualGroups = new ObservableCollection<IRibbonContextualGroupViewModel>();
        private ObservableCollection<IProject> _openedProject = new ObservableCollection<IProject>();
        private IList<ICommandBindingViewModel> _inputBindings;
        private Action _forceCloseAction;

        public ShellViewModel(IEventAggregator eventAggregator, IInteractionViewModel interactions, IRibbonBackstageViewModel backstage,
            IRibbonQuickAccessToolBarViewModel quickAccessToolBar, IUnsavedChangesService unsavedChangesService,
            Func<IGlobalKeyBindingFactory[]> keyBindingFactories)
        {
            _eventAggregator = eventAggregator;
            _unsavedChangesService = unsavedChangesService;
            Interactions = interactions;
            Backstage = backstage;
            QuickAccessToolBar = quickAccessToolBar;
            SelectBackstageItemCommand = new DelegateCommand<IRibbonBackstageItemViewModel>(OnBackstageItemSelected);
            OpenLicenseDetailsCommand = new DelegateCommand(() =>
            {
                IsLicenseInfoOpened = false;
                OnOpenSpecificBackstageItem(BackstageItemsPriority.ItemLicense);
            });

            eventAggregator.GetEvent<LockGuiEvent>().Subscribe(OnLockGui, true);
            eventAggregator.GetEvent<CloseBackstageEvent>().Subscribe(_ => IsBackstageOpen = false, true);
            eventAggregator.GetEvent<OpenSpecificBackstageItemEvent>().Subscribe(OnOpenSpecificBackstageItem, true);
            eventAggregator.GetEvent<OpenLicenseInfoEvent>().Subscribe(isOpened => IsLicenseInfoOpened = isOpened, true);
            eventAggregator.GetEvent<ContextualGroupCreatedEvent>().Subscribe(group => ContextualGroups.Add(group), true);
            eventAggregator.GetEvent<ShowPrintersPanelEvent>().Subscribe(_ => eventAggregator.GetEvent<ActivateSpecificPaneEvent>().Publish(ActivablePanesIdentifiers.PrintersPane), true);
            // The shell is made before the modules register their key binding factories (e.g. Ctrl+P).
            eventAggregator.GetEvent<ModulesInitializedEvent>().Subscribe(_ => InputBindings = keyBindingFactories().SelectMany(factory => factory.CreateCommandBindingViewModel()).ToList(), true);
            eventAggregator.GetEvent<CriticalFailureEvent>().Subscribe(_ => Interactions.ShowWarningDialog(Properties.Resources.CriticalFailureTitle, Properties.Resources.CriticalFailureContent), true);
        }

        public IRibbonBackstageViewModel Backstage { get; }

        public IRibbonQuickAccessToolBarViewModel QuickAccessToolBar { get; }

        public IInteractionViewModel Interactions { get; }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public string BusyContent
        {
            get => _busyContent;
            set => SetProperty(ref _busyContent, value);
        }

        /// <summary>
        /// Each opening and closing of the backstage is published (BackstageOpenedEvent). Opened
        /// with no page asked for (the backstage button, the ribbon's add-document button), it
        /// shows the New page; closed, it forgets its page.
        /// </summary>
        public bool IsBackstageOpen
        {
            get => _isBackstageOpen;
            set
            {
                if (SetProperty(ref _isBackstageOpen, value))
                {
                    SelectedItem = value ? SelectedItem ?? Backstage.Items.OfType<INewDocumentBackstageViewModel>().FirstOrDefault() : null;
                    _eventAggregator.GetEvent<BackstageOpenedEvent>().Publish(value);
                }
            }
        }

        public bool IsLicenseInfoOpened
        {
            get => _isLicenseInfoOpened;
            set => SetProperty(ref _isLicenseInfoOpened, value);
        }

        public IRibbonBackstageItemViewModel SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public ObservableCollection<IRibbonContextualGroupViewModel> ContextualGroups
        {
            get => _contextualGroups;
            set => SetProperty(ref _contextualGroups, value);
        }

        public ObservableCollection<IProject> OpenedProject
        {
            get => _openedProject;
            set => SetProperty(ref _openedProject, value);
        }

        /// <summary>
        /// The window's key bindings (InputBindingsHelper.InputBindingsSource); a new list replaces
        /// them all.
        /// </summary>
        public IList<ICommandBindingViewModel> InputBindings
        {
            get => _inputBindings;
            set => SetProperty(ref _inputBindings, value);
        }

        public void SetForceCloseAction(Action action)
        {
            _forceCloseAction = action;
        }

        /// <summary>
        /// Runs a page's command when it is clicked in the backstage, shows the page when it is
        /// one to show, and closes the backstage when the page asks for it.
        /// </summary>
        public DelegateCommand<IRibbonBackstageItemViewModel> SelectBackstageItemCommand { get; }

        /// <summary>
        /// The licence information popup's link: the popup closes and the licence page opens.
        /// </summary>
        public DelegateCommand OpenLicenseDetailsCommand { get; }

        /// <summary>
        /// Asked when the window is to close: it stays open while a save still runs or when the
        /// unsaved-changes prompt is cancelled; else the closing is published and the window closed.
        /// Async void: the window's closing does not wait for it.
        /// </summary>
        public async void RequestClose()
        {
            if (_unsavedChangesService.CancelAppClosing || !await _unsavedChangesService.ShowUnsavedChangesConfirmation())
            {
                return;
            }

            _eventAggregator.GetEvent<ApplicationClosingEvent>().Publish(true);
            _forceCloseAction?.Invoke();
        }

        private void OnBackstageItemSelected(IRibbonBackstageItemViewModel item)
        {
            if (item.Command != null && item.Command.CanExecute())
            {
                item.Command.Execute();
            }

            // The New page is shown, though its item is not marked selectable.
            if (item.IsSelectable || item is INewDocumentBackstageViewModel)
            {
                SelectedItem = item;
            }

            if (item.CloseOnClick)
            {
                IsBackstageOpen = false;
            }
        }

        private void OnLockGui(LockGuiArgs args)
        {
            BusyContent = args.Message;
            IsEnabled = !args.Lock;
        }

        /// <summary>
        /// The payload is the priority of the page to show (BackstageItemsPriority, PrintingConstants).
        /// </summary>
        private void OnOpenSpecificBackstageItem(int priority)
        {
            SelectedItem = Backstage.Items.FirstOrDefault(item => item.Priority == priority);
            IsBackstageOpen = true;
        }
    }
}
