using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.CardPrinters.Models;

/// <summary>
/// Print datas printer settings interface
/// </summary>
public interface ICardPrintDialogPrinterSettings : ICardPrinterStorablePrinterSettings, IStorablePrinterSettings, IMarkerSheetPrintDialogPrinterSettings, ISpoolerPrinterSettings, IPrintDialogPrinterSettings, IDataTemplateNameProvider
{
    /// <summary>
    /// Printing start point row
    /// </summary>
    int PrintStartRow { get; set; }

    /// <summary>
    /// Printing start point column
    /// </summary>
    int PrintStartColumn { get; set; }

    /// <summary>
    /// Header label content
    /// </summary>
    string HeaderLabelContent { get; set; }

    /// <summary>
    /// Initializes header content
    /// </summary>
    /// <param name="content">Content</param>
    void InitializeHeaderContent(string content);
}
