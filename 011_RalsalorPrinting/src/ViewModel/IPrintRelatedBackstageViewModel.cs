/*
 * State of the print backstage: printer settings, a range choice of all, selected or custom text,
 * copies, sorting, reverse order, the option to skip the log, the document to print with its
 * selected markers, and the printer backstage view model.
 */
namespace Ralsalor.Printing.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.Views;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Printing.Services;

    /// <summary>
    /// IDataErrorInfo and INotifyPropertyChanged make this bindable, with validation messages for
    /// each property.
    /// </summary>
    public interface IPrintRelatedBackstageViewModel : IDataErrorInfo, IMarkerListWithSettings, ISelectableMarkersList, INotifyPropertyChanged
    {
        IPrintDialogPrinterSettings PrinterSettings { get; set; }

        bool RangeAll { get; set; }

        bool DoNotSaveInLog { get; set; }

        bool RangeSelected { get; set; }

        bool RangeCustom { get; set; }

        bool ReverseOrder { get; set; }

        string CustomRangeText { get; set; }

        string PrintButtonLabel { get; }

        IMarkingDocument DocumentToPrint { get; set; }

        IList<IMarker> SelectedMarkers { get; }

        int Copies { get; set; }

        ComboModel<SortingMode> SelectedSortingMode { get; set; }

        int MaximumMarkerWidth { get; set; }

        IPrinterBackstageViewModel PrinterBackstageViewModel { get; }
    }
}
