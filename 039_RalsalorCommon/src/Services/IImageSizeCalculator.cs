/*
 * Declares a sizing contract: text measurement for a text model and font style, an orientation
 * derived from a source orientation and rotate flag, and item locations within a cell.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface IImageSizeCalculator
    {
        ITextLinesInformation CalculateTextSize(ITextModelBase textModel, IFontStyle fontStyle);
        Orientation CalculateOrientation(Orientation sourceOrientation, bool rotate);

        /// <summary>
        /// Differs from CalculateItemLocation only in taking text box settings instead of grid
        /// component settings.
        /// </summary>
        ItemLocation CalculateTextLocation(
            ICellDimension cellDimension,
            int height,
            int width,
            ITextBoxSettings textBoxSettings,
            Orientation orientation);

        ItemLocation CalculateItemLocation(
            ICellDimension cellDimension,
            int height,
            int width,
            IGridComponentSettings gridComponentSettings,
            Orientation orientation);
    }
}
