/*
 * Backstage item view model for the advanced page: it exposes fixed item settings plus two child
 * view models for disabling and backing up printers. The view's Loaded event is routed to
 * OnLoaded, which forwards to both children only when the sender is a visible advanced grid.
 */
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;
using System.Windows;

namespace Ralsalor.Ribbon.ViewModels
{
    public class AdvancedBackstageViewModel : BindableBase, IAdvancedBackstageViewModel
    {
        private IDisablePrinterViewModel _disablePrinterViewModel;
        private IBackupPrinterViewModel _backupPrinterViewModel;

        public byte Priority => BackstageItemsPriority.ItemAdvanced;
        /// <summary>
        /// Always false for this item, while the close item works out its value on each click
        /// instead.
        /// </summary>
        public bool CloseOnClick => false;
        public Prism.Commands.DelegateCommand Command => null;
        public string Header => Properties.Resources.AdvancedBackstageHeader;
        public bool IsSelectable => true;
        public bool IsGroupSeparator => false;

        public AdvancedBackstageViewModel(IDisablePrinterViewModel disablePrinterViewModel, IBackupPrinterViewModel backupPrinterViewModel)
        {
            this.DisablePrinterViewModel = disablePrinterViewModel;
            this.BackupPrinterViewModel = backupPrinterViewModel;
        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded events from any other sender, or from a hidden grid, are ignored, so the
            // children reload only when this page is actually shown.
            if (!(sender is IAdvancedBackstageGrid grid) || grid.IsVisible == false)
                return;

            this.DisablePrinterViewModel.OnLoaded();
            this.BackupPrinterViewModel.OnLoaded();
        }

        public IDisablePrinterViewModel DisablePrinterViewModel
        {
            get => _disablePrinterViewModel;
            private set => SetProperty(ref _disablePrinterViewModel, value);
        }

        public IBackupPrinterViewModel BackupPrinterViewModel
        {
            get => _backupPrinterViewModel;
            set => SetProperty(ref _backupPrinterViewModel, value);
        }
    }
}
