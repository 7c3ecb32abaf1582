/*
 * Fits image components into their cells, using the stored image width and height as the natural
 * size. The shared base class does the scaling to the cell.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Services
{
    public class ImageComponentAutoSizeCalculator : GridComponentAutoSizeCalculatorBase<IImageSettings>, IImageComponentAutoSizeCalculator
    {
        public override bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IImageSettings;
        }

        public (double width, double height) RecalculateSize(IGridComponentSettings gridComponentSettings, Models.ICellDimension cellDimension)
        {
            return RecalculateBaseSize(gridComponentSettings, cellDimension);
        }

        protected override double GetWidth(IImageSettings settings)
        {
            return settings.ImageWidth;
        }

        protected override double GetHeight(IImageSettings settings)
        {
            return settings.ImageHeight;
        }
    }
}
