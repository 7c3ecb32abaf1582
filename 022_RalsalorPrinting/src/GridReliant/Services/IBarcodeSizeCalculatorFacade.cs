using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.Services
{
    using Common.Models;
    using IComponentViewModel = Core.MarkerComponents.IComponentViewModel;
    using Norbeza.Core.Components.Enums;

    /// <summary>
    /// One entry point for barcode sizes: module size and width from the content, and the edit
    /// area and placement of a barcode inside its cell.
    /// </summary>
    public interface IBarcodeSizeCalculatorFacade
    {
        int CalculateModuleSize(IBarcode1DSettings barcodeSettings, int barcodeWidth, string content);
        int CalculateWidth(IBarcodeSettings settings, string content);
        int CalculateDefaultWidth(IBarcodeSettings settings);
        /// <summary>
        /// The edit area members divide by scale; callers that leave it out get the unscaled size.
        /// </summary>
        int CalculateEditAreaWidth(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale = 1);
        int CalculateEditAreaHeight(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale = 1);
        ItemLocation CalculateComponentEditLocation(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale = 1);
        ItemLocation CalculateComponentLocation(ICellDimension cellDimension, int height, int width, IGridComponentSettings settings, Orientation orientation);
        Orientation CalculateOrientation(Orientation orientation, bool rotate);
    }
}
