/*
 * Edits the Epson hot folder. The current directory is read from the hot folder service at
 * construction, and SelectHotFolderCommand replaces it with the folder dialog's result.
 * ApplyCommand validates the folder and saves it, then asks the modal dialog to close through the
 * event aggregator.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.EpsonDevices.Services;
using System;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    /// <summary>
    /// View model of the printer properties dialog
    /// </summary>
    public class PrinterPropertiesDialogViewModel : BindableBase, IPrinterPropertiesDialogViewModel
    {
        /// <summary>
        /// A new Guid per instance; Apply sends it in the close event so the event names this
        /// dialog.
        /// </summary>
        private Guid id = Guid.NewGuid();
        private readonly IEventAggregator eventAggregator;
        private readonly IEpsonHotFolderService epsonHotFolderService;
        private readonly IInteractionViewModel interactionViewModel;
        private string currentHotFolder;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterPropertiesDialogViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">Event aggregator</param>
        /// <param name="epsonHotFolderService">Epson hot folder service</param>
        /// <param name="interactionViewModel">Interaction view model</param>
        public PrinterPropertiesDialogViewModel(
            IEventAggregator eventAggregator, 
            IEpsonHotFolderService epsonHotFolderService, 
            IInteractionViewModel interactionViewModel)
        {
            this.eventAggregator = eventAggregator;
            this.epsonHotFolderService = epsonHotFolderService;
            this.interactionViewModel = interactionViewModel;
            this.SelectHotFolderCommand = new DelegateCommand(this.SelectHotFolder);
            ApplyCommand = new DelegateCommand(Apply);
            this.CurrentHotFolder = epsonHotFolderService.GetDirectory();
        }

        public Guid Id => this.id;

        public DelegateCommand SelectHotFolderCommand { get; }

        public DelegateCommand ApplyCommand { get; }

        /// <summary>
        /// Gets or sets current hot folder
        /// </summary>
        public string CurrentHotFolder
        {
            get => this.currentHotFolder;
            set => this.SetProperty(ref this.currentHotFolder, value);
        }

        /// <summary>
        /// An invalid folder returns without saving or closing, leaving the dialog open for another
        /// choice.
        /// </summary>
        private void Apply()
        {
            if (!this.epsonHotFolderService.Validate(this.CurrentHotFolder))
            {
                return;
            }

            this.epsonHotFolderService.SetDirectory(this.CurrentHotFolder);
            // Published only after the directory is saved, with result true.
            this.eventAggregator.GetEvent<CloseModalDialogEvent>()
                .Publish(new ModalDialogInfo(this.Id, result: true));
        }

        private void SelectHotFolder()
        {
            // The dialog starts from the current folder, and its return value is stored unchecked;
            // validation waits for Apply.
            this.CurrentHotFolder = this.interactionViewModel.ShowFolderDialog(this.CurrentHotFolder);
        }
    }
}
