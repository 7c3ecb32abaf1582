using System.Drawing;
using System.Windows;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Renders a WPF element to a bitmap.
    /// </summary>
    public interface IElementExporter
    {
        Bitmap ExportToPng(FrameworkElement code);
    }
}
