/*
 * Keeps the navigator's media and printer selectors in step with the open document and turns user
 * picks in them into document changes. It learns the navigator view model, the read-only state and
 * media or document selections from event-aggregator events. Both commands can run only once a
 * view model has arrived and while the solution is not read-only. A media pick becomes an undoable
 * change command. A printer pick is refused, done by duplicating the document onto the new device,
 * or applied as an undoable command, depending on what the management service reports. Any
 * selection this service pushes back to the selectors is published with `_suppressDeviceChange`
 * set, so that a command run during the publish is ignored.
 */
namespace Ralsalor.NavigatorPane.Service
{
    using System;
    using System.Threading.Tasks;
    using Business.Command;
    using Business.Events;
    using Business.Model.Connection;
    using Business.Service;
    using Business.Service.Connections;
    using Core.Interaction;
    using Core.Services;
    using Core.Views;
    using Domain.Entities;
    using Domain.Entities.AppSettings;
    using Domain.Interfaces.AppSettings;
    using Microsoft.Xaml.Behaviors.Core;
    using Prism.Commands;
    using Prism.Events;
    using Properties;

    /// <summary>Defines the <see cref="ChangeMediaOrPrinterServiceCommandService" /> class.</summary>
    [System.CLSCompliant(false)]
    public class ChangeMediaOrPrinterServiceCommandService : IChangeMediaOrPrinterCommandService, IUpdateSelectedPrinterService
    {
        #region Fields
        private readonly IEventAggregator _eventAggregator;
        private readonly IDeviceRepository _deviceRepository;
        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IInteractionViewModel _interactionViewModel;
        /// <summary>
        /// Factory rather than a single instance, so each media change gets its own command object
        /// to hand to the undo/redo pipeline.
        /// </summary>
        private readonly Func<Command.IChangeMediaCommand> _changeMediaCommand;
        private readonly ICreateDocumentCommandsFacade _createDocumentCommandsFacade;
        private readonly ISaveDocumentService _saveDocumentService;
        private readonly IUnsavedChangesService _unsavedChangesService;
        private readonly IConnectionDataStorage _connectionDataStorage;
        /// <summary>
        /// Null until `NavigatorViewModelCreatedEvent` arrives; `CanChangeMediaOrPrinter` keeps
        /// both commands disabled until then.
        /// </summary>
        private INavigatorViewModelCore _navigatorViewModel;
        /// <summary>
        /// Set from `ReadOnlySolutionEvent`; while true, both commands report that they cannot
        /// execute.
        /// </summary>
        private bool _areDevicesReadOnly;
        /// <summary>
        /// True only while this service is publishing a selection itself, so
        /// `PromptAndChangePrinter` and `ExecuteChangeMediaCommand` return without acting if they
        /// are triggered during that publish.
        /// </summary>
        private bool _suppressDeviceChange;
        #endregion

        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="ChangeMediaOrPrinterServiceCommandService" /> class.</summary>
        /// <param name="eventAggregator">The eventAggregator<see cref="IEventAggregator" /></param>
        /// <param name="deviceRepository">The deviceRepository<see cref="IDeviceRepository" /></param>
        /// <param name="navigatorManagementService">The navigatorManagementService<see cref="INavigatorManagementService" /></param>
        /// <param name="interactionViewModel">The interactionViewModel<see cref="IInteractionViewModel" /></param>
        /// <param name="changeMediaCommand">The changeMediaCommand<see cref="Func{IChangeMediaCommand}" /></param>
        /// <param name="createDocumentCommandsFacade">The createDocumentCommandsFacade<see cref="ICreateDocumentCommandsFacade" /></param>
        public ChangeMediaOrPrinterServiceCommandService(
            IEventAggregator eventAggregator,
            IDeviceRepository deviceRepository,
            INavigatorManagementService navigatorManagementService,
            IInteractionViewModel interactionViewModel,
            Func<Command.IChangeMediaCommand> changeMediaCommand,
            ICreateDocumentCommandsFacade createDocumentCommandsFacade,
            ISaveDocumentService saveDocumentService,
            IUnsavedChangesService unsavedChangesService,
            IConnectionDataStorage connectionDataStorage)
        {
            this._eventAggregator = eventAggregator;
            this._deviceRepository = deviceRepository;
            this._navigatorManagementService = navigatorManagementService;
            this._interactionViewModel = interactionViewModel;
            this._changeMediaCommand = changeMediaCommand;
            this._createDocumentCommandsFacade = createDocumentCommandsFacade;
            this._saveDocumentService = saveDocumentService;
            this._unsavedChangesService = unsavedChangesService;
            this._connectionDataStorage = connectionDataStorage;

            // The null-conditional calls mean a `GetEvent` that returns null leaves that handler
            // unregistered instead of throwing.
            this._eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()?.Subscribe(this.OnNavigatorViewModelCreated);
            this._eventAggregator.GetEvent<Core.Events.SelectedMediaEvent>()?.Subscribe(this.Select);
            this._eventAggregator.GetEvent<SelectedMarkingDocumentEvent>()?.Subscribe(this.OnSelectedMarkingDocument);
            this._eventAggregator.GetEvent<Core.Events.ChangedMediaEvent>()?.Subscribe(this.OnChangedMedia);
            this._eventAggregator.GetEvent<ReadOnlySolutionEvent>()?.Subscribe(this.OnReadOnlySolutionChanged);

            // Both commands share one can-execute rule, so enabling and disabling always move
            // together.
            this.ChangeMediaCommand = new DelegateCommand<IMedia>(this.ExecuteChangeMediaCommand, this.CanExecuteChangeMediaCommand);
            this.ChangePrinterCommand = new DelegateCommand<IDevice>(this.ExecuteChangePrinterCommand, this.CanExecuteChangeDevice);
            this._suppressDeviceChange = false;
        }
        #endregion

