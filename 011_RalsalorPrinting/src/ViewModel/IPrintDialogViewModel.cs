/*
 * Defines the bindable contract a print dialog view model must meet: change notification and
 * per-property validation through the standard WPF interfaces, marker list and selection members,
 * print range and copy options, preview paging values with commands to move between pages, and the
 * device choice. Only members are declared here; the behaviour lives in the implementations.
 */
namespace Ralsalor.Printing.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using Prism.Commands;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.Views;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Printing.Models;

    public interface IPrintDialogViewModel
        : INotifyPropertyChanged, IDataErrorInfo, IMarkerListWithSettings, ISelectableMarkersList
    {
        /// <summary>
        /// Sets the Print Button label depending on the chosen mode.
        /// </summary>
        void PrintSaveMode(bool print);

        #region Data Bindings

        #region Note: Visibility Elements.
        Visibility CopiesVisibility { get; }

        #endregion

        IPrintDialogPrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// RangeAll, RangeSelected and RangeCustom are three separate flags, and the interface
        /// itself does not make them exclusive.
        /// </summary>
        bool RangeAll { get; set; }

        bool DoNotSaveInLog { get; set; }

        bool RangeSelected { get; set; }

        bool RangeCustom { get; set; }

        bool ReverseOrder { get; set; }

        string CustomRangeText { get; set; }

        string PrintButtonLabel { get; }

        int MaxCopies { get; set; }

        /// <summary>
        /// These preview values are read-only, and a WPF binding picks up a new value only when the
        /// implementation raises PropertyChanged for it.
        /// </summary>
        int FirstMarkerOnPreview { get; }

        int LastMarkerOnPreview { get; }

        int MarkersPerPageOnPreview { get; }

        int MarkersPageOnPreview { get; }

        Visibility PrintFirstButtonVisibility { get; }

        Visibility ShowPreviewNavigation { get; }

        IMarkingDocument DocumentToPrint { get; set; }

        IList<IMarker> SelectedMarkers { get; }

        #endregion

        int Copies { get; set; }
        SortingComboModel SelectedSortingMode { get; set; }

        #region Information for Preview.
        int MarkersCount { get; set; }

        decimal MediaLengthInCentimeters { get; set; }
        #endregion

        #region Commands
        /// <summary>
        /// These are Prism DelegateCommand instances, so bound buttons re-query CanExecute only
        /// after RaiseCanExecuteChanged is called on them.
        /// </summary>
        DelegateCommand DoPrint { get; }

        DelegateCommand ShowFirstPagePreview { get; }

        DelegateCommand ShowLastPagePreview { get; }

        DelegateCommand ShowPrevPagePreview { get; }

        DelegateCommand ShowNextPagePreview { get; }

        #endregion

        IDeviceViewModel SelectedDevice { get; set; }

        /// <summary>
        /// The property is get-only, so the collection object stays fixed, and bindings follow
        /// added or removed devices through CollectionChanged.
        /// </summary>
        ObservableCollection<IDeviceViewModel> Devices { get; }

        int MaximumMarkerWidth { get; set; }

        void UnsubscribeEvents();

    }
}
