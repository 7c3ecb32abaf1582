/*
 * Combines the print preview view model and data template name provider contracts, and adds a
 * read-only grid description.
 */
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.CardPrinters.ViewModels;

public interface ICardPrinterPrintPreviewViewModel : IPrintPreviewViewModel, IDataTemplateNameProvider
{
    /// <summary>
    /// Gets the grid description
    /// </summary>
    IGridDescription GridDescription { get; }
}
