namespace Ralsalor.Printing.Spooling.Models;

public class PrinterPageInfo : IPrinterPageInfo
{
    #region Properties

    public double Width { get; set; }

    public double Height { get; set; }

    public int PagesCount { get; set; }

    public int CurrentPage { get; set; }

    #endregion
}
