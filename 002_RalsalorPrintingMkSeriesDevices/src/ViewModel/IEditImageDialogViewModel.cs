/*
 * Initializes an image editing dialog from a source bitmap, a cell width and height, and an
 * orientation. It exposes a title and a settable black-and-white bitmap.
 */
using System.Drawing;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public interface IEditImageDialogViewModel
    {
        void Init(Bitmap imageSource, int gridCellWidth, int gridCellHeight, Orientation orientation);
        string Title { get; }
        Bitmap GeneratedBlackAndWhiteBitmap { get; set; }
    }
}
