using System.Windows.Media.Imaging;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// An image placed in a cell of the marker grid.
    /// </summary>
    public interface IImageComponentViewModel : IGridComponentViewModel
    {
        BitmapImage ImageData { get; set; }
    }
}
