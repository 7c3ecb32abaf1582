using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Returns a plain width and height tuple. Images need no content or module size, unlike the
    /// barcode variant.
    /// </summary>
    public interface IImageComponentAutoSizeCalculator : IComponentAutoSizeCalculator
    {
        /// <summary>
        /// Recalculate width and height to fill all the space.
        /// </summary>
        /// <param name="gridComponentSettings">Grid component settings</param>
        /// <param name="cellDimension">Dimension of the cell the component is situated in</param>
        /// <returns>Tuple with new width and height</returns>
        (double width, double height) RecalculateSize(IGridComponentSettings gridComponentSettings, ICellDimension cellDimension);
    }
}
