/*
 * Placement of an image component: grid row and column, size, rotation, area and bitmap data. Only
 * Left, Top and Visibility can be set.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace Ralsalor.Core.ViewModels
{
    public interface ISimpleImageComponentViewModel
    {
        int GridCol { get; }

        int GridRow { get; }

        int Height { get; }

        BitmapImage ImageData { get; }

        int Left { get; set; }

        int Top { get; set; }

        int Width { get; }

        int RotateAngle { get; }

        int Area { get; }

        Visibility Visibility { get; set; }
    }
}
