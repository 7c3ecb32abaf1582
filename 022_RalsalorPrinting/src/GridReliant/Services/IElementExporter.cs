/*
 * Renders a WPF element into a GDI+ bitmap at a given resolution.
 */
using System.Drawing;
using System.Windows;
using Ralsalor.Common.Models;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IElementExporter
    {
        Bitmap ExportToPng(FrameworkElement code, IResolution resolution);
    }
}
