namespace Ralsalor.Printing.Spooling.Models;

/// <summary>
/// A rectangle on the sheet: its top-left corner and size, in the sheet's units (0.1 mm).
/// </summary>
public interface IContainer
{
    double Left { get; }

    double Top { get; }

    double Width { get; }

    double Height { get; }
}
