/*
 * Builds a WPF element showing a grid cell's content, for the cell settings it reports as
 * supported.
 */
using System.Windows;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Services.CellContentGenerators
{
    public interface ICellContentGenerator
    {
        bool IsSupported(IGridComponentSettings settings);
        FrameworkElement GenerateContent(IGridComponentSettings settings);
    }
}