        #region Methods
        /// <summary>The OnReadOnlySolutionChanged.</summary>
        /// <param name="arg">The arg<see cref="bool" /></param>
        private void OnReadOnlySolutionChanged(bool arg)
        {
            this._areDevicesReadOnly = arg;
            // Asks bound controls to query `CanExecute` again now that the read-only flag has
            // changed.
            this.ChangeMediaCommand.RaiseCanExecuteChanged();
            this.ChangePrinterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>The OnSelectedMarkingDocument.</summary>
        /// <param name="document">The document<see cref="IMarkingDocument" /></param>
        private void OnSelectedMarkingDocument(IMarkingDocument document)
        {
            // When no document is selected, printer id 0 is looked up and published.
            this.SelectPrinterInRibbonCombo(document?.DeviceId ?? 0);
        }

        /// <summary>The CanExecuteChangeDevice.</summary>
        /// <param name="device">The device<see cref="IDevice" /></param>
        /// <returns>The <see cref="bool" /></returns>
        private bool CanExecuteChangeDevice(IDevice device)
        {
            return this.CanChangeMediaOrPrinter();
        }

        private async Task PromptAndChangePrinter(IDevice device)
        {
            // Does nothing for a null device, for a change this service caused itself, or when the
            // chosen printer is already the document's printer.
            if (device is not null &&
                !this._suppressDeviceChange &&
                this._navigatorViewModel.PrinterId != device.Id)
            {
                var result = this._navigatorManagementService.CanChangePrinter(this._navigatorViewModel.PrinterId, device.Id);
                if (result == Core.Printing.PrinterChangeModes.CannotChange)
                {
                    // The dialog offers only OK, so the callback ignores the answer; the selector
                    // is then reset to the document's current printer to undo the user's pick.
                    this._interactionViewModel.ShowConfirmationDialog(NotAllowedChangePrinterConfirmation(), _ => { });

                    this.SelectPrinterInRibbonCombo(this._navigatorViewModel.PrinterId);
                }
                else if (result == Core.Printing.PrinterChangeModes.Transform)
                {
                    var notAllowedConfirmationResult = false;
                    // The flag is read straight after this call, so it holds the user's answer
                    // only if the dialog invokes the callback before returning.
                    this._interactionViewModel.ShowConfirmationDialog(NotAllowedDuplicatePrinterConfirmation(), input => notAllowedConfirmationResult = input.Confirmed);

                    if (!notAllowedConfirmationResult)
                    {
                        this.SelectPrinterInRibbonCombo(this._navigatorViewModel.PrinterId);
                        return;
                    }

                    // A second gate: a false result, such as a declined prompt or a save that did
                    // not complete, aborts the change and restores the selector.
                    var unsavedChangesConfirmationResult = await this.ShowUnsavedChangesConfirmation();

                    if (!unsavedChangesConfirmationResult)
                    {
                        this.SelectPrinterInRibbonCombo(this._navigatorViewModel.PrinterId);
                        return;
                    }

                    // With a transform, the printer is not changed in place; the opened document
                    // is duplicated onto the chosen device instead.
                    var command = this._createDocumentCommandsFacade.DuplicateDocument();
                    command.SetCommandParameters(this._navigatorViewModel.OpenedDocument, device);
                    command.Execute();
                }
                else
                {
                    // The command receives this service, which also implements
                    // `IUpdateSelectedPrinterService`, and is sent through
                    // `RunUndoRedoCommandEvent` so that the change can be undone.
                    var command = new Command.ChangePrinterCommand(this._eventAggregator, this);
                    command.ApplyParameters(this._navigatorViewModel, device.Id);
                    this._eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
                }
            }
        }

        /// <summary>
        /// Returns the gate used in the transform branch; true lets the duplication go ahead.
        /// </summary>
        private Task<bool> ShowUnsavedChangesConfirmation()
        {
            // Online device connections use the unsaved-changes prompt; other connections save the
            // document.
            if (_connectionDataStorage.ConnectionData.Type == ConnectionType.OnlineDevice)
            {
                return this._unsavedChangesService.ShowUnsavedChangesConfirmation();
            }

            return this._saveDocumentService.SaveMarkingDocument();
        }

        /// <summary>
        /// OK-only error dialog for printers that cannot be switched to.
        /// </summary>
        private static CancelableConfirmation NotAllowedChangePrinterConfirmation()
        {
            return new CancelableConfirmation
            {
                Content = Resources.CannotChangePrinterContent,
                Title = Resources.CannotChangePrinterTitle,
                Buttons = System.Windows.MessageBoxButton.OK,
                Icon = System.Windows.MessageBoxImage.Hand
            };
        }

        /// <summary>
        /// OK/Cancel dialog, so the user can decline the duplication that a transform requires.
        /// </summary>
        private static CancelableConfirmation NotAllowedDuplicatePrinterConfirmation()
        {
            return new CancelableConfirmation
            {
                Content = Resources.TransformRequiredChangePrinterContent,
                Title = Resources.TransformRequiredChangePrinterTitle,
                Buttons = System.Windows.MessageBoxButton.OKCancel,
                Icon = System.Windows.MessageBoxImage.Asterisk
            };
        }

        /// <summary>The OnChangedMedia.</summary>
        /// <param name="data">The data<see cref="Core.Events.ChangedMediaData" /></param>
        private void OnChangedMedia(Core.Events.ChangedMediaData data)
        {
            // A changed media is shown in the selectors through the same path as a selected one,
            // which also republishes the current printer.
            this.Select(data.Media);
        }

        /// <summary>The SelectPrinterInRibbonCombo.</summary>
        /// <param name="printer">The printer<see cref="int" /></param>
        public void SelectPrinterInRibbonCombo(int printer)
        {
            // Raising the flag around the publish stops the selector update from being treated as
            // a new user pick of that printer.
            this._suppressDeviceChange = true;
            this._eventAggregator.GetEvent<Core.Events.SettingsChangedEvent<IDevice>>().Publish(this._deviceRepository.GetById(printer));
            this._suppressDeviceChange = false;
        }

        /// <summary>The Select.</summary>
        /// <param name="media">The media<see cref="IMedia" /></param>
        private void Select(IMedia media)
        {
            // The flag covers both publishes, so neither selector update can start a media or
            // printer change.
            this._suppressDeviceChange = true;
            this._eventAggregator.GetEvent<Core.Events.SettingsChangedEvent<IMedia>>().Publish(media);

            // Before the view model exists there is no current printer to republish, so only the
            // media is sent.
            if (this._navigatorViewModel is not null)
            {
                this._eventAggregator.GetEvent<Core.Events.SettingsChangedEvent<IDevice>>().Publish(this._deviceRepository.GetById(this._navigatorViewModel.PrinterId));
            }

            this._suppressDeviceChange = false;
        }

        /// <summary>The OnNavigatorViewModelCreated.</summary>
        /// <param name="model">The model<see cref="INavigatorViewModelCore" /></param>
        private void OnNavigatorViewModelCreated(INavigatorViewModelCore model)
        {
            // Once the view model is stored, the commands re-query their can-execute state and
            // become enabled unless the solution is read-only.
            this._navigatorViewModel = model;
            this.ChangeMediaCommand.RaiseCanExecuteChanged();
            this.ChangePrinterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>The ExecuteChangeMediaCommand.</summary>
        /// <param name="media">The media<see cref="IMedia" /></param>
        private void ExecuteChangeMediaCommand(IMedia media)
        {
            // Skips a null media, a change this service caused itself, and a pick equal to the
            // document's current media, which would otherwise create an empty undo entry.
            if (media is null || (this._suppressDeviceChange || this._navigatorViewModel.DocumentMedia?.Id == media.Id))
            {
                return;
            }

            // Whether the orientation flips depends on both the current printer and the new
            // media's dimensions, and the command receives this flag.
            var changeOrientation = this._navigatorManagementService.CanChangeOrientation(this._navigatorViewModel.PrinterId, media.MediaDimension);

            var command = this._changeMediaCommand();
            command.ApplyParameters(this._navigatorViewModel, media.Id, changeOrientation);
            this._eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        /// <summary>The CanExecuteChangeMediaCommand.</summary>
        /// <param name="media">The media<see cref="IMedia" /></param>
        /// <returns>The <see cref="bool" /></returns>
        private bool CanExecuteChangeMediaCommand(IMedia media)
        {
            return this.CanChangeMediaOrPrinter();
        }

        /// <summary>The CanChangeMediaOrPrinter.</summary>
        /// <returns>The <see cref="bool" /></returns>
        private bool CanChangeMediaOrPrinter()
        {
            // Both conditions must hold: a known view model, which the execute paths read, and a
            // writable solution.
            return this._navigatorViewModel is not null && !this._areDevicesReadOnly;
        }

        /// <summary>Gets the ChangeMediaCommand.</summary>
        public DelegateCommand<IMedia> ChangeMediaCommand { get; }

        /// <summary>Gets the ChangePrinterCommand.</summary>
        public DelegateCommand<IDevice> ChangePrinterCommand { get; }

        /// <summary>The ExecuteChangePrinterCommand.</summary>
        /// <param name="device">The device<see cref="IDevice" /></param>
        private async void ExecuteChangePrinterCommand(IDevice device)
        {
            // `async void` adapts the task-returning method to the void delegate that
            // `DelegateCommand` requires; the caller cannot observe when the prompt finishes or
            // whether it fails.
            await this.PromptAndChangePrinter(device);
        }
        #endregion
    }
}
