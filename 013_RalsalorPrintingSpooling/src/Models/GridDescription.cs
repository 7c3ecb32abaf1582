using System.Windows;

namespace Ralsalor.Printing.Spooling.Models;

/// <summary>
/// Label grid of a sheet, filled in by the grid description factories of each media kind.
/// </summary>
public class GridDescription : IGridDescription
{
    #region Properties

    public int Columns { get; set; }

    public int Rows { get; set; }

    public Size MarkerSize { get; set; }

    public Size MarginSize { get; set; }

    public IContainer Padding { get; set; }

    public IContainer Header { get; set; }

    #endregion
}
