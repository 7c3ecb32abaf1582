/*
 * Image shown on a marker canvas. Init takes image settings, a cell dimension and a foreground
 * colour, and returns the initialised instance. Afterwards it exposes the bitmap, position, size
 * and rotation; only Top can be set.
 */
using System.Windows.Media.Imaging;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public interface IMarkerCanvasImageViewModel
    {
        IMarkerCanvasImageViewModel Init(IImageSettings imageSettings, ICellDimension cellDimension, string foregroudColor);
        BitmapImage ImageData { get; }
        int Top { get; set; }
        int Left { get; }
        int Width { get; }
        int Height { get; }
        
        int RotateAngle { get; }
    }
}
