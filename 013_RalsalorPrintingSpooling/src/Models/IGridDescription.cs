using System.Windows;

namespace Ralsalor.Printing.Spooling.Models;

/// <summary>
/// Layout of the labels on one sheet: a grid of Rows by Columns markers of MarkerSize, separated by
/// MarginSize and placed inside Padding, with an optional header.
/// </summary>
public interface IGridDescription
{
    int Columns { get; }

    /// <summary>
    /// Settable so the hardware margin service can drop rows the printer cannot reach.
    /// </summary>
    int Rows { get; set; }

    Size MarkerSize { get; }

    Size MarginSize { get; }

    /// <summary>
    /// Left and Top place the first marker; Width and Height cover the whole grid.
    /// </summary>
    IContainer Padding { get; set; }

    IContainer Header { get; }
}
