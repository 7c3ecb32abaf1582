/*
 * Builds the "New" backstage item from option view models ordered by Priority and keeps one of
 * them selected and checked. When it is built, each option is given the same list of media, taken
 * for the supported printers and limited to those flagged for Ralsalor. The select command only
 * changes SelectedChild. OnLoaded unchecks and resets the current option, then selects and checks
 * the first option again.
 */
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Windows;
using Ralsalor.Core;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Ribbon.Models;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    public class NewDocumentBackstageViewModel : BindableBase, INewDocumentBackstageViewModel, IRibbonBackstageItemViewModel
    {
        private readonly IMediaRepository _mediaRepository;
        private bool _isBusy;
        private INewDocumentOptionViewModel _selectedChild;
        private readonly ObservableRangeCollection<INewDocumentOptionViewModel> _children;
        private readonly DelegateCommand<INewDocumentOptionViewModel> _selectOptionCommand;

        public NewDocumentBackstageViewModel(IMediaRepository mediaRepository,
                                             IEnumerable<INewDocumentOptionViewModel> newDocumentOptionsViewModels)
        {
            _mediaRepository = mediaRepository;
            // OrderBy is a stable sort, so options with equal Priority keep the order in which
            // they were injected.
            _children = new ObservableRangeCollection<INewDocumentOptionViewModel>(
                newDocumentOptionsViewModels.OrderBy(e => e.Priority));

            // With no options the constructor stops here, so SelectOptionCommand stays null and no
            // media is loaded.
            if (!Children.Any())
            {
                return;
            }

            _selectOptionCommand = new DelegateCommand<INewDocumentOptionViewModel>(NewOptionPropertyChanged);

            // Only this code and OnLoaded set IsChecked, and the command handler does not touch
            // it.
            SelectedChild = Children.First();
            SelectedChild.IsChecked = true;
            RefreshMedia();
        }

        /// <summary>
        /// Called only from the constructor, so the options get the media that the repository
        /// returns at construction.
        /// </summary>
        private void RefreshMedia()
        {
            // Only media whose SupportedApp flags include Ralsalor are kept, even when a supported
            // printer accepts others.
            var medium = _mediaRepository.GetBySupportedPrinterIds(PrintersCodes.SupportedPrinters())
                .Where(e => e.SupportedApp.HasFlag(SupportedApp.Ralsalor))
                .ToList();

            // Every option receives the same list instance.
            foreach (var option in Children)
            {
                option.Initialize(medium);
            }
        }

        private void NewOptionPropertyChanged(INewDocumentOptionViewModel index)
        {
            // Choosing the option that is already selected does nothing.
            if (SelectedChild == index)
            {
                return;
            }

            SelectedChild = index;
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public ObservableRangeCollection<INewDocumentOptionViewModel> Children => _children;

        public INewDocumentOptionViewModel SelectedChild
        {
            get => _selectedChild;
            set => SetProperty(ref _selectedChild, value);
        }

        public DelegateCommand<INewDocumentOptionViewModel> SelectOptionCommand => _selectOptionCommand;

        public byte Priority => BackstageItemsPriority.ItemNew;
        /// <summary>
        /// As a backstage entry, this item does not close on click, has no command and cannot be
        /// selected.
        /// </summary>
        public bool CloseOnClick => false;
        public DelegateCommand Command => null;
        public string Header => Resources.New;
        public bool IsSelectable => false;
        public bool IsGroupSeparator => false;

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The option selected before, even if it is the first one, is unchecked and reset, so
            // its earlier state does not carry over into the reopened page.
            if (SelectedChild != null)
            {
                SelectedChild.IsChecked = false;
                SelectedChild.Reset();
            }

            SelectedChild = Children[0];
            SelectedChild.IsChecked = true;
        }
    }
}
