namespace Ralsalor.Printing.Spooling.Models;

/// <summary>
/// Size of the printed page and the page being laid out.
/// </summary>
public interface IPrinterPageInfo
{
    double Width { get; }

    double Height { get; }

    int PagesCount { get; }

    /// <summary>
    /// 1-based number of the page being laid out.
    /// </summary>
    int CurrentPage { get; }
}
