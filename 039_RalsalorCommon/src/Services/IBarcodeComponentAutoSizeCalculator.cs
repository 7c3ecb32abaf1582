using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Unlike the image variant, this returns an IBarcodeSize that includes the module size, and it
    /// needs the content because a barcode's size depends on its data.
    /// </summary>
    public interface IBarcodeComponentAutoSizeCalculator : IComponentAutoSizeCalculator
    {
        /// <summary>
        /// Recalculate width and height to fill all the space.
        /// </summary>
        /// <param name="gridComponentSettings">Grid component settings</param>
        /// <param name="cellDimension">Dimension of the cell the component is situated in</param>
        /// <param name="content">GS1string</param>
        /// <returns>Tuple with new width and height</returns>
        IBarcodeSize RecalculateSize(IGridComponentSettings gridComponentSettings, ICellDimension cellDimension, string content);
    }
}
